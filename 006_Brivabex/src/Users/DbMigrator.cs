/*
 * Runs numbered SQLite schema migrations for the chat storage, each at most once per database. The
 * constructor registers each step under a version number in a sorted list, so Migrate always walks
 * them in ascending version order, whatever order they were added in. Migrate first makes sure the
 * version table exists. It then skips every version already recorded there. Each remaining step
 * runs in its own transaction together with the insert of its version row, so a step is recorded
 * only when its schema change commits too.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using Brivabex.Protocol.Utils;

namespace Brivabex.Users
{
    internal class DbMigrator : CmObject
    {
        public DbMigrator(SqliteConnection connection)
        {
            m_connection = connection;

            // Versions must be unique: SortedList.Add throws ArgumentException on a duplicate key.
            // A new step needs a new, higher number so that existing databases pick it up.
            AddMigration(1, CreateChatRoomTable);
            AddMigration(2, CreateChatMessageTable);
            AddMigration(3, CreateChatMessageIndex);
            AddMigration(4, AddUnremindMessageSeq);
            AddMigration(5, AddVisible);
            AddMigration(6, AddFetchedMessageSeq);
        }

        public void Migrate()
        {
            // Uses IF NOT EXISTS, so calling Migrate on every start is harmless once the table
            // exists.
            CreateVersionTable();

            foreach (var kv in m_migrations)
            {
                if (!IsMigrationExist(kv.Key))
                {
                    RunMigration(kv.Key, kv.Value);
                }
            }
        }

        private void CreateChatRoomTable()
        {
            Execute(
@"CREATE TABLE `ChatRoom` (
				`UserId`				INTEGER NOT NULL,
				`Id`					INTEGER NOT NULL,
				`Uid`					TEXT NOT NULL,
				`ReadMessageSequence`	INTEGER NOT NULL,
				`UnreadMessageSequence`	INTEGER NOT NULL,
				`CreateTime`			INTEGER NOT NULL,
				`UpdateTime`			INTEGER NOT NULL,
				`LastMessageText`		TEXT NOT NULL,
				PRIMARY KEY(`UserId`, `Id`)
			);");
        }

        private void CreateChatMessageTable()
        {
            Execute(
@"CREATE TABLE `ChatMessage` (
				`UserId`				INTEGER NOT NULL,
				`ChatRoomId`			INTEGER NOT NULL,
				`Sequence`				INTEGER NOT NULL,
				`Timestamp`				INTEGER NOT NULL,
				`Data`					BLOB NOT NULL,
				PRIMARY KEY(`UserId`, `ChatRoomId`, `Sequence`)
			);");
        }

        private void CreateChatMessageIndex()
        {
            Execute(
@"CREATE INDEX `ChatMessage_UserId_ChatRoomId_Timestamp` 
				ON `ChatMessage` (`UserId`, `ChatRoomId`, `Timestamp`);");
        }

        private void AddUnremindMessageSeq()
        {
            // SQLite only accepts a NOT NULL column added by ALTER TABLE when it has a non-NULL
            // default, and existing rows take that default (0 here).
            Execute(
@"ALTER TABLE `ChatRoom`
				ADD `UnremindMessageSequence` INTEGER NOT NULL DEFAULT 0;");
        }

        private void AddVisible()
        {
            Execute(
@"ALTER TABLE `ChatRoom`
				ADD `Visible` INTEGER NOT NULL DEFAULT 1;");
        }

        private void AddFetchedMessageSeq()
        {
            Execute(
@"ALTER TABLE `ChatRoom`
				ADD `FetchedMessageSequence` INTEGER NOT NULL DEFAULT 0;");
        }

        /// <summary>
        /// Deletes the rows of both chat tables but keeps their schema and the MigrationVersion
        /// rows, so no migration reruns afterwards.
        /// </summary>
        private void ClearTables()
        {
            Execute(
@"DELETE FROM `ChatRoom`;");
            Execute(
@"DELETE FROM `ChatMessage`;");
        }

        private void AddMigration(int version, Action migration)
        {
            m_migrations.Add(version, migration);
        }

        private void CreateVersionTable()
        {
            Execute(
@"CREATE TABLE IF NOT EXISTS `MigrationVersion` ( 
	`Version` INTEGER NOT NULL, 
	`Timestamp` INTEGER NOT NULL,
	PRIMARY KEY(`Version`) )");
        }

        private bool IsMigrationExist(int key)
        {
            var value = ExecuteScalar(string.Format(
@"SELECT `Version` FROM `MigrationVersion` WHERE `Version` = {0}", key));
            // ExecuteScalar returns null when the query yields no row, so a non-null value means
            // this version was already applied.
            return value != null;
        }

        private void RunMigration(int version, Action migration)
        {
            // The schema change and its version row share this transaction. If the migration
            // throws, Commit is never reached, the version stays unrecorded, and the exception
            // leaves Migrate with later versions not yet run.
            m_transaction = m_connection.BeginTransaction();
            migration();
            Execute(string.Format(
@"INSERT INTO `MigrationVersion`
				(`Version`, `Timestamp`)
				VALUES
				({0}, {1})", version, ServerTimeHelper.TimestampNow));
            m_transaction.Commit();
            m_transaction = null;
        }

        private void Execute(string sql)
        {
            CreateCommand(sql).ExecuteNonQuery();
        }

        private object ExecuteScalar(string sql)
        {
            return CreateCommand(sql).ExecuteScalar();
        }

        private SqliteCommand CreateCommand(string sql)
        {
            // Passes the current transaction, which is set only inside RunMigration, so statements
            // issued during a migration join it.
            var command = new SqliteCommand(sql, m_connection, m_transaction);
            return command;
        }

        private SqliteConnection m_connection;
        private SqliteTransaction m_transaction;
        private SortedList<int, Action> m_migrations = new SortedList<int, Action>();
    }
}
