// Stand-in for the ProtoSharp runtime, written from its callers: the exceptions it throws.
using System;

namespace ProtoSharp
{
    /// <summary>Base of every malformed-input error of the runtime.</summary>
    public class ProtoException : Exception
    {
        public ProtoException() { }
        public ProtoException(string message) : base(message) { }
        public ProtoException(string message, Exception inner) : base(message, inner) { }
    }

    public class ProtoMissingRequiredFieldException : ProtoException
    {
        public ProtoMissingRequiredFieldException(Type messageType, int tag, string fieldName)
            : base($"Required field {fieldName} (tag {tag}) of {messageType?.FullName} is missing.")
        {
            MessageType = messageType;
            Tag = tag;
            FieldName = fieldName;
        }

        public Type MessageType { get; }
        public int Tag { get; }
        public string FieldName { get; }
    }

    /// <summary>A null element in a repeated field.</summary>
    public class ProtoNullValueException : ProtoException
    {
        public ProtoNullValueException() : base("A repeated field holds a null element.") { }
    }

    /// <summary>Truncated or malformed bytes.</summary>
    public class ProtoMalformedException : ProtoException
    {
        public ProtoMalformedException(string message) : base(message) { }
    }

    /// <summary>No serializer can be found or built for a type.</summary>
    public class ProtoSerializerNotFoundException : ProtoException
    {
        public ProtoSerializerNotFoundException(Type type, string reason)
            : base($"No ProtoSharp serializer for {type?.FullName}: {reason}") { }
    }
}
