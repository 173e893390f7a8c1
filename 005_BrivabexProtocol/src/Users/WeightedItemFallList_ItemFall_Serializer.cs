using System;

using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Serializer for the weighted drop entry. The shared drop-entry fields are nested under tag
    /// 127 by the ItemFallList entry serializer. MinCount, MaxCount and Weight are required
    /// top-level fields under tags 1 to 3.
    /// </summary>
    [ProtoMeta( MetaID = "90cc0b65-573b-35b4-afe0-05eb9c4976df" )]
    public class WeightedItemFallList_ItemFall_Serializer
        : IProtoSerializer<WeightedItemFallList.ItemFall>
    {
        public static readonly WeightedItemFallList_ItemFall_Serializer Instance = new WeightedItemFallList_ItemFall_Serializer();

        #region Meta

        public static readonly Guid MetaId_Static = new Guid( "90cc0b65-573b-35b4-afe0-05eb9c4976df" );
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        #endregion

        #region Serialize

        /// <summary> Serializes the specified value to a buffer that can be parsed using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        public static byte[] Serialize_Static( WeightedItemFallList.ItemFall message )
        {
            if ( message == null ) throw new ArgumentNullException( "message" );

            var writer = new ProtoWriter();

            // The base entry is written first as a nested message. On read, it is accepted in any
            // position among the other fields.
            writer.WriteBytes( 127, ItemFallList_ItemFall_Serializer.Serialize_Static( message ) );

            // All three values are written on every call with no null or HasValue test. A buffer
            // this method produces therefore always passes the required checks on read.
            writer.WriteUInt32( 1, message.MinCount );
            writer.WriteUInt32( 2, message.MaxCount );
            writer.WriteUInt32( 3, message.Weight );

            return writer.ToBytesBuffer();
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        public static byte[] SerializeObject_Static( object message )
        {
            return Serialize_Static( (WeightedItemFallList.ItemFall)message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        public byte[] Serialize( WeightedItemFallList.ItemFall message )
        {
            return Serialize_Static( message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        byte[] IProtoSerializer.Serialize( object message )
        {
            return Serialize_Static( (WeightedItemFallList.ItemFall)message );
        }

        #endregion

        #region Deserialize

        /// <summary> Deserializes the specified message data using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        public static void DeserializeFields_Static( WeightedItemFallList.ItemFall message, ProtoReader reader )
        {
            bool _fieldFound_MinCount = false;
            bool _fieldFound_MaxCount = false;
            bool _fieldFound_Weight = false;
            // Unknown tags are skipped. A repeated tag overwrites the earlier value, and its found
            // flag simply stays set.
            foreach ( var field in reader )
            {
                switch ( field.Tag )
                {
                    case 1 :
                        message.MinCount = field.ToUInt32();
                        _fieldFound_MinCount = true;
                        break;
                    case 2 :
                        message.MaxCount = field.ToUInt32();
                        _fieldFound_MaxCount = true;
                        break;
                    case 3 :
                        message.Weight = field.ToUInt32();
                        _fieldFound_Weight = true;
                        break;
                    case 127 :
                        {
                            var buffer = field.ToBytesRef();
                            // An empty tag-127 blob carries no base fields. No nested reader is
                            // built, and the base fields keep their constructed values.
                            if ( buffer.Length > 0 )
                            {
                                var embededReader = new ProtoReader( buffer.Buffer, buffer.Start, buffer.Length );
                                ItemFallList_ItemFall_Serializer.DeserializeFields_Static( message, embededReader );
                            }
                            break;
                        }
                }
            }
            // These checks run in tag order, so when several fields are missing the exception
            // names the lowest tag. A buffer carrying only Weight reports MinCount.
            if ( !_fieldFound_MinCount ) throw new ProtoMissingRequiredFieldException( typeof( WeightedItemFallList.ItemFall ), 1, "MinCount" );
            if ( !_fieldFound_MaxCount ) throw new ProtoMissingRequiredFieldException( typeof( WeightedItemFallList.ItemFall ), 2, "MaxCount" );
            if ( !_fieldFound_Weight ) throw new ProtoMissingRequiredFieldException( typeof( WeightedItemFallList.ItemFall ), 3, "Weight" );
        }

        /// <summary> Deserializes the specified message data using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        public static WeightedItemFallList.ItemFall Deserialize_Static( byte[] buffer, int start, int length )
        {
            // Empty input is reported as a missing MinCount, the first required field, even though
            // all three are absent. This runs before the range checks.
            if ( buffer == null || buffer.Length == 0 || length == 0 ) throw new ProtoMissingRequiredFieldException( typeof( WeightedItemFallList.ItemFall ), 1, "MinCount" );
            if ( start < 0 || start >= buffer.Length ) throw new ArgumentOutOfRangeException( "start" );
            if ( length < 0 || start + length > buffer.Length ) throw new ArgumentOutOfRangeException( "length" );

            var message = new WeightedItemFallList.ItemFall();
            var reader = new ProtoReader( buffer, start, length );
            DeserializeFields_Static( message, reader );
            return message;
        }

        /// <summary> Deserializes the specified message data using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        public static object DeserializeObject_Static( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        public WeightedItemFallList.ItemFall Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        public WeightedItemFallList.ItemFall Deserialize( byte[] buffer )
        {
            // Null takes the static path so it gets the same missing-field exception and not a
            // null dereference.
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        /// <summary> Deserializes the specified message data using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the WeightedItemFallList_ItemFall_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer )
        {
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        #endregion
    }
}
