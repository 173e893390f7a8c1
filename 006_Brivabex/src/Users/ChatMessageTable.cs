/*
 * Reads a user's stored chat messages for one room as a coroutine on the database object. Find
 * starts the query and returns a WaitForResult handle at once. CoFind fills the handle when the
 * rows arrive.
 */
using System.Collections;
using System.Collections.Generic;
using Brivabex.Protocol.Messages;
using ProtoSharp;

namespace Brivabex.Users
{
    internal class ChatMessageTable : DbTable
    {
        private User m_user;

        public ChatMessageTable(User user) : base(user.Db)
        {
            m_user = user;
        }

        public WaitForResult<IList<ChatMessage>> Find(ulong chatRoomId, uint maxCount, ulong minSequence = 0)
        {
            var result = new WaitForResult<IList<ChatMessage>>();
            Db.StartCoroutine(CoFind(result, chatRoomId, maxCount, minSequence));
            return result;
        }

        private IEnumerator CoFind(WaitForResult<IList<ChatMessage>> result, ulong chatRoomId, uint maxCount, ulong minSequence = 0)
        {
            // The query takes the newest maxCount messages with sequence ≥ minSequence, in
            // descending order. Note that {3} is minSequence and {2} is maxCount.
            var reader = Db.Execute<Db.ExecuteReader>(string.Format("SELECT `Data` FROM `ChatMessage` WHERE `UserId` = {0} AND `ChatRoomId` = {1} AND `Sequence` >= {3} ORDER BY `Sequence` DESC LIMIT {2}", m_user.Entity.UserId, chatRoomId, maxCount, minSequence));
            yield return reader;

            var messages = new ChatMessage[reader.Table.Rows.Count];
            for (int i = 0; i < reader.Table.Rows.Count; i++)
            {
                var row = reader.Table.Rows[i];
                var data = (byte[])row[0];
                // Rows are written from the end, so the array comes out in ascending order.
                // Example: sequences 9, 8 and 7 land at indexes 2, 1 and 0. No rows gives an empty
                // array.
                messages[reader.Table.Rows.Count - 1 - i] = ProtoSerializer<ChatMessage>.Deserialize(data);
            }
            result.Value = messages;
        }
    }
}
