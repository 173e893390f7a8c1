using System;
using System.Linq;

using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Serializer for CountMission. The shared mission fields travel as one nested blob under tag
    /// 127, and Count travels at top level under tag 1. Reading puts both into the same object.
    /// </summary>
    [ProtoMeta( MetaID = "afc7ed15-a1ed-36f6-b6da-ac99fee37554" )]
    public class CountMission_Serializer
        : IProtoSerializer<CountMission>
    {
        /// <summary>
        /// Shared instance with no state of its own. Every instance member forwards to the static
        /// methods, so one instance can serve all callers.
        /// </summary>
        public static readonly CountMission_Serializer Instance = new CountMission_Serializer();

        #region Meta

        public static readonly Guid MetaId_Static = new Guid( "afc7ed15-a1ed-36f6-b6da-ac99fee37554" );
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// No schema bytes and no referenced meta providers are published for this type, so both
        /// stay null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        #endregion

        #region Serialize

        /// <summary> Serializes the specified value to a buffer that can be parsed using the CountMission_Serializer class. </summary>
        public static byte[] Serialize_Static( CountMission message )
        {
            if ( message == null ) throw new ArgumentNullException( "message" );

            var writer = new ProtoWriter();

            // The base mission fields are written first, as a nested message built by the mission
            // serializer. CountMission adds only its own field at top level.
            writer.WriteBytes( 127, Mission_Serializer.Serialize_Static( message ) );

            writer.WriteUInt32( 1, message.Count );

            return writer.ToBytesBuffer();
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the CountMission_Serializer class. </summary>
        public static byte[] SerializeObject_Static( object message )
        {
            return Serialize_Static( (CountMission)message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the CountMission_Serializer class. </summary>
        public byte[] Serialize( CountMission message )
        {
            return Serialize_Static( message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the CountMission_Serializer class. </summary>
        byte[] IProtoSerializer.Serialize( object message )
        {
            return Serialize_Static( (CountMission)message );
        }

        #endregion

        #region Deserialize

        /// <summary> Deserializes the specified message data using the CountMission_Serializer class. </summary>
        public static void DeserializeFields_Static( CountMission message, ProtoReader reader )
        {
            bool _fieldFound_Count = false;
            // Fields may arrive in any order. Unknown tags fall through the switch and are
            // skipped, and if tag 1 repeats, the last value wins.
            foreach ( var field in reader )
            {
                switch ( field.Tag )
                {
                    case 1 :
                        message.Count = field.ToUInt32();
                        _fieldFound_Count = true;
                        break;
                    case 127 :
                        {
                            var buffer = field.ToBytesRef();
                            // An empty tag-127 blob carries no base fields. No nested reader is
                            // built, and the base fields keep their constructed values.
                            if ( buffer.Length > 0 )
                            {
                                var embededReader = new ProtoReader( buffer.Buffer, buffer.Start, buffer.Length );
                                Mission_Serializer.DeserializeFields_Static( message, embededReader );
                            }
                            break;
                        }
                }
            }
            // This check runs only after the whole buffer is read, so Count may come before or
            // after the base blob.
            if ( !_fieldFound_Count ) throw new ProtoMissingRequiredFieldException( typeof( CountMission ), 1, "Count" );
        }

        /// <summary> Deserializes the specified message data using the CountMission_Serializer class. </summary>
        public static CountMission Deserialize_Static( byte[] buffer, int start, int length )
        {
            // Null, empty or zero-length input is reported as a missing Count, not as an argument
            // error. This test runs before the range checks, so buffer length 10, start 12, length
            // 0 still reports the missing field.
            if ( buffer == null || buffer.Length == 0 || length == 0 ) throw new ProtoMissingRequiredFieldException( typeof( CountMission ), 1, "Count" );
            if ( start < 0 || start >= buffer.Length ) throw new ArgumentOutOfRangeException( "start" );
            if ( length < 0 || start + length > buffer.Length ) throw new ArgumentOutOfRangeException( "length" );

            var message = new CountMission();
            var reader = new ProtoReader( buffer, start, length );
            DeserializeFields_Static( message, reader );
            return message;
        }

        /// <summary> Deserializes the specified message data using the CountMission_Serializer class. </summary>
        public static object DeserializeObject_Static( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the CountMission_Serializer class. </summary>
        public CountMission Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the CountMission_Serializer class. </summary>
        public CountMission Deserialize( byte[] buffer )
        {
            // Null takes the static path so it gets the same missing-field exception and not a
            // null dereference.
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        /// <summary> Deserializes the specified message data using the CountMission_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the CountMission_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer )
        {
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        #endregion
    }
}
