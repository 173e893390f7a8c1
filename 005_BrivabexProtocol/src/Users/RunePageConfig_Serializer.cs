using System;
using System.Collections.Generic;
using System.Linq;

using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Serializer for RunePageConfig. DefaultCount is required under tag 1. DiamondCost is an
    /// optional packed uint list under tag 2. Each slot is its own nested message under tag 3.
    /// </summary>
    [ProtoMeta( MetaID = "ac5936ab-5b71-301b-9554-f52fa3e32452" )]
    public class RunePageConfig_Serializer
        : IProtoSerializer<RunePageConfig>
    {
        public static readonly RunePageConfig_Serializer Instance = new RunePageConfig_Serializer();

        #region Meta

        public static readonly Guid MetaId_Static = new Guid( "ac5936ab-5b71-301b-9554-f52fa3e32452" );
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        #endregion

        #region Serialize

        /// <summary> Serializes the specified value to a buffer that can be parsed using the RunePageConfig_Serializer class. </summary>
        public static byte[] Serialize_Static( RunePageConfig message )
        {
            if ( message == null ) throw new ArgumentNullException( "message" );

            var writer = new ProtoWriter();

            writer.WriteUInt32( 1, message.DefaultCount );
            // A null DiamondCost writes no field. On read, the property then keeps its constructed
            // value and is not set to an empty array.
            if ( message.DiamondCost != null ) writer.WritePackedUInt32s( 2, message.DiamondCost );

            if ( message.Slots != null )
            {
                foreach ( var item in message.Slots )
                {
                    // A null slot entry cannot be encoded. It aborts the whole write, and no
                    // partial buffer is returned.
                    if ( item == null ) throw new ProtoNullValueException();
                    writer.WriteBytes( 3, RunePageConfig_Slot_Serializer.Serialize_Static( item ) );
                }
            }

            return writer.ToBytesBuffer();
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the RunePageConfig_Serializer class. </summary>
        public static byte[] SerializeObject_Static( object message )
        {
            return Serialize_Static( (RunePageConfig)message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the RunePageConfig_Serializer class. </summary>
        public byte[] Serialize( RunePageConfig message )
        {
            return Serialize_Static( message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the RunePageConfig_Serializer class. </summary>
        byte[] IProtoSerializer.Serialize( object message )
        {
            return Serialize_Static( (RunePageConfig)message );
        }

        #endregion

        #region Deserialize

        /// <summary> Deserializes the specified message data using the RunePageConfig_Serializer class. </summary>
        public static void DeserializeFields_Static( RunePageConfig message, ProtoReader reader )
        {
            bool _fieldFound_DefaultCount = false;
            var _list_Slots = new List<RunePageConfig.Slot>();
            foreach ( var field in reader )
            {
                switch ( field.Tag )
                {
                    case 1 :
                        message.DefaultCount = field.ToUInt32();
                        _fieldFound_DefaultCount = true;
                        break;
                    case 2 :
                        // Each tag-2 field replaces DiamondCost instead of appending to it. If two
                        // packed runs arrive, only the last one survives.
                        message.DiamondCost = field.ToPackedUInt32s().ToArray();
                        break;
                    case 3 :
                        {
                            var buffer = field.ToBytesRef();
                            // There is no empty-length guard here, unlike the tag-127 blobs in
                            // other serializers. Every tag-3 slice, even an empty one, goes to the
                            // slot serializer's full entry point with its own start and length.
                            _list_Slots.Add( RunePageConfig_Slot_Serializer.Deserialize_Static( buffer.Buffer, buffer.Start, buffer.Length ) );
                            break;
                        }
                }
            }
            // Slots are collected in wire order. They are assigned only after DefaultCount is
            // confirmed, so a missing DefaultCount leaves Slots untouched.
            if ( !_fieldFound_DefaultCount ) throw new ProtoMissingRequiredFieldException( typeof( RunePageConfig ), 1, "DefaultCount" );
            {
                // Slots is always replaced with an array, which is empty when no tag-3 field was
                // read. After a successful read it is never null.
                message.Slots = _list_Slots.ToArray();
            }
        }

        /// <summary> Deserializes the specified message data using the RunePageConfig_Serializer class. </summary>
        public static RunePageConfig Deserialize_Static( byte[] buffer, int start, int length )
        {
            // Empty or null input counts as a missing DefaultCount. The range checks below apply
            // only to non-empty input.
            if ( buffer == null || buffer.Length == 0 || length == 0 ) throw new ProtoMissingRequiredFieldException( typeof( RunePageConfig ), 1, "DefaultCount" );
            if ( start < 0 || start >= buffer.Length ) throw new ArgumentOutOfRangeException( "start" );
            if ( length < 0 || start + length > buffer.Length ) throw new ArgumentOutOfRangeException( "length" );

            var message = new RunePageConfig();
            var reader = new ProtoReader( buffer, start, length );
            DeserializeFields_Static( message, reader );
            return message;
        }

        /// <summary> Deserializes the specified message data using the RunePageConfig_Serializer class. </summary>
        public static object DeserializeObject_Static( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the RunePageConfig_Serializer class. </summary>
        public RunePageConfig Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the RunePageConfig_Serializer class. </summary>
        public RunePageConfig Deserialize( byte[] buffer )
        {
            // Null takes the static path so it raises the missing-field exception and not a null
            // dereference.
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        /// <summary> Deserializes the specified message data using the RunePageConfig_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the RunePageConfig_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer )
        {
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        #endregion
    }
}
