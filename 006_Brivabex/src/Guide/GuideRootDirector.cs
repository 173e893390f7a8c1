/*
 * Runs the tutorial guide flow as a coroutine director. A factory method sets the mode and flags
 * right after GameDirector.Create, and Start uses the mode to pick one of three coroutines. The
 * normal cheese and first-time 3v3 flows can first ask, through Ask's message boxes, whether to
 * skip. Ask sets the shared m_skipGuide flag, which those coroutines check before running
 * chapters. Chapters then run one GuideDirector at a time inside a popup window that stays open
 * for the whole chapter loop.
 */
using Brivabex.UI;
using Brivabex.Main;
using Brivabex.App;
using Brivabex.Audio;
using Brivabex.App;



using Brivabex.Protocol;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Tutorials;
using Brivabex.Protocol.Users;

using System;
using System.Collections;

using UnityEngine;

namespace Brivabex.Guide {
    [EntryDirector]
    internal class GuideRootDirector : CoroutineDirector {
        /// <summary>
        /// String-table key for the first message box in Ask. It is only read when Ask runs, which
        /// is in the normal cheese flow and the non-review 3v3 flow.
        /// </summary>
        private String m_startMessage;
        private Boolean m_isFirst;

        /// <summary>
        /// Set only by Ask's confirmation box when button index 1 is chosen. Callers read it right
        /// after Ask to end the coroutine early.
        /// </summary>
        private Boolean m_skipGuide;
        /// <summary>
        /// When true, Sym3v3Coroutine goes straight to the chapters without asking about skipping.
        /// </summary>
        private Boolean m_isReview3v3;

        /// <summary>
        /// Start uses this default when no factory has set the mode.
        /// </summary>
        [SerializeField]
        private GuideMode m_mode = GuideMode.CheeseReview;
        [SerializeField]
        private Boolean m_guideCatChapters = true;
        [SerializeField]
        private Boolean m_isAbortable = true;
        
        #region 创建方法
        /// <summary>
        /// isFirst is passed to each GuideDirector in the normal flow. isAbortable decides whether
        /// an aborted chapter stops the chapter loop.
        /// </summary>
        public static GuideRootDirector CreateCheeseNormal(Boolean isAbortable, Boolean isFirst = true, String startMessage = null)
        {
            var director = GameDirector.Create<GuideRootDirector>();
            director.m_mode = GuideMode.CheeseNormal;
            director.m_startMessage = startMessage;
            director.m_isAbortable = isAbortable;
            director.m_isFirst = isFirst;
            return director;
        }
        
        public static GuideRootDirector CreateCheeseReview(Boolean guideCatChapters)
        {
            var director = GameDirector.Create<GuideRootDirector>();
            director.m_mode = GuideMode.CheeseReview;
            director.m_guideCatChapters = guideCatChapters;
            return director;
        }

        public static GuideRootDirector CreateSym3v3(String startMessage = null, Boolean isReview = false)
        {
            var director = GameDirector.Create<GuideRootDirector>();
            director.m_isFirst = false;
            director.m_isReview3v3 = isReview;
            director.m_startMessage = startMessage;
            director.m_mode = GuideMode.Sym3v3;
            return director;
        }

        /// <summary>
        /// Maps the selection window's choice to a review run: CheeseCat replays the cat chapters,
        /// CheeseMouse the mouse ones. Sym3v3 creates a review run, so no skip prompt appears.
        /// </summary>
        public static GuideRootDirector Create(GuideModeSelectWindow.GuideMode mode) {
            switch (mode) {
                case GuideModeSelectWindow.GuideMode.CheeseCat:
                    return CreateCheeseReview(true);
                case GuideModeSelectWindow.GuideMode.CheeseMouse:
                    return CreateCheeseReview(false);
                case GuideModeSelectWindow.GuideMode.Sym3v3:
                    return CreateSym3v3(null, true);
                default:
                    throw new ArgumentOutOfRangeException("mode", mode, null);
            }
        }

        #endregion
        
