/*
 * Converts a JoinLobbyTeam request to and from ProtoSharp's tagged fields. InvitationType goes at
 * tag 1 as a variable-length integer, LobbyTeamUid at tag 2 as a nested byte field encoded by
 * LobbyTeamUid_Serializer, InvitationSequence at tag 3 as a fixed-length unsigned 64-bit value,
 * and AcceptInvitation at tag 4. All four fields are required both ways: writing throws when
 * LobbyTeamUid is null, and reading throws when any of the four tags never appears. The instance
 * and interface methods forward to the static ones.
 */
using System;
using ProtoSharp;
using Brivabex.Protocol.LobbyTeams;

namespace Brivabex.Protocol.Messages
{
	public class JoinLobbyTeam_Serializer : IProtoSerializer<JoinLobbyTeam>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly JoinLobbyTeam_Serializer Instance = new JoinLobbyTeam_Serializer();

		public static readonly System.Guid MetaId_Static = new Guid("26f0d203-e177-35de-a557-ec665a9ecfde");
		public static readonly byte[] MetaData_Static = null;
		public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId
		{
			get { return MetaId_Static; }
		}

		public byte[] MetaData
		{
			get { return MetaData_Static; }
		}

		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
		{
			get { return ReferenceMetaProviders_Static; }
		}

		public static byte[] Serialize_Static(JoinLobbyTeam message)
		{
			if (message == null)
				throw new ArgumentNullException("message");
			var __writer = new ProtoWriter();
			// The enum goes out as its underlying int. Value-type fields are always written, so
			// only the reference-typed field needs a null check.
			__writer.WriteInt32(1, (int)message.InvitationType, ProtoFieldEncoding.VariableLength);
			// Checked before the nested serializer is called. The exception names tag 2, so the
			// caller can tell which field was missing.
			if (message.LobbyTeamUid == null) throw new ProtoMissingRequiredFieldException(typeof(JoinLobbyTeam), 2, "LobbyTeamUid");
			__writer.WriteBytes(2, LobbyTeamUid_Serializer.Serialize_Static(message.LobbyTeamUid));
			// Fixed-length encoding gives the sequence the same width for every value, instead of
			// a width that grows with its size.
			__writer.WriteUInt64(3, message.InvitationSequence, ProtoFieldEncoding.FixedLength);
			__writer.WriteBool(4, message.AcceptInvitation);
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((JoinLobbyTeam)message);
		}

		public byte[] Serialize(JoinLobbyTeam message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((JoinLobbyTeam)message);
		}

		public static void DeserializeFields_Static(JoinLobbyTeam message, ProtoReader reader)
		{
			// One flag per required field records whether its tag was seen. The fields themselves
			// cannot show this, because a default value may also have been sent.
			var __isInitializedInvitationType = false;
			var __isInitializedLobbyTeamUid = false;
			var __isInitializedInvitationSequence = false;
			var __isInitializedAcceptInvitation = false;
			// Tags may arrive in any order. A repeated tag overwrites the earlier value, and
			// unknown tags match no case and are skipped.
			foreach (var __item in reader)
			{
				switch (__item.Tag)
				{
					case 1:
						// The cast does not check the integer against the enum's declared members,
						// so any value read is stored as it is.
						message.InvitationType = (TeamInvitationType)__item.ToInt32(ProtoFieldEncoding.VariableLength);
						__isInitializedInvitationType = true;
						break;
					case 2:
						{
							var __value = __item.ToBytesRef();
							message.LobbyTeamUid = LobbyTeamUid_Serializer.Deserialize_Static(__value.Buffer, __value.Start, __value.Length);
						}
						__isInitializedLobbyTeamUid = true;
						break;
					case 3:
						message.InvitationSequence = __item.ToUInt64(ProtoFieldEncoding.FixedLength);
						__isInitializedInvitationSequence = true;
						break;
					case 4:
						message.AcceptInvitation = __item.ToBool();
						__isInitializedAcceptInvitation = true;
						break;
				}
			}
			// The checks run in tag order, so when several fields are missing the exception names
			// the lowest tag. For example, a payload holding only tags 3 and 4 reports
			// InvitationType.
			if (!__isInitializedInvitationType) throw new ProtoMissingRequiredFieldException(typeof(JoinLobbyTeam), 1, "InvitationType");
			if (!__isInitializedLobbyTeamUid) throw new ProtoMissingRequiredFieldException(typeof(JoinLobbyTeam), 2, "LobbyTeamUid");
			if (!__isInitializedInvitationSequence) throw new ProtoMissingRequiredFieldException(typeof(JoinLobbyTeam), 3, "InvitationSequence");
			if (!__isInitializedAcceptInvitation) throw new ProtoMissingRequiredFieldException(typeof(JoinLobbyTeam), 4, "AcceptInvitation");
		}

		public static JoinLobbyTeam Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input cannot hold the required fields, so it fails at once with the same
			// exception the tag-1 check would raise.
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(JoinLobbyTeam), 1, "InvitationType");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new JoinLobbyTeam();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public JoinLobbyTeam Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public JoinLobbyTeam Deserialize(byte[] buffer)
		{
			// A null buffer ends in that same missing-field exception, not in
			// ArgumentNullException.
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
