/*
 * Converts five event message types to and from a tagged protobuf-style binary form, with one
 * serializer class per type. Each Serialize_Static first embeds the shared Event base, encoded by
 * Event_Serializer, as a byte field at tag 127, then writes the type's own fields under their
 * tags. DeserializeFields_Static walks the tags back and hands the tag-127 slice to
 * Event_Serializer, so base and derived fields land on the same object. Deserialize_Static checks
 * the buffer range, creates an empty message, fills it, and throws when a required field never
 * appeared. The instance methods and explicit interface members all funnel into these static
 * methods, and the classes hold no state beyond constants.
 */
using System;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Users;

namespace Brivabex.Protocol.Messages
{
/// <summary>
/// Only R is required for this event; the follower list and the three counts are optional on both
/// sides. An event carrying just R round-trips to an object whose other fields keep their
/// constructor values.
/// </summary>
public class ContactsUpdatedEvent_Serializer : ProtoSharp.IProtoSerializer<ContactsUpdatedEvent>, ProtoSharp.Inspection.IProtoMetaProvider
{
 /// <summary>
 /// Shared singleton; the class has no mutable fields, so one instance can be reused by every
 /// caller.
 /// </summary>
 public static readonly ContactsUpdatedEvent_Serializer Instance=new ContactsUpdatedEvent_Serializer();

 //Guid
 public readonly static System.Guid MetaId_Static=new System.Guid("ed4ad917-5596-30dc-812e-6a262c47e9ec");
 public System.Guid MetaId => MetaId_Static;
 //byte[]
 public readonly static byte[] MetaData_Static=null;
 public byte[] MetaData => MetaData_Static;
 //IProtoMetaProvider[]
 public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static=null;
 public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

 /// <summary>
 /// Writes the base Event first at tag 127, then R and the optional fields in ascending tag order.
 /// The reader matches fields by tag, so decoding does not depend on this order, but the exact
 /// bytes produced for an object do.
 /// </summary>
 public static byte[] Serialize_Static(ContactsUpdatedEvent message)
 {
  if(message == null)
  {
   throw new System.ArgumentNullException("message");
  }
  ProtoSharp.ProtoWriter _writer_=new ProtoSharp.ProtoWriter();
  // Event_Serializer.Serialize_Static receives the derived message itself and encodes only its
  // base fields; the result is nested as one byte field, not merged into this message's tags.
  _writer_.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
  // R is written unconditionally, even when it holds the enum's zero value, so the reader's
  // required check passes for any object this method produced.
  _writer_.WriteInt32(1,(int)message.R,ProtoSharp.ProtoFieldEncoding.Varint);
  // A null list writes nothing for tag 2, while an empty array is still handed to
  // WritePackedUInt64s.
  if(message.FollowerUserIds !=null)
  {
   // Fixed64 gives every id exactly eight bytes whatever its magnitude, so three ids make a
   // 24-byte packed payload; the reader must use the same encoding.
   _writer_.WritePackedUInt64s(2, message.FollowerUserIds,ProtoSharp.ProtoFieldEncoding.Fixed64);
  }
  // Each count is emitted only when the nullable has a value, so null and zero stay distinct:
  // FollowerCount 0 writes tag 3 with value 0, and null writes nothing.
  if(message.FollowerCount.HasValue)
  {
   _writer_.WriteUInt32(3, message.FollowerCount.Value,ProtoSharp.ProtoFieldEncoding.Varint);
  }
  if(message.FriendCount.HasValue)
  {
   _writer_.WriteUInt32(4, message.FriendCount.Value,ProtoSharp.ProtoFieldEncoding.Varint);
  }
  if(message.LikedCount.HasValue)
  {
   _writer_.WriteUInt32(5, message.LikedCount.Value,ProtoSharp.ProtoFieldEncoding.Varint);
  }
  return _writer_.ToBytesBuffer();
 }
 /// <summary>
 /// Untyped entry point for callers holding only an object. A value of another type fails the cast
 /// with InvalidCastException, and null casts to null and then reaches the ArgumentNullException
 /// above.
 /// </summary>
 public static byte[] SerializeObject_Static(object message)
 {
  return Serialize_Static((ContactsUpdatedEvent)message);
 }
 public byte[] Serialize(ContactsUpdatedEvent message)
 {
  return Serialize_Static(message);
 }
 /// <summary>
 /// Non-generic interface member with the same cast behaviour as SerializeObject_Static.
 /// </summary>
 byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
 {
  return Serialize_Static((ContactsUpdatedEvent)message);
 }

