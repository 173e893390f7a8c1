/*
 * Manages a user's runes and rune pages: unlocking and upgrading runes with gold, buying extra
 * pages with diamonds, filling page slots and choosing the default page. Each public command
 * checks the request against DataConfig and the current RuneSnapshot and returns an event whose R
 * field holds the outcome; none of them writes to State. OnApplyEvent later sends each event to a
 * private handler. The handler changes State only when R is Ok and then applies any currency
 * decrease the event carries. The read-only properties at the end expose the snapshot's lists and
 * default index.
 */
using System.Collections.Generic;
using System.Linq;


namespace Brivabex.Protocol.Users
{
    using Brivabex.Protocol.Messages;

    
    /// <summary>
    /// 符文相关用户数据
    /// </summary>
    public sealed class RuneContext : GameplayContext<RuneSnapshot>
    {
        internal RuneContext(UserEntity user, RuneSnapshot snapshot) : base(user, snapshot) { }


        /// <summary>
        /// 购买符文栏位
        /// </summary>
        public RunePageBoughtEvent BuyRunePage(BuyRunePage request)
        {
            var e = User.CreateEvent<RunePageBoughtEvent>();
            e.NewPageIndex = request.NewPageIndex;
            // Page indices are zero-based, so any index below the current count is already owned;
            // with 2 pages, indices 0 and 1 give AlreadyBought and index 2 moves on to the cost
            // lookup.
            if (request.NewPageIndex < (uint)RunePagesCount)
            {
                e.R = RunePageBoughtEvent.Result.AlreadyBought;
                return e;
            }

            // A null cost means the config has no price for that index, which is reported as
            // MaxCount. Only the affordable branch sets CurrencyDecreased, which the handler
            // applies after adding the page.
            var pageCost = DataConfig.User.Runes.RunePage.NewRunePageCost(request.NewPageIndex);
            if (pageCost == null)
                e.R = RunePageBoughtEvent.Result.MaxCount;
            else if (Player.Diamonds.Value < pageCost.Value)
                e.R = RunePageBoughtEvent.Result.DiamondNotEnough;
            else
                e.CurrencyDecreased = Player.Diamonds.Decrease(pageCost.Value);

            return e;
        }


        /// <summary>
        /// 解锁符文
        /// </summary>
        public RuneUnlockedEvent UnlockRune(UnlockRune request)
        {
            var e = User.CreateEvent<RuneUnlockedEvent>();
            e.TemplateId = request.TemplateId;
            var template = DataConfig.User.Runes.RuneList.FindElement(request.TemplateId);
            if (template == null)
            {
                e.R = RuneUnlockedEvent.Result.InvalidTemplateId;
                return e;
            }

            // Checks run in a fixed order (template, level, already unlocked, gold), so a request
            // failing several of them reports the first.
            if (Player.Level < template.UnlockLevel)
            {
                e.R = RuneUnlockedEvent.Result.LevelNotEnough;
                return e;
            }

            var existingRune = FindRune(e.TemplateId);
            if (existingRune != null)
            {
                e.R = RuneUnlockedEvent.Result.AlreadyUnlock;
                return e;
            }

            if (Player.Gold.Value < template.UnlockGold)
            {
                e.R = RuneUnlockedEvent.Result.GoldNotEnough;
                return e;
            }

            // The gold decrease is only prepared here; OnRuneUnlockedEvent adds the rune at level
            // 1 and then applies it.
            e.CurrencyDecreased = Player.Gold.Decrease(template.UnlockGold);
            return e;
        }


        /// <summary>
        /// 升级符文
        /// </summary>
        public RuneUpgradedEvent UpgradeRune(UpgradeRune request)
        {
            var e = User.CreateEvent<RuneUpgradedEvent>();
            e.TemplateId = request.TemplateId;
            var template = DataConfig.User.Runes.RuneList.FindElement(request.TemplateId);
            if (template == null)
            {
                e.R = RuneUpgradedEvent.Result.InvalidTemplateId;
                return e;
            }

            var existingRune = FindRune(e.TemplateId);
            // Upgrading a template the user has not unlocked reports the same InvalidTemplateId as
            // an unknown template.
            if (existingRune == null)
            {
                e.R = RuneUpgradedEvent.Result.InvalidTemplateId;
                return e;
            }

            // The cost is looked up by the rune's current level, and a null cost marks the top
            // level.
            var upgradeLevelGold = template.UpgradeLevelGold(existingRune.Level);
            if (upgradeLevelGold == null)
            {
                e.R = RuneUpgradedEvent.Result.MaxLevel;
                return e;
            }

            if (Player.Gold.Value < upgradeLevelGold.Value)
            {
                e.R = RuneUpgradedEvent.Result.GoldNotEnough;
                return e;

            }
            
            // The new level is computed here from the current one, so the handler only copies it;
            // a rune at level 3 goes to 4.
            e.Level = existingRune.Level + 1;
            e.CurrencyDecreased = Player.Gold.Decrease(upgradeLevelGold.Value);
            return e;
        }


