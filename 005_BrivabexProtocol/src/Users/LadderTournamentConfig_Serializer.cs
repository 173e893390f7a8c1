/*
 * Converts LadderTournamentConfig objects to and from bytes in seven numbered fields. Tiers and
 * Seasons go through their own list serializers as nested bytes, and three float arrays are
 * written in packed form. These are followed by the WinnerRewardParam float and UnlockLevel as a
 * fixed-width unsigned integer. Tiers, Seasons, WinnerRewardParam and UnlockLevel are required. A
 * null list stops serialization, and deserialization tracks each of the four with a flag. After
 * the loop it throws ProtoMissingRequiredFieldException for the first one never seen.
 * Deserialize_Static validates the buffer range and leaves the field walk to
 * DeserializeFields_Static.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;
#pragma warning disable 108
namespace Brivabex.Protocol.Users
{
    public class LadderTournamentConfig_Serializer : IProtoSerializer<LadderTournamentConfig>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LadderTournamentConfig_Serializer Instance = new LadderTournamentConfig_Serializer();

        public static readonly Guid MetaId_Static = new Guid("fc473e8c-a592-364f-9657-3e9ec8c87f83");
        public Guid MetaId { [ExcludeFromCodeCoverage] get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { [ExcludeFromCodeCoverage] get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { [ExcludeFromCodeCoverage] get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LadderTournamentConfig message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // field #1
            if (message.Tiers == null) throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig), 1, "Tiers");
            // Tiers and Seasons are written whenever they are non-null, with no check for
            // emptiness, so their tags are emitted even for empty lists.
            var serializedTiers = LadderTournamentConfig_TierTemplateList_Serializer.Serialize_Static(message.Tiers);
                writer.WriteBytes(1, serializedTiers);

            // field #2
            if (message.Seasons == null) throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig), 2, "Seasons");
            var serializedSeasons = LadderTournamentConfig_SeasonTemplateList_Serializer.Serialize_Static(message.Seasons);
                writer.WriteBytes(2, serializedSeasons);

            // field #3
            if (message.BaseRewardGoldParams != null)
            {
                writer.WritePackedFloats(3, message.BaseRewardGoldParams);
            }

            // field #4
            if (message.BaseRewardExpParams != null)
            {
                writer.WritePackedFloats(4, message.BaseRewardExpParams);
            }

            // field #5
            if (message.RankRewardParams != null)
            {
                writer.WritePackedFloats(5, message.RankRewardParams);
            }

            // field #6
            writer.WriteFloat(6, message.WinnerRewardParam);

            // field #7
            writer.WriteUInt32(7, message.UnlockLevel, ProtoFieldEncoding.Fixed);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
           return Serialize_Static((LadderTournamentConfig)message);
        }
        [ExcludeFromCodeCoverage] public byte[] Serialize(LadderTournamentConfig message) { return Serialize_Static(message); }
        [ExcludeFromCodeCoverage] byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((LadderTournamentConfig)message); }

        public static void DeserializeFields_Static(LadderTournamentConfig message, ProtoReader reader)
        {
            // One flag per required field: done__ for Tiers, done__1 for Seasons, done__2 for
            // WinnerRewardParam and done__3 for UnlockLevel; tags 3 to 5 are optional and have
            // none.
            bool done__ = false;
            bool done__1 = false;
            bool done__2 = false;
            bool done__3 = false;

            // A repeated tag overwrites: a second tag 1 replaces Tiers, and a second tag 3
            // replaces the whole float array instead of extending it; unknown tags are ignored.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                case 1: // Brivabex.Protocol.Users.LadderTournamentConfig.TierTemplateList
                    var tiers__Ref = fieldReader.ToBytesRef();
                    var value__ = LadderTournamentConfig_TierTemplateList_Serializer.Deserialize_Static(tiers__Ref.Buffer, tiers__Ref.Start, tiers__Ref.Length);
                    message.Tiers = value__;
                    done__ = true;
                    break;
                case 2: // Brivabex.Protocol.Users.LadderTournamentConfig.SeasonTemplateList
                    var seasons__Ref = fieldReader.ToBytesRef();
                    var value1__ = LadderTournamentConfig_SeasonTemplateList_Serializer.Deserialize_Static(seasons__Ref.Buffer, seasons__Ref.Start, seasons__Ref.Length);
                    message.Seasons = value1__;
                    done__1 = true;
                    break;
                case 3: // float[]
                    var value2__ = fieldReader.ToPackedFloats();
                    // ToArray copies the reader's float sequence into a new array before it is
                    // stored on the message.
                    message.BaseRewardGoldParams = value2__.ToArray();
                    break;
                case 4: // float[]
                    var value3__ = fieldReader.ToPackedFloats();
                    message.BaseRewardExpParams = value3__.ToArray();
                    break;
                case 5: // float[]
                    var value4__ = fieldReader.ToPackedFloats();
                    message.RankRewardParams = value4__.ToArray();
                    break;
                case 6: // float
                    var value5__ = fieldReader.ToFloat();
                    message.WinnerRewardParam = value5__;
                    done__2 = true;
                    break;
                case 7: // uint
                    var value6__ = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                    message.UnlockLevel = value6__;
                    done__3 = true;
                    break;
                }
            }

            // Checks run in the order 1, 2, 6, 7, so a message missing both Seasons and
            // UnlockLevel reports Seasons; fields already assigned stay on the caller's message
            // when this throws.
            if (!done__)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig), 1, "Tiers");
            }
            if (!done__1)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig), 2, "Seasons");
            }
            if (!done__2)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig), 6, "WinnerRewardParam");
            }
            if (!done__3)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig), 7, "UnlockLevel");
            }
        }
        public static LadderTournamentConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Because Tiers is required, a null buffer, an empty buffer or a zero length throws at
            // once, and the error names Tiers.
            if (null == buffer || buffer.Length == 0 || length == 0)
            {
                /* Some of the fields are required. */

                throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig), 1, "Tiers");
            }

            // Example: a 12-byte buffer accepts start 2 with length 10, but length 11 throws for
            // length (2 + 11 > 12).
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }

            var message = new LadderTournamentConfig();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        [ExcludeFromCodeCoverage] public LadderTournamentConfig Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer reaches the empty-input branch and therefore throws the missing-Tiers
        /// exception rather than a null-reference error.
        /// </summary>
        [ExcludeFromCodeCoverage] public LadderTournamentConfig Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); } return Deserialize_Static(buffer, 0, buffer.Length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); }; return Deserialize_Static(buffer, 0, buffer.Length); }
    }


}
#pragma warning restore 108
