/*
 * Converts an ItemTemplateList to and from a tagged binary form that has one repeated field for
 * each kind of item template. Tags 1 through 20 each carry a list of a different template type,
 * and each element is encoded by that type's own serializer and nested as a bytes field.
 * Serialize_Static walks the twenty lists in tag order and writes one field per element.
 * DeserializeFields_Static does the reverse, appending each nested record to the list that its tag
 * selects. Every other public and interface method funnels into these two static paths, so the
 * class keeps no per-call state and one shared instance serves every caller.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle {
    #region Messages
    /// <summary>
    /// Implements the typed serializer interface, the object-based serializer interface and the
    /// metadata provider interface. The instance members exist only to satisfy those interfaces,
    /// and each one forwards to a static method.
    /// </summary>
    public class ItemTemplateList_Serializer : IProtoSerializer, IProtoSerializer<ItemTemplateList>, IProtoMetaProvider {
        /// <summary>
        /// Instance view of the static metadata, so code that holds the object as an
        /// IProtoMetaProvider sees the same values as code that reads the static fields.
        /// </summary>
        public System.Guid MetaId => MetaId_Static;
        public byte[] MetaData => MetaData_Static;
        public IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

        /// <summary>
        /// Shared singleton. The class has no instance fields, so this one object can be handed to
        /// any number of callers.
        /// </summary>
        public static readonly ItemTemplateList_Serializer Instance = new ItemTemplateList_Serializer();

        /// <summary>
        /// Constant identifier returned by MetaId. It is readonly and built from a literal, so
        /// every read sees the same value.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("b8be27c9-fc83-32a0-bf47-a48937ba9e31");
        /// <summary>
        /// Both metadata arrays are null, so MetaData and ReferenceMetaProviders return null.
        /// Callers of those properties must handle null rather than an empty array.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        #region Serialization

        /// <summary>
        /// Rejects a null message up front, then writes the twenty lists in tag order. A null list
        /// is skipped entirely, and an empty list writes nothing because its loop never runs, so
        /// neither produces any bytes for its tag. A list with three elements produces three
        /// separate fields that share one tag, in list order.
        /// </summary>
        public static byte[] Serialize_Static(ItemTemplateList message) {
            if (message == null)
                throw new ArgumentNullException("message");
            // A fresh local writer is created for each call, so concurrent calls on the shared
            // instance never write into one buffer.
            ProtoWriter writer = new ProtoWriter();

            #region Field Serialization
            // Every list below follows the same pattern: skip it when null, reject null elements,
            // and nest each element's own serialized bytes under this list's tag, which is 1 here.
            if (message.Cheeses != null) {
                foreach (var value in message.Cheeses) {
                    // A null element cannot be encoded, so the whole call fails with
                    // ProtoNullValueException. Fields already written for earlier lists are lost
                    // along with the local writer, and nothing is returned.
                    if (value == null)
                        throw new ProtoNullValueException();
                    // The nested serializer returns a complete byte array, which is written as a
                    // single bytes field. On read, those bytes come back as a buffer range that is
                    // handed to CheeseTemplate_Serializer.Deserialize_Static.
                    writer.WriteBytes(1, Brivabex.Protocol.Battle.CheeseTemplate_Serializer.Serialize_Static(value));
                }
            }
            // Each tag here must equal the case label for the same list in
            // DeserializeFields_Static. If only one side changes, elements land in the wrong list
            // or fall into the default branch and are dropped.
            if (message.GluePuddles != null) {
                foreach (var value in message.GluePuddles) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(2, Brivabex.Protocol.Battle.GluePuddleTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.BananaPeels != null) {
                foreach (var value in message.BananaPeels) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(3, Brivabex.Protocol.Battle.BananaPeelTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.TimeBombs != null) {
                foreach (var value in message.TimeBombs) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(4, Brivabex.Protocol.Battle.TimeBombTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.SmokeScreens != null) {
                foreach (var value in message.SmokeScreens) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(5, Brivabex.Protocol.Battle.SmokeScreenTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.Tires != null) {
                foreach (var value in message.Tires) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(6, Brivabex.Protocol.Battle.TireTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.Catchers != null) {
                foreach (var value in message.Catchers) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(7, Brivabex.Protocol.Battle.CatcherTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.AnywhereDoors != null) {
                foreach (var value in message.AnywhereDoors) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(8, Brivabex.Protocol.Battle.AnywhereDoorTemplate_Serializer.Serialize_Static(value));
                }
            }
            // Tag 9 comes next in the same fixed sequence; the tags are consecutive, with no gaps
            // from 1 to 20.
            if (message.QigongBombs != null) {
                foreach (var value in message.QigongBombs) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(9, Brivabex.Protocol.Battle.QigongBombTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.AddBuffItems != null) {
                foreach (var value in message.AddBuffItems) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(10, Brivabex.Protocol.Battle.AddBuffItemTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.SkillPills != null) {
                foreach (var value in message.SkillPills) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(11, Brivabex.Protocol.Battle.SkillPillTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.Pushes != null) {
                foreach (var value in message.Pushes) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(12, Brivabex.Protocol.Battle.PushTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.Slingshots != null) {
                foreach (var value in message.Slingshots) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(13, Brivabex.Protocol.Battle.SlingshotTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.Tombstones != null) {
                foreach (var value in message.Tombstones) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(14, Brivabex.Protocol.Battle.TombstoneTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.EnergyCookies != null) {
                foreach (var value in message.EnergyCookies) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(15, Brivabex.Protocol.Battle.EnergyCookieTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.Fakes != null) {
                foreach (var value in message.Fakes) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(16, Brivabex.Protocol.Battle.FakeTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.EnergyPotions != null) {
                foreach (var value in message.EnergyPotions) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(17, Brivabex.Protocol.Battle.EnergyPotionTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.Treasures != null) {
                foreach (var value in message.Treasures) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(18, Brivabex.Protocol.Battle.TreasureTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.Poisons != null) {
                foreach (var value in message.Poisons) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(19, Brivabex.Protocol.Battle.PoisonTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.Bubbles != null) {
                foreach (var value in message.Bubbles) {
                    if (value == null)
                        throw new ProtoNullValueException();
                    // Tag 20 is the last list. Another list kind needs a new tag here, plus a
                    // matching case and list initialization in DeserializeFields_Static.
                    writer.WriteBytes(20, Brivabex.Protocol.Battle.BubbleTemplate_Serializer.Serialize_Static(value));
                }
            }
            #endregion

            // Fields come out in tag order because the blocks above run in that order, but the
            // reading side does not rely on that order.
            return writer.ToBytesBuffer();
        }
        #endregion
        #region IProtoSerializer interfaces

        /// <summary>
        /// Untyped entry point. An argument that is not an ItemTemplateList fails the cast with
        /// InvalidCastException. A null argument passes the cast and reaches the
        /// ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((ItemTemplateList)message);
        }
        #endregion
        #region Instance interfaces
        #region IProtoSerializer methods

        /// <summary>
        /// Typed instance form for callers that use the IProtoSerializer&lt;ItemTemplateList&gt;
        /// interface; it adds nothing to the static method.
        /// </summary>
        public byte[] Serialize(ItemTemplateList message) {
            return Serialize_Static(message);
        }
        /// <summary>
        /// Explicit implementation for callers that hold the object as an IProtoSerializer, with
        /// the same cast rules as SerializeObject_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((ItemTemplateList)message);
        }
        #endregion
        #endregion

        #region Deserialization (Static interfaces)
        /// <summary>
        /// Replaces all twenty lists on the message with new empty ones before reading, so any
        /// previous contents are discarded and no list is null afterwards, even when the input has
        /// no field for it. Each field then appends one element, so repeated fields with one tag
        /// rebuild that list in the order they appear. Fields with different tags may be
        /// interleaved in any order. Together with Serialize_Static, this means a null list and an
        /// empty list both come back as empty lists.
        /// </summary>
        public static void DeserializeFields_Static(ItemTemplateList message, ProtoReader reader) {
            message.Cheeses = new List<Brivabex.Protocol.Battle.CheeseTemplate>();
            // These locals hold the same list objects that were just assigned to the message, so
            // the switch below appends straight into the message's lists without reading a
            // property for each field.
            var _readonly_Cheeses = message.Cheeses;
            message.GluePuddles = new List<Brivabex.Protocol.Battle.GluePuddleTemplate>();
            var _readonly_GluePuddles = message.GluePuddles;
            message.BananaPeels = new List<Brivabex.Protocol.Battle.BananaPeelTemplate>();
            var _readonly_BananaPeels = message.BananaPeels;
            message.TimeBombs = new List<Brivabex.Protocol.Battle.TimeBombTemplate>();
            var _readonly_TimeBombs = message.TimeBombs;
            message.SmokeScreens = new List<Brivabex.Protocol.Battle.SmokeScreenTemplate>();
            var _readonly_SmokeScreens = message.SmokeScreens;
            message.Tires = new List<Brivabex.Protocol.Battle.TireTemplate>();
            var _readonly_Tires = message.Tires;
            message.Catchers = new List<Brivabex.Protocol.Battle.CatcherTemplate>();
            var _readonly_Catchers = message.Catchers;
            message.AnywhereDoors = new List<Brivabex.Protocol.Battle.AnywhereDoorTemplate>();
            var _readonly_AnywhereDoors = message.AnywhereDoors;
            message.QigongBombs = new List<Brivabex.Protocol.Battle.QigongBombTemplate>();
            var _readonly_QigongBombs = message.QigongBombs;
            message.AddBuffItems = new List<Brivabex.Protocol.Battle.AddBuffItemTemplate>();
            var _readonly_AddBuffItems = message.AddBuffItems;
            message.SkillPills = new List<Brivabex.Protocol.Battle.SkillPillTemplate>();
            var _readonly_SkillPills = message.SkillPills;
            message.Pushes = new List<Brivabex.Protocol.Battle.PushTemplate>();
            var _readonly_Pushes = message.Pushes;
            message.Slingshots = new List<Brivabex.Protocol.Battle.SlingshotTemplate>();
            var _readonly_Slingshots = message.Slingshots;
            message.Tombstones = new List<Brivabex.Protocol.Battle.TombstoneTemplate>();
            var _readonly_Tombstones = message.Tombstones;
            message.EnergyCookies = new List<Brivabex.Protocol.Battle.EnergyCookieTemplate>();
            var _readonly_EnergyCookies = message.EnergyCookies;
            message.Fakes = new List<Brivabex.Protocol.Battle.FakeTemplate>();
            var _readonly_Fakes = message.Fakes;
            message.EnergyPotions = new List<Brivabex.Protocol.Battle.EnergyPotionTemplate>();
            var _readonly_EnergyPotions = message.EnergyPotions;
            message.Treasures = new List<Brivabex.Protocol.Battle.TreasureTemplate>();
            var _readonly_Treasures = message.Treasures;
            message.Poisons = new List<Brivabex.Protocol.Battle.PoisonTemplate>();
            var _readonly_Poisons = message.Poisons;
            message.Bubbles = new List<Brivabex.Protocol.Battle.BubbleTemplate>();
            var _readonly_Bubbles = message.Bubbles;
            // Visits every field in the reader's range; the Tag of each field reader picks the
            // target list.
            foreach (var fieldReader in reader) {
                switch (fieldReader.Tag) {
                    #region Field Deserialization
                // Each case wraps its body in braces, so every case can declare its own
                // fieldValueRef without a name clash.
                case 1:
                    {
                    //Brivabex.Protocol.Battle.CheeseTemplate[] Cheeses
                    var fieldValueRef = fieldReader.ToBytesRef();
                    // ToBytesRef gives the field's payload as a buffer, a start and a length.
                    // These are passed directly to the nested deserializer, which reads the
                    // element from that range.
                    _readonly_Cheeses.Add(Brivabex.Protocol.Battle.CheeseTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 2:
                    {
                    //Brivabex.Protocol.Battle.GluePuddleTemplate[] GluePuddles
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_GluePuddles.Add(Brivabex.Protocol.Battle.GluePuddleTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 3:
                    {
                    //Brivabex.Protocol.Battle.BananaPeelTemplate[] BananaPeels
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_BananaPeels.Add(Brivabex.Protocol.Battle.BananaPeelTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 4:
                    {
                    //Brivabex.Protocol.Battle.TimeBombTemplate[] TimeBombs
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_TimeBombs.Add(Brivabex.Protocol.Battle.TimeBombTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 5:
                    {
                    //Brivabex.Protocol.Battle.SmokeScreenTemplate[] SmokeScreens
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_SmokeScreens.Add(Brivabex.Protocol.Battle.SmokeScreenTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 6:
                    {
                    //Brivabex.Protocol.Battle.TireTemplate[] Tires
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_Tires.Add(Brivabex.Protocol.Battle.TireTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 7:
                    {
                    //Brivabex.Protocol.Battle.CatcherTemplate[] Catchers
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_Catchers.Add(Brivabex.Protocol.Battle.CatcherTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 8:
                    {
                    //Brivabex.Protocol.Battle.AnywhereDoorTemplate[] AnywhereDoors
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_AnywhereDoors.Add(Brivabex.Protocol.Battle.AnywhereDoorTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 9:
                    {
                    //Brivabex.Protocol.Battle.QigongBombTemplate[] QigongBombs
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_QigongBombs.Add(Brivabex.Protocol.Battle.QigongBombTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 10:
                    {
                    //Brivabex.Protocol.Battle.AddBuffItemTemplate[] AddBuffItems
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_AddBuffItems.Add(Brivabex.Protocol.Battle.AddBuffItemTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 11:
                    {
                    //Brivabex.Protocol.Battle.SkillPillTemplate[] SkillPills
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_SkillPills.Add(Brivabex.Protocol.Battle.SkillPillTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 12:
                    {
                    //Brivabex.Protocol.Battle.PushTemplate[] Pushes
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_Pushes.Add(Brivabex.Protocol.Battle.PushTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 13:
                    {
                    //Brivabex.Protocol.Battle.SlingshotTemplate[] Slingshots
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_Slingshots.Add(Brivabex.Protocol.Battle.SlingshotTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 14:
                    {
                    //Brivabex.Protocol.Battle.TombstoneTemplate[] Tombstones
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_Tombstones.Add(Brivabex.Protocol.Battle.TombstoneTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 15:
                    {
                    //Brivabex.Protocol.Battle.EnergyCookieTemplate[] EnergyCookies
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_EnergyCookies.Add(Brivabex.Protocol.Battle.EnergyCookieTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 16:
                    {
                    //Brivabex.Protocol.Battle.FakeTemplate[] Fakes
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_Fakes.Add(Brivabex.Protocol.Battle.FakeTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 17:
                    {
                    //Brivabex.Protocol.Battle.EnergyPotionTemplate[] EnergyPotions
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_EnergyPotions.Add(Brivabex.Protocol.Battle.EnergyPotionTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 18:
                    {
                    //Brivabex.Protocol.Battle.TreasureTemplate[] Treasures
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_Treasures.Add(Brivabex.Protocol.Battle.TreasureTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 19:
                    {
                    //Brivabex.Protocol.Battle.PoisonTemplate[] Poisons
                    var fieldValueRef = fieldReader.ToBytesRef();
                    _readonly_Poisons.Add(Brivabex.Protocol.Battle.PoisonTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                case 20:
                    {
                    //Brivabex.Protocol.Battle.BubbleTemplate[] Bubbles
                    var fieldValueRef = fieldReader.ToBytesRef();
                    // The last case; Bubbles uses tag 20, the same tag the writer gives it.
                    _readonly_Bubbles.Add(Brivabex.Protocol.Battle.BubbleTemplate_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length));
                    }
                    break;
                // Any tag outside 1 to 20 is ignored rather than rejected, so input with extra
                // fields still reads, and nothing from those fields is kept on the message.
                default:
                    break;
                #endregion
                }
            }
        }
        /// <summary>
        /// Validates the range and then reads one message. Empty input (a null buffer, a
        /// zero-length buffer or a length of 0) returns a new ItemTemplateList without reading. Its
        /// lists are then left as the ItemTemplateList constructor sets them, rather than being
        /// replaced with the empty lists that DeserializeFields_Static would assign.
        /// </summary>
        public static ItemTemplateList Deserialize_Static(byte[] buffer, int start, int length) {
            // This test runs before the range checks, so a length of 0 returns normally even with
            // an out-of-range start. For example, a 10-byte buffer with start 50 and length 0
            // returns an empty message.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                return new global::Brivabex.Protocol.Battle.ItemTemplateList();
            }
            // start must index a real byte. For a 10-byte buffer, starts 0 to 9 are accepted and
            // 10 throws.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            // The whole range must fit. For a 10-byte buffer, start 4 with length 6 ends at index
            // 9 and passes, while length 7 gives 4 + 7 = 11 > 10 and throws.
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            
            var message = new ItemTemplateList();
            // The reader receives the same start and length that the checks above just validated.
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        #endregion
        #region IProtoSerializer interfaces

        /// <summary>
        /// Object-returning static entry point for code that works with untyped serializers; it
        /// behaves exactly like Deserialize_Static.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        #endregion
        #region Instance interfaces
        #region IProtoSerializer methods

        /// <summary>
        /// Typed instance form of the range overload, forwarding unchanged.
        /// </summary>
        public ItemTemplateList Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// Whole-buffer convenience overload. A null buffer maps to (null, 0, 0) and so to an empty
        /// message. A non-null buffer is read from offset 0 for its full length, and an empty array
        /// also yields an empty message.
        /// </summary>
        public ItemTemplateList Deserialize(byte[] buffer) {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Explicit untyped interface form; the result is an ItemTemplateList typed as object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// Untyped twin of the whole-buffer overload, with the same null handling.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer) {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        #endregion
        #endregion
    }
    #endregion

}
