/*
 * Keeps a player's profile, level, experience, currencies and daily sign-in record, and handles
 * player requests in two phases. Request methods check input against DataConfig and the current
 * State and return an event whose R holds the outcome; they read State but do not write it.
 * OnApplyEvent later changes State from that event and skips any whose R is not Ok. Currency and
 * item rewards come back as nested events and are applied when their parent event is applied.
 * Sign-in times are stored as an ascending list of timestamps, and LastSignTime treats the final
 * entry as the most recent.
 */
using Brivabex.Protocol;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Profile values are read from State, the snapshot held by the generic base; only the two
    /// currency properties are kept as separate objects.
    /// </summary>
    public sealed class PlayerContext : GameplayContext<PlayerSnapshot>, IPlayerDetail, IPlayer
    {
        /// <summary>
        /// In OnExpIncreasedEvent the second argument is the number of levels gained and the third
        /// is the level after the gain.
        /// </summary>
        public delegate void LevelChangedEventHandler(PlayerContext sender, uint valueChanged, uint valueBeforeChanged);
        /// <summary>
        /// In OnExpIncreasedEvent the second argument is the experience gained and the third is the
        /// experience after the gain.
        /// </summary>
        public delegate void ExpChangedEventHandler(PlayerContext sender, uint valueChanged, uint valueBeforeChanged);

        /// <summary>
        /// Raised only while an ExpIncreasedEvent is applied, after State already holds the new
        /// values, and only when the level actually changed.
        /// </summary>
        public event LevelChangedEventHandler OnLevelIncreased;
        public event ExpChangedEventHandler OnExpIncreased;

        /// <summary>显示玩家名</summary>
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(State.DisplayName))
                    return null;

                // Names starting with two underscores are hidden. CharVerify and
                // ValidateChannelDisplayName both reject underscores, so names like these never
                // come from ChangePlayerName or channel setup.
                if (State.DisplayName.StartsWith("__"))
                    return null;

                return State.DisplayName;
            }
        }

        /// <summary>玩家图标</summary>
        public PlayerIcon PlayerIcon { get { return State.PlayerIcon; } }

        /// <summary>自定义玩家名</summary>
        /// <remarks>不做任何的修改</remarks>
        public string InternalDisplayName { get { return State.DisplayName; } }

        /// <summary>玩家等级</summary>
        public uint Level { get { return State.Level; } }

        /// <summary>经验</summary>
        public uint Exp { get { return State.Exp; } }

        /// <summary>金币</summary>
        public CurrencyProperty Gold { get { return m_gold; } }
        /// <summary>
        /// Built once in the constructor from the snapshot's gold value and the gold currency
        /// config.
        /// </summary>
        CurrencyProperty m_gold;

        /// <summary>钻石</summary>
        public CurrencyProperty Diamonds { get { return m_diamonds; } }
        CurrencyProperty m_diamonds;

        /// <summary>签名</summary>
        public string Signature { get { return State.Signature; } }

        /// <summary>性别</summary>
        public Gender Gender { get { return State.Gender; } }

        /// <summary>所在地</summary>
        public string Location { get { return State.Location; } }

        /// <summary>签到：连日数</summary>
        public uint ContinuousSignCount { get { return State.ContinuousSignCount; } }

        /// <summary>上次签到时间</summary>
        /// <remarks>空是未签到</remarks>
        private long? LastSignTime { get { return State.SignInTimes == null || State.SignInTimes.Count == 0 ? null : (long?)State.SignInTimes.Last(); } }

        #region IPlayerDetail

        /// <summary>
        /// These explicit interface members only forward to other contexts. The ladder values are
        /// null when LadderTournament has no current season.
        /// </summary>
        uint IPlayerDetail.FollowingCount { get { return Contacts.FollowingCount; } }

        uint IPlayerDetail.FollowerCount { get { return Contacts.FollowerCount; } }

        uint? IPlayer.LadderSeasonId { get { return LadderTournament.CurrentSeason?.Id; } }

        LadderTier? IPlayer.LadderTier { get { return LadderTournament.CurrentSeason?.Tier; } }

        uint? IPlayer.LadderTierCups { get { return LadderTournament.CurrentSeason?.TierCups; } }

        uint IPlayerDetail.LikedCount { get { return Contacts.LikedCount; } }

        BattleTutorialProgress IPlayerDetail.TutorialProgress { get { return Battle.TutorialProgress; } }

        bool IPlayerDetail.IsLogin { get { return Channel.IsLogin; } }

        #endregion

        /// <summary>
        /// Each currency property gets its config entry, found by currency type, and its starting
        /// amount from the snapshot.
        /// </summary>
        internal PlayerContext(UserEntity user, PlayerSnapshot snapshot)
            : base(user, snapshot)
        {
            m_gold = new CurrencyProperty(user, DataConfig.User.Currencies.FindElement(CurrencyType.Gold), snapshot.Gold);
            m_diamonds = new CurrencyProperty(user, DataConfig.User.Currencies.FindElement(CurrencyType.Diamond), snapshot.Diamonds);
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure sets R. Empty input and an
        /// external forbidden-words failure are caught before trimming. After trimming come empty,
        /// characters, same as the current name, length and the built-in keyword list. If no check
        /// fails, R keeps the value CreateEvent gave it. For example, "  Bob  " becomes "Bob"
        /// before the comparisons, while "  " fails as EmptyNewName only after trimming.
        /// </summary>
        public PlayerNameChangedEvent ChangePlayerName(ChangePlayerName request, IForbiddenWordsResult forbiddenWordsResult = null)
        {
            PlayerNameChangedEvent e = User.CreateEvent<PlayerNameChangedEvent>();
            e.NewName = request.NewName;
            if (string.IsNullOrEmpty(request.NewName))
                e.R = PlayerNameChangedEvent.Result.EmptyNewName;
            else if (forbiddenWordsResult != null && !forbiddenWordsResult.Success)
                e.R = PlayerNameChangedEvent.Result.ForbiddenKeywords;
            else
            {
                // Trims the caller's request object in place, so the caller also sees the trimmed
                // name.
                request.NewName = request.NewName.Trim();
                e.NewName = request.NewName;
                if (string.IsNullOrEmpty(request.NewName))
                    e.R = PlayerNameChangedEvent.Result.EmptyNewName;
                else if (!CharVerify(request.NewName))
                    e.R = PlayerNameChangedEvent.Result.InvalidNewName;
                else if (request.NewName == State.DisplayName)
                    e.R = PlayerNameChangedEvent.Result.SameAsOldName;
                else if (request.NewName.Length > DataConfig.User.MaxPlayerNameLength)
                    e.R = PlayerNameChangedEvent.Result.OutOfMaxLength;
                else if (DataConfig.ForbiddenKeywords.Match(request.NewName))
                    e.R = PlayerNameChangedEvent.Result.ForbiddenKeywords;
            }
            return e;
        }

        /// <summary>
        /// char.IsLetterOrDigit is Unicode-aware, so letters from any script pass, while spaces,
        /// underscores and punctuation fail. An empty string would pass, but ChangePlayerName
        /// rejects empty names before calling this.
        /// </summary>
        private bool CharVerify(string newName)
        {
            foreach (char c in newName)
            {
                if (!char.IsLetterOrDigit(c))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// R becomes Ok only when an icon manifest exists for the id and ObjectStorage reports it
        /// as complete.
        /// </summary>
        public UserIconChangedEvent ChangeUserIcon(ChangeUserIcon request)
        {
            var e = User.CreateEvent<UserIconChangedEvent>();
            e.NewIconId = request.NewIconId;

            var manifest = ObjectStorage.FindObjectManifest(ObjectStorageType.Icon, request.NewIconId);
            if (manifest == null)
                e.R = UserIconChangedEvent.Result.IconManifestNotExist;
            else if (!ObjectStorage.IsObjectManifestCompleted(manifest))
                e.R = UserIconChangedEvent.Result.IconManifestNotComplete;
            else
                e.R = UserIconChangedEvent.Result.Ok;

            return e;
        }

        /// <summary>
        /// CalculateExp gets the gain, the current level and experience, and MaxLevel, and it
        /// writes the resulting level and experience into the event. LevelIncreased is the
        /// resulting level minus the current level, so it is zero when no level is reached. State
        /// is not changed until the event is applied.
        /// </summary>
        internal ExpIncreasedEvent IncreaseExp(uint expIncreased)
        {
            var e = User.CreateEvent<ExpIncreasedEvent>();
            DataConfig.User.LevelUpExps.CalculateExp(expIncreased, Level, Exp, DataConfig.User.LevelUpExps.MaxLevel, out e.LevelAfterIncreased, out e.ExpAfterIncreased);
            e.ExpIncreased = expIncreased;
            e.LevelIncreased = e.LevelAfterIncreased - Level;

            return e;
        }

        /// <summary>
        /// The currency list is created only when a currency is requested, so a null list means no
        /// currency change. The nested events are applied later by OnResourcesIncreasedEvent, not
        /// here.
        /// </summary>
        public ResourcesIncreasedEvent IncreaseResources(IncreaseResources request)
        {
            var e = User.CreateEvent<ResourcesIncreasedEvent>();
            if (request.Gold != null)
            {
                if (e.CurrencyIncreaseds == null)
                    e.CurrencyIncreaseds = new List<CurrencyIncreasedEvent>();
                e.CurrencyIncreaseds.Add(User.Player.Gold.Increase(request.Gold.Value));
            }
            if (request.Diamond != null)
            {
                if (e.CurrencyIncreaseds == null)
                    e.CurrencyIncreaseds = new List<CurrencyIncreasedEvent>();
                e.CurrencyIncreaseds.Add(User.Player.Diamonds.Increase(request.Diamond.Value));
            }
            if (request.Exp != null)
            {
                e.ExpIncreased = IncreaseExp(request.Exp.Value);
            }
            return e;
        }

        /// <summary>
        /// A null or empty signature skips every check and is accepted, so it clears the signature
        /// when applied. Unlike ChangePlayerName, the external forbidden-words result is checked
        /// only after the same-value and length checks. Whitespace-only input trims to an empty
        /// string and is accepted unless the stored signature is already empty.
        /// </summary>
        public SignatureChangedEvent ChangeSignature(ChangeSignature request, IForbiddenWordsResult forbiddenWordsResult = null)
        {
            var e = User.CreateEvent<SignatureChangedEvent>();
            e.Signature = request.Signature;
            if (!string.IsNullOrEmpty(e.Signature))
            {
                e.Signature = e.Signature?.Trim();
                if (e.Signature == State.Signature)
                    e.R = SignatureChangedEvent.Result.SameAsOldSignature;
                else if (e.Signature.Length > DataConfig.User.MaxSignatureLength)
                    e.R = SignatureChangedEvent.Result.OutOfMaxLength;
                else if (forbiddenWordsResult != null && !forbiddenWordsResult.Success)
                    e.R = SignatureChangedEvent.Result.ForbiddenKeywords;
                else if (DataConfig.ForbiddenKeywords.Match(e.Signature))
                    e.R = SignatureChangedEvent.Result.ForbiddenKeywords;
            }
            return e;
        }

        public GenderChangedEvent ChangeGender(ChangeGender request)
        {
            var e = User.CreateEvent<GenderChangedEvent>();
            e.Gender = request.Gender;
            // Enum.IsDefined rejects values cast from numbers that are not declared members of
            // Gender.
            if (!Enum.IsDefined(typeof(Gender), request.Gender))
                e.R = GenderChangedEvent.Result.InvalidGender;
            return e;
        }

        public LocationChangedEvent ChangeLocation(ChangeLocation request)
        {
            var e = User.CreateEvent<LocationChangedEvent>();
            // No checks are made, so any value, including null, is stored when the event is
            // applied.
            e.Location = request.Location;
            return e;
        }

        public SystemIconIdChangedEvent ChangeSystemIconId(ChangeSystemIconId request)
        {
            var e = User.CreateEvent<SystemIconIdChangedEvent>();
            e.SystemIconId = request.SystemIconId;
            // Only ids listed in the configured SystemIconIds are accepted.
            if (!DataConfig.User.SystemIconIds.Contains(request.SystemIconId))
                e.R = SystemIconIdChangedEvent.Result.InvalidSystemIconId;
            return e;
        }

        public SignedInEvent SignIn(SignIn request)
        {
            SignedInEvent e = User.CreateEvent<SignedInEvent>();

            // The sign-in day is the date of the current time after conversion to the server reset
            // time. Every stored time is therefore the start of a reset day, and that is what lets
            // SetSignInEvent and IsSignIn match timestamps exactly.
            DateTime signDate = ServerTimeHelper.ToServerResetTime(ServerTimeHelper.UtcNow).Date;
            long signTime = ServerTimeHelper.ToTimestamp(signDate);

            SetSignInEvent(e, signDate, signTime);
            return e;
        }

        /// <summary>
        /// The duplicate check compares only against the last stored time. Reward events are
        /// created even though nothing is applied until OnSignedInEvent runs.
        /// </summary>
        private void SetSignInEvent(SignedInEvent e, DateTime signDate, long signTime)
        {
            long? lastSignTime = LastSignTime;
            if (lastSignTime != null && lastSignTime.Value == signTime)
            {
                e.R = SignedInEvent.Result.HasSignIn;
                return;
            }
            e.SignInTime = signTime;

            // 奖励
            SignInConfig config = DataConfig.User.SignIn.FindSegment(signDate);
            // With no configured segment for the date, no reward is produced and the sign-in is
            // rejected.
            if (config == null)
            {
                e.R = SignedInEvent.Result.NoSegment;
                return;
            }

            // 每日签到
            RewardConfig everyDayReward = config.FindEveryDayReward(signDate);
            // Each reward currency is looked up by id, and null increase events are filtered out
            // of the result.
            if (everyDayReward.Currencies != null)
                e.EveryDaySignCurrencyIncreaseds = everyDayReward.Currencies.Select(c => new { config = c, e = User.GetCurrencyProperty(c.Id).Increase(c.Amount) }).Where(a => a.e != null).Select(a => a.e).ToArray();
            if (everyDayReward.Items != null)
                e.EveryDaySignItemIncreaseds = everyDayReward.Items.Select(i => User.Package.IncreaseItem(new ItemProps { Id = i.Id, Amount = i.Amount })).ToArray();

            // 连续签到
            if (lastSignTime != null)
            {
                long elapsedTimespanMs = signTime - lastSignTime.Value;

                // TimeSpan.Days truncates toward zero. Two stored reset-day starts one day apart
                // give 1, and a gap of several days gives more than 1.
                var elapsedDays = TimeSpan.FromMilliseconds(elapsedTimespanMs).Days;

                // A gap over one day restarts the streak at 1. A gap of exactly one day adds one,
                // wrapping by the Count of the last ContinuousSigns entry; with a Count of 7, a
                // count of 6 becomes 7 % 7 = 0 and a count of 5 becomes 6. A gap of zero or less,
                // which happens when the new day is earlier than the last one, throws.
                if (elapsedDays > 1)
                    e.ContinuousSignInCount = 1;
                else if (elapsedDays == 1)
                    e.ContinuousSignInCount = (ContinuousSignCount + 1) % config.ContinuousSigns.Last().Count;
                else
                    throw new InvalidOperationException("Same Day SignIn.");

                // Looked up with the wrapped count. A first-ever sign-in takes the else branch and
                // gets no streak reward.
                RewardConfig continuousSignReward = config.FindContinuousSignReward(e.ContinuousSignInCount.Value);
                if (continuousSignReward != null)
                {
                    if (continuousSignReward.Currencies != null)
                        e.ContinuousSignCurrencyIncreaseds = continuousSignReward.Currencies.Select(c => new { config = c, e = User.GetCurrencyProperty(c.Id).Increase(c.Amount) }).Where(a => a.e != null).Select(a => a.e).ToArray();
                    if (continuousSignReward.Items != null)
                        e.ContinuousSignItemIncreaseds = continuousSignReward.Items.Select(i => User.Package.IncreaseItem(new ItemProps { Id = i.Id, Amount = i.Amount })).ToArray();
                }
            }
            else
                e.ContinuousSignInCount = 1;// 首次签到
        }

        /// <summary>
        /// Records a past or chosen day without giving rewards. The duplicate check rejects a date
        /// within one day of any stored time, in either direction. request.Date is stored as given
        /// and is not moved to the reset-day start.
        /// </summary>
        public SignInDaySetEvent SetSignInDay(SetSignInDay request)
        {
            SignInDaySetEvent e = User.CreateEvent<SignInDaySetEvent>();

            long signTime = request.Date;
            // This converted date is used only to find the configured segment.
            var date = ServerTimeHelper.ToUtcTime(request.Date);
            if (State.SignInTimes != null && State.SignInTimes.Any(s => TimeSpan.FromMilliseconds(s - signTime).Days == 0))
            {
                e.R = SignInDaySetEvent.Result.HasSignIn;
                return e;
            }
            e.SignInTime = signTime;

            // 奖励
            SignInConfig config = DataConfig.User.SignIn.FindSegment(date);
            if (config == null)
            {
                e.R = SignInDaySetEvent.Result.NoSegment;
                return e;
            }

            if (State.SignInTimes != null && State.SignInTimes.Count > 0)
            {
                // 插入日期
                List<long> reOrderdSignTimes = State.SignInTimes.ToList();
                // The new time goes before the first stored time greater than it, which keeps the
                // list ascending. Index stays null when the new time is appended, and
                // OnSignInSetEvent reads it the same way.
                int insertIndex = reOrderdSignTimes.FindIndex(s => signTime < s);
                if (insertIndex >= 0)
                {
                    reOrderdSignTimes.Insert(insertIndex, signTime);
                    e.Index = insertIndex;
                }
                else
                    reOrderdSignTimes.Add(signTime);

                // 连续签到次数
                e.ContinuousSignInCount = 1;// 首次签到
                // Walks back from the newest entry, adding one for each one-day gap and stopping
                // at the first larger gap. The streak therefore ends at the latest entry, not at
                // the inserted one. For example, with days 1, 2, 3 and 5 stored, inserting day 4
                // gives 1 plus four gaps, which is 5, before wrapping.
                for (int i = reOrderdSignTimes.Count - 1; i >= 0; i--)
                {
                    if (i - 1 < 0)
                        break;

                    var elapsedDays = TimeSpan.FromMilliseconds(reOrderdSignTimes[i] - reOrderdSignTimes[i - 1]).Days;
                    if (elapsedDays > 1)
                        break;
                    if (elapsedDays == 1)
                        e.ContinuousSignInCount++;
                }
                // Wraps the same way as SignIn, by the Count of the last ContinuousSigns entry.
                e.ContinuousSignInCount = e.ContinuousSignInCount % config.ContinuousSigns.Last().Count;
            }
            else
            {
                e.ContinuousSignInCount = 1;// 首次签到
            }
            return e;
        }

        public QueryUserViewsAck QueryUserViews(QueryUserViews request)
        {
            // Only checks the number of requested ids against MaxQueryUserCount. The
            // acknowledgement is created directly rather than through CreateEvent, and no user
            // data is filled in here.
            var e = new QueryUserViewsAck();
            if (request.UserIds == null || request.UserIds.Length == 0)
                e.R = QueryUserViewsAck.Result.MissingUsers;
            else if (request.UserIds.Length > DataConfig.User.MaxQueryUserCount)
                e.R = QueryUserViewsAck.Result.OutOfMaxCount;
            return e;
        }


        /// <summary>当天是否签到</summary>
        public bool IsSignIn(DateTime date)
        {
            // BinarySearch needs the list in ascending order and looks for an exact match. The
            // date must convert to the same timestamp that was stored, and a null list gives -1,
            // which means false.
            var index = State.SignInTimes?.BinarySearch(ServerTimeHelper.ToTimestamp(date)) ?? -1;
            return index >= 0;
        }

        /// <summary>
        /// Writes State directly without an event. Each value is overwritten only when it is
        /// present after cleaning, and an icon URL switches the icon type to Channel.
        /// </summary>
        internal void InitializeChannel(string displayName, Gender? gender, string channelIconUrl)
        {
            displayName = ValidateChannelDisplayName(displayName);
            if (!string.IsNullOrEmpty(displayName))
                State.DisplayName = displayName;
            if (gender != null)
                State.Gender = gender.Value;
            if (!string.IsNullOrEmpty(channelIconUrl))
            {
                State.PlayerIcon.IconType = IconType.Channel;
                State.PlayerIcon.ChannelIconUrl = channelIconUrl;
            }
        }

        /// <summary>
        /// Keeps only letters and digits and stops once MaxPlayerNameLength characters are kept.
        /// For example, "A b_c!" becomes "Abc". The result is null when nothing is left, when it
        /// matches a forbidden keyword, or when the input was null.
        /// </summary>
        private string ValidateChannelDisplayName(string displayName)
        {
            if (displayName != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var c in displayName)
                {
                    if (char.IsLetterOrDigit(c))
                        sb.Append(c);
                    if (sb.Length >= DataConfig.User.MaxPlayerNameLength)
                        break;
                }
                displayName = sb.ToString();
                if (displayName.Length == 0 || DataConfig.ForbiddenKeywords.Match(displayName))
                    displayName = null;
            }
            return displayName;
        }

        #region Event Applying

        /// <summary>
        /// Chooses a handler by the event's runtime type. Event types not listed here are ignored.
        /// </summary>
        internal override void OnApplyEvent(Event @event)
        {
            switch (@event)
            {
                case PlayerNameChangedEvent ee:
                    OnPlayerNameChangedEvent(ee);
                    break;
                case UserIconChangedEvent ee:
                    OnUserIconChangedEvent(ee);
                    break;
                case ExpIncreasedEvent ee:
                    OnExpIncreasedEvent(ee);
                    break;
                case ResourcesIncreasedEvent ee:
                    OnResourcesIncreasedEvent(ee);
                    break;
                case SignatureChangedEvent ee:
                    OnSignatureChangedEvent(ee);
                    break;
                case GenderChangedEvent ee:
                    OnGenderChangedEvent(ee);
                    break;
                case LocationChangedEvent ee:
                    OnLocationChangedEvent(ee);
                    break;
                case SystemIconIdChangedEvent ee:
                    OnSystemIconIdChangedEvent(ee);
                    break;
                case SignedInEvent ee:
                    OnSignedInEvent(ee);
                    break;
                case SignInDaySetEvent ee:
                    OnSignInSetEvent(ee);
                    break;
            }
        }

        /// <summary>
        /// Apply handlers that check R change nothing for rejected requests. The name is stored
        /// exactly as the request method trimmed it.
        /// </summary>
        private void OnPlayerNameChangedEvent(PlayerNameChangedEvent e)
        {
            if (e.R != PlayerNameChangedEvent.Result.Ok)
                return;

            State.DisplayName = e.NewName;
        }

        private void OnUserIconChangedEvent(UserIconChangedEvent e)
        {
            if (e.R != UserIconChangedEvent.Result.Ok)
                return;

            // Switches the icon type to User together with the id, so the icon's type follows the
            // last successful change.
            State.PlayerIcon.IconType = IconType.User;
            State.PlayerIcon.UserIconId = e.NewIconId;
        }

        /// <summary>
        /// There is no R check here. Level and experience are replaced with the absolute values
        /// computed when the event was created, and the notifications fire only after State is
        /// updated.
        /// </summary>
        private void OnExpIncreasedEvent(ExpIncreasedEvent e)
        {
            State.Level = e.LevelAfterIncreased;
            State.Exp = e.ExpAfterIncreased;
            if (e.LevelIncreased != 0)
                OnLevelIncreased?.Invoke(this, e.LevelIncreased, e.LevelAfterIncreased);
            if (e.ExpIncreased != 0)
                OnExpIncreased?.Invoke(this, e.ExpIncreased, e.ExpAfterIncreased);
        }

        /// <summary>
        /// Nested currency events go through User.ApplyEvent so that their own context handles
        /// them. Experience is applied directly through the local handler.
        /// </summary>
        private void OnResourcesIncreasedEvent(ResourcesIncreasedEvent e)
        {
            if (e.CurrencyIncreaseds != null && e.CurrencyIncreaseds.Count > 0)
            {
                foreach (var item in e.CurrencyIncreaseds)
                    User.ApplyEvent(item);
            }
            if (e.ExpIncreased != null)
                OnExpIncreasedEvent(e.ExpIncreased);
        }

        private void OnSignatureChangedEvent(SignatureChangedEvent e)
        {
            if (e.R != SignatureChangedEvent.Result.Ok)
                return;

            State.Signature = e.Signature;
        }

        private void OnGenderChangedEvent(GenderChangedEvent e)
        {
            if (e.R != GenderChangedEvent.Result.Ok)
                return;

            State.Gender = e.Gender;
        }

        private void OnLocationChangedEvent(LocationChangedEvent e)
        {
            if (e.R != LocationChangedEvent.Result.Ok)
                return;

            State.Location = e.Location;
        }

        private void OnSystemIconIdChangedEvent(SystemIconIdChangedEvent e)
        {
            if (e.R != SystemIconIdChangedEvent.Result.Ok)
                return;

            State.PlayerIcon.IconType = IconType.System;
            State.PlayerIcon.SystemIconId = e.SystemIconId;
        }

        /// <summary>
        /// The streak count is replaced, and the time is appended at the end, which is what
        /// LastSignTime expects. Currency rewards go through User.ApplyEvent, while item rewards
        /// are passed straight to the package.
        /// </summary>
        private void OnSignedInEvent(SignedInEvent e)
        {
            if (e.R != SignedInEvent.Result.Ok)
                return;

            if (State.SignInTimes == null)
                State.SignInTimes = new List<long>();

            State.ContinuousSignCount = e.ContinuousSignInCount.Value;

            State.SignInTimes.Add(e.SignInTime.Value);

            if (e.EveryDaySignCurrencyIncreaseds != null)
            {
                // 每日签到
                foreach (CurrencyIncreasedEvent item in e.EveryDaySignCurrencyIncreaseds)
                    User.ApplyEvent(item);
            }
            if (e.EveryDaySignItemIncreaseds != null)
            {
                foreach (var item in e.EveryDaySignItemIncreaseds)
                    User.Package.OnApplyEvent(item);
            }

            if (e.ContinuousSignCurrencyIncreaseds != null)
            {
                // 连续签到
                foreach (CurrencyIncreasedEvent item in e.ContinuousSignCurrencyIncreaseds)
                    User.ApplyEvent(item);
            }
            if (e.ContinuousSignItemIncreaseds != null)
            {
                foreach (var item in e.ContinuousSignItemIncreaseds)
                    User.Package.OnApplyEvent(item);
            }
        }

        /// <summary>
        /// The stored index was computed against the list as it was when the event was created.
        /// Inserting at that index keeps the list ascending only if no other sign-in time was added
        /// in between.
        /// </summary>
        private void OnSignInSetEvent(SignInDaySetEvent e)
        {
            if (e.R != SignInDaySetEvent.Result.Ok)
                return;

            if (State.SignInTimes == null)
                State.SignInTimes = new List<long>();

            if (e.Index != null)
                State.SignInTimes.Insert(e.Index.Value, e.SignInTime.Value);
            else
                State.SignInTimes.Add(e.SignInTime.Value);

            State.ContinuousSignCount = e.ContinuousSignInCount.Value;
        }

        #endregion
    }
}
