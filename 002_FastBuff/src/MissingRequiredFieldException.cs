/*
 * Exception whose message is the name of the missing field.
 */
using System;

namespace FastBuff
{
    public class MissingRequiredFieldException : Exception
    {
        public MissingRequiredFieldException(string fieldName) 
            : base(fieldName)
        {
        }
    }
}
