using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Brivabex;
using Brivabex.App;
using Brivabex.Main;
using Brivabex.Network;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The lobby through the client's own code: the start against the lobby server stand-in, login,
    /// the main window, and each lobby screen opened by its button.
    /// </summary>
    [Collection("Client")]
    public class LobbyTests
    {
        [Fact]
        public void LoginReachesMainWindowAndOpensLobbyScreens()
        {
            // The start against a new server stand-in: a first start offers the channel's sign-in, where QQ is
            // pressed (ClientHost), and the login makes a new player.
            ClientHost.Start();

            // A new player names himself first.
            var nameBox = WaitFor<Brivabex.UI.InputBox>();
            nameBox.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>().text = "Tester";
            Click(nameBox.transform.Find("ButtonGroup1/Button0"));

            // The sign-in calendar opens on the first login of the day; signing in pays today's reward.
            var signIn = WaitFor<SignInWindow>();
            var today = ServerTimeHelper.ToServerResetTime(ServerTimeHelper.UtcNow).Date;
            Assert.Equal(DateTime.DaysInMonth(today.Year, today.Month), signIn.transform.Find("Days").childCount - 1);
            var player = AppRuntime.User.Entity.Player;
            var wealth = player.Gold.Value + player.Diamonds.Value;
            Click(signIn.transform.Find("SignInButton"));
            var rewards = WaitFor<RewardsWindow>();
            Assert.True(player.IsSignIn(today));
            Assert.True(player.Gold.Value + player.Diamonds.Value > wealth, "no sign-in reward");
            Click(rewards.transform.Find("ConfirmButton"));

            var main = WaitFor<MainWindow>();
            // The lobby's own first requests end before a screen is opened: the server's announcement shows, today's MVPs are fetched.
            var announcement = WaitFor<AnnouncementWindow>();
            Assert.Equal(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "data", "Announcement.txt")).Trim(), announcement.transform.Find("Announcement/Viewport/Content/Text").GetComponent<UnityEngine.UI.Text>().text);
            Click(announcement.transform.Find("ConfirmButton"));
            Assert.True(Until(() => GameApp.Instance.DirectorStack.Top is MainDirector));
            Assert.Equal("1", main.transform.Find("Status/Level").GetComponent<UnityEngine.UI.Text>().text);

            // Home page: daily missions listed, each with its name.
            Click(main.transform.Find("EntryBar/Home"));
            Assert.True(main.HomePage.Active);
            Click(main.transform.Find("Pages/Home/Pane_DailyMission"));
            var missions = WaitFor<DailyMissionWindow>();
            var slots = missions.transform.Find("Content").Cast<Transform>().Where(t => t.name.StartsWith("Slot") && t.gameObject.activeSelf).ToList();
            Assert.Equal(AppRuntime.User.Entity.Missions.EveryDayProcessMissions.Count(m => m != null), slots.Count);
            Assert.NotEmpty(slots);
            Assert.All(slots, slot => Assert.NotEqual("", slot.Find("Name").GetComponent<UnityEngine.UI.Text>().text));
            // A mission is swapped for a new one (the day's free swap).
            var swapped = AppRuntime.User.Entity.Missions.EveryDayProcessMissions.First(m => m != null).GroupId;
            Click(slots[0].Find("Close"));
            Assert.True(Until(() => AppRuntime.User.Entity.Missions.EveryDayProcessMissions.All(m => m?.GroupId != swapped)), "no new mission");
            Close(missions);

            // Player info: the card shows the player; a new signature goes to the server.
            Click(main.transform.Find("Pages/Home/Pane_PlayerInfo"));
            var info = WaitFor<PlayerInfoWindow>();
            Assert.Equal("Tester", info.transform.Find("PlayerInfoView/Name/Text").GetComponent<UnityEngine.UI.Text>().text);
            Click(info.transform.Find("PlayerInfoView/Signature"));
            var signatureBox = WaitFor<Brivabex.UI.InputBox>();
            signatureBox.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>().text = "Hello";
            Click(signatureBox.transform.Find("ButtonGroup2/Button0"));
            Assert.True(Until(() => signatureBox == null), "the signature box did not close");
            Assert.Equal("Hello", AppRuntime.User.Entity.Player.Signature);
            Assert.Equal("Hello", info.transform.Find("PlayerInfoView/Signature/Text").GetComponent<UnityEngine.UI.Text>().text);
            // The avatar: the card's portrait opens the panel, where another one is picked and confirmed.
            var card = info.GetComponentInChildren<Brivabex.UI.PlayerInfoWidget>();
            Click(card.transform.Find("Portrait/Image"));
            var picked = info.transform.Find("PlayerInfoView/ModifyPortrait/Portraits/Viewport/Content").Cast<Transform>().Skip(1)
                .Select(t => t.Find("Item/Mask/Image")).First(i => i.GetComponent<UnityEngine.UI.Image>().sprite.name != AppRuntime.User.Entity.Player.PlayerIcon.SystemIconId);
            Click(picked);
            Click(info.transform.Find("PlayerInfoView/ModifyPortrait/ConfirmButton"));
            var icon = picked.GetComponent<UnityEngine.UI.Image>().sprite;
            Assert.True(Until(() => AppRuntime.User.Entity.Player.PlayerIcon.SystemIconId == icon.name), "the avatar was not changed");
            Assert.True(Until(() => card.Portrait.sprite?.name == icon.name), "the card does not show the avatar");
            // The record tab: a new player, with no season, shows the best tier a new season starts at.
            Click(info.transform.Find("Tab/PlayerRecord/Toggle"));
            Assert.Equal(AppRuntime.StringTable["Tiers.Name:Bronze0"], info.transform.Find("PlayerRecordView/ScrollRect/Viewport/Content/DataStatistics/Left/Data/HistoryHighestRank/Text").GetComponent<UnityEngine.UI.Text>().text);
            Close(info);

            // Contacts: nobody followed yet; the list offers to follow a player by id.
            Click(main.transform.Find("Pages/Home/Pane_PlayerInfo/Following"));
            var contacts = WaitFor<ContactListWindow>();
            Assert.True(Until(() => contacts.transform.Find("ContactListView(Clone)/ScrollView/Viewport/Content/AddButton")?.gameObject.activeSelf == true), "no add button");
            Close(contacts);

            // The sign-in calendar again: today is signed.
            Click(main.transform.Find("Pages/Home/Pane_SignIn"));
            signIn = WaitFor<SignInWindow>();
            Assert.True(signIn.transform.Find("HasSignInButton").gameObject.activeSelf);
            Close(signIn);

            // Treasure chests: one widget per slot the package may hold, all empty for a new player.
            Click(main.transform.Find("Pages/Home/Pane_TreasureChest"));
            var chests = WaitFor<TreasureChestWindow>();
            var chestSlots = chests.transform.Find("Content").GetComponentsInChildren<Brivabex.UI.TreasureChestSlotWidget>();
            Assert.Equal((int)AppRuntime.User.Entity.Package.MaxTreasureSlotCount, chestSlots.Length);
            Assert.All(chestSlots, slot => Assert.False(slot.transform.Find("Item").gameObject.activeSelf));
            Close(chests);
            // A chest (from the developer's requests, with diamonds to open it at once) is opened and its reward credited.
            foreach (var request in new Func<Brivabex.Users.IRequest>[] { () => AppRuntime.User.IncreaseDevItems(new Brivabex.Protocol.Messages.IncreaseDevItems { ItemId = "WoodenChest", Count = 1 }), () => AppRuntime.User.IncreaseResources(null, 100, null) })
            {
                var sent = request();
                sent.Send();
                Assert.True(Until(() => sent.IsCompleted));
            }
            Click(main.transform.Find("Pages/Home/Pane_TreasureChest"));
            chests = WaitFor<TreasureChestWindow>();
            chestSlots = chests.transform.Find("Content").GetComponentsInChildren<Brivabex.UI.TreasureChestSlotWidget>();
            Click(chests.transform.Find("Content/Slot0"));
            var confirm = WaitFor<Brivabex.UI.MessageBox>();
            Click(confirm.transform.Find("ButtonGroup2/Button0"));
            Assert.True(Until(() => confirm == null && chestSlots[0].State == Brivabex.UI.TreasureChestSlotWidget.SlotState.Opening), "the chest did not start opening");
            Click(chests.transform.Find("Content/Slot0"));
            Click(WaitFor<Brivabex.UI.MessageBox>().transform.Find("ButtonGroup2/Button0"));
            var opened = WaitFor<TreasureChestOpenWindow>();
            Assert.Equal(0u, AppRuntime.User.Entity.Package.TreasureSlotCount);
            Assert.True(AppRuntime.User.Entity.Package.FindItemAmount("SkinFragment") > 0, "no reward");
            Click(opened.transform.Find("Skip"));
            var tap = WaitFor<Brivabex.UI.TapToContinueWindow>().transform.parent.Find("ModelBackground");
            Click(tap.Find("Image").gameObject.activeInHierarchy ? tap.Find("Image") : tap.Find("Text"));
            Assert.True(Until(() => opened == null), "the open chest did not close");
            Close(chests);

            // Feedback: the text and a contact go to the server, which acknowledges them.
            Click(main.transform.Find("Pages/Home/Pane_Feedback"));
            var feedback = WaitFor<FeedbackWindow>();
            feedback.transform.Find("ContactInformation/QQ/InputField").GetComponent<UnityEngine.UI.InputField>().text = "12345";
            feedback.transform.Find("Detail").GetComponent<UnityEngine.UI.InputField>().text = "Works.";
            Click(feedback.transform.Find("CommitButton"));
            var done = WaitFor<Brivabex.UI.MessageBox>();
            Click(done.transform.Find("ButtonGroup1/Button0"));
            Assert.True(Until(() => feedback == null));

            // Battle page: the world rankings (empty: a new player has no ladder season).
            Click(main.transform.Find("EntryBar/Battle"));
            Click(main.transform.Find("Pages/Battle/Pane_RankingList"));
            var rankings = WaitFor<RankingListWindow>();
            Assert.True(Until(() => rankings.transform.Find("RankingListViewHolder").childCount > 0), "no ranking list");
            Assert.Equal(AppRuntime.StringTable["RankingListWindow.NoRanking"], rankings.GetComponentInChildren<RankingListView>().transform.Find("SelfRank/Intro").GetComponent<UnityEngine.UI.Text>().text);
            Close(rankings);

            Click(main.transform.Find("Pages/Battle/Pane_TodayMvp"));
            var mvps = WaitFor<TodayMvpRankingListWindow>();
            Assert.True(Until(() => mvps.transform.Find("Tips").GetComponent<UnityEngine.UI.Text>().text != ""), "no round time");
            Close(mvps);

            // Status bar: settings (the music switch flips the stored preference).
            Click(main.transform.Find("Status/Settings"));
            var settings = WaitFor<SettingsWindow>();
            var music = AppRuntime.AudioControl.PreferenceMusicEnabled;
            Click(settings.transform.Find("SwitchMusic/Hit"));
            Assert.Equal(!music, (bool)AppRuntime.AudioControl.PreferenceMusicEnabled);
            Assert.Equal(!music, settings.transform.Find("SwitchMusic").GetComponent<Brivabex.UI.CmToggle>().isOn);
            // The battle layout: saving it stores it with the player.
            Click(settings.transform.Find("Buttons/CustomLayout"));
            var layout = WaitFor<CustomBattleLayoutWindow>();
            Click(layout.transform.Find("Controls/Save"));
            Assert.True(Until(() => layout == null), "the layout window did not close");
            Assert.Contains("Joystick", AppRuntime.User.Entity.Battle.BattleLayout);
            Close(settings);

            // Sharing: the menu offers the QR code, which shows the app's address as a picture.
            Click(main.transform.Find("Status/Share"));
            var share = WaitFor<ShareWindow>();
            Click(share.transform.Find("QRCode"));
            var qr = WaitFor<QRCodeWindow>();
            Assert.True(Until(() => qr.transform.Find("Code").gameObject.activeSelf), "no QR code");
            Assert.True(qr.transform.Find("Code").GetComponent<UnityEngine.UI.RawImage>().texture.width > 0);
            Close(qr);

            // Scanning: the camera window opens and closes.
            Click(main.transform.Find("Status/Scan"));
            var scan = WaitFor<QRScanWindow>();
            Assert.True(Until(() => scan.transform.Find("ButtonClose").gameObject.activeSelf), "the camera did not start");
            Click(scan.transform.Find("ButtonClose"));
            Assert.True(Until(() => scan == null));

            // Cyclopedia page: items and maps, one row each, the first selected.
            Click(main.transform.Find("EntryBar/Cyclopedia"));
            Click(main.transform.Find("Pages/Cyclopedia/Pane_Items"));
            var items = WaitFor<ItemListWindow>();
            var itemRows = items.transform.Find("ItemList/Viewport/Content").Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
            Assert.Equal(DataConfig.Items.PickableItems.Select(i => i.Id).OrderBy(id => id), itemRows.Select(t => t.name).OrderBy(id => id));
            Assert.Equal(AppRuntime.StringTable["Item.Name:" + itemRows[0].name], items.transform.Find("SelectedItemName/Text").GetComponent<UnityEngine.UI.Text>().text);
            Close(items);

            Click(main.transform.Find("Pages/Cyclopedia/Pane_Characters"));
            var characters = WaitFor<CharacterListWindow>();
            var characterWidgets = characters.transform.Find("ScrollView/Viewport/Content").GetComponentsInChildren<Brivabex.UI.CharacterWidgetLockable>(true);
            Assert.Equal(DataConfig.Characters.Characters.Select(c => c.Id).OrderBy(id => id), characterWidgets.Select(w => w.name).OrderBy(id => id));
            Click(characters.transform.Find("ScrollView/Viewport/Content/Owned/Cat1/Portrait"));
            var character = WaitFor<CharacterWindow>();
            Assert.Equal(AppRuntime.StringTable["Character.Name:Cat1"], character.transform.Find("Info/Name/Text").GetComponent<UnityEngine.UI.Text>().text);
            var owned = AppRuntime.User.Entity.Characters.FindCharacter("Cat1") != null;
            Assert.Equal(owned, character.transform.Find("ColorButton").gameObject.activeSelf);
            Assert.Equal(!owned, character.transform.Find("Unlock").gameObject.activeSelf);
            Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<Brivabex.UI.CharacterModelView>()?.Character != null), "no character model");
            Close(character);
            Close(characters);

            Click(main.transform.Find("Pages/Cyclopedia/Pane_Runes"));
            var runes = WaitFor<RuneConfigWindow>();
            Assert.Equal(AppRuntime.User.Entity.Rune.RunePagesCount, runes.transform.Find("PageList").Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name != "NewPage"));
            Assert.Equal(0, runes.PageIndex);
            // A normal slot lists the normal runes; one is unlocked for gold.
            Click(runes.transform.Find("Slots/0"));
            var runeList = WaitFor<RuneListWindow>();
            var runeRows = runeList.GetComponentsInChildren<RuneItem>();
            Assert.Equal(DataConfig.User.Runes.RuneList.GetElements().Where(r => r.Type == Brivabex.Protocol.Users.RuneType.Normal).Select(r => r.Id), runeRows.Select(r => r.Id));
            Click(runeRows[0].transform.Find("Unlock"));
            var unlock = WaitFor<Brivabex.UI.MessageBox>();
            Click(unlock.transform.Find("ButtonGroup2/Button0"));
            Assert.True(Until(() => AppRuntime.User.Entity.Rune.FindRune(runeRows[0].Id) != null), "the rune was not unlocked, gold " + AppRuntime.User.Entity.Player.Gold.Value);
            Close(runeList);
            Close(runes);

            Click(main.transform.Find("Pages/Cyclopedia/Pane_Maps"));
            var maps = WaitFor<MapListWindow>();
            var mapRows = maps.transform.Find("MapsList/Viewport/Content").Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
            Assert.Equal(DataConfig.User.SceneUnlock.Select(m => m.Name), mapRows.Select(t => t.name));
            Assert.NotNull(maps.transform.Find("MapImage").GetComponent<UnityEngine.UI.Image>().sprite);
            Close(maps);

            // The ladder, for a player of its level who has done the tutorials: its team room opens, and Start enters the queue.
            foreach (var request in new Func<Brivabex.Users.IRequest>[] { () => AppRuntime.User.IncreaseResources(null, null, 100000), () => AppRuntime.User.ResetBattleTutorialProgress(true, true, true) })
            {
                var sent = request();
                sent.Send();
                Assert.True(Until(() => sent.IsCompleted));
            }
            Click(main.transform.Find("EntryBar/Battle"));
            Click(main.transform.Find("Pages/Battle/Pane_LadderTournament"));
            var ladderRoom = WaitFor<BaseTeamRoomWindow>();
            Assert.Equal(Brivabex.Protocol.Lobbies.LobbyType.LadderTournament, AppRuntime.User.Entity.Battle.CurrentLobbyTeam.LobbyTeamUid.Type);
            Click(ladderRoom.transform.Find("StartButton"));
            WaitFor<BattleQueueWindow>();

            // The developer screen, as the entry switch opens it: it logs in again and adds resources.
            GameApp.Instance.Reset("ModifyUserDirector");
            var developer = WaitFor<Brivabex.Users.ModifyUserWindow>();
            Assert.True(Until(() => AppRuntime.User != null && developer.MissionCount.options.Count > 0), "the developer screen did not log in");
            var gold = AppRuntime.User.Entity.Player.Gold.Value;
            Assert.Equal("1000", developer.Gold.text);
            Click(developer.transform.Find("IncreaseResources"));
            Assert.True(Until(() => AppRuntime.User.Entity.Player.Gold.Value == gold + 1000), "no gold added");

            // The next start logs in again with the kept QQ login, without the channel's sign-in: a new server's name box.
            ClientHost.Start(firstStart: false);
            WaitFor<Brivabex.UI.InputBox>();
        }

        /// <summary>
        /// The rankings screen: on the ladder tab two players in cup order, each row with its place,
        /// name, tier and cups, and the player's own place below; on the MVP tab's total, a player
        /// liked by another on the results of a match they played together.
        /// </summary>
        [Fact]
        public void RankingsListPlayersByCupsAndLikes()
        {
            ClientHost.Start();
            var main = ClientHost.ToMainWindow("Leader");
            // A second player logs in as LoginDirector.LoginServer does; each gets a tier and cups as the developer's screen sets them.
            var rival = ClientHost.SecondPlayer("rival");
            // The second player stays out of the battle: the wait for him and the match are shortened.
            var (connection, duration) = (DataConfig.Battle.PlayerConnectionDuration, DataConfig.Battle.GameTotalDuration);
            (DataConfig.Battle.PlayerConnectionDuration, DataConfig.Battle.GameTotalDuration) = (1000u, 5000u);
            try
            {
                ClientHost.Send(
                    () => rival.ChangePlayerName(new ChangePlayerName { NewName = "Rival" }),
                    () => rival.SetLadderTier(new SetLadderTier { Tier = LadderTier.Silver1, Cups = 5 }),
                    () => rival.ResetBattleTutorialProgress(true, true, true),
                    () => AppRuntime.User.SetLadderTier(new SetLadderTier { Tier = LadderTier.Bronze1, Cups = 30 }));

                // A cheese match of the leader's team, which the second player joins by its code; on its results the leader likes him.
                PlayerLoop.RealTime = true;
                Click(main.transform.Find("EntryBar/Battle"));
                Click(main.transform.Find("Pages/Battle/Pane_CheeseGrabbing"));
                Click(WaitFor<BattleGameplaySelectionWindow>().transform.Find("Cheese"));
                var room = WaitFor<BaseTeamRoomWindow>();
                ClientHost.Send(() => rival.JoinLobbyTeam(new JoinLobbyTeam { InvitationType = TeamInvitationType.LobbyTeam, LobbyTeamUid = AppRuntime.User.Entity.Battle.CurrentLobbyTeam.LobbyTeamUid }));
                Assert.True(Until(() => room.GetComponentsInChildren<TeamRoomPlayerItem>().Count(s => s.Player != null) == 2), "both in the team");
                Click(room.transform.Find("StartButton"));
                var user = ClientHost.WaitFor<Brivabex.Battle.BattleUser>(3000);
                OnlineBattleTests.Enter(user);
                Assert.True(PlayerLoop.RunUntil(() => user.Scene.GameManager.ProcessController.IsGameOver || !ClientHost.Pause(), 60000), "game over");
                var results = ClientHost.TapToResults(6000);
                var rivalRow = results.GetComponentsInChildren<Brivabex.UI.PostBattlePlayerItem>().Single(i => i.Info.Player.UserId == rival.Entity.UserId);
                Click(rivalRow.transform.Find("Layout/PraiseButton"));
                Assert.True(Until(() => AppRuntime.User.Entity.Battle.LastCompleteBattle.HasLiked), "no like");
                ClientHost.ConfirmResults(results);
                Assert.True(Until(() => GameApp.Instance.DirectorStack.Top is TeamRoomDirector), "no team room");
                // The leader of a team of two dismisses it on confirming.
                Click(room.transform.Find("LeaveButton"));
                Click(WaitFor<Brivabex.UI.MessageBox>().transform.Find("ButtonGroup2/Button0"));
                Assert.True(Until(() => GameApp.Instance.DirectorStack.Top is MainDirector), "no lobby");

                Click(main.transform.Find("EntryBar/Battle"));
                Click(main.transform.Find("Pages/Battle/Pane_RankingList"));
                var rankings = WaitFor<RankingListWindow>();
                Func<Transform> view = () => rankings.transform.Find("RankingListViewHolder").Cast<Transform>().FirstOrDefault();
                Func<Transform[]> rows = () => view().Find("ScrollView/Viewport/Content").Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
                Func<Transform, string, string> text = (t, path) => t.Find(path).GetComponent<UnityEngine.UI.Text>().text;
                Assert.True(Until(() => view() != null && rows().Select(t => t.name).SequenceEqual(new[] { "Item_1_Rival", "Item_2_Leader" })), "no tier list");
                var tiers = rows().Select(t => (text(t, "Name"), text(t, "Tier/Text"), text(t, "Tier/Special/Text")));
                Assert.Equal(new[] { ("Rival", AppRuntime.StringTable["Tiers.Name:Silver1"], "x5"), ("Leader", AppRuntime.StringTable["Tiers.Name:Bronze1"], "x30") }, tiers);
                Assert.True(rows()[0].Find("Rank/First").gameObject.activeSelf);
                Assert.Equal(string.Format(AppRuntime.StringTable["RankingListWindow.Me"], 2), text(view(), "SelfRank/Intro"));
                Assert.Equal("x30", text(view(), "SelfRank/Tier/Special/Text"));

                Click(rankings.transform.Find("PrimaryTabs/MVP/Inactive"));
                Click(rankings.transform.Find("SecondaryTabs/Total/Inactive"));
                Assert.True(Until(() => rows().Select(t => t.name).SequenceEqual(new[] { "Item_1_Rival" })), "no popularity list");
                Assert.Equal("1" + AppRuntime.StringTable["RankingListWindow.Times"], text(rows()[0], "Score"));
                Close(rankings);
            }
            finally
            {
                rival.Dispose();
                (DataConfig.Battle.PlayerConnectionDuration, DataConfig.Battle.GameTotalDuration) = (connection, duration);
            }
        }

        /// <summary>
        /// Lists that follow a change of follows: on the Following list, a followed player
        /// unfollowed on the profile opened from his row leaves the list when the profile closes;
        /// on the team room's picker, a follower who stops following leaves its Follower tab when
        /// the tab is shown again.
        /// </summary>
        [Fact]
        public void ContactListsReloadAfterAFollowChanges()
        {
            ClientHost.Start();
            // The follow notifications stay in the user's store: one of its own keeps them from the next tests' user of the same id.
            var persistent = Application.persistentDataPath;
            Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory("persistent").FullName;
            var main = ClientHost.ToMainWindow("Fan");
            var idol = ClientHost.SecondPlayer("idol");
            try
            {
                ClientHost.Send(() => idol.ChangePlayerName(new ChangePlayerName { NewName = "Idol" }), () => AppRuntime.User.FollowContact(idol.Entity.UserId));
                Click(main.transform.Find("EntryBar/Home"));
                Click(main.transform.Find("Pages/Home/Pane_PlayerInfo/Following"));
                var contacts = WaitFor<ContactListWindow>();
                Func<Brivabex.UI.ContactListPlayerItem[]> rows = () => contacts.GetComponentsInChildren<Brivabex.UI.ContactListPlayerItem>();
                Assert.True(Until(() => rows().Length == 1), "no row");
                Click(rows()[0].GetComponentInChildren<TeamPlayerInfoWidget>().transform.Find("Portrait"));
                Click(contacts.transform.Find("ContactListView(Clone)/ExtraButtons/Buttons/View"));
                var info = WaitFor<PlayerInfoWindow>();
                Click(info.transform.Find("PlayerInfoView/Buttons/UnfollowButton"));
                Assert.True(Until(() => AppRuntime.User.Entity.Contacts.FollowingCount == 0), "not unfollowed");
                Close(info);
                Assert.True(Until(() => rows().Length == 0), "the unfollowed player stays listed");
                Close(contacts);

                ClientHost.Send(() => idol.FollowContact(AppRuntime.User.Entity.UserId));
                Click(main.transform.Find("EntryBar/Battle"));
                Click(main.transform.Find("Pages/Battle/Pane_CheeseGrabbing"));
                Click(WaitFor<BattleGameplaySelectionWindow>().transform.Find("Cheese"));
                var room = WaitFor<BaseTeamRoomWindow>();
                TeamRoomPlayerItem free = null;
                Assert.True(Until(() => (free = room.GetComponentsInChildren<TeamRoomPlayerItem>().FirstOrDefault(s => s.ShowPlus)) != null), "no free slot");
                Click(free.transform);
                var followers = WaitFor<TeamMemberSelectionWindow>().transform.Find("FollowerViewHolder");
                Assert.True(Until(() => followers.GetComponentsInChildren<Brivabex.UI.ContactListPlayerItem>().Length == 1), "no follower");
                ClientHost.Send(() => idol.UnfollowContact(AppRuntime.User.Entity.UserId));
                Click(followers.parent.Find("Tabs/Team"));
                Click(followers.parent.Find("Tabs/Follower"));
                Assert.True(Until(() => followers.gameObject.activeSelf && followers.GetComponentsInChildren<Brivabex.UI.ContactListPlayerItem>().Length == 0), "the former follower stays listed");
            }
            finally
            {
                idol.Dispose();
                Application.persistentDataPath = persistent;
            }
        }

        /// <summary>
        /// An owned character's colour window: its Body tab, a picked colour previewed on the model
        /// and undone by Cancel, a random one saved by OK and shown again when it reopens.
        /// </summary>
        [Fact]
        public void CharacterColourIsPreviewedAndSaved()
        {
            ClientHost.Start();
            var main = ClientHost.ToMainWindow("Painter");
            Click(main.transform.Find("EntryBar/Cyclopedia"));
            Click(main.transform.Find("Pages/Cyclopedia/Pane_Characters"));
            Click(WaitFor<CharacterListWindow>().transform.Find("ScrollView/Viewport/Content/Owned/Mouse1/Portrait"));
            var character = WaitFor<CharacterWindow>();
            Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<Brivabex.UI.CharacterModelView>()?.Character != null), "no character model");
            Func<Color> model = () => UnityEngine.Object.FindObjectOfType<Brivabex.UI.CharacterModelView>().Character.GetComponent<Brivabex.Characters.ClothShading>().Cloth.Single().Color;
            var original = model();
            Click(character.transform.Find("ColorButton"));
            var shading = WaitFor<CharacterShadingWindow>();
            Assert.Equal(AppRuntime.StringTable["CharacterShadingWindow.ClothName.Body"], shading.transform.Find("InactiveTabs/Tab0/Active/Text").GetComponent<UnityEngine.UI.Text>().text);
            var cell = shading.transform.Find("ColorPicker/Grid").GetChild(4);
            Click(cell);
            Assert.Equal(cell.GetComponent<UnityEngine.UI.Image>().color, model());
            Click(shading.transform.Find("CancelButton"));
            Assert.Equal(original, model());

            Click(character.transform.Find("ColorButton"));
            shading = WaitFor<CharacterShadingWindow>();
            Click(shading.transform.Find("RandomButton"));
            var picked = model();
            Assert.NotEqual(original, picked);
            Click(shading.transform.Find("OkButton"));
            Assert.True(Until(() => AppRuntime.User.Entity.Characters.FindCharacter("Mouse1").Skins.Single().CustomParameters.Single().Color.AsUnity() == picked), "not saved");
            Click(character.transform.Find("ColorButton"));
            var on = WaitFor<CharacterShadingWindow>().transform.Find("ColorPicker").GetComponentsInChildren<UnityEngine.UI.Toggle>().Single(t => t.isOn);
            Assert.Equal(picked, on.GetComponent<UnityEngine.UI.Image>().color);
        }

        /// <summary>
        /// The lobby's music asked back while it fades out towards the pre-battle music: the last
        /// request wins, and the lobby's music fades in again.
        /// </summary>
        [Fact]
        public void MusicAskedBackDuringAFadeWins()
        {
            ClientHost.Start();
            var music = AppRuntime.MusicPlayer;
            var source = music.GetComponent<AudioSource>();
            Assert.True(PlayerLoop.RunUntil(() => source.clip != null, 30));
            var main = source.clip;
            var volume = source.volume;
            music.PlayPreBattle();
            Assert.True(PlayerLoop.RunUntil(() => source.volume < volume, 30));
            music.PlayMain();
            Assert.True(PlayerLoop.RunUntil(() => source.volume >= volume, 300), "the fade did not end");
            Assert.Same(main, source.clip);
        }

        /// <summary>
        /// The lobby's connect given up while still pending, as ConnectionDirector's timeout does by
        /// disposing its Connector: the aborted connect ends as a failed one, passed to onConnect.
        /// </summary>
        [Fact]
        public void ConnectorDisposedWhileConnectingEndsAsFailed()
        {
            // A port that never accepts, its backlog of one filled, drops the next connect's SYN.
            using (var port = new TcpListener(IPAddress.Loopback, 0))
            using (var first = new TcpClient())
            using (var answered = new ManualResetEventSlim())
            {
                port.Start(0);
                first.Connect((IPEndPoint)port.LocalEndpoint);
                var config = new Connection.Config { ReceiveBufferSize = 1024, SendBufferSize = 1024 };
                var failed = false;
                var connector = new Connector((IPEndPoint)port.LocalEndpoint, config, c => { failed = c == null; answered.Set(); });
                Assert.False(connector.FetchConnection(out _), "not pending");
                connector.Dispose();
                Assert.True(answered.Wait(TimeSpan.FromSeconds(20)), "no answer");
                Assert.True(failed, "connected");
            }
        }

        /// <summary>
        /// A Connector given a local endpoint that is taken, for a host name resolved on an IO thread:
        /// the failed bind ends the connect as failed.
        /// </summary>
        [Fact]
        public void ConnectorWhoseBindFailsEndsAsFailed()
        {
            using (var taken = new TcpListener(IPAddress.Loopback, 0))
            using (var answered = new ManualResetEventSlim())
            {
                taken.Start();
                var bind = (IPEndPoint)taken.LocalEndpoint;
                var config = new Connection.Config { ReceiveBufferSize = 1024, SendBufferSize = 1024 };
                var failed = false;
                using (new Connector("localhost", (ushort)bind.Port, config, c => { failed = c == null; answered.Set(); }, bind))
                    Assert.True(answered.Wait(TimeSpan.FromSeconds(20)), "no answer");
                Assert.True(failed, "connected");
            }
        }

        /// <summary>Runs frames until the condition holds, for at most 20 seconds: the server answers on the wall clock.</summary>
        static bool Until(Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > 20)
                    return false;
                PlayerLoop.RunFrame();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        static T WaitFor<T>() where T : UnityEngine.Object
        {
            T found = null;
            Assert.True(Until(() => (found = UnityEngine.Object.FindObjectOfType<T>()) != null), typeof(T).Name + " did not show");
            PlayerLoop.Run(3);
            return found;
        }

        static void Click(Transform control)
        {
            Assert.NotNull(control);
            EventSystem.Click(control.gameObject);
            PlayerLoop.Run(2);
        }

        /// <summary>Presses the close button of the frame around a popup window, and waits until it is gone.</summary>
        static void Close(Component window)
        {
            var frame = window.transform;
            while (frame != null && frame.Find("CloseButton") == null)
                frame = frame.parent;
            Click(frame.Find("CloseButton"));
            Assert.True(Until(() => window == null), window.name + " did not close");
            PlayerLoop.Run(3);
        }
    }
}
