namespace ProtoSharp.GeneratedCodes
{
	using ProtoSharp;


	public partial class _Protocol_Serializers_SerializerModule : IProtoSerializerModule
	{
	}
}
