namespace FastBuff
{
    /// <summary>
    /// Base interface for custom serializers.
    /// </summary>
    public interface ISerializer<T>
    {
        void Serialize(BuffWriter bw, T m);

        T Deserialize(BuffReader br);

        /// <summary>
        /// Must return exactly the number of bytes Serialize writes.
        /// </summary>
        int GetSerializationSize(T m);
    }
}
