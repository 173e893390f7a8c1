/*
 * Maps the runtime types behind four battle-protocol families (command arguments, event arguments,
 * simulator-object settings and component-snapshot arguments) to unsigned tags, and to the
 * ProtoSharp serializer for each type. Each family has two overloads that share one numbering. The
 * overload taking a value finds the tag by matching the value's type, then calls the overload
 * taking a uint to get the serializer, so both directions read the same tag table. A caller
 * holding an object gets the tag and the serializer together; a caller holding only a tag gets the
 * serializer. Each family numbers its types on its own, so 1 is AbortDrivingVehicleCommand among
 * commands but BoxColliderSettings among settings.
 */
#pragma warning disable
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// The class holds no fields, so each method depends only on its argument and on the Instance
    /// members it returns. Concurrent callers share no state through this class. Being internal and
    /// static, it cannot be instantiated and is visible only inside its assembly. The two switches
    /// of each pair must list the same types under the same numbers. If a type got tag N on the
    /// value side while case N on the tag side returned another type's serializer, a caller would
    /// receive a serializer that does not belong to its value.
    /// </summary>
    internal static class SerializerHelper
    {
        /// <summary>
        /// Takes a command argument object and reports both its tag and the serializer that handles
        /// it. The tag comes from the switch on the runtime type. The serializer is not chosen from
        /// the type directly but looked up again from that tag, so this method cannot disagree with
        /// what the tag overload returns for the same number. Trace: a MoveVehicleCommand value
        /// sets tag to 13, and the lookup then returns Ps_MoveVehicleCommandSerializer.Instance.
        /// </summary>
        public static void GetCommandIArgsSerializer(
            global::Brivabex.Protocol.Battle.Command.IArgs value,
            out uint tag,
            out global::ProtoSharp.IProtoSerializer serializer)
        {
            // Type patterns are tried in written order and the first match wins. A type pattern
            // also matches subclasses of the named type, so a value whose class derives from a
            // listed command takes that command's tag unless its own type is listed earlier. The
            // discard _ tests the type without binding a variable, because only the tag is needed.
            // A null value matches none of the type patterns and goes straight to default.
            switch (value)
            {
                // Command tags start at 1 and run without gaps to 28. The list is in alphabetical
                // order of type name and each number is the type's position. Placing a new type at
                // its alphabetical spot would shift every later tag by one, and any tag produced
                // under the earlier numbering would then select a different type's serializer.
                // Appending the new type with 29 leaves the existing numbers unchanged.
                case global::Brivabex.Protocol.Battle.AbortDrivingVehicleCommand _:
                    // Numbering starts at 1, not 0, so a uint left at its default of 0 never names
                    // a command; the tag overload rejects 0 in its default branch.
                    tag = 1;
                    break;
                // Tags 1 to 6 are the six Abort commands in alphabetical order. The position of
                // each one in this run is the only thing that fixes its number.
                case global::Brivabex.Protocol.Battle.AbortItemCommand _:
                    tag = 2;
                    break;
                case global::Brivabex.Protocol.Battle.AbortRunningCommand _:
                    tag = 3;
                    break;
                case global::Brivabex.Protocol.Battle.AbortSkillCommand _:
                    tag = 4;
                    break;
                // AbortTrampolineAimCommand comes before AbortTransportingCheeseCommand, at 5 and
                // 6, because after the shared "Tra" the letter m sorts before n. Any rename that
                // changed this order would change the numbers only if the list were re-sorted,
                // since the tag is written by hand in each case.
                case global::Brivabex.Protocol.Battle.AbortTrampolineAimCommand _:
                    tag = 5;
                    break;
                case global::Brivabex.Protocol.Battle.AbortTransportingCheeseCommand _:
                    tag = 6;
                    break;
                case global::Brivabex.Protocol.Battle.AimDirectionCommand _:
                    tag = 7;
                    break;
                // Case 8 here and case 8 in the tag overload both name ChooseCharacterCommand.
                // Comparing the two switches number by number is how to confirm that a pair still
                // agrees after an edit.
                case global::Brivabex.Protocol.Battle.ChooseCharacterCommand _:
                    tag = 8;
                    break;
                case global::Brivabex.Protocol.Battle.ChooseRunePageCommand _:
                    tag = 9;
                    break;
                // The door and electricity-device commands are split by the alphabet: closing
                // takes 10 and 11, opening takes 14 and 15. Related actions therefore do not have
                // adjacent tags.
                case global::Brivabex.Protocol.Battle.CloseDoorCommand _:
                    tag = 10;
                    break;
                case global::Brivabex.Protocol.Battle.CloseElectricityDeviceCommand _:
                    tag = 11;
                    break;
                // MoveCharacterCommand is the first of three command types, with
                // MoveVehicleCommand and SyncTransformCommand, whose tags the tag overload maps to
                // a dedicated Ps_ serializer instead of ProtoSerializer<T>. Nothing on this side
                // marks them as different. The special handling exists only in the tag switch, so
                // this case needs no change if that serializer is changed.
                case global::Brivabex.Protocol.Battle.MoveCharacterCommand _:
                    tag = 12;
                    break;
                case global::Brivabex.Protocol.Battle.MoveVehicleCommand _:
                    tag = 13;
                    break;
                case global::Brivabex.Protocol.Battle.OpenDoorCommand _:
                    tag = 14;
                    break;
                case global::Brivabex.Protocol.Battle.OpenElectricityDeviceCommand _:
                    tag = 15;
                    break;
                case global::Brivabex.Protocol.Battle.PlayerConnectCommand _:
                    tag = 16;
                    break;
                case global::Brivabex.Protocol.Battle.PlayerDisconnectCommand _:
                    tag = 17;
                    break;
                case global::Brivabex.Protocol.Battle.PlayerReadyCommand _:
                    tag = 18;
                    break;
                case global::Brivabex.Protocol.Battle.QuickChatMessageCommand _:
                    tag = 19;
                    break;
                case global::Brivabex.Protocol.Battle.ReleaseSkillCommand _:
                    tag = 20;
                    break;
                case global::Brivabex.Protocol.Battle.StartRollingCommand _:
                    tag = 21;
                    break;
                case global::Brivabex.Protocol.Battle.StartRunningCommand _:
                    tag = 22;
                    break;
                // Tag 23 is the last command whose serializer is a dedicated type. Traced through
                // this method, a SyncTransformCommand value leaves with tag 23 and
                // Ps_SyncTransformCommandSerializer.Instance.
                case global::Brivabex.Protocol.Battle.SyncTransformCommand _:
                    tag = 23;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolinistJumpCommand _:
                    tag = 24;
                    break;
                case global::Brivabex.Protocol.Battle.UseGhostHammerCommand _:
                    tag = 25;
                    break;
                case global::Brivabex.Protocol.Battle.UseItemCommand _:
                    tag = 26;
                    break;
                case global::Brivabex.Protocol.Battle.UseQteCommand _:
                    tag = 27;
                    break;
                // UseSkillCommand takes 28, the highest command tag, so the tag overload accepts
                // exactly 1 through 28.
                case global::Brivabex.Protocol.Battle.UseSkillCommand _:
                    tag = 28;
                    break;
                // Reached for a non-null value whose type matches none of the cases above, and for
                // a null value. The exception message is value.ToString(), which for a class that
                // does not override ToString is its namespace-qualified type name. For null, the
                // ToString call itself throws NullReferenceException before any
                // NotSupportedException is built. Callers therefore see a different exception type
                // for null than for an unknown command.
                default:
                    throw new System.NotSupportedException(value.ToString());
            }
            // Runs only after a case has assigned tag, which C# definite-assignment rules require
            // before tag can be read here. If a case above used a number the tag overload lacks,
            // this call would throw NotSupportedException carrying that number, even though the
            // value's type was recognised.
            serializer = GetCommandIArgsSerializer(tag);
        }

        /// <summary>
        /// Goes from a tag to the serializer of the command type that owns it. The result is typed
        /// only as IProtoSerializer, so nothing here checks that it fits the object the caller has
        /// in mind; that fit rests on the numbering matching the value overload. It accepts 1
        /// through 28, and 0, 29 and anything larger throw.
        /// </summary>
        public static global::ProtoSharp.IProtoSerializer GetCommandIArgsSerializer(uint tag)
        {
            // Because tag is a uint it is never negative, so every rejected input is either 0 or
            // above 28. Trace: tag 7 returns ProtoSerializer<AimDirectionCommand>.Instance, tag 12
            // returns Ps_MoveCharacterCommandSerializer.Instance, and tag 29 reaches default.
            switch (tag)
            {
                // Each case returns directly, so there is no fall-through between cases and no
                // code after the switch. The only exits are these returns and the throw in
                // default.
                case 1:
                    // global:: roots the name lookup at the top-level namespace, so a nested
                    // namespace or type that happened to be called ProtoSharp or Brivabex could
                    // not capture these references. ProtoSerializer<T> is closed over the concrete
                    // command type, and its Instance member is what the caller gets back, seen
                    // through IProtoSerializer.
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AbortDrivingVehicleCommand>.Instance;
                case 2:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AbortItemCommand>.Instance;
                case 3:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AbortRunningCommand>.Instance;
                case 4:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AbortSkillCommand>.Instance;
                case 5:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AbortTrampolineAimCommand>.Instance;
                case 6:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AbortTransportingCheeseCommand>.Instance;
                case 7:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AimDirectionCommand>.Instance;
                case 8:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChooseCharacterCommand>.Instance;
                case 9:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChooseRunePageCommand>.Instance;
                case 10:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CloseDoorCommand>.Instance;
                case 11:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CloseElectricityDeviceCommand>.Instance;
                // Tags 12 and 13 leave the generic pattern and return the dedicated serializer
                // instances for MoveCharacterCommand and MoveVehicleCommand. Replacing either with
                // ProtoSerializer<T>.Instance would change which serializer those two types use,
                // while leaving their tags and the value overload untouched.
                case 12:
                    return global::Brivabex.Protocol.Battle.Ps_MoveCharacterCommandSerializer.Instance;
                case 13:
                    return global::Brivabex.Protocol.Battle.Ps_MoveVehicleCommandSerializer.Instance;
                // From 14 onward the generic pattern resumes. Among command tags, only 12, 13 and
                // 23 return something other than ProtoSerializer<T>.Instance.
                case 14:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.OpenDoorCommand>.Instance;
                case 15:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.OpenElectricityDeviceCommand>.Instance;
                case 16:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PlayerConnectCommand>.Instance;
                case 17:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PlayerDisconnectCommand>.Instance;
                case 18:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PlayerReadyCommand>.Instance;
                case 19:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.QuickChatMessageCommand>.Instance;
                case 20:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ReleaseSkillCommand>.Instance;
                case 21:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.StartRollingCommand>.Instance;
                case 22:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.StartRunningCommand>.Instance;
                // Returns the dedicated serializer for SyncTransformCommand, matching the tag 23
                // that the value side assigns to that type.
                case 23:
                    return global::Brivabex.Protocol.Battle.Ps_SyncTransformCommandSerializer.Instance;
                case 24:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolinistJumpCommand>.Instance;
                case 25:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.UseGhostHammerCommand>.Instance;
                case 26:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.UseItemCommand>.Instance;
                case 27:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.UseQteCommand>.Instance;
                // 28 is the final accepted command tag and pairs with the last case of the value
                // switch.
                case 28:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.UseSkillCommand>.Instance;
                // The message is the decimal text of the tag, so tag 29 gives "29" and tag 0 gives
                // "0".
                default:
                    throw new System.NotSupportedException(tag.ToString());
            }
        }

        /// <summary>
        /// Event counterpart of the command method, covering 262 event types with tags 1 through
        /// 262; the serializer is again looked up from the tag. Trace: a TransformMovedEvent value
        /// matches the case numbered 245, so tag is 245 and the serializer is
        /// Ps_TransformMovedEventSerializer.Instance. A NormalSpeedStartedEvent value gives 174 and
        /// ProtoSerializer&lt;NormalSpeedStartedEvent&gt;.Instance.
        /// </summary>
        public static void GetEventIArgsSerializer(
            global::Brivabex.Protocol.Battle.Event.IArgs value,
            out uint tag,
            out global::ProtoSharp.IProtoSerializer serializer)
        {
            // With 262 cases a duplicate type is easy to add, but a second case for a type already
            // listed would be unreachable. C# rejects a switch case that an earlier pattern
            // already covers, so the build fails instead of the type being renumbered silently.
            // The same rule blocks listing a base type above one of its own subclasses.
            switch (value)
            {
                // The event list is sorted by name, ignoring case and counting any sub-namespace
                // prefix, in two separate runs. Tags 1 to 39 run from AnywhereReleasingEvent to
                // ViewRadiusChangedEvent, and tags 40 to 262 start again at AllBuffsRemovedEvent.
                // Tags come from position, not from name, so re-sorting the whole list into one
                // run would renumber nearly every event.
                case global::Brivabex.Protocol.Battle.AnywhereReleasingEvent _:
                    tag = 1;
                    break;
                // Ignoring case, Anywhere sorts before APMove because n comes before p, which is
                // why this type is 2, after AnywhereReleasingEvent. A case-sensitive ordinal sort
                // would put the uppercase AP names first and change these numbers.
                case global::Brivabex.Protocol.Battle.APMoveRecoveringStartedEvent _:
                    tag = 2;
                    break;
                case global::Brivabex.Protocol.Battle.APStandRecoveringStartedEvent _:
                    tag = 3;
                    break;
                // From here to 39, most names come in pairs: a CancelChangedEvent followed by the
                // matching ChangedEvent, as at 4 and 5 or 8 and 9. Each member of a pair is a
                // separate type with its own tag and its own serializer.
                case global::Brivabex.Protocol.Battle.BounceMaxSpeedCancelChangedEvent _:
                    tag = 4;
                    break;
                case global::Brivabex.Protocol.Battle.BounceMaxSpeedChangedEvent _:
                    tag = 5;
                    break;
                case global::Brivabex.Protocol.Battle.BounceVelocityCoefficientCancelChangedEvent _:
                    tag = 6;
                    break;
                case global::Brivabex.Protocol.Battle.BounceVelocityCoefficientChangedEvent _:
                    tag = 7;
                    break;
                case global::Brivabex.Protocol.Battle.CanAttackCancelChangedEvent _:
                    tag = 8;
                    break;
                case global::Brivabex.Protocol.Battle.CanAttackChangedEvent _:
                    tag = 9;
                    break;
                case global::Brivabex.Protocol.Battle.CanBeAttackedCancelChangedEvent _:
                    tag = 10;
                    break;
                case global::Brivabex.Protocol.Battle.CanBeAttackedChangedEvent _:
                    tag = 11;
                    break;
                case global::Brivabex.Protocol.Battle.CanDriveVehicleCancelChangedEvent _:
                    tag = 12;
                    break;
                case global::Brivabex.Protocol.Battle.CanDriveVehicleChangedEvent _:
                    tag = 13;
                    break;
                case global::Brivabex.Protocol.Battle.CanMoveCancelChangedEvent _:
                    tag = 14;
                    break;
                case global::Brivabex.Protocol.Battle.CanMoveChangedEvent _:
                    tag = 15;
                    break;
                case global::Brivabex.Protocol.Battle.CanRotateCancelChangedEvent _:
                    tag = 16;
                    break;
                case global::Brivabex.Protocol.Battle.CanRotateChangedEvent _:
                    tag = 17;
                    break;
                case global::Brivabex.Protocol.Battle.CanTransportCheeseCancelChangedEvent _:
                    tag = 18;
                    break;
                case global::Brivabex.Protocol.Battle.CanTransportCheeseChangedEvent _:
                    tag = 19;
                    break;
                case global::Brivabex.Protocol.Battle.CanTransportTimeBombCancelChangedEvent _:
                    tag = 20;
                    break;
                case global::Brivabex.Protocol.Battle.CanTransportTimeBombChangedEvent _:
                    tag = 21;
                    break;
                case global::Brivabex.Protocol.Battle.CanUseSkillCancelChangedEvent _:
                    tag = 22;
                    break;
                case global::Brivabex.Protocol.Battle.CanUseSkillChangedEvent _:
                    tag = 23;
                    break;
                case global::Brivabex.Protocol.Battle.FlashStartedEvent _:
                    tag = 24;
                    break;
                // IsHidingCancelAllChangedEvent at 25 comes before IsHidingCancelChangedEvent at
                // 26 and IsHidingChangedEvent at 27. This is the same three-way order the
                // ChangableBooleanProperty events follow at 71 to 73.
                case global::Brivabex.Protocol.Battle.IsHidingCancelAllChangedEvent _:
                    tag = 25;
                    break;
                case global::Brivabex.Protocol.Battle.IsHidingCancelChangedEvent _:
                    tag = 26;
                    break;
                case global::Brivabex.Protocol.Battle.IsHidingChangedEvent _:
                    tag = 27;
                    break;
                case global::Brivabex.Protocol.Battle.MaxSpeedCancelChangedEvent _:
                    tag = 28;
                    break;
                case global::Brivabex.Protocol.Battle.MaxSpeedChangedEvent _:
                    tag = 29;
                    break;
                case global::Brivabex.Protocol.Battle.MomentumAccelerationCancelChangedEvent _:
                    tag = 30;
                    break;
                case global::Brivabex.Protocol.Battle.MomentumAccelerationChangedEvent _:
                    tag = 31;
                    break;
                case global::Brivabex.Protocol.Battle.MotionModeCancelChangedEvent _:
                    tag = 32;
                    break;
                case global::Brivabex.Protocol.Battle.MotionModeChangedEvent _:
                    tag = 33;
                    break;
                case global::Brivabex.Protocol.Battle.RushStartedEvent _:
                    tag = 34;
                    break;
                case global::Brivabex.Protocol.Battle.SolveTypeCancelChangedEvent _:
                    tag = 35;
                    break;
                case global::Brivabex.Protocol.Battle.SolveTypeChangedEvent _:
                    tag = 36;
                    break;
                case global::Brivabex.Protocol.Battle.ThrowItemReleasingStartedEvent _:
                    tag = 37;
                    break;
                case global::Brivabex.Protocol.Battle.ViewRadiusCancelChangedEvent _:
                    tag = 38;
                    break;
                case global::Brivabex.Protocol.Battle.ViewRadiusChangedEvent _:
                    tag = 39;
                    break;
                // The second alphabetical run starts here at 40. A new event placed into the first
                // run would push this tag and all 222 tags after it up by one.
                case global::Brivabex.Protocol.Battle.AllBuffsRemovedEvent _:
                    tag = 40;
                    break;
                case global::Brivabex.Protocol.Battle.AnywhereIntoGroundEvent _:
                    tag = 41;
                    break;
                case global::Brivabex.Protocol.Battle.AnywhereOutGroundEvent _:
                    tag = 42;
                    break;
                case global::Brivabex.Protocol.Battle.AoeBuffsAddedEvent _:
                    tag = 43;
                    break;
                case global::Brivabex.Protocol.Battle.APConsumingStartedEvent _:
                    tag = 44;
                    break;
                case global::Brivabex.Protocol.Battle.APFullRecoveredEvent _:
                    tag = 45;
                    break;
                case global::Brivabex.Protocol.Battle.APNoConsumeStartedEvent _:
                    tag = 46;
                    break;
                case global::Brivabex.Protocol.Battle.APNoConsumeStoppedEvent _:
                    tag = 47;
                    break;
                case global::Brivabex.Protocol.Battle.APRecoveringStartedEvent _:
                    tag = 48;
                    break;
                case global::Brivabex.Protocol.Battle.AttackCooldownCompletedEvent _:
                    tag = 49;
                    break;
                // AttackedEvent sorts after AttackCooldownCompletedEvent because, with case
                // ignored, c comes before e after the shared "Attack". That order gives them 49
                // and 50.
                case global::Brivabex.Protocol.Battle.AttackedEvent _:
                    tag = 50;
                    break;
                case global::Brivabex.Protocol.Battle.BananaPeelFlyingStartedEvent _:
                    tag = 51;
                    break;
                case global::Brivabex.Protocol.Battle.BananaPeelSkatingCompletedEvent _:
                    tag = 52;
                    break;
                case global::Brivabex.Protocol.Battle.BananaPeelSkatingStartedEvent _:
                    tag = 53;
                    break;
                case global::Brivabex.Protocol.Battle.BubbleAddedEvent _:
                    tag = 54;
                    break;
                case global::Brivabex.Protocol.Battle.BubbleFloatStartedEvent _:
                    tag = 55;
                    break;
                case global::Brivabex.Protocol.Battle.BubbleFloatStoppedEvent _:
                    tag = 56;
                    break;
                case global::Brivabex.Protocol.Battle.BubbleRemovedEvent _:
                    tag = 57;
                    break;
                case global::Brivabex.Protocol.Battle.BubbleShieldBrokenEvent _:
                    tag = 58;
                    break;
                case global::Brivabex.Protocol.Battle.BubbleShieldStartedEvent _:
                    tag = 59;
                    break;
                case global::Brivabex.Protocol.Battle.BuffAddedEvent _:
                    tag = 60;
                    break;
                case global::Brivabex.Protocol.Battle.BuffRemovedEvent _:
                    tag = 61;
                    break;
                case global::Brivabex.Protocol.Battle.BuffSlotRemovedEvent _:
                    tag = 62;
                    break;
                case global::Brivabex.Protocol.Battle.CancelChangedToBoundaryBlockerLayerMaskEvent _:
                    tag = 63;
                    break;
                case global::Brivabex.Protocol.Battle.CancelChangedToFollowMotionModeEvent _:
                    tag = 64;
                    break;
                case global::Brivabex.Protocol.Battle.CancelChangedToMomentumMotionModeEvent _:
                    tag = 65;
                    break;
                case global::Brivabex.Protocol.Battle.CancelChangedToUniformMotionModeEvent _:
                    tag = 66;
                    break;
                case global::Brivabex.Protocol.Battle.CatcherCaughtEvent _:
                    tag = 67;
                    break;
                case global::Brivabex.Protocol.Battle.CatcherWaitingStartedEvent _:
                    tag = 68;
                    break;
                case global::Brivabex.Protocol.Battle.CatDeathCompletedEvent _:
                    tag = 69;
                    break;
                case global::Brivabex.Protocol.Battle.CatDeathStartedEvent _:
                    tag = 70;
                    break;
                // "CancelAll" sorts before "CancelChanged" because a precedes c, and both sort
                // before "Changed" because "ca" precedes "ch". This fixes the order of the three
                // boolean-property events at 71, 72 and 73.
                case global::Brivabex.Protocol.Battle.ChangableBooleanPropertyCancelAllChangedEvent _:
                    tag = 71;
                    break;
                case global::Brivabex.Protocol.Battle.ChangableBooleanPropertyCancelChangedEvent _:
                    tag = 72;
                    break;
                case global::Brivabex.Protocol.Battle.ChangableBooleanPropertyChangedEvent _:
                    tag = 73;
                    break;
                case global::Brivabex.Protocol.Battle.ChangableEnumPropertyCancelChangedEvent _:
                    tag = 74;
                    break;
                case global::Brivabex.Protocol.Battle.ChangableEnumPropertyChangedEvent _:
                    tag = 75;
                    break;
                case global::Brivabex.Protocol.Battle.ChangableFloatPropertyCancelChangedEvent _:
                    tag = 76;
                    break;
                case global::Brivabex.Protocol.Battle.ChangableFloatPropertyChangedEvent _:
                    tag = 77;
                    break;
                case global::Brivabex.Protocol.Battle.ChangableUIntPropertyCancelChangedEvent _:
                    tag = 78;
                    break;
                case global::Brivabex.Protocol.Battle.ChangableUIntPropertyChangedEvent _:
                    tag = 79;
                    break;
                case global::Brivabex.Protocol.Battle.ChangedToBoundaryBlockerLayerMaskEvent _:
                    tag = 80;
                    break;
                case global::Brivabex.Protocol.Battle.ChangedToFollowMotionModeEvent _:
                    tag = 81;
                    break;
                case global::Brivabex.Protocol.Battle.ChangedToMomentumMotionModeEvent _:
                    tag = 82;
                    break;
                case global::Brivabex.Protocol.Battle.ChangedToUniformMotionModeEvent _:
                    tag = 83;
                    break;
                case global::Brivabex.Protocol.Battle.CharacterAIDisabledEvent _:
                    tag = 84;
                    break;
                case global::Brivabex.Protocol.Battle.CharacterAIEnabledEvent _:
                    tag = 85;
                    break;
                case global::Brivabex.Protocol.Battle.CharacterChoosingStartedEvent _:
                    tag = 86;
                    break;
                case global::Brivabex.Protocol.Battle.CharacterChosenEvent _:
                    tag = 87;
                    break;
                case global::Brivabex.Protocol.Battle.CharacterSpawnedEvent _:
                    tag = 88;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseAutoEndCancelledEvent _:
                    tag = 89;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseDroppedEvent _:
                    tag = 90;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseEatHoldTimeClearedEvent _:
                    tag = 91;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseEatHoldTimeStartedEvent _:
                    tag = 92;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseEatingAbortedEvent _:
                    tag = 93;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseEatingCompletedEvent _:
                    tag = 94;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseEatingStartedEvent _:
                    tag = 95;
                    break;
                // The digit in CheeseSpawner2 sorts before any letter, so both CheeseSpawner2
                // events, at 96 and 97, come before CheeseSpawnerDisabledEvent at 98.
                case global::Brivabex.Protocol.Battle.CheeseSpawner2EnergyChargedEvent _:
                    tag = 96;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseSpawner2SpawningStartedEvent _:
                    tag = 97;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseSpawnerDisabledEvent _:
                    tag = 98;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseSpawnerEnabledEvent _:
                    tag = 99;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseSpawningCompletedEvent _:
                    tag = 100;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseTransportAbortedEvent _:
                    tag = 101;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseTransportCompletedEvent _:
                    tag = 102;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseTransportHoldTimeClearedEvent _:
                    tag = 103;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseTransportHoldTimeStartedEvent _:
                    tag = 104;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseTransportStartedEvent _:
                    tag = 105;
                    break;
                case global::Brivabex.Protocol.Battle.ChooseCharacterCountdownStartedEvent _:
                    tag = 106;
                    break;
                case global::Brivabex.Protocol.Battle.ClientConnectedEvent _:
                    tag = 107;
                    break;
                case global::Brivabex.Protocol.Battle.ClientDisconnectedEvent _:
                    tag = 108;
                    break;
                case global::Brivabex.Protocol.Battle.ClimbedOverWallEvent _:
                    tag = 109;
                    break;
                case global::Brivabex.Protocol.Battle.ClimbingOverWallDropStartedEvent _:
                    tag = 110;
                    break;
                case global::Brivabex.Protocol.Battle.ClimbingOverWallMoveStartedEvent _:
                    tag = 111;
                    break;
                case global::Brivabex.Protocol.Battle.ClimbingOverWallStartedEvent _:
                    tag = 112;
                    break;
                case global::Brivabex.Protocol.Battle.CountdownStartedEvent _:
                    tag = 113;
                    break;
                case global::Brivabex.Protocol.Battle.DiedEvent _:
                    tag = 114;
                    break;
                case global::Brivabex.Protocol.Battle.DoorClosedEvent _:
                    tag = 115;
                    break;
                case global::Brivabex.Protocol.Battle.DoorCloseLockedEvent _:
                    tag = 116;
                    break;
                case global::Brivabex.Protocol.Battle.DoorOpenedEvent _:
                    tag = 117;
                    break;
                case global::Brivabex.Protocol.Battle.DoorOpenLockedEvent _:
                    tag = 118;
                    break;
                case global::Brivabex.Protocol.Battle.DriverLeftVehicleEvent _:
                    tag = 119;
                    break;
                case global::Brivabex.Protocol.Battle.DrivingVehicleCompletedEvent _:
                    tag = 120;
                    break;
                case global::Brivabex.Protocol.Battle.DrivingVehicleStartedEvent _:
                    tag = 121;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceClosedEvent _:
                    tag = 122;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceCloseLockedEvent _:
                    tag = 123;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceOpenedEvent _:
                    tag = 124;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceOpenLockedEvent _:
                    tag = 125;
                    break;
                // After the shared "Electric", i sorts before s. That puts the ElectricityDevice
                // events at 122 to 125 ahead of the ElectricStun events at 126 and 127.
                case global::Brivabex.Protocol.Battle.ElectricStunStartedEvent _:
                    tag = 126;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricStunStoppedEvent _:
                    tag = 127;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyCookieHoldingStartedEvent _:
                    tag = 128;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionDroppedEvent _:
                    tag = 129;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionEatingCompletedEvent _:
                    tag = 130;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionFullSpawnedEvent _:
                    tag = 131;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionPickedEvent _:
                    tag = 132;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionSpawnerDisabledEvent _:
                    tag = 133;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionSpawnerEnabledEvent _:
                    tag = 134;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionSpawnStartedEvent _:
                    tag = 135;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionSpawnStoppedEvent _:
                    tag = 136;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionTotalEnergyEvent _:
                    tag = 137;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionTransportedEvent _:
                    tag = 138;
                    break;
                case global::Brivabex.Protocol.Battle.EntityCreatedEvent _:
                    tag = 139;
                    break;
                case global::Brivabex.Protocol.Battle.EntityRemovedEvent _:
                    tag = 140;
                    break;
                case global::Brivabex.Protocol.Battle.FakeStartedEvent _:
                    tag = 141;
                    break;
                case global::Brivabex.Protocol.Battle.GameOverEvent _:
                    tag = 142;
                    break;
                case global::Brivabex.Protocol.Battle.GameResultChangedEvent _:
                    tag = 143;
                    break;
                case global::Brivabex.Protocol.Battle.GameStartedEvent _:
                    tag = 144;
                    break;
                case global::Brivabex.Protocol.Battle.GhostHammerPreparingStartedEvent _:
                    tag = 145;
                    break;
                case global::Brivabex.Protocol.Battle.GhostHammerReleasingCompletedEvent _:
                    tag = 146;
                    break;
                case global::Brivabex.Protocol.Battle.GhostHammerReleasingStartedEvent _:
                    tag = 147;
                    break;
                case global::Brivabex.Protocol.Battle.GluePuddleEffectEvent _:
                    tag = 148;
                    break;
                case global::Brivabex.Protocol.Battle.GluePuddleStartedEvent _:
                    tag = 149;
                    break;
                case global::Brivabex.Protocol.Battle.GrassEnteredEvent _:
                    tag = 150;
                    break;
                case global::Brivabex.Protocol.Battle.GrassHidePreparingStartedEvent _:
                    tag = 151;
                    break;
                case global::Brivabex.Protocol.Battle.GrassHideStartedEvent _:
                    tag = 152;
                    break;
                case global::Brivabex.Protocol.Battle.GrassHideStoppedEvent _:
                    tag = 153;
                    break;
                case global::Brivabex.Protocol.Battle.GrassLeftEvent _:
                    tag = 154;
                    break;
                case global::Brivabex.Protocol.Battle.HPDamagedEvent _:
                    tag = 155;
                    break;
                case global::Brivabex.Protocol.Battle.HPRecoveredEvent _:
                    tag = 156;
                    break;
                case global::Brivabex.Protocol.Battle.ItemFollowMotionStartedEvent _:
                    tag = 157;
                    break;
                case global::Brivabex.Protocol.Battle.ItemHoldingStartedEvent _:
                    tag = 158;
                    break;
                case global::Brivabex.Protocol.Battle.ItemHoldingStoppedEvent _:
                    tag = 159;
                    break;
                case global::Brivabex.Protocol.Battle.ItemIdleMotionStartedEvent _:
                    tag = 160;
                    break;
                case global::Brivabex.Protocol.Battle.ItemLinearMotionStartedEvent _:
                    tag = 161;
                    break;
                case global::Brivabex.Protocol.Battle.ItemMomentumMotionStartedEvent _:
                    tag = 162;
                    break;
                case global::Brivabex.Protocol.Battle.ItemThrewEvent _:
                    tag = 163;
                    break;
                case global::Brivabex.Protocol.Battle.KnockbackStartedEvent _:
                    tag = 164;
                    break;
                case global::Brivabex.Protocol.Battle.LastCheeseTransporterResetEvent _:
                    tag = 165;
                    break;
                case global::Brivabex.Protocol.Battle.LoadItemAddedEvent _:
                    tag = 166;
                    break;
                case global::Brivabex.Protocol.Battle.MimicDiedEvent _:
                    tag = 167;
                    break;
                case global::Brivabex.Protocol.Battle.MouseGhostAppearedEvent _:
                    tag = 168;
                    break;
                case global::Brivabex.Protocol.Battle.MouseGhostDisappearedEvent _:
                    tag = 169;
                    break;
                case global::Brivabex.Protocol.Battle.MouseGhostPreparingStartedEvent _:
                    tag = 170;
                    break;
                case global::Brivabex.Protocol.Battle.MouseGhostStartedEvent _:
                    tag = 171;
                    break;
                case global::Brivabex.Protocol.Battle.MouseGhostStoppedEvent _:
                    tag = 172;
                    break;
                // MoveInputChangedEvent at 173 is the first of six event tags whose serializer in
                // the tag overload is a dedicated Ps_ type; the other five are 245 through 249. As
                // with commands, nothing on this side marks these types out.
                case global::Brivabex.Protocol.Battle.MoveInputChangedEvent _:
                    tag = 173;
                    break;
                case global::Brivabex.Protocol.Battle.NormalSpeedStartedEvent _:
                    tag = 174;
                    break;
                case global::Brivabex.Protocol.Battle.OperableDoorChangedEvent _:
                    tag = 175;
                    break;
                case global::Brivabex.Protocol.Battle.OperableElectricityDeviceChangedEvent _:
                    tag = 176;
                    break;
                case global::Brivabex.Protocol.Battle.OperableTreasureChangedEvent _:
                    tag = 177;
                    break;
                // The two Physics event types take 178 and 179. They are sorted as if their names
                // began with "Physics.", which places them between OperableTreasureChangedEvent
                // and PickableItemAbortedEvent. The sub-namespace has no effect on matching; only
                // the runtime type decides the case.
                case global::Brivabex.Protocol.Battle.Physics.ColliderCenterCancelChangedEvent _:
                    tag = 178;
                    break;
                case global::Brivabex.Protocol.Battle.Physics.ColliderCenterChangedEvent _:
                    tag = 179;
                    break;
                case global::Brivabex.Protocol.Battle.PickableItemAbortedEvent _:
                    tag = 180;
                    break;
                case global::Brivabex.Protocol.Battle.PickableItemInterruptedEvent _:
                    tag = 181;
                    break;
                case global::Brivabex.Protocol.Battle.PickableItemPickedEvent _:
                    tag = 182;
                    break;
                case global::Brivabex.Protocol.Battle.PickableItemReleasedEvent _:
                    tag = 183;
                    break;
                case global::Brivabex.Protocol.Battle.PickableItemUsedEvent _:
                    tag = 184;
                    break;
                // An event and a command for a similar action have unrelated numbers:
                // PlayerConnectedEvent is 185 here, while PlayerConnectCommand is 16 among
                // commands. Each family is numbered apart from the others.
                case global::Brivabex.Protocol.Battle.PlayerConnectedEvent _:
                    tag = 185;
                    break;
                case global::Brivabex.Protocol.Battle.PlayerDisconnectedEvent _:
                    tag = 186;
                    break;
                case global::Brivabex.Protocol.Battle.PlayerReadyEvent _:
                    tag = 187;
                    break;
                case global::Brivabex.Protocol.Battle.PlayerScoreChangedEvent _:
                    tag = 188;
                    break;
                // QigongBombHitEvent sorts before the Qte events because i precedes t, and
                // QteStoppedEvent sorts before QuickChatMessageCreatedEvent because t precedes u.
                // That gives 189, 190, 191 and 192.
                case global::Brivabex.Protocol.Battle.QigongBombHitEvent _:
                    tag = 189;
                    break;
                case global::Brivabex.Protocol.Battle.QteStartedEvent _:
                    tag = 190;
                    break;
                case global::Brivabex.Protocol.Battle.QteStoppedEvent _:
                    tag = 191;
                    break;
                case global::Brivabex.Protocol.Battle.QuickChatMessageCreatedEvent _:
                    tag = 192;
                    break;
                case global::Brivabex.Protocol.Battle.RespawnedEvent _:
                    tag = 193;
                    break;
                case global::Brivabex.Protocol.Battle.RollingCompletedEvent _:
                    tag = 194;
                    break;
                case global::Brivabex.Protocol.Battle.RollingStartedEvent _:
                    tag = 195;
                    break;
                case global::Brivabex.Protocol.Battle.RuneChosenEvent _:
                    tag = 196;
                    break;
                case global::Brivabex.Protocol.Battle.RunningAbortedEvent _:
                    tag = 197;
                    break;
                case global::Brivabex.Protocol.Battle.RunningCompletedEvent _:
                    tag = 198;
                    break;
                case global::Brivabex.Protocol.Battle.RunningStartedEvent _:
                    tag = 199;
                    break;
                case global::Brivabex.Protocol.Battle.SafetyAreaEnterEvent _:
                    tag = 200;
                    break;
                case global::Brivabex.Protocol.Battle.SafetyAreaExitEvent _:
                    tag = 201;
                    break;
                case global::Brivabex.Protocol.Battle.SceneLoadedEvent _:
                    tag = 202;
                    break;
                case global::Brivabex.Protocol.Battle.ShotEvent _:
                    tag = 203;
                    break;
                case global::Brivabex.Protocol.Battle.SkatingStartedEvent _:
                    tag = 204;
                    break;
                case global::Brivabex.Protocol.Battle.SkatingStoppedEvent _:
                    tag = 205;
                    break;
                case global::Brivabex.Protocol.Battle.SkillCooldownCompletedEvent _:
                    tag = 206;
                    break;
                case global::Brivabex.Protocol.Battle.SkillCooldownStartedEvent _:
                    tag = 207;
                    break;
                case global::Brivabex.Protocol.Battle.SkillEffectsTakenEvent _:
                    tag = 208;
                    break;
                case global::Brivabex.Protocol.Battle.SkillPreparingStartedEvent _:
                    tag = 209;
                    break;
                case global::Brivabex.Protocol.Battle.SkillReleasingStartedEvent _:
                    tag = 210;
                    break;
                case global::Brivabex.Protocol.Battle.SkillUseStartedEvent _:
                    tag = 211;
                    break;
                case global::Brivabex.Protocol.Battle.SmokeCountdownStartedEvent _:
                    tag = 212;
                    break;
                case global::Brivabex.Protocol.Battle.SmokeEffectTakenEvent _:
                    tag = 213;
                    break;
                case global::Brivabex.Protocol.Battle.SmokeExplodedEvent _:
                    tag = 214;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedChangeStartedEvent _:
                    tag = 215;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedDownChangeStartedEvent _:
                    tag = 216;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedDownHoldStartedEvent _:
                    tag = 217;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedUpChangeStartedEvent _:
                    tag = 218;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedUpHoldStartedEvent _:
                    tag = 219;
                    break;
                case global::Brivabex.Protocol.Battle.TargetPushedEvent _:
                    tag = 220;
                    break;
                case global::Brivabex.Protocol.Battle.TeamScoreChangedEvent _:
                    tag = 221;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombCountdownStartedEvent _:
                    tag = 222;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombExplodedEvent _:
                    tag = 223;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombImmunedEvent _:
                    tag = 224;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombTransportAbortedEvent _:
                    tag = 225;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombTransportStartedEvent _:
                    tag = 226;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombWaitingStartedEvent _:
                    tag = 227;
                    break;
                case global::Brivabex.Protocol.Battle.TireExplosionEvent _:
                    tag = 228;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneAppearEvent _:
                    tag = 229;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneChargerChargingStartedEvent _:
                    tag = 230;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneChargerChargingStoppedEvent _:
                    tag = 231;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneChargerPreparingStartedEvent _:
                    tag = 232;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneChargerPreparingStoppedEvent _:
                    tag = 233;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneChargeStartedEvent _:
                    tag = 234;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneDisappearEvent _:
                    tag = 235;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneIdleEvent _:
                    tag = 236;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneInitializedEvent _:
                    tag = 237;
                    break;
                // The TrampolineAim events at 238 and 239 come before the Trampolinist events at
                // 240 to 243, because after "Trampolin" the letter e sorts before i.
                case global::Brivabex.Protocol.Battle.TrampolineAimCompletedEvent _:
                    tag = 238;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolineAimStartedEvent _:
                    tag = 239;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolinistAimAbortedEvent _:
                    tag = 240;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolinistAimStartedEvent _:
                    tag = 241;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolinistJumpCompletedEvent _:
                    tag = 242;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolinistJumpStartedEvent _:
                    tag = 243;
                    break;
                // TransformFollowEntityChangedEvent at 244 shares the Transform prefix with 245 to
                // 249, but its tag returns ProtoSerializer<T>. The group of dedicated Transform
                // serializers therefore begins at the next case.
                case global::Brivabex.Protocol.Battle.TransformFollowEntityChangedEvent _:
                    tag = 244;
                    break;
                case global::Brivabex.Protocol.Battle.TransformMovedEvent _:
                    tag = 245;
                    break;
                case global::Brivabex.Protocol.Battle.TransformSyncedEvent _:
                    tag = 246;
                    break;
                case global::Brivabex.Protocol.Battle.TransformSyncResetEvent _:
                    tag = 247;
                    break;
                case global::Brivabex.Protocol.Battle.TransformTeleportedEvent _:
                    tag = 248;
                    break;
                case global::Brivabex.Protocol.Battle.TransformVelocityChangedEvent _:
                    tag = 249;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureOpenedEvent _:
                    tag = 250;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureRefreshEvent _:
                    tag = 251;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureSpawnedEvent _:
                    tag = 252;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureSpawnerOverEvent _:
                    tag = 253;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureSpawnerSpawnAllEvent _:
                    tag = 254;
                    break;
                // TreasureSpawnTimeStartedEvent at 255 has the largest tag that fits in one byte.
                // From 256 (TunnelOutStartedEvent) onward, tags need more than eight bits, and the
                // uint out parameter holds them.
                case global::Brivabex.Protocol.Battle.TreasureSpawnTimeStartedEvent _:
                    tag = 255;
                    break;
                case global::Brivabex.Protocol.Battle.TunnelOutStartedEvent _:
                    tag = 256;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleCooldownCompletedEvent _:
                    tag = 257;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleCooldownStartedEvent _:
                    tag = 258;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleIdleMotionStartedEvent _:
                    tag = 259;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleMomentumMotionStartedEvent _:
                    tag = 260;
                    break;
                case global::Brivabex.Protocol.Battle.WaitingCountdownStartedEvent _:
                    tag = 261;
                    break;
                // 262 is the last event tag, and the tag overload's accepted range ends at the
                // same number. A new event appended here would need a matching case 263 there as
                // well.
                case global::Brivabex.Protocol.Battle.WaitingPlayerReadyStartedEvent _:
                    tag = 262;
                    break;
                // Reached for null and for any event type absent from the list. A subclass of a
                // listed event never gets here, because it matches its parent's case and takes
                // that tag.
                default:
                    throw new System.NotSupportedException(value.ToString());
            }
            // Looks the serializer up by the tag just chosen. This way the value side needs no
            // knowledge of the six event types with dedicated serializers; the tag overload alone
            // decides which serializer each tag gets.
            serializer = GetEventIArgsSerializer(tag);
        }

        /// <summary>
        /// Returns the serializer for an event tag from 1 to 262. Trace: 173 gives
        /// Ps_MoveInputChangedEventSerializer.Instance, 174 gives
        /// ProtoSerializer&lt;NormalSpeedStartedEvent&gt;.Instance, and 263 throws
        /// NotSupportedException with the message "263".
        /// </summary>
        public static global::ProtoSharp.IProtoSerializer GetEventIArgsSerializer(uint tag)
        {
            // This numbering belongs to events alone, and the same integer names unrelated types
            // in the other families. For example, 12 is CanDriveVehicleCancelChangedEvent here but
            // MoveCharacterCommand among commands, so a tag has meaning only together with the
            // family it was produced for.
            switch (tag)
            {
                // Cases follow the same order as the value switch, so each case here can be
                // checked against the value side by number. The type argument of each
                // ProtoSerializer<T> must equal the type that received that number there.
                case 1:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AnywhereReleasingEvent>.Instance;
                case 2:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APMoveRecoveringStartedEvent>.Instance;
                case 3:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APStandRecoveringStartedEvent>.Instance;
                case 4:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BounceMaxSpeedCancelChangedEvent>.Instance;
                case 5:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BounceMaxSpeedChangedEvent>.Instance;
                case 6:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BounceVelocityCoefficientCancelChangedEvent>.Instance;
                case 7:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BounceVelocityCoefficientChangedEvent>.Instance;
                case 8:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanAttackCancelChangedEvent>.Instance;
                case 9:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanAttackChangedEvent>.Instance;
                case 10:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanBeAttackedCancelChangedEvent>.Instance;
                case 11:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanBeAttackedChangedEvent>.Instance;
                case 12:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanDriveVehicleCancelChangedEvent>.Instance;
                case 13:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanDriveVehicleChangedEvent>.Instance;
                case 14:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanMoveCancelChangedEvent>.Instance;
                case 15:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanMoveChangedEvent>.Instance;
                case 16:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanRotateCancelChangedEvent>.Instance;
                case 17:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanRotateChangedEvent>.Instance;
                case 18:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanTransportCheeseCancelChangedEvent>.Instance;
                case 19:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanTransportCheeseChangedEvent>.Instance;
                case 20:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanTransportTimeBombCancelChangedEvent>.Instance;
                case 21:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanTransportTimeBombChangedEvent>.Instance;
                case 22:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanUseSkillCancelChangedEvent>.Instance;
                case 23:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CanUseSkillChangedEvent>.Instance;
                case 24:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.FlashStartedEvent>.Instance;
                case 25:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.IsHidingCancelAllChangedEvent>.Instance;
                case 26:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.IsHidingCancelChangedEvent>.Instance;
                case 27:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.IsHidingChangedEvent>.Instance;
                case 28:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MaxSpeedCancelChangedEvent>.Instance;
                case 29:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MaxSpeedChangedEvent>.Instance;
                case 30:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MomentumAccelerationCancelChangedEvent>.Instance;
                case 31:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MomentumAccelerationChangedEvent>.Instance;
                case 32:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MotionModeCancelChangedEvent>.Instance;
                case 33:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MotionModeChangedEvent>.Instance;
                case 34:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RushStartedEvent>.Instance;
                case 35:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SolveTypeCancelChangedEvent>.Instance;
                case 36:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SolveTypeChangedEvent>.Instance;
                case 37:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ThrowItemReleasingStartedEvent>.Instance;
                case 38:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ViewRadiusCancelChangedEvent>.Instance;
                case 39:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ViewRadiusChangedEvent>.Instance;
                // 40 begins the second alphabetical run on this side too, returning the serializer
                // for AllBuffsRemovedEvent.
                case 40:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AllBuffsRemovedEvent>.Instance;
                case 41:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AnywhereIntoGroundEvent>.Instance;
                case 42:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AnywhereOutGroundEvent>.Instance;
                case 43:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AoeBuffsAddedEvent>.Instance;
                case 44:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APConsumingStartedEvent>.Instance;
                case 45:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APFullRecoveredEvent>.Instance;
                case 46:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APNoConsumeStartedEvent>.Instance;
                case 47:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APNoConsumeStoppedEvent>.Instance;
                case 48:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APRecoveringStartedEvent>.Instance;
                case 49:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AttackCooldownCompletedEvent>.Instance;
                case 50:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AttackedEvent>.Instance;
                case 51:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BananaPeelFlyingStartedEvent>.Instance;
                case 52:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BananaPeelSkatingCompletedEvent>.Instance;
                case 53:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BananaPeelSkatingStartedEvent>.Instance;
                case 54:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BubbleAddedEvent>.Instance;
                case 55:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BubbleFloatStartedEvent>.Instance;
                case 56:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BubbleFloatStoppedEvent>.Instance;
                case 57:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BubbleRemovedEvent>.Instance;
                case 58:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BubbleShieldBrokenEvent>.Instance;
                case 59:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BubbleShieldStartedEvent>.Instance;
                case 60:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BuffAddedEvent>.Instance;
                case 61:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BuffRemovedEvent>.Instance;
                case 62:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BuffSlotRemovedEvent>.Instance;
                case 63:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CancelChangedToBoundaryBlockerLayerMaskEvent>.Instance;
                case 64:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CancelChangedToFollowMotionModeEvent>.Instance;
                case 65:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CancelChangedToMomentumMotionModeEvent>.Instance;
                case 66:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CancelChangedToUniformMotionModeEvent>.Instance;
                case 67:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CatcherCaughtEvent>.Instance;
                case 68:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CatcherWaitingStartedEvent>.Instance;
                case 69:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CatDeathCompletedEvent>.Instance;
                case 70:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CatDeathStartedEvent>.Instance;
                case 71:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangableBooleanPropertyCancelAllChangedEvent>.Instance;
                case 72:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangableBooleanPropertyCancelChangedEvent>.Instance;
                case 73:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangableBooleanPropertyChangedEvent>.Instance;
                case 74:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangableEnumPropertyCancelChangedEvent>.Instance;
                case 75:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangableEnumPropertyChangedEvent>.Instance;
                case 76:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangableFloatPropertyCancelChangedEvent>.Instance;
                case 77:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangableFloatPropertyChangedEvent>.Instance;
                case 78:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangableUIntPropertyCancelChangedEvent>.Instance;
                case 79:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangableUIntPropertyChangedEvent>.Instance;
                case 80:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangedToBoundaryBlockerLayerMaskEvent>.Instance;
                case 81:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangedToFollowMotionModeEvent>.Instance;
                case 82:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangedToMomentumMotionModeEvent>.Instance;
                case 83:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChangedToUniformMotionModeEvent>.Instance;
                case 84:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterAIDisabledEvent>.Instance;
                case 85:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterAIEnabledEvent>.Instance;
                case 86:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterChoosingStartedEvent>.Instance;
                case 87:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterChosenEvent>.Instance;
                case 88:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterSpawnedEvent>.Instance;
                case 89:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseAutoEndCancelledEvent>.Instance;
                case 90:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseDroppedEvent>.Instance;
                case 91:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseEatHoldTimeClearedEvent>.Instance;
                case 92:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseEatHoldTimeStartedEvent>.Instance;
                case 93:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseEatingAbortedEvent>.Instance;
                case 94:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseEatingCompletedEvent>.Instance;
                case 95:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseEatingStartedEvent>.Instance;
                case 96:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseSpawner2EnergyChargedEvent>.Instance;
                case 97:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseSpawner2SpawningStartedEvent>.Instance;
                case 98:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseSpawnerDisabledEvent>.Instance;
                case 99:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseSpawnerEnabledEvent>.Instance;
                case 100:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseSpawningCompletedEvent>.Instance;
                case 101:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseTransportAbortedEvent>.Instance;
                case 102:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseTransportCompletedEvent>.Instance;
                case 103:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseTransportHoldTimeClearedEvent>.Instance;
                case 104:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseTransportHoldTimeStartedEvent>.Instance;
                case 105:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseTransportStartedEvent>.Instance;
                case 106:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChooseCharacterCountdownStartedEvent>.Instance;
                case 107:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ClientConnectedEvent>.Instance;
                case 108:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ClientDisconnectedEvent>.Instance;
                case 109:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ClimbedOverWallEvent>.Instance;
                case 110:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ClimbingOverWallDropStartedEvent>.Instance;
                case 111:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ClimbingOverWallMoveStartedEvent>.Instance;
                case 112:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ClimbingOverWallStartedEvent>.Instance;
                case 113:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CountdownStartedEvent>.Instance;
                case 114:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DiedEvent>.Instance;
                case 115:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DoorClosedEvent>.Instance;
                case 116:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DoorCloseLockedEvent>.Instance;
                case 117:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DoorOpenedEvent>.Instance;
                case 118:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DoorOpenLockedEvent>.Instance;
                case 119:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DriverLeftVehicleEvent>.Instance;
                case 120:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DrivingVehicleCompletedEvent>.Instance;
                case 121:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DrivingVehicleStartedEvent>.Instance;
                case 122:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceClosedEvent>.Instance;
                case 123:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceCloseLockedEvent>.Instance;
                case 124:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceOpenedEvent>.Instance;
                case 125:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceOpenLockedEvent>.Instance;
                case 126:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricStunStartedEvent>.Instance;
                case 127:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricStunStoppedEvent>.Instance;
                case 128:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyCookieHoldingStartedEvent>.Instance;
                case 129:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionDroppedEvent>.Instance;
                case 130:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionEatingCompletedEvent>.Instance;
                case 131:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionFullSpawnedEvent>.Instance;
                case 132:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionPickedEvent>.Instance;
                case 133:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionSpawnerDisabledEvent>.Instance;
                case 134:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionSpawnerEnabledEvent>.Instance;
                case 135:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionSpawnStartedEvent>.Instance;
                case 136:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionSpawnStoppedEvent>.Instance;
                case 137:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionTotalEnergyEvent>.Instance;
                case 138:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionTransportedEvent>.Instance;
                case 139:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EntityCreatedEvent>.Instance;
                case 140:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EntityRemovedEvent>.Instance;
                case 141:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.FakeStartedEvent>.Instance;
                case 142:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GameOverEvent>.Instance;
                case 143:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GameResultChangedEvent>.Instance;
                case 144:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GameStartedEvent>.Instance;
                case 145:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GhostHammerPreparingStartedEvent>.Instance;
                case 146:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GhostHammerReleasingCompletedEvent>.Instance;
                case 147:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GhostHammerReleasingStartedEvent>.Instance;
                case 148:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GluePuddleEffectEvent>.Instance;
                case 149:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GluePuddleStartedEvent>.Instance;
                case 150:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GrassEnteredEvent>.Instance;
                case 151:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GrassHidePreparingStartedEvent>.Instance;
                case 152:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GrassHideStartedEvent>.Instance;
                case 153:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GrassHideStoppedEvent>.Instance;
                case 154:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GrassLeftEvent>.Instance;
                case 155:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.HPDamagedEvent>.Instance;
                case 156:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.HPRecoveredEvent>.Instance;
                case 157:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemFollowMotionStartedEvent>.Instance;
                case 158:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemHoldingStartedEvent>.Instance;
                case 159:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemHoldingStoppedEvent>.Instance;
                case 160:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemIdleMotionStartedEvent>.Instance;
                case 161:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemLinearMotionStartedEvent>.Instance;
                case 162:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemMomentumMotionStartedEvent>.Instance;
                case 163:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemThrewEvent>.Instance;
                case 164:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.KnockbackStartedEvent>.Instance;
                case 165:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.LastCheeseTransporterResetEvent>.Instance;
                case 166:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.LoadItemAddedEvent>.Instance;
                case 167:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MimicDiedEvent>.Instance;
                case 168:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseGhostAppearedEvent>.Instance;
                case 169:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseGhostDisappearedEvent>.Instance;
                case 170:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseGhostPreparingStartedEvent>.Instance;
                case 171:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseGhostStartedEvent>.Instance;
                case 172:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseGhostStoppedEvent>.Instance;
                // 173 returns the dedicated Ps_MoveInputChangedEventSerializer instead of
                // ProtoSerializer<MoveInputChangedEvent>. This case and 245 to 249 are the only
                // event tags that do so.
                case 173:
                    return global::Brivabex.Protocol.Battle.Ps_MoveInputChangedEventSerializer.Instance;
                case 174:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.NormalSpeedStartedEvent>.Instance;
                case 175:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.OperableDoorChangedEvent>.Instance;
                case 176:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.OperableElectricityDeviceChangedEvent>.Instance;
                case 177:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.OperableTreasureChangedEvent>.Instance;
                // The generic arguments for 178 and 179 are the fully qualified Physics types.
                // They therefore resolve to the same sub-namespace types that the value side
                // matched, and not to any same-named type elsewhere.
                case 178:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.Physics.ColliderCenterCancelChangedEvent>.Instance;
                case 179:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.Physics.ColliderCenterChangedEvent>.Instance;
                case 180:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PickableItemAbortedEvent>.Instance;
                case 181:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PickableItemInterruptedEvent>.Instance;
                case 182:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PickableItemPickedEvent>.Instance;
                case 183:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PickableItemReleasedEvent>.Instance;
                case 184:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PickableItemUsedEvent>.Instance;
                case 185:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PlayerConnectedEvent>.Instance;
                case 186:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PlayerDisconnectedEvent>.Instance;
                case 187:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PlayerReadyEvent>.Instance;
                case 188:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PlayerScoreChangedEvent>.Instance;
                case 189:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.QigongBombHitEvent>.Instance;
                case 190:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.QteStartedEvent>.Instance;
                case 191:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.QteStoppedEvent>.Instance;
                case 192:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.QuickChatMessageCreatedEvent>.Instance;
                case 193:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RespawnedEvent>.Instance;
                case 194:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RollingCompletedEvent>.Instance;
                case 195:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RollingStartedEvent>.Instance;
                case 196:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RuneChosenEvent>.Instance;
                case 197:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RunningAbortedEvent>.Instance;
                case 198:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RunningCompletedEvent>.Instance;
                case 199:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RunningStartedEvent>.Instance;
                case 200:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SafetyAreaEnterEvent>.Instance;
                case 201:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SafetyAreaExitEvent>.Instance;
                case 202:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SceneLoadedEvent>.Instance;
                case 203:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ShotEvent>.Instance;
                case 204:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkatingStartedEvent>.Instance;
                case 205:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkatingStoppedEvent>.Instance;
                case 206:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillCooldownCompletedEvent>.Instance;
                case 207:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillCooldownStartedEvent>.Instance;
                case 208:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillEffectsTakenEvent>.Instance;
                case 209:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillPreparingStartedEvent>.Instance;
                case 210:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillReleasingStartedEvent>.Instance;
                case 211:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillUseStartedEvent>.Instance;
                case 212:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SmokeCountdownStartedEvent>.Instance;
                case 213:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SmokeEffectTakenEvent>.Instance;
                case 214:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SmokeExplodedEvent>.Instance;
                case 215:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedChangeStartedEvent>.Instance;
                case 216:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedDownChangeStartedEvent>.Instance;
                case 217:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedDownHoldStartedEvent>.Instance;
                case 218:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedUpChangeStartedEvent>.Instance;
                case 219:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedUpHoldStartedEvent>.Instance;
                case 220:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TargetPushedEvent>.Instance;
                case 221:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TeamScoreChangedEvent>.Instance;
                case 222:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombCountdownStartedEvent>.Instance;
                case 223:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombExplodedEvent>.Instance;
                case 224:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombImmunedEvent>.Instance;
                case 225:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombTransportAbortedEvent>.Instance;
                case 226:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombTransportStartedEvent>.Instance;
                case 227:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombWaitingStartedEvent>.Instance;
                case 228:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TireExplosionEvent>.Instance;
                case 229:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneAppearEvent>.Instance;
                case 230:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneChargerChargingStartedEvent>.Instance;
                case 231:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneChargerChargingStoppedEvent>.Instance;
                case 232:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneChargerPreparingStartedEvent>.Instance;
                case 233:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneChargerPreparingStoppedEvent>.Instance;
                case 234:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneChargeStartedEvent>.Instance;
                case 235:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneDisappearEvent>.Instance;
                case 236:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneIdleEvent>.Instance;
                case 237:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneInitializedEvent>.Instance;
                case 238:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolineAimCompletedEvent>.Instance;
                case 239:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolineAimStartedEvent>.Instance;
                case 240:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolinistAimAbortedEvent>.Instance;
                case 241:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolinistAimStartedEvent>.Instance;
                case 242:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolinistJumpCompletedEvent>.Instance;
                case 243:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolinistJumpStartedEvent>.Instance;
                case 244:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TransformFollowEntityChangedEvent>.Instance;
                // Tags 245 through 249 return dedicated serializer instances for
                // TransformMovedEvent, TransformSyncedEvent, TransformSyncResetEvent,
                // TransformTeleportedEvent and TransformVelocityChangedEvent. Swapping any of them
                // for ProtoSerializer<T>.Instance would change only which serializer that type
                // uses; its tag would stay the same.
                case 245:
                    return global::Brivabex.Protocol.Battle.Ps_TransformMovedEventSerializer.Instance;
                case 246:
                    return global::Brivabex.Protocol.Battle.Ps_TransformSyncedEventSerializer.Instance;
                case 247:
                    return global::Brivabex.Protocol.Battle.Ps_TransformSyncResetEventSerializer.Instance;
                case 248:
                    return global::Brivabex.Protocol.Battle.Ps_TransformTeleportedEventSerializer.Instance;
                case 249:
                    return global::Brivabex.Protocol.Battle.Ps_TransformVelocityChangedEventSerializer.Instance;
                case 250:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureOpenedEvent>.Instance;
                case 251:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureRefreshEvent>.Instance;
                case 252:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureSpawnedEvent>.Instance;
                case 253:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureSpawnerOverEvent>.Instance;
                case 254:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureSpawnerSpawnAllEvent>.Instance;
                case 255:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureSpawnTimeStartedEvent>.Instance;
                case 256:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TunnelOutStartedEvent>.Instance;
                case 257:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleCooldownCompletedEvent>.Instance;
                case 258:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleCooldownStartedEvent>.Instance;
                case 259:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleIdleMotionStartedEvent>.Instance;
                case 260:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleMomentumMotionStartedEvent>.Instance;
                case 261:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.WaitingCountdownStartedEvent>.Instance;
                // 262 returns the serializer for WaitingPlayerReadyStartedEvent, the last entry.
                // Tag 0 and any tag from 263 upward fall to default.
                case 262:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.WaitingPlayerReadyStartedEvent>.Instance;
                // The message is the tag's decimal text, so a rejected 300 reads "300".
                default:
                    throw new System.NotSupportedException(tag.ToString());
            }
        }

        /// <summary>
        /// Settings counterpart, covering 16 types with tags 1 through 16, each served by a
        /// ProtoSerializer&lt;T&gt; instance. Trace: a TransformSettings value gives tag 16 and
        /// ProtoSerializer&lt;TransformSettings&gt;.Instance. A StatedCharacterAISettings value
        /// from the AI sub-namespace gives tag 3.
        /// </summary>
        public static void GetSimulatorObjectISettingsSerializer(
            global::Brivabex.Protocol.Battle.SimulatorObject.ISettings value,
            out uint tag,
            out global::ProtoSharp.IProtoSerializer serializer)
        {
            // First match wins, which matters when a value's type derives from more than one
            // listed type: it gets the tag of the earliest listed ancestor. Here the box and
            // circle collider settings are tested before Physics.ColliderSettings at 10. C# would
            // also require that order if either derived from ColliderSettings, because a base-type
            // case placed first would make the later case unreachable.
            switch (value)
            {
                // Tags 1 to 3 form a group from the Physics and AI sub-namespaces, placed ahead of
                // the alphabetical run from BattleSceneSettings at 4 to TransformSettings at 16.
                // Numbers follow list position, so moving these three into alphabetical place
                // would renumber most of the settings.
                case global::Brivabex.Protocol.Battle.Physics.BoxColliderSettings _:
                    tag = 1;
                    break;
                case global::Brivabex.Protocol.Battle.Physics.CircleColliderSettings _:
                    tag = 2;
                    break;
                case global::Brivabex.Protocol.Battle.AI.StatedCharacterAISettings _:
                    tag = 3;
                    break;
                case global::Brivabex.Protocol.Battle.BattleSceneSettings _:
                    tag = 4;
                    break;
                case global::Brivabex.Protocol.Battle.CharacterSettings _:
                    tag = 5;
                    break;
                case global::Brivabex.Protocol.Battle.FieldOfViewSettings _:
                    tag = 6;
                    break;
                case global::Brivabex.Protocol.Battle.GameManagerSettings _:
                    tag = 7;
                    break;
                case global::Brivabex.Protocol.Battle.ItemSettings _:
                    tag = 8;
                    break;
                case global::Brivabex.Protocol.Battle.MimicSettings _:
                    tag = 9;
                    break;
                // Physics.ColliderSettings sorts into the main run by its prefixed name, between
                // MimicSettings and PlayerSettings, and so takes 10, apart from the other two
                // collider settings at 1 and 2.
                case global::Brivabex.Protocol.Battle.Physics.ColliderSettings _:
                    tag = 10;
                    break;
                case global::Brivabex.Protocol.Battle.PlayerSettings _:
                    tag = 11;
                    break;
                case global::Brivabex.Protocol.Battle.SceneElementSettings _:
                    tag = 12;
                    break;
                // SkillManagerSettings precedes SkillSettings because after the shared "Skill" the
                // letter M sorts before S. That gives them 13 and 14.
                case global::Brivabex.Protocol.Battle.SkillManagerSettings _:
                    tag = 13;
                    break;
                case global::Brivabex.Protocol.Battle.SkillSettings _:
                    tag = 14;
                    break;
                case global::Brivabex.Protocol.Battle.TeamSettings _:
                    tag = 15;
                    break;
                case global::Brivabex.Protocol.Battle.TransformSettings _:
                    tag = 16;
                    break;
                // Null or an unlisted settings type ends here, with the same message behaviour as
                // the command and event branches.
                default:
                    throw new System.NotSupportedException(value.ToString());
            }
            // All sixteen settings tags lead to ProtoSerializer<T> instances. Routing through the
            // tag still keeps the two switches as the single place where each type is paired with
            // its serializer.
            serializer = GetSimulatorObjectISettingsSerializer(tag);
        }

        /// <summary>
        /// Tag-to-serializer lookup for settings, valid from 1 through 16. Trace: 10 returns
        /// ProtoSerializer&lt;Physics.ColliderSettings&gt;.Instance, 16 returns
        /// ProtoSerializer&lt;TransformSettings&gt;.Instance, and 17 throws NotSupportedException
        /// with the message "17".
        /// </summary>
        public static global::ProtoSharp.IProtoSerializer GetSimulatorObjectISettingsSerializer(uint tag)
        {
            // Settings numbering is separate from the other families. Tag 3 is
            // StatedCharacterAISettings here, but AbortRunningCommand among commands and
            // APStandRecoveringStartedEvent among events.
            switch (tag)
            {
                // The order matches the value switch case by case, including the sub-namespace
                // group at 1 to 3.
                case 1:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.Physics.BoxColliderSettings>.Instance;
                case 2:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.Physics.CircleColliderSettings>.Instance;
                case 3:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AI.StatedCharacterAISettings>.Instance;
                case 4:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BattleSceneSettings>.Instance;
                case 5:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterSettings>.Instance;
                case 6:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.FieldOfViewSettings>.Instance;
                case 7:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GameManagerSettings>.Instance;
                case 8:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemSettings>.Instance;
                case 9:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MimicSettings>.Instance;
                case 10:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.Physics.ColliderSettings>.Instance;
                case 11:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PlayerSettings>.Instance;
                case 12:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SceneElementSettings>.Instance;
                case 13:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillManagerSettings>.Instance;
                case 14:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillSettings>.Instance;
                case 15:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TeamSettings>.Instance;
                // 16 is the last settings tag. Adding a seventeenth type needs case 17 both here
                // and in the value switch.
                case 16:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TransformSettings>.Instance;
                // Unlike the value overload's default, this one can never see null, because tag is
                // a value type. Its only triggers are 0 and numbers above 16.
                default:
                    throw new System.NotSupportedException(tag.ToString());
            }
        }

        /// <summary>
        /// Snapshot counterpart, covering 152 types with tags 1 through 152. Unlike commands and
        /// events, every snapshot tag maps to a ProtoSerializer&lt;T&gt; instance, with no
        /// dedicated serializer types. Trace: a TransformSnapshot value matches the case numbered
        /// 137 and leaves with ProtoSerializer&lt;TransformSnapshot&gt;.Instance.
        /// </summary>
        public static void GetComponentSnapshotIArgsSerializer(
            global::Brivabex.Protocol.Battle.ComponentSnapshot.IArgs value,
            out uint tag,
            out global::ProtoSharp.IProtoSerializer serializer)
        {
            // Matching looks only at the snapshot's runtime type and never at its fields. Two
            // snapshots of the same class therefore always get the same tag, whatever their
            // contents.
            switch (value)
            {
                // Snapshots are listed in three alphabetical runs: 1 to 7 from
                // AnywhereReleasingSnapshot to ThrowingItemSnapshot, 8 to 46 from
                // AnywhereIntoGroundSnapshot to VehicleMomentumMotionPredictiveSnapshot, and 47 to
                // 152 from AliveSnapshot to WaitingPlayerReadySnapshot. Numbers follow position,
                // so merging the runs would renumber almost every snapshot.
                case global::Brivabex.Protocol.Battle.AnywhereReleasingSnapshot _:
                    tag = 1;
                    break;
                case global::Brivabex.Protocol.Battle.APMoveRecoveringSnapshot _:
                    tag = 2;
                    break;
                case global::Brivabex.Protocol.Battle.APStandRecoveringSnapshot _:
                    tag = 3;
                    break;
                // FakeSnapshot at 4 belongs to the short first run, along with RushStunSnapshot,
                // ShootingSnapshot and ThrowingItemSnapshot at 5 to 7.
                case global::Brivabex.Protocol.Battle.FakeSnapshot _:
                    tag = 4;
                    break;
                case global::Brivabex.Protocol.Battle.RushStunSnapshot _:
                    tag = 5;
                    break;
                case global::Brivabex.Protocol.Battle.ShootingSnapshot _:
                    tag = 6;
                    break;
                case global::Brivabex.Protocol.Battle.ThrowingItemSnapshot _:
                    tag = 7;
                    break;
                // The second run begins at 8. Anything inserted into the first run would move this
                // tag and every tag after it.
                case global::Brivabex.Protocol.Battle.AnywhereIntoGroundSnapshot _:
                    tag = 8;
                    break;
                case global::Brivabex.Protocol.Battle.AnywhereOutGroundSnapshot _:
                    tag = 9;
                    break;
                case global::Brivabex.Protocol.Battle.APConsumingSnapshot _:
                    tag = 10;
                    break;
                case global::Brivabex.Protocol.Battle.APNoConsumeSnapshot _:
                    tag = 11;
                    break;
                case global::Brivabex.Protocol.Battle.APRecoveringSnapshot _:
                    tag = 12;
                    break;
                // BananaPeelBeingSkatedSnapshot is 13 in the second run, while the similarly named
                // SkatingBananaPeelSnapshot is 114 in the third. Names that look related can sit
                // far apart in the numbering.
                case global::Brivabex.Protocol.Battle.BananaPeelBeingSkatedSnapshot _:
                    tag = 13;
                    break;
                case global::Brivabex.Protocol.Battle.BananaPeelFlyingSnapshot _:
                    tag = 14;
                    break;
                case global::Brivabex.Protocol.Battle.CatcherWaitingSnapshot _:
                    tag = 15;
                    break;
                case global::Brivabex.Protocol.Battle.CatDeathSnapshot _:
                    tag = 16;
                    break;
                // Names that contain one another sit side by side: CatDeathSnapshot at 16 before
                // CatSnapshot at 17, and MouseGhostSnapshot at 29 before MouseSnapshot at 30. Each
                // case names its own type, so a CatSnapshot value reaches 17 unless its class
                // derives from a type listed earlier.
                case global::Brivabex.Protocol.Battle.CatSnapshot _:
                    tag = 17;
                    break;
                case global::Brivabex.Protocol.Battle.ClimbedOverWallSnapshot _:
                    tag = 18;
                    break;
                case global::Brivabex.Protocol.Battle.ClimbingOverWallSnapshot _:
                    tag = 19;
                    break;
                case global::Brivabex.Protocol.Battle.DrivingVehicleSnapshot _:
                    tag = 20;
                    break;
                case global::Brivabex.Protocol.Battle.EatingCheeseSnapshot _:
                    tag = 21;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyCookieHoldingSnapshot _:
                    tag = 22;
                    break;
                case global::Brivabex.Protocol.Battle.GluePuddleSnapshot _:
                    tag = 23;
                    break;
                case global::Brivabex.Protocol.Battle.MimicAliveSnapshot _:
                    tag = 24;
                    break;
                case global::Brivabex.Protocol.Battle.MimicDeadSnapshot _:
                    tag = 25;
                    break;
                case global::Brivabex.Protocol.Battle.MouseGhostAppearSnapshot _:
                    tag = 26;
                    break;
                case global::Brivabex.Protocol.Battle.MouseGhostDisappearSnapshot _:
                    tag = 27;
                    break;
                case global::Brivabex.Protocol.Battle.MouseGhostPreparingSnapshot _:
                    tag = 28;
                    break;
                case global::Brivabex.Protocol.Battle.MouseGhostSnapshot _:
                    tag = 29;
                    break;
                case global::Brivabex.Protocol.Battle.MouseSnapshot _:
                    tag = 30;
                    break;
                // The Not snapshots at 31 to 34 sit in the second run, while
                // NotSkatingBananaPeelSnapshot and NotSkatingSnapshot, at 100 and 101, sit in the
                // third. Each run is sorted on its own.
                case global::Brivabex.Protocol.Battle.NotDrivingVehicleSnapshot _:
                    tag = 31;
                    break;
                case global::Brivabex.Protocol.Battle.NotEatingCheeseSnapshot _:
                    tag = 32;
                    break;
                case global::Brivabex.Protocol.Battle.NotTransportingCheeseSnapshot _:
                    tag = 33;
                    break;
                case global::Brivabex.Protocol.Battle.NotTransportingTimeBombSnapshot _:
                    tag = 34;
                    break;
                case global::Brivabex.Protocol.Battle.PickableItemReleasingSnapshot _:
                    tag = 35;
                    break;
                case global::Brivabex.Protocol.Battle.SkillCoolingDownSnapshot _:
                    tag = 36;
                    break;
                case global::Brivabex.Protocol.Battle.SkillIdleSnapshot _:
                    tag = 37;
                    break;
                case global::Brivabex.Protocol.Battle.SkillPreparingSnapshot _:
                    tag = 38;
                    break;
                case global::Brivabex.Protocol.Battle.SkillReleasingSnapshot _:
                    tag = 39;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedDownChangingSnapshot _:
                    tag = 40;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedDownHoldingSnapshot _:
                    tag = 41;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedUpChangingSnapshot _:
                    tag = 42;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedUpHoldingSnapshot _:
                    tag = 43;
                    break;
                case global::Brivabex.Protocol.Battle.TransportingCheeseSnapshot _:
                    tag = 44;
                    break;
                case global::Brivabex.Protocol.Battle.TransportingTimeBombSnapshot _:
                    tag = 45;
                    break;
                // VehicleMomentumMotionPredictiveSnapshot ends the second run at 46, while
                // VehicleMomentumMotionSnapshot sits far away at 149 in the third. Each type's
                // number has to be read from its own case rather than inferred from a neighbour's.
                case global::Brivabex.Protocol.Battle.VehicleMomentumMotionPredictiveSnapshot _:
                    tag = 46;
                    break;
                // AliveSnapshot restarts the alphabet at 47. The 106 types from here to 152 form
                // the longest run in the file.
                case global::Brivabex.Protocol.Battle.AliveSnapshot _:
                    tag = 47;
                    break;
                case global::Brivabex.Protocol.Battle.APSnapshot _:
                    tag = 48;
                    break;
                case global::Brivabex.Protocol.Battle.BubbleFloatSnapshot _:
                    tag = 49;
                    break;
                case global::Brivabex.Protocol.Battle.BubbleOperatorSnapshot _:
                    tag = 50;
                    break;
                case global::Brivabex.Protocol.Battle.BubbleShieldSnapshot _:
                    tag = 51;
                    break;
                case global::Brivabex.Protocol.Battle.BuffManagerSnapshot _:
                    tag = 52;
                    break;
                case global::Brivabex.Protocol.Battle.CharacterManagerSnapshot _:
                    tag = 53;
                    break;
                // CharacterMotionControllerPredictiveSnapshot at 54 sorts before
                // CharacterMotionControllerSnapshot at 55 because P precedes S. They are separate
                // cases with separate tags.
                case global::Brivabex.Protocol.Battle.CharacterMotionControllerPredictiveSnapshot _:
                    tag = 54;
                    break;
                case global::Brivabex.Protocol.Battle.CharacterMotionControllerSnapshot _:
                    tag = 55;
                    break;
                case global::Brivabex.Protocol.Battle.CharacterRoleSnapshot _:
                    tag = 56;
                    break;
                case global::Brivabex.Protocol.Battle.ChatterSnapshot _:
                    tag = 57;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseBeingEatenSnapshot _:
                    tag = 58;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseBeingTransportedSnapshot _:
                    tag = 59;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseEatedSnapshot _:
                    tag = 60;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseEaterSnapshot _:
                    tag = 61;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseIdleSnapshot _:
                    tag = 62;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseSpawner2SpawningSnapshot _:
                    tag = 63;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseSpawnerDisabledSnapshot _:
                    tag = 64;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseSpawnerIdleSnapshot _:
                    tag = 65;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseTransportedSnapshot _:
                    tag = 66;
                    break;
                case global::Brivabex.Protocol.Battle.CheeseTransporterSnapshot _:
                    tag = 67;
                    break;
                case global::Brivabex.Protocol.Battle.ChoosingCharacterCountdownSnapshot _:
                    tag = 68;
                    break;
                case global::Brivabex.Protocol.Battle.ChoosingCharacterSnapshot _:
                    tag = 69;
                    break;
                case global::Brivabex.Protocol.Battle.ClientAuthenticationSnapshot _:
                    tag = 70;
                    break;
                // ConnectedSnapshot precedes ConnectingSnapshot, at 71 and 72, because after
                // "Connect" the letter e sorts before i.
                case global::Brivabex.Protocol.Battle.ConnectedSnapshot _:
                    tag = 71;
                    break;
                case global::Brivabex.Protocol.Battle.ConnectingSnapshot _:
                    tag = 72;
                    break;
                case global::Brivabex.Protocol.Battle.CountdownSnapshot _:
                    tag = 73;
                    break;
                case global::Brivabex.Protocol.Battle.DeadSnapshot _:
                    tag = 74;
                    break;
                case global::Brivabex.Protocol.Battle.DisconnectedSnapshot _:
                    tag = 75;
                    break;
                case global::Brivabex.Protocol.Battle.DoorClosedSnapshot _:
                    tag = 76;
                    break;
                case global::Brivabex.Protocol.Battle.DoorCloseLockedSnapshot _:
                    tag = 77;
                    break;
                // Among the door snapshots, DoorOpenLockedSnapshot at 78 precedes DoorOpenSnapshot
                // at 79 because L sorts before S. The event list orders its door names by the same
                // rule.
                case global::Brivabex.Protocol.Battle.DoorOpenLockedSnapshot _:
                    tag = 78;
                    break;
                case global::Brivabex.Protocol.Battle.DoorOpenSnapshot _:
                    tag = 79;
                    break;
                case global::Brivabex.Protocol.Battle.DoorOperatorSnapshot _:
                    tag = 80;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceClosedSnapshot _:
                    tag = 81;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceCloseLockedSnapshot _:
                    tag = 82;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceOpenLockedSnapshot _:
                    tag = 83;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceOpenSnapshot _:
                    tag = 84;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceOperatorNormalSnapshot _:
                    tag = 85;
                    break;
                case global::Brivabex.Protocol.Battle.ElectricityDeviceOperatorStunSnapshot _:
                    tag = 86;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionEaterSnapshot _:
                    tag = 87;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionPickerSnapshot _:
                    tag = 88;
                    break;
                case global::Brivabex.Protocol.Battle.EnergyPotionSpawnerSnapshot _:
                    tag = 89;
                    break;
                case global::Brivabex.Protocol.Battle.FieldOfViewSnapshot _:
                    tag = 90;
                    break;
                case global::Brivabex.Protocol.Battle.GameOverSnapshot _:
                    tag = 91;
                    break;
                case global::Brivabex.Protocol.Battle.GrassHiderSnapshot _:
                    tag = 92;
                    break;
                case global::Brivabex.Protocol.Battle.ItemFollowMotionSnapshot _:
                    tag = 93;
                    break;
                case global::Brivabex.Protocol.Battle.ItemIdleMotionSnapshot _:
                    tag = 94;
                    break;
                case global::Brivabex.Protocol.Battle.ItemLinearMotionSnapshot _:
                    tag = 95;
                    break;
                case global::Brivabex.Protocol.Battle.ItemMomentumMotionSnapshot _:
                    tag = 96;
                    break;
                case global::Brivabex.Protocol.Battle.ItemPickerHoldingSnapshot _:
                    tag = 97;
                    break;
                case global::Brivabex.Protocol.Battle.ItemPickerIdleSnapshot _:
                    tag = 98;
                    break;
                case global::Brivabex.Protocol.Battle.NormalSpeedSnapshot _:
                    tag = 99;
                    break;
                case global::Brivabex.Protocol.Battle.NotSkatingBananaPeelSnapshot _:
                    tag = 100;
                    break;
                case global::Brivabex.Protocol.Battle.NotSkatingSnapshot _:
                    tag = 101;
                    break;
                case global::Brivabex.Protocol.Battle.PickableItemIdleSnapshot _:
                    tag = 102;
                    break;
                case global::Brivabex.Protocol.Battle.PickableItemPickedSnapshot _:
                    tag = 103;
                    break;
                case global::Brivabex.Protocol.Battle.PickableItemUsedSnapshot _:
                    tag = 104;
                    break;
                case global::Brivabex.Protocol.Battle.PlayerScoreSnapshot _:
                    tag = 105;
                    break;
                case global::Brivabex.Protocol.Battle.PoisonSnapshot _:
                    tag = 106;
                    break;
                case global::Brivabex.Protocol.Battle.QigongBombFlyingSnapshot _:
                    tag = 107;
                    break;
                case global::Brivabex.Protocol.Battle.RuneManagerSnapshot _:
                    tag = 108;
                    break;
                case global::Brivabex.Protocol.Battle.RunnerIdleSnapshot _:
                    tag = 109;
                    break;
                case global::Brivabex.Protocol.Battle.RunnerRollingSnapshot _:
                    tag = 110;
                    break;
                case global::Brivabex.Protocol.Battle.RunnerRunningSnapshot _:
                    tag = 111;
                    break;
                case global::Brivabex.Protocol.Battle.RunningSnapshot _:
                    tag = 112;
                    break;
                case global::Brivabex.Protocol.Battle.SafetyAreaSnapshot _:
                    tag = 113;
                    break;
                case global::Brivabex.Protocol.Battle.SkatingBananaPeelSnapshot _:
                    tag = 114;
                    break;
                case global::Brivabex.Protocol.Battle.SkatingSnapshot _:
                    tag = 115;
                    break;
                case global::Brivabex.Protocol.Battle.SkillManagerSnapshot _:
                    tag = 116;
                    break;
                case global::Brivabex.Protocol.Battle.SkillSnapshot _:
                    tag = 117;
                    break;
                case global::Brivabex.Protocol.Battle.SmokeHiderSnapshot _:
                    tag = 118;
                    break;
                case global::Brivabex.Protocol.Battle.SmokeScreenSnapshot _:
                    tag = 119;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedChangingSnapshot _:
                    tag = 120;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedDownSnapshot _:
                    tag = 121;
                    break;
                case global::Brivabex.Protocol.Battle.SpeedUpSnapshot _:
                    tag = 122;
                    break;
                case global::Brivabex.Protocol.Battle.TeamSnapshot _:
                    tag = 123;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombCountingDownSnapshot _:
                    tag = 124;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombFlyingSnapshot _:
                    tag = 125;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombTransporterSnapshot _:
                    tag = 126;
                    break;
                case global::Brivabex.Protocol.Battle.TimeBombWaitingSnapshot _:
                    tag = 127;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneChargerChargingSnapshot _:
                    tag = 128;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneChargerIdleSnapshot _:
                    tag = 129;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneChargerPreparingSnapshot _:
                    tag = 130;
                    break;
                case global::Brivabex.Protocol.Battle.TombstoneSnapshot _:
                    tag = 131;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolineAimSnapshot _:
                    tag = 132;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolineIdleSnapshot _:
                    tag = 133;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolinistAimSnapshot _:
                    tag = 134;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolinistIdleSnapshot _:
                    tag = 135;
                    break;
                case global::Brivabex.Protocol.Battle.TrampolinistJumpingSnapshot _:
                    tag = 136;
                    break;
                case global::Brivabex.Protocol.Battle.TransformSnapshot _:
                    tag = 137;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureIdleSnapshot _:
                    tag = 138;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureOperatorSnapshot _:
                    tag = 139;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureSpawnerOverSnapshot _:
                    tag = 140;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureSpawnerSnapshot _:
                    tag = 141;
                    break;
                case global::Brivabex.Protocol.Battle.TreasureSpawnerSpawnAllSnapshot _:
                    tag = 142;
                    break;
                case global::Brivabex.Protocol.Battle.TunnelOutSnapshot _:
                    tag = 143;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleCoolingDownSnapshot _:
                    tag = 144;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleDrivenSnapshot _:
                    tag = 145;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleDriverSnapshot _:
                    tag = 146;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleIdleMotionSnapshot _:
                    tag = 147;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleIdleSnapshot _:
                    tag = 148;
                    break;
                case global::Brivabex.Protocol.Battle.VehicleMomentumMotionSnapshot _:
                    tag = 149;
                    break;
                case global::Brivabex.Protocol.Battle.WaitingCountdownSnapshot _:
                    tag = 150;
                    break;
                case global::Brivabex.Protocol.Battle.WaitingPlayerConnectionSnapshot _:
                    tag = 151;
                    break;
                // 152 is the last snapshot tag, and the tag overload ends at the same number.
                case global::Brivabex.Protocol.Battle.WaitingPlayerReadySnapshot _:
                    tag = 152;
                    break;
                // Reached for null or an unlisted snapshot type. As in the other families, null
                // surfaces as a NullReferenceException from the ToString call, and an unlisted
                // type as a NotSupportedException.
                default:
                    throw new System.NotSupportedException(value.ToString());
            }
            // Last of the four delegations to a tag overload. The tag just assigned lies between 1
            // and 152, the range the tag overload accepts.
            serializer = GetComponentSnapshotIArgsSerializer(tag);
        }

        /// <summary>
        /// Tag-to-serializer lookup for snapshots, valid from 1 through 152. Trace: 46 returns
        /// ProtoSerializer&lt;VehicleMomentumMotionPredictiveSnapshot&gt;.Instance, 47 returns
        /// ProtoSerializer&lt;AliveSnapshot&gt;.Instance, and 153 throws NotSupportedException with
        /// the message "153".
        /// </summary>
        public static global::ProtoSharp.IProtoSerializer GetComponentSnapshotIArgsSerializer(uint tag)
        {
            // The snapshot and event families share names at 1 to 3, each starting
            // AnywhereReleasing, APMoveRecovering and APStandRecovering. They diverge at 4, which
            // is FakeSnapshot here but BounceMaxSpeedCancelChangedEvent among events, so a
            // snapshot tag cannot be read as an event tag.
            switch (tag)
            {
                // The order mirrors the value switch, including its three runs.
                case 1:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AnywhereReleasingSnapshot>.Instance;
                case 2:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APMoveRecoveringSnapshot>.Instance;
                case 3:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APStandRecoveringSnapshot>.Instance;
                case 4:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.FakeSnapshot>.Instance;
                case 5:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RushStunSnapshot>.Instance;
                case 6:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ShootingSnapshot>.Instance;
                case 7:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ThrowingItemSnapshot>.Instance;
                case 8:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AnywhereIntoGroundSnapshot>.Instance;
                case 9:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AnywhereOutGroundSnapshot>.Instance;
                case 10:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APConsumingSnapshot>.Instance;
                case 11:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APNoConsumeSnapshot>.Instance;
                case 12:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APRecoveringSnapshot>.Instance;
                case 13:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BananaPeelBeingSkatedSnapshot>.Instance;
                case 14:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BananaPeelFlyingSnapshot>.Instance;
                case 15:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CatcherWaitingSnapshot>.Instance;
                case 16:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CatDeathSnapshot>.Instance;
                case 17:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CatSnapshot>.Instance;
                case 18:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ClimbedOverWallSnapshot>.Instance;
                case 19:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ClimbingOverWallSnapshot>.Instance;
                case 20:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DrivingVehicleSnapshot>.Instance;
                case 21:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EatingCheeseSnapshot>.Instance;
                case 22:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyCookieHoldingSnapshot>.Instance;
                case 23:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GluePuddleSnapshot>.Instance;
                case 24:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MimicAliveSnapshot>.Instance;
                case 25:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MimicDeadSnapshot>.Instance;
                case 26:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseGhostAppearSnapshot>.Instance;
                case 27:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseGhostDisappearSnapshot>.Instance;
                case 28:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseGhostPreparingSnapshot>.Instance;
                case 29:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseGhostSnapshot>.Instance;
                case 30:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.MouseSnapshot>.Instance;
                case 31:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.NotDrivingVehicleSnapshot>.Instance;
                case 32:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.NotEatingCheeseSnapshot>.Instance;
                case 33:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.NotTransportingCheeseSnapshot>.Instance;
                case 34:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.NotTransportingTimeBombSnapshot>.Instance;
                case 35:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PickableItemReleasingSnapshot>.Instance;
                case 36:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillCoolingDownSnapshot>.Instance;
                case 37:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillIdleSnapshot>.Instance;
                case 38:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillPreparingSnapshot>.Instance;
                case 39:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillReleasingSnapshot>.Instance;
                case 40:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedDownChangingSnapshot>.Instance;
                case 41:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedDownHoldingSnapshot>.Instance;
                case 42:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedUpChangingSnapshot>.Instance;
                case 43:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedUpHoldingSnapshot>.Instance;
                case 44:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TransportingCheeseSnapshot>.Instance;
                case 45:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TransportingTimeBombSnapshot>.Instance;
                // 46 closes the second run; the serializer it returns is for the predictive
                // vehicle snapshot, not for VehicleMomentumMotionSnapshot at 149.
                case 46:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleMomentumMotionPredictiveSnapshot>.Instance;
                // 47 opens the third run on this side, matching AliveSnapshot on the value side.
                case 47:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.AliveSnapshot>.Instance;
                case 48:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.APSnapshot>.Instance;
                case 49:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BubbleFloatSnapshot>.Instance;
                case 50:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BubbleOperatorSnapshot>.Instance;
                case 51:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BubbleShieldSnapshot>.Instance;
                case 52:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.BuffManagerSnapshot>.Instance;
                case 53:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterManagerSnapshot>.Instance;
                case 54:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterMotionControllerPredictiveSnapshot>.Instance;
                case 55:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterMotionControllerSnapshot>.Instance;
                case 56:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CharacterRoleSnapshot>.Instance;
                case 57:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChatterSnapshot>.Instance;
                case 58:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseBeingEatenSnapshot>.Instance;
                case 59:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseBeingTransportedSnapshot>.Instance;
                case 60:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseEatedSnapshot>.Instance;
                case 61:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseEaterSnapshot>.Instance;
                case 62:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseIdleSnapshot>.Instance;
                case 63:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseSpawner2SpawningSnapshot>.Instance;
                case 64:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseSpawnerDisabledSnapshot>.Instance;
                case 65:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseSpawnerIdleSnapshot>.Instance;
                case 66:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseTransportedSnapshot>.Instance;
                case 67:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CheeseTransporterSnapshot>.Instance;
                case 68:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChoosingCharacterCountdownSnapshot>.Instance;
                case 69:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ChoosingCharacterSnapshot>.Instance;
                case 70:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ClientAuthenticationSnapshot>.Instance;
                case 71:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ConnectedSnapshot>.Instance;
                case 72:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ConnectingSnapshot>.Instance;
                case 73:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.CountdownSnapshot>.Instance;
                case 74:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DeadSnapshot>.Instance;
                case 75:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DisconnectedSnapshot>.Instance;
                case 76:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DoorClosedSnapshot>.Instance;
                case 77:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DoorCloseLockedSnapshot>.Instance;
                case 78:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DoorOpenLockedSnapshot>.Instance;
                case 79:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DoorOpenSnapshot>.Instance;
                case 80:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.DoorOperatorSnapshot>.Instance;
                case 81:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceClosedSnapshot>.Instance;
                case 82:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceCloseLockedSnapshot>.Instance;
                case 83:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceOpenLockedSnapshot>.Instance;
                case 84:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceOpenSnapshot>.Instance;
                case 85:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceOperatorNormalSnapshot>.Instance;
                case 86:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ElectricityDeviceOperatorStunSnapshot>.Instance;
                case 87:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionEaterSnapshot>.Instance;
                case 88:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionPickerSnapshot>.Instance;
                case 89:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.EnergyPotionSpawnerSnapshot>.Instance;
                case 90:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.FieldOfViewSnapshot>.Instance;
                case 91:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GameOverSnapshot>.Instance;
                case 92:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.GrassHiderSnapshot>.Instance;
                case 93:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemFollowMotionSnapshot>.Instance;
                case 94:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemIdleMotionSnapshot>.Instance;
                case 95:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemLinearMotionSnapshot>.Instance;
                case 96:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemMomentumMotionSnapshot>.Instance;
                case 97:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemPickerHoldingSnapshot>.Instance;
                case 98:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.ItemPickerIdleSnapshot>.Instance;
                case 99:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.NormalSpeedSnapshot>.Instance;
                case 100:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.NotSkatingBananaPeelSnapshot>.Instance;
                case 101:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.NotSkatingSnapshot>.Instance;
                case 102:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PickableItemIdleSnapshot>.Instance;
                case 103:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PickableItemPickedSnapshot>.Instance;
                case 104:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PickableItemUsedSnapshot>.Instance;
                case 105:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PlayerScoreSnapshot>.Instance;
                case 106:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.PoisonSnapshot>.Instance;
                case 107:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.QigongBombFlyingSnapshot>.Instance;
                case 108:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RuneManagerSnapshot>.Instance;
                case 109:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RunnerIdleSnapshot>.Instance;
                case 110:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RunnerRollingSnapshot>.Instance;
                case 111:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RunnerRunningSnapshot>.Instance;
                case 112:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.RunningSnapshot>.Instance;
                case 113:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SafetyAreaSnapshot>.Instance;
                case 114:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkatingBananaPeelSnapshot>.Instance;
                case 115:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkatingSnapshot>.Instance;
                case 116:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillManagerSnapshot>.Instance;
                case 117:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SkillSnapshot>.Instance;
                case 118:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SmokeHiderSnapshot>.Instance;
                case 119:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SmokeScreenSnapshot>.Instance;
                case 120:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedChangingSnapshot>.Instance;
                case 121:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedDownSnapshot>.Instance;
                case 122:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.SpeedUpSnapshot>.Instance;
                case 123:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TeamSnapshot>.Instance;
                case 124:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombCountingDownSnapshot>.Instance;
                case 125:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombFlyingSnapshot>.Instance;
                case 126:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombTransporterSnapshot>.Instance;
                case 127:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombWaitingSnapshot>.Instance;
                case 128:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneChargerChargingSnapshot>.Instance;
                case 129:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneChargerIdleSnapshot>.Instance;
                case 130:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneChargerPreparingSnapshot>.Instance;
                case 131:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TombstoneSnapshot>.Instance;
                case 132:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolineAimSnapshot>.Instance;
                case 133:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolineIdleSnapshot>.Instance;
                case 134:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolinistAimSnapshot>.Instance;
                case 135:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolinistIdleSnapshot>.Instance;
                case 136:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TrampolinistJumpingSnapshot>.Instance;
                // TransformSnapshot uses the generic serializer, even though several Transform
                // events have dedicated ones. The serializer is chosen per tag within each family.
                case 137:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TransformSnapshot>.Instance;
                case 138:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureIdleSnapshot>.Instance;
                case 139:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureOperatorSnapshot>.Instance;
                case 140:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureSpawnerOverSnapshot>.Instance;
                case 141:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureSpawnerSnapshot>.Instance;
                case 142:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TreasureSpawnerSpawnAllSnapshot>.Instance;
                case 143:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.TunnelOutSnapshot>.Instance;
                case 144:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleCoolingDownSnapshot>.Instance;
                case 145:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleDrivenSnapshot>.Instance;
                case 146:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleDriverSnapshot>.Instance;
                case 147:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleIdleMotionSnapshot>.Instance;
                case 148:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleIdleSnapshot>.Instance;
                case 149:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.VehicleMomentumMotionSnapshot>.Instance;
                case 150:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.WaitingCountdownSnapshot>.Instance;
                case 151:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.WaitingPlayerConnectionSnapshot>.Instance;
                // 152 closes the list. There is no case 153, so the next number goes to default.
                case 152:
                    return global::ProtoSharp.ProtoSerializer<global::Brivabex.Protocol.Battle.WaitingPlayerReadySnapshot>.Instance;
                // Only 0 and numbers above 152 reach this point, and the message is their decimal
                // text.
                default:
                    throw new System.NotSupportedException(tag.ToString());
            }
        }
    }
}
