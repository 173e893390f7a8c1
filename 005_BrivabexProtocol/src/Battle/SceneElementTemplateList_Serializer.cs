/*
 * Converts SceneElementTemplateList messages, a set of typed lists of scene element templates, to
 * and from the ProtoSharp wire format. Each list has its own tag and its own element serializer.
 * On writing, every element becomes a separate length-delimited field carrying that tag; on
 * reading, each such field is decoded by the matching element serializer and appended to the list
 * for that tag. No field is required, so an empty or null input yields a new message instead of an
 * error, and the instance and object-typed members forward to the static methods.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;
using ProtoSharp.Inspection;

#endregion

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Stateless, like the banana-peel serializer; Instance serves callers that need an
    /// IProtoSerializer&lt;SceneElementTemplateList&gt; or IProtoMetaProvider object.
    /// </summary>
    public class SceneElementTemplateList_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Battle.SceneElementTemplateList>, global::ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly global::Brivabex.Protocol.Battle.SceneElementTemplateList_Serializer Instance = new global::Brivabex.Protocol.Battle.SceneElementTemplateList_Serializer();
        public global::System.Guid MetaId => MetaId_Static;
        /// <summary>
        /// Fixed identifier returned by MetaId for every instance; the metadata and reference
        /// provider arrays are null for this type.
        /// </summary>
        public static readonly global::System.Guid MetaId_Static = new global::System.Guid("9fbea494-95ed-3280-8de4-209870fdd6fd");
        public byte[] MetaData => MetaData_Static;
        public new static readonly byte[] MetaData_Static = null;
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;
        public new static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        /// <summary>
        /// Lists are written one after another in ascending tag order, and each list's elements in
        /// enumeration order, so every list keeps its order through a round trip. A null list
        /// writes nothing, which the reader turns into an empty list. A null element inside a list
        /// aborts the whole call with ProtoNullValueException.
        /// </summary>
        public static global::System.Byte[] Serialize_Static(global::Brivabex.Protocol.Battle.SceneElementTemplateList message)
        {
            if (message == null)
            {
                throw new global::System.ArgumentNullException("message");
            }
            global::ProtoSharp.ProtoWriter __writer = new global::ProtoSharp.ProtoWriter();
            // Example: two blockables and no other lists produce two consecutive tag-1 fields,
            // each holding the bytes BlockableElementTemplate_Serializer returned for one element.
            if (message.Blockables != null)
            {
                foreach (var __Blockables in message.Blockables)
                {
                    // Nulls are rejected one element at a time, after earlier elements and lists
                    // have already been added to the writer; that partial output is discarded
                    // along with the exception.
                    if (__Blockables == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(1, global::Brivabex.Protocol.Battle.BlockableElementTemplate_Serializer.Serialize_Static(__Blockables));
                }
            }
            // Each list is checked for null on its own, so a null NonBlockables does not stop
            // Blockables or the later lists from being written.
            if (message.NonBlockables != null)
            {
                foreach (var __NonBlockables in message.NonBlockables)
                {
                    if (__NonBlockables == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(2, global::Brivabex.Protocol.Battle.NonBlockableElementTemplate_Serializer.Serialize_Static(__NonBlockables));
                }
            }
            if (message.CharacterSpawners != null)
            {
                foreach (var __CharacterSpawners in message.CharacterSpawners)
                {
                    if (__CharacterSpawners == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(3, global::Brivabex.Protocol.Battle.CharacterSpawnerTemplate_Serializer.Serialize_Static(__CharacterSpawners));
                }
            }
            // The writer goes from tag 3 straight to tag 5; no list here is written under tag 4.
            if (message.CheeseSpawnableAreas != null)
            {
                foreach (var __CheeseSpawnableAreas in message.CheeseSpawnableAreas)
                {
                    if (__CheeseSpawnableAreas == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(5, global::Brivabex.Protocol.Battle.CheeseSpawnableAreaTemplate_Serializer.Serialize_Static(__CheeseSpawnableAreas));
                }
            }
            if (message.CheeseStorageSpots != null)
            {
                foreach (var __CheeseStorageSpots in message.CheeseStorageSpots)
                {
                    if (__CheeseStorageSpots == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(6, global::Brivabex.Protocol.Battle.CheeseStorageSpotTemplate_Serializer.Serialize_Static(__CheeseStorageSpots));
                }
            }
            if (message.Hidables != null)
            {
                foreach (var __Hidables in message.Hidables)
                {
                    if (__Hidables == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(7, global::Brivabex.Protocol.Battle.HidableElementTemplate_Serializer.Serialize_Static(__Hidables));
                }
            }
            if (message.Doors != null)
            {
                foreach (var __Doors in message.Doors)
                {
                    if (__Doors == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(8, global::Brivabex.Protocol.Battle.DoorTemplate_Serializer.Serialize_Static(__Doors));
                }
            }
            // Tag 9 is skipped as well, and the next list is written under 10.
            if (message.OneWayPassages != null)
            {
                foreach (var __OneWayPassages in message.OneWayPassages)
                {
                    if (__OneWayPassages == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(10, global::Brivabex.Protocol.Battle.OneWayPassageTemplate_Serializer.Serialize_Static(__OneWayPassages));
                }
            }
            if (message.Brooms != null)
            {
                foreach (var __Brooms in message.Brooms)
                {
                    if (__Brooms == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(11, global::Brivabex.Protocol.Battle.BroomTemplate_Serializer.Serialize_Static(__Brooms));
                }
            }
            if (message.CheeseLamps != null)
            {
                foreach (var __CheeseLamps in message.CheeseLamps)
                {
                    if (__CheeseLamps == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(12, global::Brivabex.Protocol.Battle.CheeseLampTemplate_Serializer.Serialize_Static(__CheeseLamps));
                }
            }
            if (message.CheeseSpawner2s != null)
            {
                foreach (var __CheeseSpawner2s in message.CheeseSpawner2s)
                {
                    if (__CheeseSpawner2s == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(13, global::Brivabex.Protocol.Battle.CheeseSpawner2Template_Serializer.Serialize_Static(__CheeseSpawner2s));
                }
            }
            if (message.ElectricityDevices != null)
            {
                foreach (var __ElectricityDevices in message.ElectricityDevices)
                {
                    if (__ElectricityDevices == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(14, global::Brivabex.Protocol.Battle.ElectricityDeviceTemplate_Serializer.Serialize_Static(__ElectricityDevices));
                }
            }
            if (message.Trampolines != null)
            {
                foreach (var __Trampolines in message.Trampolines)
                {
                    if (__Trampolines == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(15, global::Brivabex.Protocol.Battle.TrampolineTemplate_Serializer.Serialize_Static(__Trampolines));
                }
            }
            // The area controllers (tag 16) and the areas (tag 17) are separate lists with
            // separate element serializers; this code writes and reads them independently and
            // keeps no link between them.
            if (message.SpeedChangeableAreaControllers != null)
            {
                foreach (var __SpeedChangeableAreaControllers in message.SpeedChangeableAreaControllers)
                {
                    if (__SpeedChangeableAreaControllers == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(16, global::Brivabex.Protocol.Battle.SpeedChangeableAreaControllerTemplate_Serializer.Serialize_Static(__SpeedChangeableAreaControllers));
                }
            }
            if (message.SpeedChangeableAreas != null)
            {
                foreach (var __SpeedChangeableAreas in message.SpeedChangeableAreas)
                {
                    if (__SpeedChangeableAreas == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(17, global::Brivabex.Protocol.Battle.SpeedChangeableAreaTemplate_Serializer.Serialize_Static(__SpeedChangeableAreas));
                }
            }
            // A list with N waypoints yields N tag-18 fields, each as long as the serializer's
            // output for that waypoint.
            if (message.Waypoints != null)
            {
                foreach (var __Waypoints in message.Waypoints)
                {
                    if (__Waypoints == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(18, global::Brivabex.Protocol.Battle.WaypointTemplate_Serializer.Serialize_Static(__Waypoints));
                }
            }
            if (message.TreasureSpawners != null)
            {
                foreach (var __TreasureSpawners in message.TreasureSpawners)
                {
                    if (__TreasureSpawners == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(19, global::Brivabex.Protocol.Battle.TreasureSpawnerTemplate_Serializer.Serialize_Static(__TreasureSpawners));
                }
            }
            if (message.TreasureSpawnableAreas != null)
            {
                foreach (var __TreasureSpawnableAreas in message.TreasureSpawnableAreas)
                {
                    if (__TreasureSpawnableAreas == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(20, global::Brivabex.Protocol.Battle.TreasureSpawnableAreaTemplate_Serializer.Serialize_Static(__TreasureSpawnableAreas));
                }
            }
            // Tag 21 is unused; telescopes continue at 22.
            if (message.Telescopes != null)
            {
                foreach (var __Telescopes in message.Telescopes)
                {
                    if (__Telescopes == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(22, global::Brivabex.Protocol.Battle.TelescopeTemplate_Serializer.Serialize_Static(__Telescopes));
                }
            }
            if (message.EnergyPotionSpawnableAreas != null)
            {
                foreach (var __EnergyPotionSpawnableAreas in message.EnergyPotionSpawnableAreas)
                {
                    if (__EnergyPotionSpawnableAreas == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(23, global::Brivabex.Protocol.Battle.EnergyPotionSpawnableAreaTemplate_Serializer.Serialize_Static(__EnergyPotionSpawnableAreas));
                }
            }
            // No count or end marker is written for any list, so the reader learns how many
            // elements a list has only by counting the fields that carry its tag, here tag 24.
            if (message.EnergyPotionSpawners != null)
            {
                foreach (var __EnergyPotionSpawners in message.EnergyPotionSpawners)
                {
                    if (__EnergyPotionSpawners == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    __writer.WriteBytes(24, global::Brivabex.Protocol.Battle.EnergyPotionSpawnerTemplate_Serializer.Serialize_Static(__EnergyPotionSpawners));
                }
            }
            // When every list is null or empty, no field is added to the writer.
            return __writer.ToBytesBuffer();
        }
        /// <summary>
        /// Casts object to SceneElementTemplateList. Another type throws InvalidCastException,
        /// while null passes the cast and is rejected by Serialize_Static with
        /// ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Battle.SceneElementTemplateList)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Battle.SceneElementTemplateList message)
        {
            return Serialize_Static(message);
        }
        /// <summary>
        /// Explicit IProtoSerializer member with the same cast and null behaviour as
        /// SerializeObject_Static.
        /// </summary>
        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Battle.SceneElementTemplateList)message);
        }

        /// <summary>
        /// Every list property is replaced with a new empty list before reading. After this call no
        /// list is null, lists absent from the input are empty, and anything the message held
        /// before is discarded rather than merged. The locals keep a reference to each new list so
        /// the loop can append to it directly.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Battle.SceneElementTemplateList message, global::ProtoSharp.ProtoReader reader)
        {
            // Because a new list is assigned, a list object the caller shared with the message
            // before the call is no longer the one the message holds.
            message.Blockables = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.BlockableElementTemplate>();
            var __collectionBlockables = message.Blockables;
            message.NonBlockables = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.NonBlockableElementTemplate>();
            var __collectionNonBlockables = message.NonBlockables;
            message.CharacterSpawners = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.CharacterSpawnerTemplate>();
            var __collectionCharacterSpawners = message.CharacterSpawners;
            message.CheeseSpawnableAreas = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.CheeseSpawnableAreaTemplate>();
            var __collectionCheeseSpawnableAreas = message.CheeseSpawnableAreas;
            message.CheeseStorageSpots = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.CheeseStorageSpotTemplate>();
            var __collectionCheeseStorageSpots = message.CheeseStorageSpots;
            message.Hidables = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.HidableElementTemplate>();
            var __collectionHidables = message.Hidables;
            message.Doors = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.DoorTemplate>();
            var __collectionDoors = message.Doors;
            message.OneWayPassages = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.OneWayPassageTemplate>();
            var __collectionOneWayPassages = message.OneWayPassages;
            message.Brooms = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.BroomTemplate>();
            var __collectionBrooms = message.Brooms;
            message.CheeseLamps = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.CheeseLampTemplate>();
            var __collectionCheeseLamps = message.CheeseLamps;
            message.CheeseSpawner2s = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.CheeseSpawner2Template>();
            var __collectionCheeseSpawner2s = message.CheeseSpawner2s;
            message.ElectricityDevices = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.ElectricityDeviceTemplate>();
            var __collectionElectricityDevices = message.ElectricityDevices;
            message.Trampolines = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.TrampolineTemplate>();
            var __collectionTrampolines = message.Trampolines;
            message.SpeedChangeableAreaControllers = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.SpeedChangeableAreaControllerTemplate>();
            var __collectionSpeedChangeableAreaControllers = message.SpeedChangeableAreaControllers;
            message.SpeedChangeableAreas = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.SpeedChangeableAreaTemplate>();
            var __collectionSpeedChangeableAreas = message.SpeedChangeableAreas;
            message.Waypoints = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.WaypointTemplate>();
            var __collectionWaypoints = message.Waypoints;
            message.TreasureSpawners = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.TreasureSpawnerTemplate>();
            var __collectionTreasureSpawners = message.TreasureSpawners;
            message.TreasureSpawnableAreas = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.TreasureSpawnableAreaTemplate>();
            var __collectionTreasureSpawnableAreas = message.TreasureSpawnableAreas;
            message.Telescopes = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.TelescopeTemplate>();
            var __collectionTelescopes = message.Telescopes;
            message.EnergyPotionSpawnableAreas = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.EnergyPotionSpawnableAreaTemplate>();
            var __collectionEnergyPotionSpawnableAreas = message.EnergyPotionSpawnableAreas;
            message.EnergyPotionSpawners = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Battle.EnergyPotionSpawnerTemplate>();
            var __collectionEnergyPotionSpawners = message.EnergyPotionSpawners;
            // Fields may arrive in any order and interleaved, and each is appended as it is read.
            // For example, three tag-8 fields produce a Doors list of three in arrival order, even
            // if tag-2 fields lie between them. Unknown tags, including 4, 9 and 21, fall through
            // the switch without effect.
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    // ToBytesRef gives the payload's position in the shared buffer (Buffer, Start,
                    // Length), and the element serializer decodes that range. Unlike the nested
                    // read in the banana-peel reader, there is no length guard here, so the
                    // element serializer's own rules decide what happens with a zero-length
                    // payload.
                    case 1:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionBlockables.Add(global::Brivabex.Protocol.Battle.BlockableElementTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 2:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionNonBlockables.Add(global::Brivabex.Protocol.Battle.NonBlockableElementTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    // Any exception thrown by an element serializer propagates out of this loop; a
                    // message passed in directly is then left with its lists partly filled.
                    case 3:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionCharacterSpawners.Add(global::Brivabex.Protocol.Battle.CharacterSpawnerTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 5:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionCheeseSpawnableAreas.Add(global::Brivabex.Protocol.Battle.CheeseSpawnableAreaTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 6:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionCheeseStorageSpots.Add(global::Brivabex.Protocol.Battle.CheeseStorageSpotTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 7:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionHidables.Add(global::Brivabex.Protocol.Battle.HidableElementTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 8:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionDoors.Add(global::Brivabex.Protocol.Battle.DoorTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    // Case 10 fills OneWayPassages; the case labels mirror the writer's tags
                    // exactly, so a tag change must be made on both sides.
                    case 10:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionOneWayPassages.Add(global::Brivabex.Protocol.Battle.OneWayPassageTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 11:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionBrooms.Add(global::Brivabex.Protocol.Battle.BroomTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    // Brooms and CheeseLamps (tags 11 and 12) each get a new element per field, so
                    // a repeated tag never overwrites an earlier element.
                    case 12:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionCheeseLamps.Add(global::Brivabex.Protocol.Battle.CheeseLampTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    // CheeseSpawner2s (tag 13) is its own list with its own element type, separate
                    // from CheeseSpawnableAreas at tag 5.
                    case 13:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionCheeseSpawner2s.Add(global::Brivabex.Protocol.Battle.CheeseSpawner2Template_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 14:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionElectricityDevices.Add(global::Brivabex.Protocol.Battle.ElectricityDeviceTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 15:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionTrampolines.Add(global::Brivabex.Protocol.Battle.TrampolineTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    // Tag 16 goes to the controllers list and tag 17 to the areas list; swapping
                    // the two cases would decode each payload with the wrong element serializer.
                    case 16:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionSpeedChangeableAreaControllers.Add(global::Brivabex.Protocol.Battle.SpeedChangeableAreaControllerTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 17:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionSpeedChangeableAreas.Add(global::Brivabex.Protocol.Battle.SpeedChangeableAreaTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 18:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionWaypoints.Add(global::Brivabex.Protocol.Battle.WaypointTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 19:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionTreasureSpawners.Add(global::Brivabex.Protocol.Battle.TreasureSpawnerTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 20:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionTreasureSpawnableAreas.Add(global::Brivabex.Protocol.Battle.TreasureSpawnableAreaTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 22:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionTelescopes.Add(global::Brivabex.Protocol.Battle.TelescopeTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    case 23:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionEnergyPotionSpawnableAreas.Add(global::Brivabex.Protocol.Battle.EnergyPotionSpawnableAreaTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                    // The last case; a list tag added to the writer needs a matching case here, or
                    // its fields are silently dropped on reading.
                    case 24:
                        {
                            var __ref = field.ToBytesRef();
                            __collectionEnergyPotionSpawners.Add(global::Brivabex.Protocol.Battle.EnergyPotionSpawnerTemplate_Serializer.Deserialize_Static(__ref.Buffer, __ref.Start, __ref.Length));
                        }
                        break;
                }
            }
        }
        
        /// <summary>
        /// Unlike the banana-peel reader, a null buffer, empty buffer or zero length is not an
        /// error here. Since no field is required, it returns a new SceneElementTemplateList
        /// without running DeserializeFields_Static, so its lists are whatever the type's
        /// constructor sets, not necessarily the empty lists that non-empty input produces.
        /// </summary>
        public static global::Brivabex.Protocol.Battle.SceneElementTemplateList Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                return new global::Brivabex.Protocol.Battle.SceneElementTemplateList();
            }
            // The range checks apply only to non-empty input. With a 20-byte buffer, start 20
            // throws for start, while start 5 with length 16 (ending at 21) throws for length, and
            // start 5 with length 15 is accepted.
            if (start < 0 || start >= buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("length");
            }
            // Each call builds its own message and reader, so nothing is shared between calls.
            global::Brivabex.Protocol.Battle.SceneElementTemplateList message = new global::Brivabex.Protocol.Battle.SceneElementTemplateList();
            global::ProtoSharp.ProtoReader __reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, __reader);
            return message;
        }
        /// <summary>
        /// Object-returning form for callers that pick a serializer at run time, with the same
        /// empty-input and range behaviour.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// Typed instance form; forwards start and length unchanged.
        /// </summary>
        public global::Brivabex.Protocol.Battle.SceneElementTemplateList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// A null buffer is forwarded as (null, 0, 0), which lands in the empty-input branch and
        /// returns a new message instead of throwing.
        /// </summary>
        public global::Brivabex.Protocol.Battle.SceneElementTemplateList Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Explicit IProtoSerializer form of the ranged Deserialize, with identical behaviour.
        /// </summary>
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// Same null handling as the typed Deserialize(byte[]), returned as object through the
        /// IProtoSerializer interface.
        /// </summary>
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
