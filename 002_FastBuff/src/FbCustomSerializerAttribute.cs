using System;

namespace FastBuff
{
    /// <summary>
    /// Specifies a custom serializer for a type.
    /// It will be used instead of standard serializing rules.
    /// <para>
    /// Custom serializer is defined with 3 static methods in one class: Serialize_Static, Deserialize_Static and GetSerializationSize_Static.
    /// <para>
    /// Custom serialize example (<c>DateTimeSerializer.cs</c>):
    /// </para>
    /// <example>
    /// <code>
    /// using System;
    /// 
    /// namespace FastBuff.CustomSerializers
    /// {
    ///     [FbCustomSerializer(typeof(DateTime))]
    ///     public static class DateTimeSerializer
    ///     {
    ///         public static void Serialize_Static(BuffWriter bw, DateTime m)
    ///         {
    ///             if (bw == null)
    ///                 throw new ArgumentNullException("bw");
    /// 
    ///             bw.Add((byte)m.Kind);
    ///             bw.Add(m.Ticks, SignedIntegerEncoding.VarintZz);
    ///         }
    /// 
    ///         public static int GetSerializationSize_Static(DateTime m)
    ///         {
    ///             ulong ticks = Varint.EncodeZigZag(m.Ticks);
    ///             int size = Varint.GetSize(ticks);
    ///             return size + 1; // + 1 byte for DateTimeKind
    ///         }
    /// 
    ///         public static DateTime Deserialize_Static(BuffReader br)
    ///         {
    ///             if (br == null)
    ///                 throw new ArgumentNullException("br");
    /// 
    ///             var kind = (DateTimeKind)br.ReadByte();
    ///             var ticks = br.ReadLong(SignedIntegerEncoding.VarintZz);
    ///             
    ///             return new DateTime(ticks, kind);
    ///         }
    ///     }
    /// }
    /// </code>
    /// </example>
    /// </para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false)]
    public sealed class FbCustomSerializerAttribute : Attribute
    {
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public const string SerializeMethodName = "Serialize_Static";

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public const string DeserializeMethodName = "Deserialize_Static";

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public const string GetSerializationSizeMethodName = "GetSerializationSize_Static";

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public Type Type;
       
        /// <summary>
        /// Create a new attribute based on use defined type.
        /// </summary>
        public FbCustomSerializerAttribute(Type type)
        {
            // The target type is stored; the three static methods are found by the name constants
            // declared in this class, so a serializer must use exactly those names.
            Type = type;
        }
    }
}
