/*
 * Converts a LoginBattleUserAck to and from the tagged binary form. Field 1 carries the result
 * code R, field 2 carries the scene settings nested by BattleSceneSettings_Serializer, and field 3
 * carries an optional server time. R is required on read, so decoding fails unless a field 1 was
 * seen; the other two fields are set only when they are present.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle {
    #region Messages
    public class LoginBattleUserAck_Serializer : IProtoSerializer, IProtoSerializer<LoginBattleUserAck>, IProtoMetaProvider {
        public System.Guid MetaId => MetaId_Static;
        public byte[] MetaData => MetaData_Static;
        public IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

        /// <summary>
        /// Stateless shared instance; every instance method forwards to a static one.
        /// </summary>
        public static readonly LoginBattleUserAck_Serializer Instance = new LoginBattleUserAck_Serializer();

        public static readonly System.Guid MetaId_Static = new System.Guid("f1114fd6-db11-3067-8302-76575fd4f6fd");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        #region Serialization

        public static byte[] Serialize_Static(LoginBattleUserAck message) {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();

            #region Field Serialization
            // R is written on every call with no presence check, because it is an enum cast to
            // int. This guarantees that anything produced here passes the reader's required check.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variant);
            // SceneSettings is optional; when it is null, field 2 is left out completely.
            if (message.SceneSettings != null)
                writer.WriteBytes(2, Brivabex.Protocol.Battle.BattleSceneSettings_Serializer.Serialize_Static(message.SceneSettings));
            // ServerTime is a nullable uint and only its value is written, so a null time produces
            // no field 3.
            if (message.ServerTime != null)
                writer.WriteUInt32(3, message.ServerTime.Value, ProtoFieldEncoding.Variant);
            #endregion

            return writer.ToBytesBuffer();
        }
        #endregion
        #region IProtoSerializer interfaces

        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((LoginBattleUserAck)message);
        }
        #endregion
        #region Instance interfaces
        #region IProtoSerializer methods

        public byte[] Serialize(LoginBattleUserAck message) {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((LoginBattleUserAck)message);
        }
        #endregion
        #endregion

        #region Deserialization (Static interfaces)
        public static void DeserializeFields_Static(LoginBattleUserAck message, ProtoReader reader) {
            // Records only whether field 1 appeared. A second field 1 simply overwrites R.
            bool hasR = false;
            foreach (var fieldReader in reader) {
                switch (fieldReader.Tag) {
                    #region Field Deserialization
                // The cast accepts any integer, including values that have no named Result member,
                // so an unknown code is stored as it arrived.
                case 1:
                    //Result R
                    message.R = (Brivabex.Protocol.Battle.LoginBattleUserAck.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variant);
                    hasR = true;
                    break;
                case 2:
                    //Brivabex.Protocol.Battle.BattleSceneSettings SceneSettings
                    {
                    var fieldValueRef = fieldReader.ToBytesRef();
                    message.SceneSettings = Brivabex.Protocol.Battle.BattleSceneSettings_Serializer.Deserialize_Static(fieldValueRef.Buffer, fieldValueRef.Start, fieldValueRef.Length);
                    }
                    break;
                // Assigning the uint to the nullable property gives it a value, which marks the
                // time as present.
                case 3:
                    //uint? ServerTime
                    message.ServerTime = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                    break;
                default:
                    break;
                #endregion
                }
            }
            #region Missing Required Field Checks
            // This check runs after the loop, so field order does not matter. A payload with only
            // fields 2 and 3 fails here, even though those fields were already stored on a message
            // that is then never returned.
            if (!hasR)
                throw new ProtoMissingRequiredFieldException(typeof(LoginBattleUserAck), 1, "R");

            #endregion
        }
        public static LoginBattleUserAck Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input cannot contain field 1, so instead of returning an empty message, this
            // throws the same missing-R exception that the field check would.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(LoginBattleUserAck), 1, "R");
            }
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            
            var message = new LoginBattleUserAck();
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

        public LoginBattleUserAck Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// A null buffer maps to (null, 0, 0) and so to the missing-R exception, not to a null
        /// result.
        /// </summary>
        public LoginBattleUserAck Deserialize(byte[] buffer) {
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
