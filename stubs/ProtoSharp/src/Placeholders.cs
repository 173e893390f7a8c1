// Stand-in for the ProtoSharp runtime, written from its callers. These namespaces are imported by
// generated code that names no type from them; each holds one placeholder so the imports resolve.
namespace ProtoSharp.Runtime { internal static class NamespacePlaceholder { } }
namespace ProtoSharp.Converters { internal static class NamespacePlaceholder { } }
namespace ProtoSharp.Serializers { internal static class NamespacePlaceholder { } }
namespace ProtoSharp.Rpc { internal static class NamespacePlaceholder { } }
namespace ProtoSharp.Rpc.Transport { internal static class NamespacePlaceholder { } }
namespace ProtoSharp.Utils { internal static class NamespacePlaceholder { } }
namespace ProtoSharp.Encoding { internal static class NamespacePlaceholder { } }
namespace ProtoSharp.MessageDispatch { internal static class NamespacePlaceholder { } }
