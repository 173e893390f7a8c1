/*
 * Turns the local player's on-screen buttons and joystick into simulation commands. A Get or
 * Create method checks its input and what the local character may do right now; on success it
 * returns true with the component that should receive the command and the command arguments,
 * otherwise false with both outputs null. SelectRuneCommand has no check and always succeeds. The
 * local player and character are found lazily through the simulator's scene and local user id. All
 * joystick reads share one stored direction and magnitude, so the single zero-magnitude reading
 * after release goes to whichever method reads the stick first.
 */
using Brivabex.Battle;
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using IArgs = Brivabex.Protocol.Battle.Command.IArgs;
using System.Linq;
using UnityStandardAssets.CrossPlatformInput;

namespace Brivabex.Battle
{
    public partial class CommandManager
    {
        /// <summary>
        /// The scene is cast in the constructor, so a simulator whose Scene is not a BattleScene
        /// makes construction throw InvalidCastException.
        /// </summary>
        readonly Simulator m_simulator;
        readonly BattleScene m_scene;

        /// <summary>
        /// Filled by LocalPlayer once a match is found; stays null until the scene lists a player
        /// with the local user id.
        /// </summary>
        Player m_localPlayer;

        /// <summary>
        /// Last non-zero joystick reading, kept between calls so a released stick still reports its
        /// last direction and the release can be reported exactly once.
        /// </summary>
        Vector2D m_lastJoystickDirection;
        float m_lastJoystickMagnitude;

        #region API

        public CommandManager(Simulator simulator)
        {
            m_simulator = simulator;
            m_scene = (BattleScene)simulator.Scene;
        }

        public bool CreateCharacterCommand(string characterTemplateId, string skinTemplateId, bool isSubmit, out Component component, out IArgs command)
        {
            component = null;
            command = null;

            // A character or skin the manager refuses yields false with both outputs still null.
            if (!LocalPlayer.CharacterManager.CanChooseCharacter(characterTemplateId, skinTemplateId, true))
                return false;

            // Character
            {
                component = LocalPlayer.CharacterManager;

                var cmd = new ChooseCharacterCommand();
                cmd.CharacterTemplateId = characterTemplateId;
                cmd.SkinTemplateId = skinTemplateId;
                cmd.IsSubmit = isSubmit;
                command = cmd;
            }

            return true;
        }

        /// <summary>
        /// Passes the page index on without any local check.
        /// </summary>
        public bool SelectRuneCommand(uint runePageIndex, out Component component, out IArgs command)
        {
            // Character
            {
                component = LocalPlayer.CharacterManager;

                var cmd = new ChooseRunePageCommand();
                cmd.RunePageIndex = runePageIndex;
                command = cmd;
            }

            return true;
        }


        public bool GetMoveCommand(out Component component, out IArgs command)
        {
            component = null;
            command = null;

            // While driving, the joystick steers the vehicle: the command goes to the vehicle's
            // Motion, not the character's.
            if (LocalCharacter.VehicleDriver != null && LocalCharacter.VehicleDriver.IsDriving)
            {
                Vector2D direction;
                float magnitude;
                if (!GetJoystickDirection(out direction, out magnitude)) return false;

                component = LocalCharacter.VehicleDriver.Vehicle.Motion;

                var cmd = new MoveVehicleCommand();
                cmd.Direction = direction;
                cmd.Magnitude = magnitude;
                command = cmd;

                return true;
            }

            {
                Vector2D direction;
                float magnitude;

                // On foot, moving wins over aiming; the aim branch runs only when the character
                // cannot move.
                if (LocalCharacter.Motion.CanMove())
                {
                    // False means the stick is idle and its release was already reported, so
                    // nothing is sent.
                    if (!GetJoystickDirection(out direction, out magnitude)) return false;

                    component = LocalCharacter.Motion;

                    var cmd = new MoveCharacterCommand();
                    cmd.Direction = direction;
                    cmd.Magnitude = magnitude;
                    command = cmd;

                    return true;
                }
                else if (GetAimableComponent() != null)
                {
                    if (!GetJoystickDirection(out direction, out magnitude)) return false;

                    var aimable = GetAimableComponent();
                    component = aimable;
                    // The aimable component builds its own aim command from the unit direction;
                    // the magnitude is not passed.
                    command = ((IAimable)aimable).CreateAimCommand(direction);

                    return true;
                }
            }

            // Reached when the character can neither move nor aim, or nothing is aimable.
            return false;
        }