 /// <summary>
 /// Fills an existing message rather than creating one, so it can also be applied to a partly
 /// filled message, as the tag-127 branch does through Event_Serializer. Tags not listed in the
 /// switch are ignored. A tag seen twice overwrites the earlier value: two tag-3 fields of 5 and
 /// then 9 leave FollowerCount at 9.
 /// </summary>
 public static void DeserializeFields_Static(ContactsUpdatedEvent message, ProtoSharp.ProtoReader reader)
 {
  // Tracks whether tag 1 appeared at all, because a decoded zero in R looks the same as a field
  // that was never sent.
  bool _Required_R_=false;
  foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
  {
   switch(fieldReader.Tag)
   {
    //[1] required Result R = 1;
    case 1:{
     message.R=(ContactsUpdatedEvent.Result)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     _Required_R_=true;
     break;
    }
    //[2] repeated UInt64 FollowerUserIds = 2;
    case 2:{
     // The packed run is materialized into a new array that replaces any earlier list, so a second
     // tag-2 field does not append to the first.
     message.FollowerUserIds =fieldReader.ToPackedUInt64s(ProtoSharp.ProtoFieldEncoding.Fixed64).ToArray();
     break;
    }
    //[3] optional UInt32 FollowerCount = 3;
    case 3:{
     message.FollowerCount =fieldReader.ToUInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     break;
    }
    //[4] optional UInt32 FriendCount = 4;
    case 4:{
     message.FriendCount =fieldReader.ToUInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     break;
    }
    //[5] optional UInt32 LikedCount = 5;
    case 5:{
     message.LikedCount =fieldReader.ToUInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     break;
    }
    //[127] optional base Event base = 127;
    case 127:{
     // A zero-length base payload is skipped, leaving the base fields as constructed. Otherwise a
     // nested reader over just that slice lets Event_Serializer write the base fields onto this
     // same message.
     ProtoBufferRef _bufferRef_=fieldReader.ToBytesRef();
     if(_bufferRef_.Length > 0)
     {
      ProtoReader base_reader=new ProtoReader(_bufferRef_.Buffer,_bufferRef_.Start,_bufferRef_.Length);
      Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message,base_reader);
     }
     break;
    }
   }
  }
  // Checked only after the loop, so a payload with R as its last field is accepted just as one
  // with R first.
  if(!_Required_R_)
  {
   throw new ProtoMissingRequiredFieldException(typeof(ContactsUpdatedEvent), 1, "R");
  }
 }
 /// <summary>
 /// Validates the range before any parsing. A null or zero-size buffer, or a zero length, is
 /// reported as a missing R rather than as an argument error, since an empty payload cannot contain
 /// the required tag 1. For example, a 10-byte buffer with start 8 and length 3 ends at 11, past
 /// 10, so the length check throws.
 /// </summary>
 public static ContactsUpdatedEvent Deserialize_Static(byte[] buffer,int start,int length)
 {
  // The null test comes first, so buffer.Length is never read on a null reference.
  if((buffer == null) || buffer.Length==0 || length==0)
  {
   throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ContactsUpdatedEvent), 1, "R");
  }
  // start must index a real byte; start equal to buffer.Length is rejected, and length 0 never
  // gets this far.
  if(start < 0 || start >= buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("start");
  }
  if(length < 0 || (start+length) > buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("length");
  }
  // A fresh message is created for each call, so fields absent from the input keep whatever the
  // ContactsUpdatedEvent constructor set.
  ContactsUpdatedEvent message=new ContactsUpdatedEvent();
  ProtoSharp.ProtoReader reader=new ProtoSharp.ProtoReader(buffer,start,length);
  DeserializeFields_Static(message,reader);
  return message;
 }
 public static object DeserializeObject_Static(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 public ContactsUpdatedEvent Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 /// <summary>
 /// A null buffer is routed through Deserialize_Static with zero length, so callers get the same
 /// missing-field exception as for an empty array instead of a NullReferenceException.
 /// </summary>
 public ContactsUpdatedEvent Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }

}//end class ContactsUpdatedEvent_Serializer

}//end namespace Brivabex.Protocol.Messages
namespace Brivabex.Protocol.Messages
{

/// <summary>
/// Both R and the nested ItemProps are required here. Props travels as its own complete encoding
/// inside tag 2 and is handled entirely by ItemProps_Serializer.
/// </summary>
public class ItemIncreasedEvent_Serializer : ProtoSharp.IProtoSerializer<ItemIncreasedEvent>, ProtoSharp.Inspection.IProtoMetaProvider
{
 public static readonly ItemIncreasedEvent_Serializer Instance=new ItemIncreasedEvent_Serializer();

