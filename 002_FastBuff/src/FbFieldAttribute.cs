using System;

namespace FastBuff
{
    /// <summary>
    /// Attribute that marks properties and fields that constitute the message.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class FbFieldAttribute : Attribute
    {
        /// <summary>
        /// Initializes new instance of FbFieldAttribute.
        /// </summary>
        /// <param name="tag">Tag of the field.</param>
        public FbFieldAttribute(byte tag)
        {
            // Tag uniqueness within a message is not checked here, so duplicate tags pass through
            // this constructor unchanged.
            Tag = tag;
        }

        /// <summary>
        /// Initializes new instance of FbFieldAttribute with a rule.
        /// </summary>
        /// <param name="tag">Tag of the field.</param>
        /// <param name="rule">Rule placed on the field.</param>
        public FbFieldAttribute(byte tag, FbFieldRule rule)
            : this(tag)
        {
            Rule = rule;
        }

        /// <summary>
        /// Tag of the field. Has to be unique among all tags of the message.
        /// </summary>
        public byte Tag { get; set; }
        /// <summary>
        /// Rule placed on the field that defines whether the field is to be serialied or not.
        /// Is required to be explicitly specified.
        /// </summary>
        public FbFieldRule Rule { get; set; }
        /// <summary>
        /// Encoding to use for the field. Available values depend on the field's type.
        /// Is required to be explicilty specified appropriately for the field.
        /// </summary>
        /// <example>
        /// Signed integer can be encoded as <see cref="FbFieldEncoding.Fixed"/>, <see cref="FbFieldEncoding.Varint"/> or
        /// <see cref="FbFieldEncoding.VarintZz"/>.
        /// <para>Default message can only be embedded as <see cref="FbFieldEncoding.Nested"/>.</para>
        /// <para><see cref="String"/> can be encoded in any or the following ways:
        /// <see cref="FbFieldEncoding.Utf8"/> (Length-delimited UTF8), <see cref="FbFieldEncoding.Ascii"/> (Length-delimited ASCII).
        /// </para>
        /// </example>
        public FbFieldEncoding Encoding { get; set; }
    }
}
