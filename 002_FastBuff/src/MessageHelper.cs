/*
 * Writes and reads a sequence of messages framed by one total byte count. Add sums GetSequenceSize
 * of each message size, so each serialize call is expected to write its own length prefix and
 * body. ReadMessageSeq reads that total and deserializes until the cursor reaches the end it
 * marks.
 */
using System;
using System.Collections.Generic;

namespace FastBuff
{
    public static class MessageHelper
    {
        public static void Add<TMessage>(this BuffWriter bw,
            IEnumerable<TMessage> values, Func<TMessage, int> getSize, Action<BuffWriter, TMessage> serialize)
        {
            if (values == null)
                throw new ArgumentNullException(nameof(values));

            var bytes = 0;
            foreach (var i in values)
            {
                // A null element throws during the sizing pass, before anything is written.
                if (i == null)
                    throw new ArgumentNullException(nameof(values), "null element");

                var byteCount = getSize(i);
                bytes += BuffWriter.GetSequenceSize(byteCount);
            }

            if (bytes == 0)
            {
                // An empty sequence writes one zero byte.
                bw.Add((sbyte)0);
                return;
            }

            bw.Add(unchecked((uint)bytes), true);
            foreach (var i in values)
            {
                serialize(bw, i);
            }
        }

        /// <summary>
        /// Lazy iterator: nothing is read until the result is enumerated, and enumerating it twice
        /// reads from the reader twice.
        /// </summary>
        public static IEnumerable<TMessage> ReadMessageSeq<TMessage>(this BuffReader br, Func<BuffReader, TMessage> deserialize)
        {
            var totalBytes = (int)br.ReadUInt(true);
            if (totalBytes > 0)
            {
                br.EnsureBytes(totalBytes);
                var cursor = br.Cursor + totalBytes;
                while (br.Cursor < cursor)
                    yield return deserialize(br);

                // Throws when the last message ran past the total.
                if (br.Cursor != cursor)
                    throw new MalformedMessageSeqException();
            }
        }

        class MalformedMessageSeqException : Exception
        {
            public MalformedMessageSeqException() { }
        }
    }
}