 //Guid
 public readonly static System.Guid MetaId_Static=new System.Guid("a29e340a-4491-3c38-94da-1508f4e3faaa");
 public System.Guid MetaId => MetaId_Static;
 //byte[]
 public readonly static byte[] MetaData_Static=null;
 public byte[] MetaData => MetaData_Static;
 //IProtoMetaProvider[]
 public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static=null;
 public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

 public static byte[] Serialize_Static(ItemIncreasedEvent message)
 {
  if(message == null)
  {
   throw new System.ArgumentNullException("message");
  }
  ProtoSharp.ProtoWriter _writer_=new ProtoSharp.ProtoWriter();
  _writer_.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
  _writer_.WriteInt32(1,(int)message.R,ProtoSharp.ProtoFieldEncoding.Varint);
  // This null check runs after tags 127 and 1 are already in the writer; the throw abandons that
  // writer, so the caller receives no partial bytes.
  if(message.Props == null)
  {
   throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ItemIncreasedEvent), 2, "Props");
  }
  // ItemProps_Serializer.Serialize_Static produces a standalone encoding of Props, which is
  // embedded here as the byte payload of tag 2.
  _writer_.WriteBytes(2, Brivabex.Protocol.Users.ItemProps_Serializer.Serialize_Static(message.Props));
  return _writer_.ToBytesBuffer();
 }
 public static byte[] SerializeObject_Static(object message)
 {
  return Serialize_Static((ItemIncreasedEvent)message);
 }
 public byte[] Serialize(ItemIncreasedEvent message)
 {
  return Serialize_Static(message);
 }
 byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
 {
  return Serialize_Static((ItemIncreasedEvent)message);
 }

 public static void DeserializeFields_Static(ItemIncreasedEvent message, ProtoSharp.ProtoReader reader)
 {
  bool _Required_R_=false;
  // Props needs its own flag because it is assigned only when tag 2 appears. Both flags are
  // checked in tag order after the loop, so a payload missing both reports R.
  bool _Required_Props_=false;
  foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
  {
   switch(fieldReader.Tag)
   {
    //[1] required Result R = 1;
    case 1:{
     message.R=(ItemIncreasedEvent.Result)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     _Required_R_=true;
     break;
    }
    //[2] required ItemProps Props = 2;
    case 2:{
     // Unlike the tag-127 branch, this slice is not tested for zero length; it goes straight to
     // ItemProps_Serializer.Deserialize_Static, so that method's handling of an empty slice
     // applies here.
     ProtoBufferRef _bufferRef_=fieldReader.ToBytesRef();
     message.Props=Brivabex.Protocol.Users.ItemProps_Serializer.Deserialize_Static(_bufferRef_.Buffer,_bufferRef_.Start,_bufferRef_.Length);
     _Required_Props_=true;
     break;
    }
    //[127] optional base Event base = 127;
    case 127:{
     ProtoBufferRef _bufferRef_=fieldReader.ToBytesRef();
     if(_bufferRef_.Length > 0)
     {
      ProtoReader base_reader=new ProtoReader(_bufferRef_.Buffer,_bufferRef_.Start,_bufferRef_.Length);
      Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message,base_reader);
     }
     break;
    }
   }
  }
  if(!_Required_R_)
  {
   throw new ProtoMissingRequiredFieldException(typeof(ItemIncreasedEvent), 1, "R");
  }
  if(!_Required_Props_)
  {
   throw new ProtoMissingRequiredFieldException(typeof(ItemIncreasedEvent), 2, "Props");
  }
 }
 /// <summary>
 /// An empty input fails on R before any field is read, even though Props is missing too.
 /// </summary>
 public static ItemIncreasedEvent Deserialize_Static(byte[] buffer,int start,int length)
 {
  if((buffer == null) || buffer.Length==0 || length==0)
  {
   throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ItemIncreasedEvent), 1, "R");
  }
  if(start < 0 || start >= buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("start");
  }
  if(length < 0 || (start+length) > buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("length");
  }
  ItemIncreasedEvent message=new ItemIncreasedEvent();
  ProtoSharp.ProtoReader reader=new ProtoSharp.ProtoReader(buffer,start,length);
  DeserializeFields_Static(message,reader);
  return message;
 }
 public static object DeserializeObject_Static(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 public ItemIncreasedEvent Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 public ItemIncreasedEvent Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }

}//end class ItemIncreasedEvent_Serializer

}//end namespace Brivabex.Protocol.Messages
namespace Brivabex.Protocol.Messages
{

/// <summary>
/// Same wire layout as ItemIncreasedEvent_Serializer, tag for tag, but with its own MetaId and
/// result enum. Nothing these two classes write tells the two types apart, so the caller must
/// choose the matching serializer.
/// </summary>
public class ItemDecreasedEvent_Serializer : ProtoSharp.IProtoSerializer<ItemDecreasedEvent>, ProtoSharp.Inspection.IProtoMetaProvider
{
 public static readonly ItemDecreasedEvent_Serializer Instance=new ItemDecreasedEvent_Serializer();

