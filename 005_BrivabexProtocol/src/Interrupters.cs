using ProtoSharp;
using ProtoSharp.Runtime;
