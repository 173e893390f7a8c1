/*
 * Converts a SceneTemplate to and from the tagged binary form. Tags 1 to 6 hold scalar values that
 * are always written. Tag 7 holds the Series string and tag 22 holds the nested NavMesh, and both
 * are required. Elements (tag 11) and Colliders (tag 21) are optional nested records, each encoded
 * by its own serializer. On read, each field updates the message as it arrives, and presence flags
 * let the method throw for the first required field that never appeared.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle {
    #region Messages
    public class SceneTemplate_Serializer : IProtoSerializer, IProtoSerializer<SceneTemplate>, IProtoMetaProvider {
        public System.Guid MetaId => MetaId_Static;
        public byte[] MetaData => MetaData_Static;
        public IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

        /// <summary>
        /// Stateless shared instance; all of its methods delegate to the static ones.
        /// </summary>
        public static readonly SceneTemplate_Serializer Instance = new SceneTemplate_Serializer();

        public static readonly System.Guid MetaId_Static = new System.Guid("0e04ac28-016c-3277-bc1f-e7f89241593d");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        #region Serialization

        public static byte[] Serialize_Static(SceneTemplate message) {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();

            #region Field Serialization
            // Signed integers use ZigZagVariant and must be read with the same encoding, which the
            // reader below does for tags 1, 2 and 5. Zigzag maps 0 to 0, -1 to 1 and 1 to 2, so
            // small negative widths or indexes stay short.
            writer.WriteInt32(1, message.Width, ProtoFieldEncoding.ZigZagVariant);
            writer.WriteInt32(2, message.Height, ProtoFieldEncoding.ZigZagVariant);
            // Floats are written with no encoding argument and read back with ToFloat for tags 3
            // and 4.
            writer.WriteFloat(3, message.UnitSize);
            writer.WriteFloat(4, message.DepthInterval);
            writer.WriteInt32(5, message.DynamicStuffsLayerIndex, ProtoFieldEncoding.ZigZagVariant);
            // The enum is cast to int and written with plain Variant, matching the
            // ToInt32(Variant) read for tag 6.
            writer.WriteInt32(6, (int)message.Type, ProtoFieldEncoding.Variant);
            // A null Series aborts serialization. The six fields already written are discarded
            // with the local writer.
            if (message.Series == null)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 7, "Series");
            writer.WriteString(7, message.Series, ProtoFieldEncoding.LengthDelimited);
            // Elements and Colliders are optional. A null value skips the field entirely, and on
            // read the property is then left untouched.
            if (message.Elements != null)
                writer.WriteBytes(11, Brivabex.Protocol.Battle.SceneElementTemplateList_Serializer.Serialize_Static(message.Elements));
            if (message.Colliders != null)
                writer.WriteBytes(21, Brivabex.Protocol.Battle.Physics.ColliderTemplateList_Serializer.Serialize_Static(message.Colliders));
            // NavMesh is required, so a null value throws before anything is nested at tag 22.
            if (message.NavMesh == null)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 22, "NavMesh");
            writer.WriteBytes(22, Brivabex.PathFinding.NavMeshData_Serializer.Serialize_Static(message.NavMesh));
            #endregion

            return writer.ToBytesBuffer();
        }
        #endregion
        #region IProtoSerializer interfaces

        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((SceneTemplate)message);
        }
        #endregion
        #region Instance interfaces
        #region IProtoSerializer methods

        public byte[] Serialize(SceneTemplate message) {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((SceneTemplate)message);
        }
        #endregion
        #endregion

        #region Deserialization (Static interfaces)
        public static void DeserializeFields_Static(SceneTemplate message, ProtoReader reader) {
            // One flag per required field. Elements and Colliders have no flag because the checks
            // below never demand them.
            bool hasWidth = false, hasHeight = false, hasUnitSize = false, hasDepthInterval = false, hasDynamicStuffsLayerIndex = false, hasType = false, hasSeries = false, hasNavMesh = false;
            foreach (var fieldReader in reader) {
                switch (fieldReader.Tag) {
                    #region Field Deserialization
                // Scalar cases assign directly, so when a tag occurs twice, the later value wins.
                case 1:
                    //int32 Width
                    message.Width = fieldReader.ToInt32(ProtoFieldEncoding.ZigZagVariant);
                    hasWidth = true;
                    break;
                case 2:
                    //int32 Height
                    message.Height = fieldReader.ToInt32(ProtoFieldEncoding.ZigZagVariant);
                    hasHeight = true;
                    break;
                case 3:
                    //float UnitSize
                    message.UnitSize = fieldReader.ToFloat();
                    hasUnitSize = true;
                    break;
                case 4:
                    //float DepthInterval
                    message.DepthInterval = fieldReader.ToFloat();
                    hasDepthInterval = true;
                    break;
                case 5:
                    //int32 DynamicStuffsLayerIndex
                    message.DynamicStuffsLayerIndex = fieldReader.ToInt32(ProtoFieldEncoding.ZigZagVariant);
                    hasDynamicStuffsLayerIndex = true;
                    break;
                case 6:
                    //SceneType Type
                    message.Type = (Brivabex.Protocol.Battle.SceneTemplate.SceneType)fieldReader.ToInt32(ProtoFieldEncoding.Variant);
                    hasType = true;
                    break;
                case 7:
                    //string Series
                    message.Series = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                    hasSeries = true;
                    break;
                // Tags 8, 9 and 10 are recognized only to be skipped; nothing from them is stored,
                // which is the same outcome as the default branch.
                case 8:
                    break;
                // Case order in the switch does not matter; tag 11 sits between 8 and 9 but is
                // matched by its value.
                case 11:
                    //Brivabex.Protocol.Battle.SceneElementTemplateList Elements
                    {
                    var fieldValueRef = fieldReader.ToBytesRef();
                    message.Elements = Brivabex.Protocol.Battle.SceneElementTemplateList_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length);
                    }
                    break;
                case 9:
                    break;
                case 10:
                    break;
                case 21:
                    //Brivabex.Protocol.Battle.Physics.ColliderTemplateList Colliders
                    {
                    var fieldValueRef = fieldReader.ToBytesRef();
                    message.Colliders = Brivabex.Protocol.Battle.Physics.ColliderTemplateList_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length);
                    }
                    break;
                case 22:
                    //Brivabex.PathFinding.NavMeshData NavMesh
                    {
                    var fieldValueRef = fieldReader.ToBytesRef();
                    message.NavMesh = Brivabex.PathFinding.NavMeshData_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length);
                    // The flag is set only after the nested deserializer returns. If that call
                    // throws, its exception leaves this method before the missing-field checks
                    // run.
                    hasNavMesh = true;
                    }
                    break;
                default:
                    break;
                #endregion
                }
            }
            #region Missing Required Field Checks
            // Checks run in tag order, so when several fields are missing, only the lowest tag is
            // reported. For example, a payload that carries only Series and NavMesh fails on
            // Width.
            if (!hasWidth)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 1, "Width");
            if (!hasHeight)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 2, "Height");
            if (!hasUnitSize)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 3, "UnitSize");
            if (!hasDepthInterval)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 4, "DepthInterval");
            if (!hasDynamicStuffsLayerIndex)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 5, "DynamicStuffsLayerIndex");
            if (!hasType)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 6, "Type");
            if (!hasSeries)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 7, "Series");
            if (!hasNavMesh)
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 22, "NavMesh");

            #endregion
        }
        public static SceneTemplate Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input is reported as a missing Width, the first required field, without
            // constructing a message or running the loop.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(SceneTemplate), 1, "Width");
            }
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            
            var message = new SceneTemplate();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        #endregion
        #region IProtoSerializer interfaces

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        #endregion
        #region Instance interfaces
        #region IProtoSerializer methods

        public SceneTemplate Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// A null buffer becomes (null, 0, 0) and so produces the missing-Width exception.
        /// </summary>
        public SceneTemplate Deserialize(byte[] buffer) {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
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