 //Guid
 public readonly static System.Guid MetaId_Static=new System.Guid("a67d32b0-29f5-3c3d-91a6-74bc17ae53a2");
 public System.Guid MetaId => MetaId_Static;
 //byte[]
 public readonly static byte[] MetaData_Static=null;
 public byte[] MetaData => MetaData_Static;
 //IProtoMetaProvider[]
 public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static=null;
 public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

 public static byte[] Serialize_Static(ItemDecreasedEvent message)
 {
  if(message == null)
  {
   throw new System.ArgumentNullException("message");
  }
  ProtoSharp.ProtoWriter _writer_=new ProtoSharp.ProtoWriter();
  _writer_.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
  _writer_.WriteInt32(1,(int)message.R,ProtoSharp.ProtoFieldEncoding.Varint);
  if(message.Props == null)
  {
   throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ItemDecreasedEvent), 2, "Props");
  }
  _writer_.WriteBytes(2, Brivabex.Protocol.Users.ItemProps_Serializer.Serialize_Static(message.Props));
  return _writer_.ToBytesBuffer();
 }
 public static byte[] SerializeObject_Static(object message)
 {
  return Serialize_Static((ItemDecreasedEvent)message);
 }
 public byte[] Serialize(ItemDecreasedEvent message)
 {
  return Serialize_Static(message);
 }
 byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
 {
  return Serialize_Static((ItemDecreasedEvent)message);
 }

 public static void DeserializeFields_Static(ItemDecreasedEvent message, ProtoSharp.ProtoReader reader)
 {
  bool _Required_R_=false;
  bool _Required_Props_=false;
  foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
  {
   switch(fieldReader.Tag)
   {
    //[1] required Result R = 1;
    case 1:{
     // The int is cast to ItemDecreasedEvent.Result without a range test, so a number outside the
     // enum's declared members is stored as is.
     message.R=(ItemDecreasedEvent.Result)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     _Required_R_=true;
     break;
    }
    //[2] required ItemProps Props = 2;
    case 2:{
     ProtoBufferRef _bufferRef_=fieldReader.ToBytesRef();
     message.Props=Brivabex.Protocol.Users.ItemProps_Serializer.Deserialize_Static(_bufferRef_.Buffer,_bufferRef_.Start,_bufferRef_.Length);
     _Required_Props_=true;
     break;
    }
    //[127] optional base Event base = 127;
    case 127:{
     ProtoBufferRef _bufferRef_=fieldReader.ToBytesRef();
     if(_bufferRef_.Length > 0)
     {
      ProtoReader base_reader=new ProtoReader(_bufferRef_.Buffer,_bufferRef_.Start,_bufferRef_.Length);
      Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message,base_reader);
     }
     break;
    }
   }
  }
  if(!_Required_R_)
  {
   throw new ProtoMissingRequiredFieldException(typeof(ItemDecreasedEvent), 1, "R");
  }
  if(!_Required_Props_)
  {
   throw new ProtoMissingRequiredFieldException(typeof(ItemDecreasedEvent), 2, "Props");
  }
 }
 public static ItemDecreasedEvent Deserialize_Static(byte[] buffer,int start,int length)
 {
  if((buffer == null) || buffer.Length==0 || length==0)
  {
   throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ItemDecreasedEvent), 1, "R");
  }
  if(start < 0 || start >= buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("start");
  }
  if(length < 0 || (start+length) > buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("length");
  }
  ItemDecreasedEvent message=new ItemDecreasedEvent();
  ProtoSharp.ProtoReader reader=new ProtoSharp.ProtoReader(buffer,start,length);
  DeserializeFields_Static(message,reader);
  return message;
 }
 public static object DeserializeObject_Static(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 public ItemDecreasedEvent Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 public ItemDecreasedEvent Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }

}//end class ItemDecreasedEvent_Serializer

}//end namespace Brivabex.Protocol.Messages
namespace Brivabex.Protocol.Messages
{

/// <summary>
/// Carries R and a single flag; both are required on read, and the writer always emits both.
/// </summary>
public class InBattleViewChangedEvent_Serializer : ProtoSharp.IProtoSerializer<InBattleViewChangedEvent>, ProtoSharp.Inspection.IProtoMetaProvider
{
 public static readonly InBattleViewChangedEvent_Serializer Instance=new InBattleViewChangedEvent_Serializer();