        public bool GetItemCommand(out Component component, out IArgs command)
        {
            component = null;
            command = null;

            // GetButtonDown is true only in the frame the button goes down, so holding Item does
            // not repeat the command.
            if (GetButtonDown("Item"))
            {
                // Priority: drop transported cheese, then abort a held item, then use it; the
                // first case that applies is sent.
                if (LocalCharacter.CheeseTransporter != null && LocalCharacter.CheeseTransporter.CanAbortTransportCheese())
                {
                    component = LocalCharacter.CheeseTransporter;
                    command = new AbortTransportingCheeseCommand();
                    return true;
                }
                if (LocalCharacter.ItemPicker.IsHoldingItem && LocalCharacter.ItemPicker.CanAbortItem(true))
                {
                    component = LocalCharacter.ItemPicker;
                    command = new AbortItemCommand();
                    return true;
                }
                if (LocalCharacter.ItemPicker.IsHoldingItem && LocalCharacter.ItemPicker.CanUseItem())
                {
                    component = LocalCharacter.ItemPicker;
                    command = new UseItemCommand();
                    return true;
                }
            }

            return false;
        }

        public bool GetSkillCommand(out Component component, out IArgs command)
        {
            component = null;
            command = null;

            if (GetButtonDown("Skill"))
            {
                // Using the skill is tried first; abort, release and the ghost hammer are tried,
                // in that order, only when use is refused.
                if (LocalCharacter.CharacterSkill.CanUseSkill())
                {
                    component = LocalCharacter.CharacterSkill;
                    command = LocalCharacter.CharacterSkill.CreateUserSkillCommand();

                    // If the skill is rush or flash, fill the direction argument.
                    if (component is Flash || component is Rush)
                    {
                        Vector2D direction;
                        float magnitude;
                        // Only the direction is used, which is the last pushed one if the stick is
                        // at rest; the cast below expects CreateUserSkillCommand to return a
                        // UseSkillCommand for these skills.
                        GetJoystickDirection(out direction, out magnitude);
                        ((UseSkillCommand)command).Direction = direction;
                    }

                    return true;
                }

                // The is-checks guard the casts inside the helpers, which throw for a skill
                // lacking the interface.
                if (LocalCharacter.CharacterSkill is ISkillAbortable && GetAbortableSkillCommand(LocalCharacter.CharacterSkill, out component, out command))
                {
                    return true;
                }

                if (LocalCharacter.CharacterSkill is ISkillReleasable && GetReleasableSkillCommand(LocalCharacter.CharacterSkill, out component, out command))
                {
                    return true;
                }

                if (LocalCharacter.Mouse != null && LocalCharacter.Mouse.CanUseGhostHammer())
                {
                    Vector2D direction;
                    float magnitude;
                    GetJoystickDirection(out direction, out magnitude);

                    component = LocalCharacter.Mouse;
                    command = new UseGhostHammerCommand
                    {
                        Direction = direction,
                    };

                    return true;
                }
            }

            return false;
        }

