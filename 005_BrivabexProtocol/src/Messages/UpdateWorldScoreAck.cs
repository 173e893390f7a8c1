/*
 * Reports whether a world-score update succeeded.
 */
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class UpdateWorldScoreAck : Dvm.Message
	{
		public enum Result
		{
			/// <summary>
			/// Ok has value 0 and is therefore a new instance's default.
			/// </summary>
			Ok,
			UpdateFailure
		}
		[ProtoField(1), FbField(1)]
		public Brivabex.Protocol.Messages.UpdateWorldScoreAck.Result R;
		public static Dvm.Message.MetaInfo s_metaInfo;
		protected override Dvm.Message.MetaInfo Meta
		{
			get
			{
				return Brivabex.Protocol.Messages.UpdateWorldScoreAck.s_metaInfo;
			}
		}
	}
}
