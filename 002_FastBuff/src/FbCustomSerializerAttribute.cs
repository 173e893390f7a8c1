using System;

namespace FastBuff
{
    /// <summary>
    /// Marks type that should have its serializer automatically generated in the given assembly.
    /// Using this attribute for given type marks that type as message.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public class FbCustomSerializerAttribute : Attribute
    {
        /// <summary>
        /// Initializes new instance of FbCustomSerializerAttribute.
        /// </summary>
        /// <param name="messageType">Type of messages to generate serializer for.</param>
        public FbCustomSerializerAttribute(Type messageType)
        {
            // The type is stored as given; a null argument is not rejected here.
            MessageType = messageType;
        }

        /// <summary>
        /// Type of messages to generate serializer for.
        /// </summary>
        public Type MessageType { get; set; }
    }
}
