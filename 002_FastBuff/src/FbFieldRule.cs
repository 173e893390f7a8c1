namespace FastBuff
{
    /// <summary>
    /// Default and Required share the value 0, so they cannot be told apart at runtime.
    /// </summary>
    public enum FbFieldRule
    {
        /// <summary>
        /// Always serialize this field.
        /// </summary>
        Required = 0,
        /// <summary>
        /// Only serialize this field if the value isn't null.
        /// </summary>
        Optional = 1,
        /// <summary>
        /// Same as <c>Required</c>.
        /// </summary>
        Default = 0,
        /// <summary>
        /// The field is a sequence of values.
        /// </summary>
        Repeated = 2,
        /// <summary>
        /// No rule is placed on the field.
        /// </summary>
        None = 3,
        /// <summary>
        /// The field is an array of values.
        /// </summary>
        Array = 4,
        /// <summary>
        /// The field is a nullable value, serialized only when it has a value.
        /// </summary>
        Nullable = 5
    }
}
