/*
 * Serializes and parses LoginUser, which holds two required embedded messages. Login credentials
 * go under tag 1 and device information under tag 2. Each is encoded by its own serializer in this
 * namespace and stored as a bytes field. Writing fails on a null member. Reading walks every
 * field, keeps the last value per tag, skips other tags and then demands both tags. Every overload
 * funnels into Serialize_Static or Deserialize_Static.
 */
using System;
using System.Collections.Concurrent;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	public class LoginUser_Serializer : ProtoSharp.IProtoSerializer<LoginUser>, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly LoginUser_Serializer Instance = new LoginUser_Serializer();
		
		public System.Guid MetaId
		{
			get { return MetaId_Static; }
		}
		public static readonly System.Guid MetaId_Static = new System.Guid("CD47C78D-8664-3166-9A2E-1DD646F08FD2");
		
		public byte[] MetaData
		{
			get { return MetaData_Static; }
		}
		public static readonly byte[] MetaData_Static = null;
		
		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
		{
			get { return ReferenceMetaProviders_Static; }
		}
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		
		public static byte[] Serialize_Static(LoginUser message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoSharp.ProtoWriter();
			
			// Members are checked one at a time, so a null DeviceInfo is caught only after the
			// credentials were already encoded. The exception discards that work.
			if(message.LoginCredentials == null)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LoginUser), 1, "LoginCredentials");
			}
			// The nested serializer returns a complete byte array, which is wrapped as field 1 of
			// this message.
			writer.WriteBytes(1, LoginCredentials_Serializer.Serialize_Static(message.LoginCredentials));
			
			if(message.DeviceInfo == null)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LoginUser), 2, "DeviceInfo");
			}
			writer.WriteBytes(2, DeviceInfo_Serializer.Serialize_Static(message.DeviceInfo));
			return writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((LoginUser)message);
		}
		public byte[] Serialize(LoginUser message)
		{
			return Serialize_Static(message);
		}
		byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((LoginUser)message);
		}
		
		public static void DeserializeFields_Static(LoginUser message, ProtoSharp.ProtoReader reader)
		{
			bool hasRequiredFields_LoginCredentials = false;
			bool hasRequiredFields_DeviceInfo = false;
			
			foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
					
					case 1:
					{
						// ToBytesRef yields the buffer, offset and length of the embedded bytes,
						// which go straight to the nested deserializer.
						ProtoSharp.ProtoBufferRef tempRef_LoginCredentials = fieldReader.ToBytesRef();
						message.LoginCredentials = LoginCredentials_Serializer.Deserialize_Static(tempRef_LoginCredentials.Buffer, tempRef_LoginCredentials.Start, tempRef_LoginCredentials.Length);
						hasRequiredFields_LoginCredentials = true;
					}
					break;
					
					case 2:
					{
						ProtoSharp.ProtoBufferRef tempRef_DeviceInfo = fieldReader.ToBytesRef();
						// Tag 2 is decoded the same way, through DeviceInfo_Serializer.
						message.DeviceInfo = DeviceInfo_Serializer.Deserialize_Static(tempRef_DeviceInfo.Buffer, tempRef_DeviceInfo.Start, tempRef_DeviceInfo.Length);
						hasRequiredFields_DeviceInfo = true;
					}
					break;
				}
			}
			// Both flags are checked after the loop, in tag order, so input missing both reports
			// LoginCredentials.
			if(!hasRequiredFields_LoginCredentials)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LoginUser), 1, "LoginCredentials");
			}
			if(!hasRequiredFields_DeviceInfo)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LoginUser), 2, "DeviceInfo");
			}
		}
		public static LoginUser Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null, empty or zero-length input cannot contain tag 1, so it is reported as missing
			// LoginCredentials.
			if(!(buffer != null && buffer.Length > 0) || length == 0)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LoginUser), 1, "LoginCredentials");
			}
			// start must index an existing byte.
			if((start < 0) || !(start < buffer.Length))
			{
				throw new ArgumentOutOfRangeException("start");
			}
			// start + length may not pass the end. For example, a 10-byte buffer accepts start 4
			// with length 6 but rejects length 7.
			if((length < 0) || ((start + length) > buffer.Length))
			{
				throw new ArgumentOutOfRangeException("length");
			}
			var newObj = new LoginUser();
			ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(newObj, reader);
			return newObj;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public LoginUser Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// A null buffer becomes (null, 0, 0) and so throws the missing-field exception.
		/// </summary>
		public LoginUser Deserialize(byte[] buffer)
		{
			if(buffer == null)
			{
				return Deserialize_Static(null, 0, 0);
			}
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
		{
			if(buffer == null)
			{
				return Deserialize_Static(null, 0, 0);
			}
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
