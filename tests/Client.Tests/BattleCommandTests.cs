/*
 * Drives a standalone battle the way a player would. It builds the on-screen stick, sends pointer
 * drags to it, and presses the Skill and Item buttons through CrossPlatformInputManager. In every
 * frame it advances, it passes the move and skill commands that CommandManager yields to the user
 * before PlayerLoop runs the frame. The character's position and skill state then show whether
 * each input reached it.
 */
using Brivabex.Battle;
using Brivabex.Protocol.Battle;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so this battle never overlaps the
    /// other Client tests that share PlayerLoop and the hosts.
    /// </summary>
    [Collection("Client")]
    public class BattleCommandTests
    {
        /// <summary>The on-screen stick as the battle window holds it: Image with Pin, Arrow and DeadZone.</summary>
        static GameObject CreateJoystick()
        {
            var stick = new GameObject("VirtualJoyStick");
            stick.AddComponent<RectTransform>();
            var image = new GameObject("Image");
            image.transform.SetParent(stick.transform, false);
            image.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
            image.AddComponent<Image>();
            foreach (var name in new[] { "Pin", "Arrow", "DeadZone" })
            {
                var child = new GameObject(name);
                child.transform.SetParent(image.transform, false);
                child.AddComponent<RectTransform>();
                child.AddComponent<Image>();
            }
            stick.AddComponent<VirtualJoystick>();
            return stick;
        }

        /// <summary>What InBattleDirector does each frame with the move and skill commands.</summary>
        static void InputCommands(BattleUser user)
        {
            Brivabex.Protocol.Battle.Component component;
            Command.IArgs args;
            // Each getter returns false when it has nothing to send; in the same frame, the move
            // command is handed over before the skill command.
            if (user.CommandManager.GetMoveCommand(out component, out args))
                user.InputCommand(component, args);
            if (user.CommandManager.GetSkillCommand(out component, out args))
                user.InputCommand(component, args);
        }

        static void Run(BattleUser user, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                // Commands are collected and handed to the user ahead of each frame, the same
                // order InBattleDirector keeps.
                InputCommands(user);
                PlayerLoop.RunFrame();
            }
        }

        [Fact]
        public void JoystickMovesTheLocalCharacterAndTheSkillButtonUsesItsSkill()
        {
            BattleHost.Start();
            var user = BattleHost.StartStandalone(BattleHost.CheeseSettings(chooseCharacterDuration: 0), 1, BattleMode.Standalone);
            var stick = CreateJoystick();
            // The finally removes the stick and ends the battle even when an assertion fails, so
            // the next test in the collection does not start inside this battle.
            try
            {
                Joystick(user, stick);
            }
            finally
            {
                Object.Destroy(stick);
                BattleHost.End(user);
            }
        }

        static void Joystick(BattleUser user, GameObject stick)
        {
            // Nothing is checked until the game manager exists and reports the game as started;
            // 900 is the limit handed to RunUntil, and the assertion fails if that limit is
            // reached first.
            Assert.True(PlayerLoop.RunUntil(() => user.Scene.GameManager != null && user.Scene.GameManager.ProcessController.IsGameStarted, 900));
            var character = BattleHost.LocalCharacter(user);

            // Idle stick: no move command.
            Brivabex.Protocol.Battle.Component component;
            Command.IArgs args;
            Assert.False(user.CommandManager.GetMoveCommand(out component, out args));

            // Pushed right: the character walks right.
            var start = character.Transform.Position;
            EventSystem.PointerDown(stick, new Vector2(0, 0));
            // The drag goes 300 straight to the right, further than the 200 by 200 stick image is
            // wide. After 15 frames, X must have grown by more than 1 while Y moves by under 0.1.
            EventSystem.Drag(stick, new Vector2(0, 0), new Vector2(300, 0));
            Run(user, 15);
            var moved = character.Transform.Position;
            Assert.True(moved.X - start.X > 1f, "moved " + (moved.X - start.X));
            Assert.True(System.Math.Abs(moved.Y - start.Y) < 0.1f);

            // Released: one command stops it, then nothing more is sent.
            EventSystem.PointerUp(stick);
            // Three frames after the release, CommandManager already has nothing more to send, and
            // ten further frames must leave the position exactly where it was.
            Run(user, 3);
            Assert.False(user.CommandManager.GetMoveCommand(out component, out args));
            var stopped = character.Transform.Position;
            Run(user, 10);
            Assert.Equal(stopped, character.Transform.Position);

            // The skill button: the character uses its skill.
            Assert.True(character.CharacterSkill.CanUseSkill());
            CrossPlatformInputManager.SetButtonDown("Skill");
            // The button is held for two frames and released for two before IsBeingUsed is
            // checked, so the skill must still count as in use after the release.
            Run(user, 2);
            CrossPlatformInputManager.SetButtonUp("Skill");
            Run(user, 2);
            Assert.True(character.CharacterSkill.IsBeingUsed);

            // The item button with nothing held gives no command.
            CrossPlatformInputManager.SetButtonDown("Item");
            // One frame with Item down is enough for CommandManager to report NotHoldingItem; the
            // button is released afterwards so no later frame or test sees it held.
            PlayerLoop.RunFrame();
            Assert.False(user.CommandManager.GetItemCommand(out component, out args));
            Assert.Equal(UseItemResult.NotHoldingItem, user.CommandManager.GetUseItemResult());
            CrossPlatformInputManager.SetButtonUp("Item");
        }
    }
}