        private void Start()
        {
            switch (m_mode)
            {
                case GuideMode.CheeseNormal:
                    // The normal flow reads the user's tutorial progress through Battle, so a
                    // missing user fails here rather than mid-coroutine.
                    if (AppRuntime.User == null)
                    {
                        throw new InvalidOperationException("User is not available");
                    }
                    CreateMainCoroutine(CheeseNormalCoroutine());
                    break;
                case GuideMode.CheeseReview:
                    CreateMainCoroutine(CheeseReviewCoroutine());
                    break;
                case GuideMode.Sym3v3:
                    CreateMainCoroutine(Sym3v3Coroutine());
                    break;
                default:
                    throw new NotSupportedException(m_mode.ToString());
            }
        }

        // 入门引导
        private IEnumerator CheeseNormalCoroutine()
        {
            // 入门引导.
            var catStarted = Battle.TutorialProgress.IsStarted(CharacterRole.Cat, BattleGameplay.Cheese);
            var catCompleted = Battle.TutorialProgress.IsCompleted(CharacterRole.Cat, BattleGameplay.Cheese);
            var mouseStarted = Battle.TutorialProgress.IsStarted(CharacterRole.Mouse, BattleGameplay.Cheese);
            var mouseCompleted = Battle.TutorialProgress.IsCompleted(CharacterRole.Mouse, BattleGameplay.Cheese);
            // The skip prompt covers whichever roles are unfinished. Passing true for both cheese
            // flags lets a skip reset both roles, while 3v3 stays null.
            if (!catCompleted && !mouseCompleted)
            {
                // 询问是否直接跳转所有新手引导
                yield return CreateCoroutine(Ask("SkipGuide.Cheese.Confirm", true, true, null));
            }
            else if (!catCompleted)
            {
                // 猫猫章节尚未完成则询问是否直接跳过猫猫章节
                yield return CreateCoroutine(Ask("SkipGuide.CheeseCat.Confirm", true, null, null));
            }
            else if (!mouseCompleted)
            {
                // 鼠鼠章节尚未完成则询问是否直接跳过鼠鼠章节
                yield return CreateCoroutine(Ask("SkipGuide.CheeseMouse.Confirm", null, true, null));
            }

            if (m_skipGuide)
            {
                yield break;
            }
            
            // The player picks a role when both roles are done or neither has started, and a null
            // pick means cat. Otherwise the code traces as follows: cat started but unfinished
            // gives cat; cat unstarted with mouse done gives cat; cat unstarted with mouse started
            // and unfinished falls to the else branch and gives mouse.
            if (catCompleted && mouseCompleted || (!catStarted && !mouseStarted))
            {
                var window = GuideModeSelectWindow.CreateGuideModeSelectionWindow();
                yield return window;
                m_guideCatChapters = window.LeftSelected ?? true;
            } else if (!catCompleted && (catStarted || mouseCompleted))
            {
                m_guideCatChapters = true;
            }
            else
            {
                m_guideCatChapters = false;
            }
            

            var character = m_guideCatChapters ? CharacterRole.Cat : CharacterRole.Mouse;

            using (var window = CreateWindow())
            {
                // GetNextChapter is queried again after each director finishes, so the loop
                // follows saved progress and ends when it returns null.
                for (var chapter = Battle.TutorialProgress.GetNextChapter(character, BattleGameplay.Cheese);
                    chapter != null;
                    chapter = Battle.TutorialProgress.GetNextChapter(character, BattleGameplay.Cheese))
                {
                    GuideDirector director = GuideDirector.Create(chapter.Id, m_isAbortable, m_isFirst);
                    yield return director;

                    // An aborted chapter ends the loop only in abortable runs.
                    if (m_isAbortable && director.IsGuideAborted)
                    {
                        break;
                    }
                }
            }
        }
        
