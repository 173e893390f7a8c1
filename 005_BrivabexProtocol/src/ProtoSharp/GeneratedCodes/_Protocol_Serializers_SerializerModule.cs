namespace ProtoSharp.GeneratedCodes
{
	using ProtoSharp;
	using Protocol;


	public partial class _Protocol_Serializers_SerializerModule : IProtoSerializerModule
	{
	}
}
