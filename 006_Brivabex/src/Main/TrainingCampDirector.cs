/*
 * Runs the training entry flow as one coroutine: a startup window picks a camp, the cheese
 * tutorial is continued while it is unfinished for that camp, and a local newbie battle then
 * starts on the chosen or a random side. Initialize stores the flag and starts MainCoroutine.
 * MainCoroutine waits for CheckCheeseGuide to finish, then reads the m_guideIsComplete value it
 * wrote. Tutorial state is read from the user's battle tutorial progress, both before and after
 * the guide runs.
 */
using System;
using System.Collections;

namespace Brivabex.Main
{
    partial class TrainingCampDirector : App.CoroutineDirector
    {
        private bool m_redPoint;
        /// <summary>
        /// Null until a guide check finishes; MainCoroutine goes on only when it is exactly true,
        /// so null and false both stop the flow.
        /// </summary>
        private bool? m_guideIsComplete;

        public void Initialize(bool redPoint)
        {
            m_redPoint = redPoint;
            // The whole flow starts here, with MainCoroutine handed to the director as its main
            // coroutine.
            CreateMainCoroutine(MainCoroutine());
        }

        /// <summary>
        /// Asks for a camp, runs the cheese guide when it is still due, then plays a local newbie
        /// battle on the preferred side. Closing the window or leaving the guide unfinished ends
        /// the director.
        /// </summary>
        private IEnumerator MainCoroutine()
        {
            var window = BattleStartupWindow.Create();
            BattleStartupWindow.Camp? selected = null;
            window.OnStart += camp => selected = camp;
            // Polls once per frame until a camp is chosen or the window no longer tests true,
            // which covers the player closing it.
            while (window && selected == null)
            {
                yield return null;
            }
            // A window that already tests false is skipped, so only a live window is disposed.
            if (window)
            {
                window.Dispose();
            }
            if (selected == null)
            {
                yield break;
            }

            // Yielding the created coroutine makes this flow wait until the guide check has set
            // m_guideIsComplete.
            yield return CreateCoroutine(CheckCheeseGuide(selected.Value));
            if (m_guideIsComplete != true)
            {
                yield break;
            }

            // For Whatever, AsPreferCat picks the side at random once, and both the logged scene
            // and the battle use that single pick.
            var settings = App.AppRuntime.User.Entity.Battle.CreateNewbieSceneSettings(AsPreferCat(selected.Value));
            SendStepLog(settings.SceneName);
            yield return Battle.BattleRootDirector.CreateLocalNetwork(App.AppRuntime.User.Entity.UserId, settings);
        }

        private IEnumerator CheckCheeseGuide(BattleStartupWindow.Camp camp)
        {
            var required = CheeseIsGuideRequired(camp, out var guideCatChapters);
            if (required)
            {
                var msgId = guideCatChapters ? "GameplayDirector.ContinueCatGuide" : "GameplayDirector.ContinueMouseGuide";
                yield return Guide.GuideRootDirector.CreateCheeseNormal(true, false, msgId);
            }

            // Progress is re-read after the guide instead of trusting how it exited, so a Cats
            // camp whose cat chapter is still incomplete leaves this false and ends MainCoroutine.
            m_guideIsComplete = !CheeseIsGuideRequired(camp, out _);
        }

        private IEnumerator Check3v3Guide()
        {
            if (!App.AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(Protocol.Battle.BattleGameplay.Sym3v3))
            {
                yield return Guide.GuideRootDirector.CreateSym3v3("LobbyTeamLaunchedEvent.ContinueGuide.Sym3v3", false);
            }
            m_guideIsComplete = App.AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(Protocol.Battle.BattleGameplay.Sym3v3);
        }

        /// <summary>
        /// Whatever prefers cat chapters: with both sides incomplete it returns true with
        /// guideCatChapters true, and with only mouse incomplete it returns true with
        /// guideCatChapters false.
        /// </summary>
        private bool CheeseIsGuideRequired(BattleStartupWindow.Camp camp, out bool guideCatChapters)
        {
            var catGuideRequired = !App.AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(Protocol.Characters.CharacterRole.Cat, Protocol.Battle.BattleGameplay.Cheese);
            var mouseGuideRequired = !App.AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(Protocol.Characters.CharacterRole.Mouse, Protocol.Battle.BattleGameplay.Cheese);

            guideCatChapters = false;
            switch (camp)
            {
                case BattleStartupWindow.Camp.Whatever:
                    if (catGuideRequired)
                    {
                        return guideCatChapters = true;
                    }
                    if (mouseGuideRequired)
                    {
                        return true;
                    }
                    return false;
                case BattleStartupWindow.Camp.Cats:
                    guideCatChapters = catGuideRequired;
                    return catGuideRequired;
                case BattleStartupWindow.Camp.Mice:
                    // For Mice the flag is the inverse of mouseGuideRequired, so it is false
                    // whenever the guide is due and true only when the caller skips the guide
                    // anyway.
                    guideCatChapters = !mouseGuideRequired;
                    return mouseGuideRequired;
                default:
                    // Any other camp value throws rather than silently skipping the guide.
                    throw new Exception(string.Format("Unknown camp:{0}", camp));
            }
        }

        private void SendStepLog(string scene)
        {
            // Records a tutorial scene-switch step carrying the scene name and the current server
            // timestamp.
            var stepLog = new Protocol.Messages.StepLog
            {
                StepGroupId = Protocol.Analytics.StepGroupId.Tutorial,
                StepId = Protocol.Analytics.StepId.SceneSwitched,
                Timestamp = Protocol.Utils.ServerTimeHelper.TimestampNow,
                Arg1 = scene,
            };
            App.AppRuntime.User.StepLog(stepLog);
        }

        private static bool AsPreferCat(BattleStartupWindow.Camp camp)
        {
            switch (camp)
            {
                case BattleStartupWindow.Camp.Whatever:
                    // Unity's float Random.Range returns a value from 0 to 1 inclusive; anything
                    // above 0.5 picks cats, giving about even odds.
                    return UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f;
                case BattleStartupWindow.Camp.Cats:
                    return true;
                case BattleStartupWindow.Camp.Mice:
                    return false;
                default:
                    throw new ArgumentException("Unknown camp", "camp");
            }
        }
    }
}
