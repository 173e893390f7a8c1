/*
 * Wraps any message with the id of the user it concerns, storing the inner message in its
 * BasicMessage form.
 */
using Dvm;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class UserServiceMessageEnvelop : Dvm.Message
	{
		[ProtoField(1), FbField(1)]
		public ulong UserId;
		[ProtoField(2), FbField(2)]
		public Dvm.BasicMessage Message;
		public static Dvm.Message.MetaInfo s_metaInfo;
		protected override Dvm.Message.MetaInfo Meta
		{
			get
			{
				return Brivabex.Protocol.Messages.UserServiceMessageEnvelop.s_metaInfo;
			}
		}
		/// <summary>
		/// Reads message.BasicMessage at once, so a null message throws here.
		/// </summary>
		public UserServiceMessageEnvelop(ulong userId, Dvm.Message message)
		{
			this.UserId = userId;
			this.Message = message.BasicMessage;
		}
		public UserServiceMessageEnvelop()
		{
		}
		/// <summary>
		/// For UserId 42 this gives "UserServiceMessageEnvelop(#42, Msg: …)", with the inner
		/// message's own text after Msg.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}(#{1}, Msg: {2})", base.GetType().Name, this.UserId, this.Message);
		}
	}
}