        /// <summary>
        /// 设置符文栏位
        /// </summary>
        public RunePageUpdatedEvent UpdateRunePage(UpdateRunePage request)
        {
            var e = User.CreateEvent<RunePageUpdatedEvent>();
            e.RunePageIndex = request.RunePageIndex;
            // Only existing pages can be edited, so the index must be below the page count.
            if (request.RunePageIndex >= (uint) State.RunePages.Count)
            {
                e.R = RunePageUpdatedEvent.Result.InvalidRunePageIndex;
                return e;
            }

            // The slot count is capped before any single slot is inspected.
            if (request.RunePageSlots.Length > DataConfig.User.Runes.RunePage.MaxSlotCount)
            {
                e.R = RunePageUpdatedEvent.Result.InvalidRunePageSlotCount;
                return e;
            }

            // These collections track what earlier slots in the same request used. Slot indices
            // and rune template ids may each appear only once, and runeTypeCount counts how many
            // filled slots share each rune type.
            var slotIndices = new List<uint>();
            var runeTemplateIds = new List<string>();
            var runeTypeCount = new SortedList<RuneType, int>();
            foreach (var requestSlot in request.RunePageSlots)
            {
                if (slotIndices.Contains(requestSlot.Index))
                {
                    e.R = RunePageUpdatedEvent.Result.InvalidRunePageSlotIndex;
                    return e;
                }

                var slot = DataConfig.User.Runes.RunePage.FindSlot(requestSlot.Index);
                if (slot == null)
                {
                    e.R = RunePageUpdatedEvent.Result.InvalidRunePageSlotIndex;
                    return e;
                }

                var rune = FindRune(requestSlot.RuneTemplateId);
                if (rune == null || runeTemplateIds.Contains(requestSlot.RuneTemplateId))
                {
                    e.R = RunePageUpdatedEvent.Result.InvalidRuneTemplateId;
                    return e;
                }

                // The count is keyed by the slot's rune type and compared with that slot's Count.
                // For a type with Count 2, the first slot finds no entry (value 0), the second
                // finds 1, and a third finds 2 and fails.
                if (runeTypeCount.TryGetValue(slot.RuneType, out var value) && value >= slot.Count)
                {
                    e.R = RunePageUpdatedEvent.Result.MaxRunePageSlotRuneCount;
                    return e;
                }

                // The rune placed must be of the type the slot accepts.
                if (slot.RuneType != rune.Template.Type)
                {
                    e.R = RunePageUpdatedEvent.Result.InvalidRuneType;
                    return e;
                }
                
                // When TryGetValue found nothing, value is 0, so the first slot of a type stores
                // 1.
                runeTypeCount[slot.RuneType] = value + 1;
                slotIndices.Add(requestSlot.Index);
                runeTemplateIds.Add(requestSlot.RuneTemplateId);
            }

            // The request's slots go into the event unchanged and replace the page's whole
            // contents when applied.
            e.RunePageSlots = request.RunePageSlots;
            return e;
        }


        /// <summary>
        /// 设置默认符文栏位
        /// </summary>
        public DefaultRunePageIndexUpdatedEvent UpdateDefaultRunePageIndex(UpdateDefaultRunePageIndex request)
        {
            var e = User.CreateEvent<DefaultRunePageIndexUpdatedEvent>();
            e.RunePageIndex = request.RunePageIndex;
            // Any existing page may become the default; R is set here only on failure.
            if(e.RunePageIndex >= (uint)State.RunePages.Count)
                e.R = DefaultRunePageIndexUpdatedEvent.Result.InvalidRunePageIndex;
            
            return e;
        }
        
        /// <summary>
        /// 服务器检测客户端--设置所有符文
        /// </summary>
        public DevAllRunesUnlockedEvent DevUnlockAllRunes(DevUnlockAllRunes request)
        {
            // No checks are made here; the handler unlocks every configured rune the user lacks.
            var e = User.CreateEvent<DevAllRunesUnlockedEvent>();
            return e;
        }