 //Guid
 public readonly static System.Guid MetaId_Static=new System.Guid("9b8849c5-219b-3361-b1ed-bf37a82db27d");
 public System.Guid MetaId => MetaId_Static;
 //byte[]
 public readonly static byte[] MetaData_Static=null;
 public byte[] MetaData => MetaData_Static;
 //IProtoMetaProvider[]
 public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static=null;
 public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

 public static byte[] Serialize_Static(InBattleViewChangedEvent message)
 {
  if(message == null)
  {
   throw new System.ArgumentNullException("message");
  }
  ProtoSharp.ProtoWriter _writer_=new ProtoSharp.ProtoWriter();
  _writer_.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
  _writer_.WriteInt32(1,(int)message.R,ProtoSharp.ProtoFieldEncoding.Varint);
  // The flag is written even when false. The reader demands tag 2, so leaving out false values
  // would make every false event fail to decode.
  _writer_.WriteBool(2,message.InBattleView);
  return _writer_.ToBytesBuffer();
 }
 public static byte[] SerializeObject_Static(object message)
 {
  return Serialize_Static((InBattleViewChangedEvent)message);
 }
 public byte[] Serialize(InBattleViewChangedEvent message)
 {
  return Serialize_Static(message);
 }
 byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
 {
  return Serialize_Static((InBattleViewChangedEvent)message);
 }

