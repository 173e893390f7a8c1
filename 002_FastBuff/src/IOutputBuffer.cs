namespace FastBuff
{
    /// <summary>
    /// Interface for buffer.
    /// </summary>
    public interface IOutputBuffer : IBuffer
    {
        void Add(byte value);

        void Add(byte[] values);

        void Add(byte[] values, int offset, int bytes);

        void Add(IOutputBuffer ob);

        /// <summary>
        /// pointer must stay valid for bytes readable bytes while the call runs.
        /// </summary>
        unsafe void Add(void* pointer, int bytes);

        /// <summary>
        /// Extends Size without writing, leaving room to fill in later.
        /// </summary>
        void AddSize(int bytes);

        /// <summary>
        /// Reset buffer but do not release buffer memory.
        /// </summary>
        void Reset();

        /// <summary>
        /// Increase capacity in order to contain bytes.
        /// </summary>
        /// <param name="bytes"></param>
        void EnsureFree(int bytes);
    }
}