        public bool GetRunnerCommand(out Component component, out IArgs command)
        {
            component = null;
            command = null;

            var runner = LocalCharacter.Runner;

            // A press first leaves a vehicle being driven, and otherwise starts running.
            if (GetButtonDown("Run"))
            {
                if (runner.VehicleDriver.CanAbortDrivingVehicle())
                {
                    component = runner.VehicleDriver;
                    command = new AbortDrivingVehicleCommand();
                    return true;
                }

                if (runner.CanStartRunning(true))
                {
                    component = LocalCharacter.Runner;
                    command = new StartRunningCommand();
                    return true;
                }
            }
            else if (!GetButton("Run"))
            {
                // Reached on every frame Run is not held, not only on release; the Can checks
                // decide between rolling (preferred) and stopping. Frames where Run stays held
                // after the press send nothing.
                if (runner.CanStartRolling(true))
                {
                    Vector2D direction;
                    float magnitude;
                    GetJoystickDirection(out direction, out magnitude);

                    component = LocalCharacter.Runner;
                    command = new StartRollingCommand
                    {
                        Direction = direction
                    };
                    return true;
                }
                else if (runner.CanStopRunning())
                {
                    component = LocalCharacter.Runner;
                    command = new AbortRunningCommand();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Follows the run and roll branches of GetRunnerCommand with an AP test added: for
        /// example, with RunningMinAP 20, holding Run at AP 15 while running is otherwise allowed
        /// gives true. Here CanStartRunning and CanStartRolling get false, where the command
        /// methods pass true.
        /// </summary>
        public bool ShowLowAPWarning()
        {
            bool result;

            var runner = LocalCharacter.Runner;

            if (GetButton("Run") &&
                LocalCharacter.AP.Value < LocalCharacter.Template.RunningMinAP &&
                runner.CanStartRunning(false))
            {
                result = true;
            }
            else if (runner.IsRunning && !GetButton("Run") &&
                        LocalCharacter.AP.Value < LocalCharacter.Template.RollingMinAP &&
                        runner.CanStartRolling(false))
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public bool GetQteCommand(out Component component, out IArgs command)
        {
            component = null;
            command = null;

            // Same checks and order as IsQteAvailable (open door, close door, open device, close
            // device, trampoline jump); GetUseQteResult reports availability through
            // IsQteAvailable for the same press, so the two lists must stay matched.
            if (GetButtonDown("Qte"))
            {
                var door = LocalCharacter.DoorOperator.CanOpenDoor();
                // The found door is not put into the command; the command only targets the door
                // operator.
                if (door != null) return GetOpenDoorCommand(out component, out command);

                door = LocalCharacter.DoorOperator.CanCloseDoor();
                if (door != null) return GetCloseDoorCommand(out component, out command);

                var electricityDevice = LocalCharacter.ElectricityDeviceOperator.CanOpenDevice();
                if (electricityDevice != null) return GetOpenElectricityDeviceCommand(out component, out command);

                electricityDevice = LocalCharacter.ElectricityDeviceOperator.CanCloseDevice();
                if (electricityDevice != null) return GetCloseElectricityDeviceCommand(out component, out command);

                if (LocalCharacter.Trampolinist.CanJump()) return GetTrampolinistJumpCommand(out component, out command);
            }

            return false;
        }

        bool GetOpenDoorCommand(out Component component, out IArgs command)
        {
            component = LocalCharacter.DoorOperator;
            command = new OpenDoorCommand();
            return true;
        }

        bool GetCloseDoorCommand(out Component component, out IArgs command)
        {
            component = LocalCharacter.DoorOperator;
            command = new CloseDoorCommand();
            return true;
        }

        bool GetOpenElectricityDeviceCommand(out Component component, out IArgs command)
        {
            component = LocalCharacter.ElectricityDeviceOperator;
            command = new OpenElectricityDeviceCommand();
            return true;
        }

        bool GetCloseElectricityDeviceCommand(out Component component, out IArgs command)
        {
            component = LocalCharacter.ElectricityDeviceOperator;
            command = new CloseElectricityDeviceCommand();
            return true;
        }

        bool GetTrampolinistJumpCommand(out Component component, out IArgs command)
        {
            Vector2D direction;
            float magnitude;
            GetJoystickDirection(out direction, out magnitude);

            // The landing point is computed locally from the stick direction and sent as
            // Destination; magnitude is ignored.
            var destination = LocalCharacter.Trampolinist.CalculateDestination(direction, false);

            component = LocalCharacter.Trampolinist;
            command = new TrampolinistJumpCommand { Destination = destination };
            return true;
        }

        public bool IsQteAvailable()
        {
            var door = LocalCharacter.DoorOperator.CanOpenDoor();
            if (door != null) return true;

            door = LocalCharacter.DoorOperator.CanCloseDoor();
            if (door != null) return true;

            var electricityDevice = LocalCharacter.ElectricityDeviceOperator.CanOpenDevice();
            if (electricityDevice != null) return true;

            electricityDevice = LocalCharacter.ElectricityDeviceOperator.CanCloseDevice();
            if (electricityDevice != null) return true;

            if (LocalCharacter.Trampolinist.CanJump()) return true;

            return false;
        }

        public bool CreateQuickChatMessageCommand(string message, out Component component, out IArgs command)
        {
            component = null;
            command = null;

            // A message the chatter refuses yields false with both outputs null.
            if (!LocalCharacter.Chatter.CanSendQuickChatMessage(message))
                return false;

            component = LocalCharacter.Chatter;
            var cmd = new QuickChatMessageCommand();
            cmd.Message = message;
            command = cmd;

            return true;
        }

        #endregion

        #region Private

        /// <summary>
        /// The caller must pass a skill implementing ISkillAbortable; the cast throws
        /// InvalidCastException otherwise.
        /// </summary>
        bool GetAbortableSkillCommand(Skill skill, out Component component, out IArgs command)
        {
            component = null;
            command = null;

            var skillAbortable = (ISkillAbortable)skill;

            if (skillAbortable.CanAbort())
            {
                component = skill;
                command = skillAbortable.CreateAbortCommand();
                return true;
            }

            return false;
        }

        bool GetReleasableSkillCommand(Skill skill, out Component component, out IArgs command)
        {
            component = null;
            command = null;

            // The caller must pass a skill implementing ISkillReleasable; the cast throws
            // InvalidCastException otherwise.
            var skillReleasable = (ISkillReleasable)skill;

            if (skillReleasable.CanRelease())
            {
                component = skill;
                command = skillReleasable.CreateReleaseCommand();

                // Only a ReleaseSkillCommand gets the joystick direction; other release arguments
                // are sent as the skill built them.
                if (command is ReleaseSkillCommand)
                {
                    var releaseCommand = (ReleaseSkillCommand)command;
                    Vector2D direction;
                    float magnitude;
                    GetJoystickDirection(out direction, out magnitude);
                    releaseCommand.Direction = direction;
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Get results

        /// <summary>
        /// Null unless the button went down this frame; otherwise the character's own result, so a
        /// call in the same frame as the matching command method sees the same press.
        /// </summary>
        public UseSkillResult? GetUseSkillResult()
        {
            if (GetButtonDown("Skill"))
                return LocalCharacter.CharacterSkill.GetUseSkillResult();
            return null;
        }

        public UseItemResult? GetUseItemResult()
        {
            if (GetButtonDown("Item"))
                return LocalCharacter.ItemPicker.GetUseItemResult();
            return null;
        }

        public AbortCheeseResult? GetAbortCheeseResult()
        {
            if (GetButtonDown("Item"))
                return LocalCharacter.CheeseTransporter.GetAbortCheeseResult();
            return null;
        }

        /// <summary>
        /// Null when Qte was not pressed; otherwise whether any QTE action was available.
        /// </summary>
        public bool? GetUseQteResult()
        {
            if (GetButtonDown("Qte"))
                return IsQteAvailable();
            return null;
        }

        #endregion

        #region Grab aimable

        public Component GetAimableComponent()
        {
            // No local character yet means nothing can aim.
            if (LocalCharacter == null) return null;

            // Whatever component FindComponent returns that implements IAimable and can aim right
            // now.
            return LocalCharacter.FindComponent(c => c is IAimable && ((IAimable)c).CanAim());
        }

        public bool CanAim()
        {
            return GetAimableComponent() != null;
        }

        #endregion

        #region Grab releasable

        /// <summary>
        /// Only the character's main skill is considered: null unless it implements
        /// ISkillReleasable and can release now, or no local character exists.
        /// </summary>
        public Skill GetReleasableSkill()
        {
            if (LocalCharacter == null) return null;

            var releasable = LocalCharacter.CharacterSkill as ISkillReleasable;
            if (releasable != null && releasable.CanRelease()) return LocalCharacter.CharacterSkill;

            return null;
        }

        public bool CanRelease()
        {
            return GetReleasableSkill() != null;
        }

        #endregion

        #region Input wrapper

        private bool GetButton(string name)
        {
            // An unregistered button reads as not pressed instead of being queried.
            if (!CrossPlatformInputManager.ButtonExists(name)) return false;
            return CrossPlatformInputManager.GetButton(name);
        }

        private bool GetButtonDown(string name)
        {
            if (!CrossPlatformInputManager.ButtonExists(name)) return false;
            return CrossPlatformInputManager.GetButtonDown(name);
        }

        /// <summary>
        /// Reads the "Horizontal" and "Vertical" virtual axes that the on-screen joystick registers.
        /// While the stick is pushed this gives its unit direction and its magnitude (at most 1) and
        /// returns true. The first read after it comes back to rest returns true once more with
        /// magnitude 0, so the stop reaches the simulation; while it stays idle it returns false.
        /// At rest the direction is the last one the stick gave.
        /// </summary>
        public bool GetJoystickDirection(out Vector2D direction, out float magnitude)
        {
            var input = new Vector2D(GetAxis("Horizontal"), GetAxis("Vertical"));
            float length = input.Length();

            // Readings of length 0.001 or less count as rest, so a stick resting near the centre
            // sends no movement.
            if (length > 0.001f)
            {
                // Input (0.3, 0.4) gives direction (0.6, 0.8) and magnitude 0.5; a full diagonal
                // (1, 1) has length about 1.414, giving direction (0.707, 0.707) and magnitude
                // clamped to 1.
                m_lastJoystickDirection = input / length;
                m_lastJoystickMagnitude = length < 1f ? length : 1f;

                direction = m_lastJoystickDirection;
                magnitude = m_lastJoystickMagnitude;
                return true;
            }

            direction = m_lastJoystickDirection;
            magnitude = 0;

            // Zeroing the stored magnitude is what limits the release report to a single caller;
            // later idle reads fall through to false.
            if (m_lastJoystickMagnitude > 0)
            {
                m_lastJoystickMagnitude = 0;
                return true;
            }

            return false;
        }

        private float GetAxis(string name)
        {
            // Axes are registered only while the joystick is enabled; a missing one reads as 0.
            if (!CrossPlatformInputManager.AxisExists(name)) return 0;
            return CrossPlatformInputManager.GetAxis(name);
        }

        #endregion

        #region Lazy get accessor

        Player LocalPlayer
        {
            get
            {
                // A null result is not cached, so the search repeats on each access until the
                // player appears.
                if (m_localPlayer == null)
                {
                    m_localPlayer = m_scene.Players.FirstOrDefault(p => p.UserId == m_simulator.LocalUserId);
                }

                return m_localPlayer;
            }
        }

        Character LocalCharacter
        {
            get
            {
                // Null before the local player is found; otherwise whichever character its
                // CharacterManager currently holds.
                if (LocalPlayer == null) return null;
                return m_localPlayer.CharacterManager.CurrentCharacter;
            }
        }

        #endregion
    }
}