 public static void DeserializeFields_Static(InBattleViewChangedEvent message, ProtoSharp.ProtoReader reader)
 {
  bool _Required_R_=false;
  // A separate flag is needed because a decoded false cannot be told apart from a tag that never
  // arrived.
  bool _Required_InBattleView_=false;
  foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
  {
   switch(fieldReader.Tag)
   {
    //[1] required Result R = 1;
    case 1:{
     message.R=(InBattleViewChangedEvent.Result)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     _Required_R_=true;
     break;
    }
    //[2] required bool InBattleView = 2;
    case 2:{
     // ToBool takes no encoding argument, unlike the numeric reads.
     message.InBattleView=fieldReader.ToBool();
     _Required_InBattleView_=true;
     break;
    }
    //[127] optional base Event base = 127;
    case 127:{
     ProtoBufferRef _bufferRef_=fieldReader.ToBytesRef();
     if(_bufferRef_.Length > 0)
     {
      ProtoReader base_reader=new ProtoReader(_bufferRef_.Buffer,_bufferRef_.Start,_bufferRef_.Length);
      Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message,base_reader);
     }
     break;
    }
   }
  }
  if(!_Required_R_)
  {
   throw new ProtoMissingRequiredFieldException(typeof(InBattleViewChangedEvent), 1, "R");
  }
  if(!_Required_InBattleView_)
  {
   throw new ProtoMissingRequiredFieldException(typeof(InBattleViewChangedEvent), 2, "InBattleView");
  }
 }
 public static InBattleViewChangedEvent Deserialize_Static(byte[] buffer,int start,int length)
 {
  if((buffer == null) || buffer.Length==0 || length==0)
  {
   throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(InBattleViewChangedEvent), 1, "R");
  }
  if(start < 0 || start >= buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("start");
  }
  if(length < 0 || (start+length) > buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("length");
  }
  InBattleViewChangedEvent message=new InBattleViewChangedEvent();
  ProtoSharp.ProtoReader reader=new ProtoSharp.ProtoReader(buffer,start,length);
  DeserializeFields_Static(message,reader);
  return message;
 }
 public static object DeserializeObject_Static(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 public InBattleViewChangedEvent Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 public InBattleViewChangedEvent Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }

}//end class InBattleViewChangedEvent_Serializer

}//end namespace Brivabex.Protocol.Messages
namespace Brivabex.Protocol.Messages
{

/// <summary>
/// R and the template id string are required. Slot index and value are plain unsigned fields that
/// the writer always emits but the reader treats as optional.
/// </summary>
public class TreasureIncreasedEvent_Serializer : ProtoSharp.IProtoSerializer<TreasureIncreasedEvent>, ProtoSharp.Inspection.IProtoMetaProvider
{
 public static readonly TreasureIncreasedEvent_Serializer Instance=new TreasureIncreasedEvent_Serializer();

 //Guid
 public readonly static System.Guid MetaId_Static=new System.Guid("8a547fff-f3d9-3674-8f98-283e05c822b8");
 public System.Guid MetaId => MetaId_Static;
 //byte[]
 public readonly static byte[] MetaData_Static=null;
 public byte[] MetaData => MetaData_Static;
 //IProtoMetaProvider[]
 public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static=null;
 public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

 public static byte[] Serialize_Static(TreasureIncreasedEvent message)
 {
  if(message == null)
  {
   throw new System.ArgumentNullException("message");
  }
  ProtoSharp.ProtoWriter _writer_=new ProtoSharp.ProtoWriter();
  _writer_.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
  _writer_.WriteInt32(1,(int)message.R,ProtoSharp.ProtoFieldEncoding.Varint);
  // Only null is rejected; an empty string passes and is written as tag 2, which satisfies the
  // reader's required check.
  if(message.TreasureTemplateId == null)
  {
   throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(TreasureIncreasedEvent), 2, "TreasureTemplateId");
  }
  _writer_.WriteString(2,message.TreasureTemplateId,ProtoSharp.ProtoFieldEncoding.LengthDelimited);
  // Both unsigned values are written even when zero, so an event produced here always carries tags
  // 3 and 4. A payload that lacks them still decodes, with these properties keeping their
  // constructor values.
  _writer_.WriteUInt32(3,message.TreasureSlotIndex,ProtoSharp.ProtoFieldEncoding.Varint);
  _writer_.WriteUInt32(4,message.ValueAfterChanged,ProtoSharp.ProtoFieldEncoding.Varint);
  return _writer_.ToBytesBuffer();
 }
 public static byte[] SerializeObject_Static(object message)
 {
  return Serialize_Static((TreasureIncreasedEvent)message);
 }
 public byte[] Serialize(TreasureIncreasedEvent message)
 {
  return Serialize_Static(message);
 }
 byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
 {
  return Serialize_Static((TreasureIncreasedEvent)message);
 }

