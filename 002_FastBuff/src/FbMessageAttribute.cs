using System;

namespace FastBuff
{
    /// <summary>
    /// Attribute that marks a class/struct as a FastBuff message that a serializer should be generated for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public class FbMessageAttribute : Attribute
    {
        /// <summary>
        /// Attribute that marks a class/struct as a FastBuff message that a serializer should be generated for.
        /// </summary>
        public FbMessageAttribute()
        {
        }
    }
}
