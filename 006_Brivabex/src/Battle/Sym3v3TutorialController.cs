/*
 * Runs the 3v3 tutorial as a set of named coroutines. MainCoroutine shows an intro page, reports
 * that the countdown has started, and then launches "Main". Main starts four branch coroutines,
 * and each branch polls the battle every frame for its own trigger, either a nearby friendly Mouse
 * or an enemy Cat. The first branch to trigger hides all guidance, stops Main and the other
 * branches, and shows its prompt; it then recreates Main, which starts the branches again.
 * Counters kept in fields survive these restarts and decide which branches are still active and
 * which have been unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Tutorials;
namespace Brivabex.Battle
{

    /// <summary>
    /// 新模式的教学状态机；
    /// 
    /// 注意不要相信任何不能直接从BattleComponent获取的信息，比如说下一节伤害，这样会使的模块之间耦合过于严重：
    /// （教学状态机 - 服务器 - 客户端 之间的耦合），爆发的时候改起来会异常痛苦；
    /// </summary>
    internal class Sym3v3TutorialController : BaseTutorialController
    {
        /// <summary>
        /// Guards StartBranchTutorial so the four branches are created once per Main run;
        /// StopOtherTutorialCoroutines clears it so the next Main run creates them again.
        /// </summary>
        private bool m_branchLineTutorialsStarted = false;
        /// <summary>
        /// Completed protect-teammate dialogs; the limit is 1, and SafetyAreaTutorial stays
        /// inactive until this reaches 1.
        /// </summary>
        private int m_friendlyMouseLoops = 0;
        /// <summary>
        /// Counts only the times the player actually entered the safety area while hinted;
        /// SafetyAreaTutorial stops running after 3.
        /// </summary>
        private int m_enterSafetyAreaLoops = 0;
        /// <summary>
        /// Completed attack-intro lessons; the limit is 1, and AttackEnemyCatTutorial stays
        /// inactive until this reaches 1.
        /// </summary>
        private int m_enemyCatLoops = 0;
        /// <summary>
        /// Counts the times a skill was in use while the attack hint was shown; that lesson stops
        /// after 2.
        /// </summary>
        private int m_attackEnemyCatLoops = 0;
#region Protected方法

        /// 3v3引导开始
        protected override IEnumerator MainCoroutine()
        {
            // 介绍面板，并通知服务器倒计时已经开始
            yield return ShowUIPage("Page-3v3Intro", "Guide.3v3.FlowChart:Intro");
            // Sent only after the intro page step has completed.
            GameManager.ProcessController.ApplyCountdownStartedEvent();
            yield return WaitForTime(7000);

            // 启动主线状态
            CreateCoroutine(MainLineTutorial(), "Main");

            // Keeps this coroutine alive until the game ends, because the tutorial itself runs in
            // the separately named Main coroutine that branches stop and recreate.
            yield return WaitForGameOver();
        }
#endregion

#region 私有方法

        private IEnumerator MainLineTutorial()
        {
            // Safe to call on every restart, because the flag makes it do nothing while branches
            // from an earlier run are still registered.
            StartBranchTutorial();

            // After starting the branches, Main only needs to stay alive as the named coroutine
            // that a branch stops when it takes over.
            while (true)
            {
                yield return WaitForGameOver();
            }
        }

        private void StartBranchTutorial()
        {
            if (!m_branchLineTutorialsStarted)
            {
                CreateCoroutine(FriendlyMouseTutorial(), "FriendlyMouse");
                CreateCoroutine(SafetyAreaTutorial(), "SafetyArea");
                CreateCoroutine(EnemyCatTutorial(), "EnemyCat");
                CreateCoroutine(AttackEnemyCatTutorial(), "AttackEnemyCat");
                m_branchLineTutorialsStarted = true;
            }
        }

        /// <summary>
        /// Gives the calling branch exclusive control. It clears all tutorial visuals, stops Main
        /// and every other branch, and resets the started flag, so the caller's closing
        /// CreateCoroutine of Main restarts the full set.
        /// </summary>
        private void StopOtherTutorialCoroutines(string name)
        {
            HideAll();
            StopCoroutine("Main");
            if (m_branchLineTutorialsStarted)
            {
                StopOtherCoroutine(name, "FriendlyMouse");
                StopOtherCoroutine(name, "SafetyArea");
                StopOtherCoroutine(name, "EnemyCat");
                StopOtherCoroutine(name, "AttackEnemyCat");
                m_branchLineTutorialsStarted = false;
            }
        }

        private void StopOtherCoroutine(string selfName, string otherName)
        {
            // A branch must not stop itself by name, because it still has its prompt to show after
            // taking over.
            if (selfName != otherName)
            {
                StopCoroutine(otherName);
            }
        }

        // 守护队友的教学
        private IEnumerator FriendlyMouseTutorial()
        {
            // Checked when the coroutine first runs, so after one completion every later restart
            // ends at once and leaves the same trigger to SafetyAreaTutorial.
            if (m_friendlyMouseLoops < 1)
            {
                Mouse neareastFriendlyMouse = null;
                // Polls each frame until a friendly Mouse is within the 0 to 5 range and the
                // player is outside the safety area.
                while (neareastFriendlyMouse == null || LocalCharacter.SafetyArea.IsSafing)
                {
                    neareastFriendlyMouse = GetNearestFriendlyMouse(0.0f, 5.0f, false);
                    yield return null;
                }

                StopOtherTutorialCoroutines("FriendlyMouse");

                ShowTransformHighlight(neareastFriendlyMouse.Transform, new Vector2D(0.0f, 50.0f), new Vector2D(1.1f, 1.1f));
                yield return ShowUIText("GuideSym3V3.C.Dialog:ProtectFriendlyMouse",
                    Brivabex.Protocol.Battle.Tutorials.UITextType.Popup,
                    Brivabex.Protocol.Battle.Tutorials.UIAnchor.Center,
                    new Vector2D(-260.0f, -140.0f),
                    new Vector2D(300.0f, 0.0f),
                    true);
                HideTransformHighlight();
                HideUIText(Brivabex.Protocol.Battle.Tutorials.UITextType.Popup);

                // Incrementing here unlocks SafetyAreaTutorial and retires this lesson on the next
                // restart.
                m_friendlyMouseLoops++;

                // 引导模块加载太卡
                yield return WaitForTime(300);

                // Recreating Main restarts all branches, and each one reads the updated counters.
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        // 进入安全区的教学
        private IEnumerator SafetyAreaTutorial()
        {
            // For example, with m_friendlyMouseLoops at 0 this ends at once, so in the first round
            // only FriendlyMouseTutorial reacts to a nearby teammate.
            if (m_enterSafetyAreaLoops < 3 && m_friendlyMouseLoops >= 1)
            {
                Mouse neareastFriendlyMouse = null;
                while (neareastFriendlyMouse == null || LocalCharacter.SafetyArea.IsSafing)
                {
                    neareastFriendlyMouse = GetNearestFriendlyMouse(0.0f, 5.0f, false);
                    yield return null;
                }

                StopOtherTutorialCoroutines("SafetyArea");

                ShowTransformHint(neareastFriendlyMouse.Transform, "GuideSym3V3.C.Drip:ProtectFriendlyMouse", new Vector2D(0.0f, 135.0f));
                // The hint stays up until the player enters the safety area, the Mouse is 5 or
                // more away, or the Mouse dies.
                while (!LocalCharacter.SafetyArea.IsSafing &&
                    CalculateDistance(neareastFriendlyMouse.Entity, LocalCharacter) < 5.0f &&
                    neareastFriendlyMouse.Life.IsAlive)
                {
                    yield return null;
                }

                HideTransformHint();

                // Only the safety-area exit counts; walking away or the Mouse dying leaves the
                // counter unchanged, so the lesson can come back.
                if (LocalCharacter.SafetyArea.IsSafing)
                {
                    m_enterSafetyAreaLoops++;
                }

                yield return WaitForTime(1000);

                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        // 攻击敌人的教学
        private IEnumerator EnemyCatTutorial()
        {
            if (m_enemyCatLoops < 1)
            {
                Cat enemyCat = null;
                while (enemyCat == null)
                {
                    // The trigger is any enemy Cat within the 0 to 3 range.
                    enemyCat = GetNearestEnemyCat(0.0f, 3.0f);
                    yield return null;
                }

                StopOtherTutorialCoroutines("EnemyCat");

                ShowTransformHighlight(enemyCat.Transform, new Vector2D(0.0f, 50.0f), new Vector2D(1.3f, 1.3f));
                yield return ShowUIText("GuideSym3V3.C.Dialog:IntroAttackEnemyCat", 
                    Brivabex.Protocol.Battle.Tutorials.UITextType.Popup, 
                    Brivabex.Protocol.Battle.Tutorials.UIAnchor.Center,
                    new Vector2D(-260.0f, -140.0f),
                    new Vector2D(300.0f, 0.0f),
                    false);

                // Makes the skill button visible before pointing at it; the click hint is awaited,
                // so the cleanup below waits for it.
                ShowUI("Normal/InBattleWindow/CustomLayout/Skill");
                yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root", 0,
                    Brivabex.Protocol.Battle.Tutorials.UIHintType.Click, Vector2D.Zero, true);

                HideTransformHighlight();
                HideUIText(Brivabex.Protocol.Battle.Tutorials.UITextType.Popup);
                HideUIHint();

                m_enemyCatLoops++;

                // 引导模块加载太卡
                yield return WaitForTime(300);

                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        // 指引玩家点击敌方的猫，增加连招
        private IEnumerator AttackEnemyCatTutorial()
        {
            // 使用气功左键 引导增加连招次数
            if (m_attackEnemyCatLoops < 2 && m_enemyCatLoops >= 1)
            {
                // The AirRing template supplies the projectile radius used for the line-of-sight
                // check below.
                QigongBombTemplate template = DataConfig.Items.FindElement<QigongBombTemplate>("AirRing");
                int blockableElementsMask = Brivabex.Protocol.Battle.Physics.CollisionLayerUtils.GetBlockableElementMask();
                Cat enemyCat = null;
                while (enemyCat == null)
                {
                    // 查找一只100%敌对的猫
                    if (LocalCharacter.CharacterSkill.CanUseSkill())
                    {
                        // Candidates are searched only while a skill can be used, so the hint only
                        // appears when the player can act on it.
                        enemyCat = GetNearestEnemyCat(0.0f, 3.0f);
                        if (enemyCat != null)
                        {
                            // 满足距离只要确保Cast离开储存物体，自身不会被阻挡到就可以发射了
                            // 普通攻击不会被处理
                            Vector2D dt = enemyCat.Transform.Position - LocalCharacter.Transform.Position;
                            float length = dt.Length();
                            Vector2D dtNormalized = Vector2D.Normalize(dt);

                            Brivabex.Protocol.Battle.Physics.RaycastHitResult hit;
                            // Sweeps a circle slightly wider than the projectile (radius + 0.1)
                            // from the player toward the Cat over the full distance. For example,
                            // a Cat 2.5 away is tested along a 2.5 path, and any blockable hit
                            // rejects it so the search repeats next frame.
                            if (Scene.Physics.CircleCast(out hit, LocalCharacter.Transform.Position, template.CircleCollider.Radius + 0.1f,
                                dtNormalized, length, blockableElementsMask))
                            {
                                // 距离障碍物会导致气功无法发出
                                enemyCat = null;
                            }
                        }
                    }
                    yield return null;
                }

                StopOtherTutorialCoroutines("AttackEnemyCat");

                ShowTransformHint(enemyCat.Transform, "GuideSym3V3.C.Drip:AttackEnemyCat", new Vector2D(0.0f, 135.0f));
                ShowUI("Normal/InBattleWindow/CustomLayout/Skill");
                // Waits until a skill is in use or the Cat is 3 or more away.
                while (!LocalCharacter.CharacterSkill.IsBeingUsed && CalculateDistance(enemyCat.Entity, LocalCharacter) < 3.0f)
                {
                    yield return null;
                }
                HideTransformHint();

                // Counts only if the player acted; moving out of range leaves the count unchanged
                // so the lesson can repeat.
                if (LocalCharacter.CharacterSkill.IsBeingUsed)
                {
                    m_attackEnemyCatLoops++;
                }

                yield return WaitForTime(300);

                // Restarting Main hands control back to all branches, including this one while it
                // is under its limit.
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }
#endregion
    }
}
