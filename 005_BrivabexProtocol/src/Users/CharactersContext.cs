/*
 * Keeps a user's owned characters and their skins, and decides buying, skin saving and
 * default-character changes. Owned characters live in m_characters, keyed by template id. They are
 * loaded from the snapshot when the context is built and written back in OnCreateSnapshot. Each
 * command method only validates against current state and config and returns an event with a
 * result code. Currency and item decreases are made ahead of time as sub-events and are applied
 * only when the event handler sees an Ok result. Handlers use First and FindCharacter without null
 * checks. They rely on the command having already checked that the character, skin or parameter
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Users
{
    public sealed class CharactersContext : GameplayContext<CharactersSnapshot>
    {
        /// <summary>
        /// Live Character objects, one per owned template id. This dictionary, not
        /// State.Characters, is the working copy between snapshots.
        /// </summary>
        Dictionary<String, Character> m_characters = new Dictionary<string, Character>();

        internal CharactersContext(UserEntity user, CharactersSnapshot snapshot)
            : base(user, snapshot)
        {
            if(snapshot.Characters != null)
            {
                foreach(var cs in snapshot.Characters)
                {
                    // Dictionary.Add throws if the snapshot holds two characters with the same
                    // TemplateId.
                    m_characters.Add(cs.TemplateId, new Character(cs));
                }
            }
        }

        internal override void OnCreateSnapshot()
        {
            // Copies the live characters into State before the base snapshot runs, so the snapshot
            // reflects the current characters.
            State.Characters = m_characters.Values.Select(c => c.CreateSnapshot()).ToArray();
            base.OnCreateSnapshot();
        }

        //// Methods define here begin ////

        public DefaultCharacterUpdatedEvent UpdateDefaultCharacter(UpdateDefaultCharacter request)
        {
            var e = User.CreateEvent<DefaultCharacterUpdatedEvent>();
            e.CharacterTemplateId = request.CharacterTemplateId;
            e.SkinTemplateId = request.SkinTemplateId;

            // The character must be owned, and the skin must be one the character already has, not
            // just one listed in config.
            var c = FindCharacter(e.CharacterTemplateId);
            if (c == null)
            {
                e.R = DefaultCharacterUpdatedEvent.Result.InvalidCharacterTemplateId;
                return e;
            }

            var s = c.Skins.FirstOrDefault(sk => sk.TemplateId == e.SkinTemplateId);
            if (s == null)
            {
                e.R = DefaultCharacterUpdatedEvent.Result.InvalidSkinTemplateId;
                return e;
            }

            // Reports SameCharacter only when the skin is already current and the requested id
            // equals either stored default id. Otherwise R stays as CreateEvent set it.
            if (s.TemplateId == c.CurrentSkinTemplateId &&
                (e.CharacterTemplateId == DefaultCatTemplateId ||
                 e.CharacterTemplateId == DefaultMouseTemplateId))
            {
                e.R = DefaultCharacterUpdatedEvent.Result.SameCharacter;
                return e;
            }

            return e;
        }

        public CharacterBoughtEvent BuyCharacter(BuyCharacter request)
        {
            var e = User.CreateEvent<CharacterBoughtEvent>();
            e.CharacterTemplateId = request.CharacterTemplateId;

            // Checks run in order: known template, not yet owned, level reached, then gold, then
            // diamonds. The first failure sets R.
            var ct = DataConfig.Characters.FindElement(e.CharacterTemplateId);
            if (ct == null)
            {
                e.R = CharacterBoughtEvent.Result.InvalidCharacterTemplateId;
            }
            else if (FindCharacter(e.CharacterTemplateId) != null)
            {
                e.R = CharacterBoughtEvent.Result.AlreadyBoughtCharacter;
            }
            else if (ct.UnlockLevel > Player.Level)
            {
                e.R = CharacterBoughtEvent.Result.LevelNotEnough;
            }
            else
            {
                if (ct.UnlockGold != null)
                {
                    if (e.CurrencyDecreaseds == null)
                        e.CurrencyDecreaseds = new List<CurrencyDecreasedEvent>();

                    // Decrease returns null when there is not enough gold. A non-null result is a
                    // pending event, not yet applied to the balance.
                    var ce = Player.Gold.Decrease(ct.UnlockGold.Value);
                    if (ce == null)
                        e.R = CharacterBoughtEvent.Result.GoldNotEnough;
                    else
                        e.CurrencyDecreaseds.Add(ce);
                }

                // Diamonds are tried only if gold did not fail. If diamonds then fail, the gold
                // event stays in the list but is never applied, because the handler ignores events
                // whose R is not Ok.
                if (e.R == CharacterBoughtEvent.Result.Ok && ct.UnlockDiamond != null)
                {
                    if (e.CurrencyDecreaseds == null)
                        e.CurrencyDecreaseds = new List<CurrencyDecreasedEvent>();

                    var cd = Player.Diamonds.Decrease(ct.UnlockDiamond.Value);
                    if (cd == null)
                        e.R = CharacterBoughtEvent.Result.DiamondNotEnough;
                    else
                        e.CurrencyDecreaseds.Add(cd);
                }
            }

            return e;
        }

        public AllCharactersUnlockedEvent UnlockAllCharacters(UnlockAllCharacters request)
        {
            // Carries no data and is never rejected; the handler decides what to add.
            var e = User.CreateEvent<AllCharactersUnlockedEvent>();
            return e;
        }

        public CharacterSkinSavedEvent SaveCharacterSkin(SaveCharacterSkin request)
        {
            var e = User.CreateEvent<CharacterSkinSavedEvent>();
            e.CharacterTemplateId = request.CharacterTemplateId;
            e.SkinTemplateId = request.SkinTemplateId;
            e.CustomParameters = request.CustomParameters;

            var c = FindCharacter(e.CharacterTemplateId);
            if (c == null)
            {
                e.R = CharacterSkinSavedEvent.Result.InvalidCharacterTemplateId;
                return e;
            }

            var s = c.Skins.FirstOrDefault(sk => sk.TemplateId == e.SkinTemplateId);
            if (s == null)
            {
                e.R = CharacterSkinSavedEvent.Result.InvalidSkinTemplateId;
                return e;
            }

            // Stops at the first custom parameter whose name is missing on the owned skin or whose
            // color fails Validate. A ValidationException becomes a result code instead of
            // escaping.
            foreach (var cp in e.CustomParameters)
            {
                var scp = s.CustomParameters.FirstOrDefault(p => p.Name == cp.Name);
                if (scp == null)
                {
                    e.R = CharacterSkinSavedEvent.Result.InvalidCustomParameterName;
                    return e;
                }

                try
                {
                    cp.Color.Validate();
                }
                catch (ValidationException)
                {
                    e.R = CharacterSkinSavedEvent.Result.InvalidCustomParameterColor;
                    return e;
                }
            }

            return e;
        }

        public CharacterSkinBoughtEvent BuyCharacterSkin(BuyCharacterSkin request)
        {
            var e = User.CreateEvent<CharacterSkinBoughtEvent>();
            e.CharacterTemplateId = request.CharacterTemplateId;
            e.SkinTemplateId = request.SkinTemplateId;

            var c = FindCharacter(e.CharacterTemplateId);
            if (c == null)
            {
                e.R = CharacterSkinBoughtEvent.Result.InvalidCharacterTemplateId;
                return e;
            }

            // The skin must exist in the character's template and have Unlock data; skins without
            // Unlock cannot be bought this way.
            var st = c.Template.Skins.FindElement(e.SkinTemplateId);
            if (st == null || st.Unlock == null)
            {
                e.R = CharacterSkinBoughtEvent.Result.InvalidSkinTemplateId;
                return e;
            }

            var s = c.Skins.FirstOrDefault(sk => sk.TemplateId == e.SkinTemplateId);
            if (s != null)
            {
                e.R = CharacterSkinBoughtEvent.Result.SkinAlreadyBought;
                return e;
            }

            // Fragments are checked before currency. A failed item decrease is mapped to a skin
            // result with AsSkin.
            if (st.Unlock.FragmentTemplateId != null)
            {
                e.ItemDecreased = Package.DecreaseItem(new ItemProps
                {
                    Id = st.Unlock.FragmentTemplateId,
                    Amount = st.Unlock.FragmentCount.Value
                });

                if (e.ItemDecreased.R != ItemDecreasedEvent.Result.Ok)
                {
                    e.R = e.ItemDecreased.R.AsSkin();
                    return e;
                }
            }

            if (st.Unlock.CurrencyType != null)
            {
                var cp = User.GetCurrencyProperty(st.Unlock.CurrencyType.Value);
                e.CurrencyDecreased = cp.Decrease(st.Unlock.CurrencyAmount.Value);
                if(e.CurrencyDecreased == null)
                {
                    e.R = CharacterSkinBoughtEvent.Result.NotEnoughCurrency;
                    return e;
                }
            }

            // Only this path sets R explicitly, so a purchase with neither fragment nor currency
            // cost still ends Ok.
            e.R = CharacterSkinBoughtEvent.Result.Ok;
            return e;
        }

        //// Event handler functions define here begin ////

        internal override void OnApplyEvent(Event @event)
        {
            switch (@event)
            {
                case DefaultCharacterUpdatedEvent e:
                    OnDefaultCharacterUpdatedEvent(e);
                    break;

                case CharacterBoughtEvent e:
                    OnCharacterBoughtEvent(e);
                    break;

                case AllCharactersUnlockedEvent e:
                    OnAllCharactersUnlockedEvent(e);
                    break;

                case CharacterSkinSavedEvent e:
                    OnCharacterSkinSavedEvent(e);
                    break;

                case CharacterSkinBoughtEvent e:
                    OnCharacterSkinBoughtEvent(e);
                    break;
            }
        }

        void OnDefaultCharacterUpdatedEvent(DefaultCharacterUpdatedEvent e)
        {
            if (e.R != DefaultCharacterUpdatedEvent.Result.Ok)
                return;

            var c = FindCharacter(e.CharacterTemplateId);
            // The character's template role decides which default slot changes. Any role other
            // than Cat writes the mouse default.
            if (c.Template.Role == CharacterRole.Cat)
                State.DefaultCatTemplateId = e.CharacterTemplateId;
            else
                State.DefaultMouseTemplateId = e.CharacterTemplateId;

            c.CurrentSkinTemplateId = e.SkinTemplateId;
        }

        void OnCharacterBoughtEvent(CharacterBoughtEvent e)
        {
            if (e.R != CharacterBoughtEvent.Result.Ok)
                return;

            // The new character is built by User.CreateInitialCharacter. The currency sub-events
            // are applied only after the character has been added.
            var cs = User.CreateInitialCharacter(e.CharacterTemplateId);
            m_characters.Add(e.CharacterTemplateId, new Character(cs));
            
            if (e.CurrencyDecreaseds != null)
            {
                foreach (var ce in e.CurrencyDecreaseds)
                    User.ApplyEvent(ce);
            }
        }

        void OnAllCharactersUnlockedEvent(AllCharactersUnlockedEvent e)
        {
            // Ignores R and skips characters already owned, so applying the event twice adds
            // nothing twice.
            foreach(var ct in DataConfig.Characters.GetElements())
            {
                if(FindCharacter(ct.Id) == null)
                {
                    var cs = User.CreateInitialCharacter(ct.Id);
                    m_characters.Add(ct.Id, new Character(cs));
                }
            }
        }

        void OnCharacterSkinSavedEvent(CharacterSkinSavedEvent e)
        {
            if (e.R != CharacterSkinSavedEvent.Result.Ok)
                return;

            var c = FindCharacter(e.CharacterTemplateId);
            var s = c.Skins.First(sk => sk.TemplateId == e.SkinTemplateId);
            foreach (var cp in e.CustomParameters)
            {
                // First throws if a name is missing, so this relies on SaveCharacterSkin having
                // checked every name.
                var scp = s.CustomParameters.First(p => p.Name == cp.Name);
                scp.Color = cp.Color;
            }
        }

        void OnCharacterSkinBoughtEvent(CharacterSkinBoughtEvent e)
        {
            if (e.R != CharacterSkinBoughtEvent.Result.Ok)
                return;

            // The item decrease goes straight to Package.OnApplyEvent, while the currency decrease
            // goes through User.ApplyEvent. Both happen before the skin is added.
            if (e.ItemDecreased != null)
                Package.OnApplyEvent(e.ItemDecreased);

            if (e.CurrencyDecreased != null)
                User.ApplyEvent(e.CurrencyDecreased);

            var c = FindCharacter(e.CharacterTemplateId);
            var st = c.Template.Skins.FindElement(e.SkinTemplateId);
            // The bought skin starts from the template's default skin, not from any parameters in
            // the request.
            c.AddSkin(st.CreateDefaultSkin());
        }

        public Character FindCharacter(String templateId)
        {
            // TryGetValue leaves c null when the id is not owned, so callers get null instead of
            // an exception.
            m_characters.TryGetValue(templateId, out var c);
            return c;
        }

        //// Properties define here begin ////

        public IEnumerable<Character> AllCharacters => m_characters.Values;

        /// <summary>
        /// The filter runs again on each enumeration, so it always reflects the current
        /// m_characters.
        /// </summary>
        public IEnumerable<Character> AllCats => AllCharacters.Where(c => c.Template.Role == CharacterRole.Cat);

        public IEnumerable<Character> AllMice => AllCharacters.Where(c => c.Template.Role == CharacterRole.Mouse);

        public String DefaultCatTemplateId => State.DefaultCatTemplateId;

        public String DefaultMouseTemplateId => State.DefaultMouseTemplateId;
    }
}
