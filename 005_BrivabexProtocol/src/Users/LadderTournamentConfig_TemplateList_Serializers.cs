using System;
using System.Collections.Generic;
using System.Linq;

using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Serializer for a list of tier templates, with each tier as a nested message under the
    /// repeated tag 1. No field is required, so empty input yields an empty list object and not an
    /// exception.
    /// </summary>
    [ProtoMeta( MetaID = "314fa20b-02d0-3d75-ab0b-b2c0106fdf71" )]
    public class LadderTournamentConfig_TierTemplateList_Serializer
        : IProtoSerializer<LadderTournamentConfig.TierTemplateList>
    {
        public static readonly LadderTournamentConfig_TierTemplateList_Serializer Instance = new LadderTournamentConfig_TierTemplateList_Serializer();

        #region Meta

        public static readonly Guid MetaId_Static = new Guid( "314fa20b-02d0-3d75-ab0b-b2c0106fdf71" );
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        #endregion

        #region Serialize

        /// <summary> Serializes the specified value to a buffer that can be parsed using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        public static byte[] Serialize_Static( LadderTournamentConfig.TierTemplateList message )
        {
            if ( message == null ) throw new ArgumentNullException( "message" );

            var writer = new ProtoWriter();

            // A null Tiers writes no field and produces an empty buffer. Reading that buffer back
            // takes the early-return path in Deserialize_Static.
            if ( message.Tiers != null )
            {
                foreach ( var item in message.Tiers )
                {
                    // A null tier cannot be encoded. It aborts the whole write, and no partial
                    // buffer is returned.
                    if ( item == null ) throw new ProtoNullValueException();
                    writer.WriteBytes( 1, LadderTournamentConfig_TierTemplate_Serializer.Serialize_Static( item ) );
                }
            }

            return writer.ToBytesBuffer();
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        public static byte[] SerializeObject_Static( object message )
        {
            return Serialize_Static( (LadderTournamentConfig.TierTemplateList)message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        public byte[] Serialize( LadderTournamentConfig.TierTemplateList message )
        {
            return Serialize_Static( message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        byte[] IProtoSerializer.Serialize( object message )
        {
            return Serialize_Static( (LadderTournamentConfig.TierTemplateList)message );
        }

        #endregion

        #region Deserialize

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        public static void DeserializeFields_Static( LadderTournamentConfig.TierTemplateList message, ProtoReader reader )
        {
            // Tiers are collected in wire order, and unknown tags are skipped.
            var _list_Tiers = new List<LadderTournamentConfig.TierTemplate>();
            foreach ( var field in reader )
            {
                switch ( field.Tag )
                {
                    case 1 :
                        {
                            var buffer = field.ToBytesRef();
                            // Each slice goes to the tier serializer's full entry point with its
                            // own start and length. There is no empty-length guard at this level.
                            _list_Tiers.Add( LadderTournamentConfig_TierTemplate_Serializer.Deserialize_Static( buffer.Buffer, buffer.Start, buffer.Length ) );
                            break;
                        }
                }
            }
            {
                // Tiers is always replaced with an array, which is empty when no tag-1 field was
                // read. After the field reader runs it is never null.
                message.Tiers = _list_Tiers.ToArray();
            }
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        public static LadderTournamentConfig.TierTemplateList Deserialize_Static( byte[] buffer, int start, int length )
        {
            // Empty input returns a fresh list without running the field reader. Tiers is then
            // left as the constructor sets it, not assigned an empty array. This test comes before
            // the range checks, so start 5 with length 0 returns the empty object and does not
            // throw.
            if ( buffer == null || buffer.Length == 0 || length == 0 )
            {
                return new LadderTournamentConfig.TierTemplateList();
            }
            if ( start < 0 || start >= buffer.Length ) throw new ArgumentOutOfRangeException( "start" );
            if ( length < 0 || start + length > buffer.Length ) throw new ArgumentOutOfRangeException( "length" );

            var message = new LadderTournamentConfig.TierTemplateList();
            var reader = new ProtoReader( buffer, start, length );
            DeserializeFields_Static( message, reader );
            return message;
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        public static object DeserializeObject_Static( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        public LadderTournamentConfig.TierTemplateList Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        public LadderTournamentConfig.TierTemplateList Deserialize( byte[] buffer )
        {
            // Null takes the static path and so also returns an empty list object instead of
            // throwing.
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_TierTemplateList_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer )
        {
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        #endregion
    }

    /// <summary>
    /// Serializer for a list of season templates, with each season as a nested message under the
    /// repeated tag 1. It follows the same rules as the tier list: nothing is required, and empty
    /// input yields an empty object.
    /// </summary>
    [ProtoMeta( MetaID = "48045ef6-da99-3f24-b029-47a86aa237c9" )]
    public class LadderTournamentConfig_SeasonTemplateList_Serializer
        : IProtoSerializer<LadderTournamentConfig.SeasonTemplateList>
    {
        public static readonly LadderTournamentConfig_SeasonTemplateList_Serializer Instance = new LadderTournamentConfig_SeasonTemplateList_Serializer();

        #region Meta

        public static readonly Guid MetaId_Static = new Guid( "48045ef6-da99-3f24-b029-47a86aa237c9" );
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        #endregion

        #region Serialize

        /// <summary> Serializes the specified value to a buffer that can be parsed using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        public static byte[] Serialize_Static( LadderTournamentConfig.SeasonTemplateList message )
        {
            if ( message == null ) throw new ArgumentNullException( "message" );

            var writer = new ProtoWriter();

            // A null Seasons writes no field. The empty buffer then reads back through the early
            // return, not as an empty array.
            if ( message.Seasons != null )
            {
                foreach ( var item in message.Seasons )
                {
                    // A null season aborts the whole write, and no partial buffer is returned.
                    if ( item == null ) throw new ProtoNullValueException();
                    writer.WriteBytes( 1, LadderTournamentConfig_SeasonTemplate_Serializer.Serialize_Static( item ) );
                }
            }

            return writer.ToBytesBuffer();
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        public static byte[] SerializeObject_Static( object message )
        {
            return Serialize_Static( (LadderTournamentConfig.SeasonTemplateList)message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        public byte[] Serialize( LadderTournamentConfig.SeasonTemplateList message )
        {
            return Serialize_Static( message );
        }

        /// <summary> Serializes the specified value to a buffer that can be parsed using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        byte[] IProtoSerializer.Serialize( object message )
        {
            return Serialize_Static( (LadderTournamentConfig.SeasonTemplateList)message );
        }

        #endregion

        #region Deserialize

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        public static void DeserializeFields_Static( LadderTournamentConfig.SeasonTemplateList message, ProtoReader reader )
        {
            var _list_Seasons = new List<LadderTournamentConfig.SeasonTemplate>();
            foreach ( var field in reader )
            {
                switch ( field.Tag )
                {
                    case 1 :
                        {
                            var buffer = field.ToBytesRef();
                            // Seasons keep wire order. Each slice goes unguarded to the season
                            // serializer's full entry point.
                            _list_Seasons.Add( LadderTournamentConfig_SeasonTemplate_Serializer.Deserialize_Static( buffer.Buffer, buffer.Start, buffer.Length ) );
                            break;
                        }
                }
            }
            {
                // This always assigns an array, which is empty when no tag-1 field was read.
                message.Seasons = _list_Seasons.ToArray();
            }
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        public static LadderTournamentConfig.SeasonTemplateList Deserialize_Static( byte[] buffer, int start, int length )
        {
            // Empty input skips the field reader, so Seasons is left as constructed. This check
            // runs before the range checks, so a zero length never raises an argument error.
            if ( buffer == null || buffer.Length == 0 || length == 0 )
            {
                return new LadderTournamentConfig.SeasonTemplateList();
            }
            if ( start < 0 || start >= buffer.Length ) throw new ArgumentOutOfRangeException( "start" );
            if ( length < 0 || start + length > buffer.Length ) throw new ArgumentOutOfRangeException( "length" );

            var message = new LadderTournamentConfig.SeasonTemplateList();
            var reader = new ProtoReader( buffer, start, length );
            DeserializeFields_Static( message, reader );
            return message;
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        public static object DeserializeObject_Static( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        public LadderTournamentConfig.SeasonTemplateList Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        public LadderTournamentConfig.SeasonTemplateList Deserialize( byte[] buffer )
        {
            // Null returns an empty list object here and does not throw.
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer, int start, int length )
        {
            return Deserialize_Static( buffer, start, length );
        }

        /// <summary> Deserializes the specified message data using the LadderTournamentConfig_SeasonTemplateList_Serializer class. </summary>
        object IProtoSerializer.Deserialize( byte[] buffer )
        {
            if ( buffer == null ) return Deserialize_Static( null, 0, 0 );
            else return Deserialize_Static( buffer, 0, buffer.Length );
        }

        #endregion
    }
}