        // 奶酪新手引导回顾
        private IEnumerator CheeseReviewCoroutine() {
            TutorialChapterTemplateList tutorial = DataConfig.Battle.Tutorial;
            var chapters = m_guideCatChapters ? tutorial.CatChapters : tutorial.MouseChapters;
            // Replays the chapter ids from the first entry to the last entry. This needs a
            // non-empty chapter array.
            var startChapterId = chapters[0].Id;
            var endChapterId = chapters[chapters.Length -1].Id;
            yield return CreateCoroutine(TutorialCoroutine(startChapterId, endChapterId));
        }

        private IEnumerator TutorialCoroutine(uint startChapterId, uint endChapterId) {
          
            using (var window = CreateWindow())
            {
                // The id advances only when the director reports completion, so a run that neither
                // aborts nor completes replays the same chapter. For example, with start 3 and end
                // 5, completing chapter 5 moves the id to 6 and the loop ends. An abort breaks the
                // loop whatever m_isAbortable is.
                while (startChapterId <= endChapterId) {
                    TutorialChapterTemplate chapter = DataConfig.Battle.Tutorial.FindElement(startChapterId);
                    // Review and 3v3 runs always pass false for the isFirst argument.
                    GuideDirector director = GuideDirector.Create(chapter.Id, m_isAbortable, false);
                    yield return director;
                    if (director.IsGuideAborted) {
                        break;
                    }
                    if (director.IsGuideCompleted) {
                        startChapterId++;
                    }
                }
            }

        }

        // 3v3新手引导
        private IEnumerator Sym3v3Coroutine()
        {
            // Review runs skip the prompt, so m_skipGuide stays false.
            if (!m_isReview3v3)
            {
                // 询问是否直接跳转3v3引导
                yield return CreateCoroutine(Ask("SkipGuide.3v3.Confirm", null, null, true));
            }
            
            if (m_skipGuide)
            {
                yield break;
            }
            

            var chapters = DataConfig.Battle.Tutorial.Sym3v3Chapters;
            var startChapterId = chapters[0].Id;
            var endChapterId = chapters[chapters.Length -1].Id;
            yield return CreateCoroutine(TutorialCoroutine(startChapterId, endChapterId));
        }
        
        /// <summary>
        /// The first box starts the guide on button 0. Any other result opens the confirmation box,
        /// where button 1 means skip and triggers a progress reset with the three nullable flags
        /// passed through unchanged.
        /// </summary>
        private IEnumerator Ask(String confirmSkip, Boolean? completeCheeseCat, Boolean? completeCheeseMouse, Boolean? complete3v3)
        {
            var startGuideButtons = new[] { AppRuntime.StringTable["StartGuide.StartButton"], AppRuntime.StringTable["StartGuide.SkipButton"] };
            var confirmSkipButtons = new[] { AppRuntime.StringTable["SkipGuide.ContinueGuideButton"], AppRuntime.StringTable["SkipGuide.SkipButton"] };
            var startGuide = false;
            yield return Brivabex.UI.MessageBox.Create(AppRuntime.StringTable[m_startMessage], startGuideButtons, 1, index => startGuide = index == 0);

            if (!startGuide)
            {
                // m_skipGuide is assigned from the callback's index, so choosing to continue sets
                // it to false.
                yield return Brivabex.UI.MessageBox.Create(AppRuntime.StringTable[confirmSkip], confirmSkipButtons, 1, index => m_skipGuide = index == 1);
                if (m_skipGuide)
                {
                    yield return AppRuntime.User.ResetBattleTutorialProgress(completeCheeseCat, completeCheeseMouse, complete3v3);
                }
            }
            
        }
        
        /// <summary>
        /// Callers hold this window in a using block around the chapter loop, so it is disposed
        /// when the loop ends or breaks.
        /// </summary>
        private PopupWindow CreateWindow()
        {
            return Window.Load<PopupWindow>("Prefabs/UI/GuideRootWindow.prefab");
        }

        /// <summary>
        /// Reads through AppRuntime.User on every access, which is why Start checks for a user
        /// before the normal flow.
        /// </summary>
        private BattleContext Battle => AppRuntime.User.Entity.Battle;
        
    }
}