        /// <summary>
        /// Looks up an unlocked rune by template id; a null result means the rune is not unlocked,
        /// which the commands rely on.
        /// </summary>
        public RuneSnapshot.Rune FindRune(string templateId) => State.Runes.Find(r => r.TemplateId == templateId);


        /// <summary>
        /// Routes an event to its handler by type; event types not listed are ignored.
        /// </summary>
        internal override void OnApplyEvent(EventSourcing.Event @event)
        {
            switch (@event)
            {
                case RunePageBoughtEvent e:
                    OnRunePageBoughtEvent(e);
                    break;
                case RuneUnlockedEvent e:
                    OnRuneUnlockedEvent(e);
                    break;
                case RuneUpgradedEvent e:
                    OnRuneUpgradedEvent(e);
                    break;
                case RunePageUpdatedEvent e:
                    OnRunePageUpdatedEvent(e);
                    break;
                case DefaultRunePageIndexUpdatedEvent e:
                    OnDefaultRunePageIndexUpdatedEvent(e);
                    break;
                case DevAllRunesUnlockedEvent e:
                    OnDevAllRunesUnlockedEvent(e);
                    break;
            }
        }

        private void OnRunePageBoughtEvent(RunePageBoughtEvent e)
        {
            // Failed results still arrive as events but change nothing.
            if (e.R != RunePageBoughtEvent.Result.Ok)
                return;

            // One empty page is appended to the end of the list, then the diamond decrease is
            // applied.
            State.RunePages.Add(new RuneSnapshot.RunePage());
            if (e.CurrencyDecreased != null)
                User.ApplyEvent(e.CurrencyDecreased);
        }

        private void OnRuneUnlockedEvent(RuneUnlockedEvent e)
        {
            if (e.R != RuneUnlockedEvent.Result.Ok)
                return;

            State.Runes.Add(new RuneSnapshot.Rune()
            {
                TemplateId = e.TemplateId,
                Level = 1
            });
            
            if (e.CurrencyDecreased != null)
                User.ApplyEvent(e.CurrencyDecreased);
        }

        private void OnRuneUpgradedEvent(RuneUpgradedEvent e)
        {
            if (e.R != RuneUpgradedEvent.Result.Ok)
                return;

            // The rune is expected to exist because UpgradeRune returns Ok only after finding it.
            var rune = FindRune(e.TemplateId);
            rune.Level = e.Level;
            
            if (e.CurrencyDecreased != null)
                User.ApplyEvent(e.CurrencyDecreased);
        }

        private void OnRunePageUpdatedEvent(RunePageUpdatedEvent e)
        {
            if (e.R != RunePageUpdatedEvent.Result.Ok)
                return;

            // The page's slots are cleared before the new ones are added, so slots missing from
            // the update end up empty.
            var runePage = State.RunePages[(int)e.RunePageIndex];
            runePage.RunePageSlots.Clear();
            runePage.RunePageSlots.AddRange(e.RunePageSlots);
        }

        private void OnDefaultRunePageIndexUpdatedEvent(DefaultRunePageIndexUpdatedEvent e)
        {
            if (e.R != DefaultRunePageIndexUpdatedEvent.Result.Ok)
                return;

            State.DefaultRunePageIndex = e.RunePageIndex;
        }

        /// <summary>
        /// 遍历符文列表将将没有解锁的符文设置为解锁状态
        /// </summary>
        private void OnDevAllRunesUnlockedEvent(DevAllRunesUnlockedEvent e)
        {
            // Runes the user already has keep their current level, and only missing ones are added
            // at level 1, so applying the event again adds nothing new.
            var elements = DataConfig.User.Runes.RuneList.GetElements();
            foreach (var rune in elements)
            {
                if (FindRune(rune.Id) == null)
                {
                    State.Runes.Add(new RuneSnapshot.Rune()
                    {
                        TemplateId = rune.Id,
                        Level = 1
                    });
                }
            }
        }
        
        /// <summary>
        /// Read-only views of the snapshot; RunePagesCount is the value BuyRunePage compares new
        /// page indices against.
        /// </summary>
        public IEnumerable<RuneSnapshot.RunePage> RunePages => State.RunePages;
        public int RunePagesCount => State.RunePages.Count;
        public IEnumerable<RuneSnapshot.Rune> Runes => State.Runes;
        public int RunesCount => State.Runes.Count;
        public uint DefaultRunePageIndex => State.DefaultRunePageIndex;
    }
}
