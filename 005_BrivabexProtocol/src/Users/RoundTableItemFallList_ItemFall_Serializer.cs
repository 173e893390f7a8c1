using System;

using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Serializer for the luck-adjusted drop entry. Only AverageProbability under tag 1 is
    /// required. MaxMissCount, MinProbability and ProbabilityPower are nullable and are written
    /// only when they hold a value.
    /// </summary>
    [ProtoMeta( MetaID = "a7db36a5-5c92-3a8f-a1e9-840898885a25" )]
    public class RoundTableItemFallList_ItemFall_Serializer
        : IProtoSerializer<RoundTableItemFallList.ItemFall>
    {
        public static readonly RoundTableItemFallList_ItemFall_Serializer Instance = new RoundTableItemFallList_ItemFall_Serializer();

        #region Meta

        public static readonly Guid MetaId_Static = new Guid( "a7db36a5-5c92-3a8f-a1e9-840898885a25" );
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        #endregion

        #region Serialize

        /// <summary> Serializes the specified value to a buffer that can be parsed using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        public static byte[] Serialize_Static( RoundTableItemFallList.ItemFall message )
        {
            if ( message == null ) throw new ArgumentNullException( "message" );

            var writer = new ProtoWriter();

            // Shared drop-entry fields go first as a nested message under tag 127, written by the
            // ItemFallList entry serializer.
            writer.WriteBytes( 127, ItemFallList_ItemFall_Serializer.Serialize_Static( message ) );

            // AverageProbability is always written, whatever its value, so output from this method
            // always passes the required check on read.
            writer.WriteFloat( 1, message.AverageProbability );
            // A null optional writes no field. On read, an absent tag leaves the property as the
            // constructor set it.
            if ( message.MaxMissCount.HasValue ) writer.WriteUInt32( 2, message.MaxMissCount.Value );
            if ( message.MinProbability.HasValue ) writer.WriteFloat( 3, message.MinProbability.Value );
            if ( message.ProbabilityPower.HasValue ) writer.WriteFloat( 4, message.ProbabilityPower.Value );

            return writer.ToBytesBuffer();
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        public static byte[] SerializeObject_Static( object message )
        {
            return Serialize_Static( (RoundTableItemFallList.ItemFall)message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        public byte[] Serialize( RoundTableItemFallList.ItemFall message )
        {
            return Serialize_Static( message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        byte[] IProtoSerializer.Serialize( object message )
        {
            return Serialize_Static( (RoundTableItemFallList.ItemFall)message );
        }

        #endregion

        #region Deserialize

        /// <summary> Deserializes the specified message data using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        public static void DeserializeFields_Static( RoundTableItemFallList.ItemFall message, ProtoReader reader )
        {
            bool _fieldFound_AverageProbability = false;
            foreach ( var field in reader )
            {
                switch ( field.Tag )
                {
                    case 1 :
                        message.AverageProbability = field.ToFloat();
                        _fieldFound_AverageProbability = true;
                        break;
                    case 2 :
                        // Assigning the plain uint or float gives the nullable property a value.
                        // An explicit zero on the wire therefore reads back as zero, not as null.
                        message.MaxMissCount = field.ToUInt32();
                        break;
                    case 3 :
                        message.MinProbability = field.ToFloat();
                        break;
                    case 4 :
                        message.ProbabilityPower = field.ToFloat();
                        break;
                    case 127 :
                        {
                            var buffer = field.ToBytesRef();
                            // An empty tag-127 blob carries no base fields, so it is skipped and
                            // the base fields keep their constructed values.
                            if ( buffer.Length > 0 )
                            {
                                var embededReader = new ProtoReader( buffer.Buffer, buffer.Start, buffer.Length );
                                ItemFallList_ItemFall_Serializer.DeserializeFields_Static( message, embededReader );
                            }
                            break;
                        }
                }
            }
            // Only AverageProbability is enforced. A buffer holding just the optional fields and
            // the base blob still fails here.
            if ( !_fieldFound_AverageProbability ) throw new ProtoMissingRequiredFieldException( typeof( RoundTableItemFallList.ItemFall ), 1, "AverageProbability" );
        }

        /// <summary> Deserializes the specified message data using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        public static RoundTableItemFallList.ItemFall Deserialize_Static( byte[] buffer, int start, int length )
        {
            // Empty or null input is reported as a missing AverageProbability. This runs before
            // the start and length range checks.
            if ( buffer == null || buffer.Length == 0 || length == 0 ) throw new ProtoMissingRequiredFieldException( typeof( RoundTableItemFallList.ItemFall ), 1, "AverageProbability" );
            if ( start < 0 || start >= buffer.Length ) throw new ArgumentOutOfRangeException( "start" );
            if ( length < 0 || start + length > buffer.Length ) throw new ArgumentOutOfRangeException( "length" );

            var message = new RoundTableItemFallList.ItemFall();
            var reader = new ProtoReader( buffer, start, length );
            DeserializeFields_Static( message, reader );
            return message;
        }

        /// <summary> Deserializes the specified message data using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        public static object DeserializeObject_Static( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        public RoundTableItemFallList.ItemFall Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        public RoundTableItemFallList.ItemFall Deserialize( byte[] buffer )
        {
            // Null takes the static path so it gets the same missing-field exception and not a
            // null dereference.
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        /// <summary> Deserializes the specified message data using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the RoundTableItemFallList_ItemFall_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer )
        {
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        #endregion
    }
}