 public static void DeserializeFields_Static(TreasureIncreasedEvent message, ProtoSharp.ProtoReader reader)
 {
  bool _Required_R_=false;
  bool _Required_TreasureTemplateId_=false;
  foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
  {
   switch(fieldReader.Tag)
   {
    //[1] required Result R = 1;
    case 1:{
     message.R=(TreasureIncreasedEvent.Result)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     _Required_R_=true;
     break;
    }
    //[2] required string TreasureTemplateId = 2;
    case 2:{
     // The whole length-delimited payload becomes the string, and a later tag-2 field replaces it.
     message.TreasureTemplateId=fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.LengthDelimited);
     _Required_TreasureTemplateId_=true;
     break;
    }
    //[3] optional UInt32 TreasureSlotIndex = 3;
    case 3:{
     message.TreasureSlotIndex=fieldReader.ToUInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     break;
    }
    //[4] optional UInt32 ValueAfterChanged = 4;
    case 4:{
     message.ValueAfterChanged=fieldReader.ToUInt32(ProtoSharp.ProtoFieldEncoding.Varint);
     break;
    }
    //[127] optional base Event base = 127;
    case 127:{
     ProtoBufferRef _bufferRef_=fieldReader.ToBytesRef();
     if(_bufferRef_.Length > 0)
     {
      ProtoReader base_reader=new ProtoReader(_bufferRef_.Buffer,_bufferRef_.Start,_bufferRef_.Length);
      Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message,base_reader);
     }
     break;
    }
   }
  }
  if(!_Required_R_)
  {
   throw new ProtoMissingRequiredFieldException(typeof(TreasureIncreasedEvent), 1, "R");
  }
  if(!_Required_TreasureTemplateId_)
  {
   throw new ProtoMissingRequiredFieldException(typeof(TreasureIncreasedEvent), 2, "TreasureTemplateId");
  }
 }
 /// <summary>
 /// Validation runs in the same order as the other Deserialize_Static methods: null or empty input
 /// first, then start, then the end of the range.
 /// </summary>
 public static TreasureIncreasedEvent Deserialize_Static(byte[] buffer,int start,int length)
 {
  if((buffer == null) || buffer.Length==0 || length==0)
  {
   throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(TreasureIncreasedEvent), 1, "R");
  }
  if(start < 0 || start >= buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("start");
  }
  if(length < 0 || (start+length) > buffer.Length)
  {
   throw new System.ArgumentOutOfRangeException("length");
  }
  TreasureIncreasedEvent message=new TreasureIncreasedEvent();
  ProtoSharp.ProtoReader reader=new ProtoSharp.ProtoReader(buffer,start,length);
  DeserializeFields_Static(message,reader);
  return message;
 }
 public static object DeserializeObject_Static(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 public TreasureIncreasedEvent Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 public TreasureIncreasedEvent Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer,int start,int length)
 {
  return Deserialize_Static(buffer,start,length);
 }
 /// <summary>
 /// Interface form of the one-argument overload, with the same null handling.
 /// </summary>
 object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
 {
  if(buffer==null)
  {
   return Deserialize_Static(null,0,0);
  }
  return Deserialize_Static(buffer,0,buffer.Length);
 }

}//end class TreasureIncreasedEvent_Serializer

}//end namespace Brivabex.Protocol.Messages
