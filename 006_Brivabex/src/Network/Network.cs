/*
 * Runs TCP connections over the asynchronous Begin/End socket API. Connection wraps a connected
 * socket: a receive loop hands a copy of each chunk of incoming bytes to a callback, and outgoing
 * bytes are queued so that only one send is in flight at a time. Connector produces a Connection
 * by connecting out, after an optional DNS lookup, and ListeningPort produces them by accepting on
 * a bound port. Connection and ListeningPort count their outstanding operations in a
 * PendingIOCounter; closing the socket makes those operations finish, and disposal waits for the
 * count to drain. An operation that completes synchronously is handled in the loop of the method
 * that started it, and its callback returns early, so each completion is processed once.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

using System.Net;
using System.Net.Sockets;
using Dvm;



namespace Brivabex.Network
{
	public sealed class Connection: DisposableObject
	{
		public sealed class Config: Dvm.IConfigBlock
		{
			/// <summary>
			/// Length of the single array that every BeginReceive fills, so one onReceive call gets
			/// at most this many bytes.
			/// </summary>
			public uint ReceiveBufferSize;
			/// <summary>
			/// Size of each fixed room in the BytesQueue that holds data queued while a send is in
			/// flight.
			/// </summary>
			public uint SendBufferSize;

			/// <summary>
			/// Zero leaves the socket's own buffer size unchanged; any other value is cast to int
			/// and applied in the Connection constructor.
			/// </summary>
			public uint SocketReceiveBufferSize;
			public uint SocketSendBufferSize;

			/// <summary>
			/// Only the two application buffer sizes must be nonzero; zero is allowed for the
			/// socket sizes.
			/// </summary>
			public void Validate()
			{
				if (ReceiveBufferSize == 0) {
					throw new ArgumentException("ReceiveBufferSize must > 0");
				}
				if (SendBufferSize == 0) {
					throw new ArgumentException("SendBufferSize must > 0");
				}
			}

		}

		/// <summary>
		/// Snapshot built by StatCounter.Data; the three times are whole seconds.
		/// </summary>
		public sealed class StatInfo
		{
			public ulong ReceivedBytes;
			public ulong SentBytes;
			public ulong SendQueueBytes;
			public uint ConnectionTime;
			public uint ReceiveIdleTime;
			public uint SendIdleTime;
		}

		// internal constructor, for ListeningPort and Connector only
		internal Connection (Socket socket, Config config)
		{
			config.Validate ();

			m_socket = socket;
			// Linger on with a zero timeout makes Close reset the connection at once instead of
			// lingering to flush unsent data.
			m_socket.LingerState = new LingerOption (true, 0);
			// Endpoints are captured here so the properties still answer after the socket is
			// closed.
			m_remoteEp = (IPEndPoint)m_socket.RemoteEndPoint;
			m_localEp = (IPEndPoint)m_socket.LocalEndPoint;
			m_config = config;

			// OnNoPendingIO, the callback given to the counter, disposes this connection and then
			// raises onDisconnect.
			m_pendingIO = new PendingIOCounter (OnNoPendingIO);
			if (config.SocketReceiveBufferSize > 0) {
				m_socket.ReceiveBufferSize = (int)config.SocketReceiveBufferSize;
			}
			if (config.SocketSendBufferSize > 0) {
				m_socket.SendBufferSize = (int)config.SocketSendBufferSize;
			}

			m_receiveBuffer = new Byte[m_config.ReceiveBufferSize];

			m_sendBuffer = new SendBuffer (this);
		}

		/// <summary>
		/// Starts the receive loop and may be called only once; onReceive returns false to stop
		/// receiving, and onDisconnect may be null.
		/// </summary>
		public void Receive (Func<byte[], bool> onReceive, Action onDisconnect)
		{
			if (onReceive == null) {
				throw new ArgumentNullException ("onReceive");
			}
			if (m_onReceive != null) {
				throw new InvalidOperationException ("Call Receive method more than one time");
			}
			// Both callbacks are stored before the first BeginReceive because a completion may
			// call m_onReceive immediately.
			m_onReceive = onReceive;
			m_onDisconnect = onDisconnect;

			Receive ();
		}

		protected override void DisposeManaged()
		{
			// m_receiveThreadId is set only while m_onReceive runs; disposing from inside it would
			// wait on the very receive whose callback is still on the stack.
			if (m_receiveThreadId >= 0 && m_receiveThreadId == Thread.CurrentThread.ManagedThreadId) {
				// cause deadlock because this method is waiting for IO thread to finish
				throw new InvalidOperationException ("Can't call Dispose in OnReceive");
			}

			// Closing first makes every pending receive and send complete, so WaitForZero can
			// return.
			m_socket.Close ();
			m_pendingIO.WaitForZero ();
			m_pendingIO.Dispose ();

			base.DisposeManaged ();
		}

		public void ShutdownAndDispose()
		{
			// Once all queued data is sent, the send side is shut down and then m_socket.Close
			// runs as the completion action.
			m_sendBuffer.ShutdownRequest (m_socket.Close);
		}

		public void Shutdown()
		{
			// Half-closes only the send direction after the queue drains; the socket stays open
			// for receiving.
			m_sendBuffer.ShutdownRequest (null);
		}

		private void OnNoPendingIO()
		{
			Dispose ();
			if (m_onDisconnect != null) {
				m_onDisconnect ();
			}
		}

		/// <summary>
		/// One Increase covers the outstanding receive. Synchronous completions are processed in
		/// this loop, reusing that count; when the peer closes or onReceive returns false, nothing
		/// stays pending, so the count is dropped here. For an asynchronous completion, OnReceive
		/// takes over the count.
		/// </summary>
		private void Receive()
		{
			m_pendingIO.Increase ();
			bool failed = true;

			try {
				while (true) {
					IAsyncResult ar = m_socket.BeginReceive (m_receiveBuffer, 0, m_receiveBuffer.Length, SocketFlags.None, OnReceive, null);
					if (!ar.CompletedSynchronously) {
						break;
					}
					if (!ProcessReceive (ar)) {
						m_pendingIO.Decrease ();
						break;
					}
				}
				failed = false;
			}
			catch(ObjectDisposedException) {
				// nothing to do
			}
			catch(SocketException ex) {
				if (!IsKnownIoError (ex.SocketErrorCode)) {
					throw;
				}
			}
			finally {
				// Any exception leaves failed set, so the count is released even when an unknown
				// socket error is rethrown.
				if (failed) {
					m_pendingIO.Decrease ();
				}
			}
		}

		private bool ProcessReceive(IAsyncResult ar)
		{
			// EndReceive returns 0 when the peer has closed its sending side, which ends the loop.
			int bytes = m_socket.EndReceive (ar);
			if (bytes > 0) {
				m_stat.AddReceived (bytes);
				// The callback gets its own copy because m_receiveBuffer is reused by the next
				// BeginReceive.
				byte[] data = new byte[bytes];
				Array.Copy (m_receiveBuffer, data, bytes);

				m_receiveThreadId = Thread.CurrentThread.ManagedThreadId;
				try {
					return m_onReceive (data);
				}
				finally {
					m_receiveThreadId = -1;
				}
			}
			else {
				return false;
			}
		}

		private void OnReceive(IAsyncResult ar)
		{
			// Synchronous completions are handled by the loop in Receive.
			if (ar.CompletedSynchronously) {
				return;
			}

			try {
				if (ProcessReceive (ar)) {
					// Receive increments the count for the next operation before the finally below
					// releases this one, so the count stays above zero across the hand-off.
					Receive ();
				}
			}
			catch(ObjectDisposedException) {
				// nothing to do
			}
			catch(SocketException ex) {
				if (!IsKnownIoError (ex.SocketErrorCode)) {
					throw;
				}
			}
			finally {
				m_pendingIO.Decrease ();
			}
		}

		/// <summary>
		/// Same counting pattern as Receive. On failure the send buffer is discarded, so later Send
		/// calls drop their data instead of queueing it behind a send that will never complete.
		/// </summary>
		private void Send(SendBuffer.Buffer buffer)
		{
			m_pendingIO.Increase ();
			bool failed = true;

			try {
				while (true) {
					IAsyncResult ar = m_socket.BeginSend (buffer.Data, (int)buffer.Offset, (int)buffer.RemainingSize, SocketFlags.None, OnSend, buffer);
					if (!ar.CompletedSynchronously) {
						break;
					}
					buffer = ProcessSend (ar);
					if (buffer == null) {
						m_pendingIO.Decrease ();
						break;
					}
				}
				failed = false;
			}
			catch(ObjectDisposedException) {
				// nothing to do
			}
			catch(SocketException ex) {
				if (!IsKnownIoError (ex.SocketErrorCode)) {
					throw;
				}
			}
			finally {
				if (failed) {
					m_sendBuffer.Discard ();
					m_pendingIO.Decrease ();
				}
			}
		}

		/// <summary>
		/// Returns the next buffer to send, or null to stop. Example: with RemainingSize 1000 and
		/// 600 bytes sent, Pass(600) moves the offset and the remaining 400 are resent from the
		/// same array. Sending those 400 goes to GetNext(400), which completes the buffer and loads
		/// the next queued room or returns null.
		/// </summary>
		private SendBuffer.Buffer ProcessSend(IAsyncResult ar)
		{
			int bytes = m_socket.EndSend (ar);
			if (bytes <= 0) {
				m_sendBuffer.Discard ();
				return null;
			}

			m_stat.UpdateSent (bytes);
			var buffer = (SendBuffer.Buffer)ar.AsyncState;
			if (bytes < (long)buffer.RemainingSize) {
				buffer.Pass ((uint)bytes);
				return buffer;
			}
			else {
				return m_sendBuffer.GetNext ((uint)bytes);
			}
		}

		private void OnSend(IAsyncResult ar)
		{
			if (ar.CompletedSynchronously) {
				return;
			}
			// Stays true if an exception escapes, so the finally discards the send buffer.
			bool discard = true;

			try {
				SendBuffer.Buffer buffer = ProcessSend (ar);
				if (buffer != null) {
					Send (buffer);
				}
				discard = false;
			}
			catch(ObjectDisposedException) {
				// nothing to do
			}
			catch(SocketException ex) {
				if (!IsKnownIoError (ex.SocketErrorCode)) {
					throw;
				}
			}
			finally {
				if (discard) {
					m_sendBuffer.Discard();
				}
				// Pairs with the Increase in the Send call that started this operation.
				m_pendingIO.Decrease ();
			}
		}

		/// <summary>
		/// Ignores calls whose arrays hold no bytes, and calls made once the pending count is zero.
		/// Add returns a buffer only when no send is in flight, so exactly one caller starts the
		/// send chain. Add throws once a shutdown has been requested.
		/// </summary>
		public void Send(params Byte[][] dataArray)
		{
			int totalBytes = CheckDataArray (dataArray);
			if (totalBytes == 0) {
				return;
			}

			if (m_pendingIO.IsZero) {
				return;
			}

			// Queued bytes are counted before sending; UpdateSent subtracts them as they go out.
			m_stat.AddSendQueue (totalBytes);
			SendBuffer.Buffer buffer = m_sendBuffer.Add (dataArray, totalBytes);
			if (buffer != null) {
				Send (buffer);
			}
		}

		/// <summary>
		/// Rejects a null or empty array and null elements; zero-length elements are allowed and
		/// add nothing to the total.
		/// </summary>
		private static int CheckDataArray(Byte[][] dataArray)
		{
			if (dataArray == null) {
				throw new ArgumentNullException ("dataArray");
			}
			if (dataArray.Length == 0) {
				throw new ArgumentException ("empty dataArray", "dataArray");
			}
			int totalBytes = 0;
			for (int arrayIndex = 0; arrayIndex < dataArray.Length; ++arrayIndex) {
				Byte[] data = dataArray [arrayIndex];
				if (data == null) {
					throw new ArgumentNullException ("data element in dataArray");
				}
				totalBytes += data.Length;
			}
			return totalBytes;
		}

		/// <summary>
		/// Errors in this set are swallowed by the I/O methods; any other socket error is rethrown.
		/// </summary>
		private static bool IsKnownIoError(SocketError error)
		{
			// OperationAborted is what closing the socket gives the I/O still pending on it.
			return (error == SocketError.ConnectionReset) || (error == SocketError.ConnectionAborted) || (error == SocketError.TimedOut)
				|| (error == SocketError.OperationAborted);
		}

		public bool Connected {
			get {
				return m_socket.Connected;
			}
		}

		public IPEndPoint RemoteEndPoint {
			get {
				return m_remoteEp;
			}
		}

		public IPEndPoint LocalEndPoint {
			get {
				return m_localEp;
			}
		}

		/// <summary>
		/// Each read builds a new snapshot.
		/// </summary>
		public StatInfo Stat {
			get {
				return m_stat.Data;
			}
		}

		// my sending buffer; bytes in dataArray will be copied into buffer, no longer touched in the call.
		// If dataArray is already in the buffer, don't change the array passed to my function, so the data array can be resend.
		private class SendBuffer
		{
			/// <summary>
			/// An array plus its used size and a send offset; Data can be longer than the size when
			/// it is a BytesQueue room.
			/// </summary>
			public class Buffer
			{
				public Buffer(Byte[] data, uint size)
				{
					if (size > data.Length) {
						throw new ArgumentException ("size > data.Length");
					}
					Reset (data, size);
				}

				public void Reset(Byte[] data, uint size)
				{
					m_data = data;
					m_size = size;
					m_offset = 0;
				}

				/// <summary>
				/// Returns true once every byte up to the size has been passed.
				/// </summary>
				public bool Pass(uint bytes)
				{
					if (m_offset + bytes > m_size) {
						throw new ArgumentException ("m_offset + bytes > m_size");
					}
					m_offset += bytes;
					return m_offset == m_size;
				}

				public Byte[] Data {
					get {
						return m_data;
					}
				}

				public uint Offset {
					get {
						return m_offset;
					}
				}

				public uint RemainingSize {
					get {
						return m_size - m_offset;
					}
				}

				private Byte[] m_data;
				private uint m_size;
				private uint m_offset;
			}

			/// <summary>
			/// Guards m_sending, m_bytesQueue and m_shutdown, which user threads and I/O completion
			/// threads both change.
			/// </summary>
			private object m_lock = new object ();

			public SendBuffer(Connection connection)
			{
				m_connection = connection;
				m_bytesQueue = new BytesQueue (connection.m_config.SendBufferSize);
			}

			// returns non-null if BeginSend needed
			public Buffer Add(byte[][] dataArray, int totalBytes)
			{
				if (totalBytes == 0) {
					throw new ArgumentException ("totalBytes == 0");
				}

				lock (m_lock) {
					if (m_shutdown != ShutdownState.None) {
						throw new InvalidOperationException ("No more send call is allowed after disconnected");
					}
					if (m_bytesQueue == null) {
						// not able to send anymore
						return null;
					}

					// With nothing in flight, the blocks are joined into one array of the exact
					// total size, which becomes the buffer to send. Otherwise they are copied into
					// the queue, so the caller's arrays are not held.
					if (m_sending == null) {
						byte[] joined = JoinDataArray (dataArray, totalBytes);
						m_sending = new Buffer (joined, (uint)joined.Length);
						return m_sending;
					}
					else {
						foreach (byte[] block in dataArray) {
							if (block.Length > 0) {
								m_bytesQueue.Enqueue (block);
							}
						}
						return null;
					}
				}
			}

			private static Byte[] JoinDataArray(Byte[][] dataArray, int totalBytes)
			{
				byte[] joined = new byte[totalBytes];
				int offset = 0;
				for (int i = 0; i < dataArray.Length; ++i) {
					Byte[] block = dataArray [i];
					if (block.Length > 0) {
						Array.Copy (block, 0, joined, offset, block.Length);
						offset += block.Length;
					}
				}
				return joined;
			}

			// returns next Buffer to BeginSend, null if no more sending
			public Buffer GetNext(uint sentBytes)
			{
				// Called after a full buffer has been sent.
				lock (m_lock) {
					if (m_shutdown == ShutdownState.Done) {
						throw new InvalidOperationException ("Can't get next bytes to send after shutdown");
					}

					if (m_sending == null) {
						throw new InvalidOperationException ("No sending being in progress");
					}

					// Once the current buffer is finished, the next room is loaded into the same
					// Buffer object. When the queue is empty, m_sending becomes null so the next
					// Add starts a new send, and a deferred shutdown runs now that the last byte
					// has gone.
					if (m_sending.Pass (sentBytes)) {
						if (m_bytesQueue.IsEmpty) {
							m_sending = null;
							if (m_shutdown == ShutdownState.Request) {
								Shutdown ();
							}
						}
						else {
							uint size;
							byte[] data = m_bytesQueue.Dequeue (out size);
							m_sending.Reset (data, size);
						}
					}

					return m_sending;
				}
			}

			public void ShutdownRequest(Action onShutdown)
			{
				// Only the first request counts. It runs at once if nothing is in flight or
				// queued; otherwise GetNext runs it after the last send.
				lock (m_lock) {
					if (m_shutdown == ShutdownState.None) {
						m_onShutdown = onShutdown;
						if ((m_sending == null) && ((m_bytesQueue == null) || m_bytesQueue.IsEmpty)) {
							Shutdown ();
						}
						else {
							m_shutdown = ShutdownState.Request;
						}
					}
				}
			}

			private enum ShutdownState
			{
				None,
				Request,
				Done
			}

			/// <summary>
			/// Called with m_lock held. Refused or reset connections are tolerated during the
			/// half-close. Nulling the queue stops further queueing.
			/// </summary>
			private void Shutdown()
			{
				if (m_shutdown == ShutdownState.Done) {
					throw new InvalidOperationException ();
				}
				try {
					if (m_connection.m_socket.Connected) {
						m_connection.m_socket.Shutdown (SocketShutdown.Send);
					}
				}
				catch(SocketException ex) {
					if ((ex.SocketErrorCode != SocketError.ConnectionRefused) &&
						(ex.SocketErrorCode != SocketError.ConnectionReset)) {
						throw;
					}
				}
				if (m_onShutdown != null) {
					m_onShutdown ();
					m_onShutdown = null;
				}
				m_bytesQueue = null;
				m_shutdown = ShutdownState.Done;
			}

			/// <summary>
			/// Used after a send error; Add then returns null and its data is dropped.
			/// </summary>
			public void Discard()
			{
				lock (m_lock) {
					m_sending = null;
					m_bytesQueue = null;
				}
			}

			/// <summary>
			/// Holds queued bytes in fixed-size rooms so that many small writes do not each
			/// allocate an array.
			/// </summary>
			private class BytesQueue
			{
				public BytesQueue(uint roomSize)
				{
					m_roomSize = roomSize;
					// Marking the last room as full makes the first Enqueue allocate a room.
					m_lastRoomBytes = roomSize;
				}

				/// <summary>
				/// Example: with rooms of 4 bytes, enqueueing 6 bytes fills one room and puts 2
				/// bytes in a second; enqueueing 3 more adds 2 to the second room and starts a
				/// third room with 1.
				/// </summary>
				public void Enqueue(Byte[] data)
				{
					uint remaining = (uint)data.Length;
					while (remaining > 0) {
						if (m_lastRoomBytes == m_roomSize) {
							var newRoom = new byte[m_roomSize];
							m_rooms.Enqueue (newRoom);
							m_lastRoom = newRoom;
							m_lastRoomBytes = 0;
						}
						uint copied = Math.Min (remaining, m_roomSize - m_lastRoomBytes);
						Array.Copy (data, data.Length - remaining, m_lastRoom, m_lastRoomBytes, copied);
						m_lastRoomBytes += copied;
						remaining -= copied;
					}
				}

				// data room may longer than actual size
				public Byte[] Dequeue(out uint size)
				{
					if (m_rooms.Count == 0) {
						throw new InvalidOperationException ("No bytes can be dequeued");
					}
					var room = m_rooms.Dequeue ();
					// Every room but the last is full. Dequeuing the last room resets
					// m_lastRoomBytes to full, so the next Enqueue opens a new room and never
					// writes into the array now being sent.
					if (m_rooms.Count == 0) {
						size = m_lastRoomBytes;
						m_lastRoom = null;
						m_lastRoomBytes = m_roomSize;
					}
					else {
						size = m_roomSize;
					}
					return room;
				}

				public bool IsEmpty {
					get {
						return m_rooms.Count == 0;
					}
				}

				uint m_roomSize;
				Queue<byte[]> m_rooms = new Queue<byte[]> ();
				byte[] m_lastRoom;
				uint m_lastRoomBytes;
			}

			private Connection m_connection;
			private Buffer m_sending; // null if not
			private BytesQueue m_bytesQueue; // null after shutdown or error occurred
			private ShutdownState m_shutdown;
			private Action m_onShutdown;
		}

		/// <summary>
		/// Byte totals use Interlocked adds; times are Environment.TickCount milliseconds, and Data
		/// reports them divided by 1000 as seconds.
		/// </summary>
		private class StatCounter
		{
			public StatCounter()
			{
				m_startTime = Environment.TickCount;
				m_lastReceivedTime = m_startTime;
				m_lastSentTime = m_startTime;
			}

			public void AddReceived(long bytes)
			{
				m_lastReceivedTime = Environment.TickCount;
				Interlocked.Add (ref m_receivedBytes, bytes);
			}

			public void AddSendQueue(int bytes)
			{
				Interlocked.Add (ref m_sendQueueBytes, bytes);
			}

			public void UpdateSent(int bytes)
			{
				m_lastSentTime = Environment.TickCount;
				Interlocked.Add (ref m_sentBytes, bytes);
				Interlocked.Add (ref m_sendQueueBytes, -bytes);
			}

			public StatInfo Data {
				get {
					var info = new StatInfo ();
					int now = Environment.TickCount;
					info.ConnectionTime = (uint)Dvm.TickCount.Delta (m_startTime, now) / 1000;
					info.ReceiveIdleTime = (uint)Dvm.TickCount.Delta (m_lastReceivedTime, now) / 1000;
					info.SendIdleTime = (uint)Dvm.TickCount.Delta (m_lastSentTime, now) / 1000;
					info.ReceivedBytes = (ulong)m_receivedBytes;
					info.SentBytes = (ulong)m_sentBytes;
					info.SendQueueBytes = (ulong)m_sendQueueBytes;
					return info;
				}
			}

			private int m_startTime;
			private int m_lastReceivedTime;
			private int m_lastSentTime;
			private int m_sendQueueBytes;
			private long m_sentBytes;
			private long m_receivedBytes;
		}

		private Socket m_socket;
		private IPEndPoint m_remoteEp;
		private IPEndPoint m_localEp;
		private Config m_config;
		private PendingIOCounter m_pendingIO;
		private Action m_onDisconnect;
		private Byte[] m_receiveBuffer;
		private Func<byte[],bool> m_onReceive;
		private SendBuffer m_sendBuffer;
		private int m_receiveThreadId = -1;
		private StatCounter m_stat = new StatCounter ();
	}


	/// <summary>
	/// Starts connecting in the constructor. The result reaches the caller through onConnect, or
	/// through m_done and FetchConnection. Whoever receives a non-null connection owns it;
	/// otherwise Dispose disposes it.
	/// </summary>
	public sealed class Connector: DisposableObject
	{
		// creater is in charge of disposing connection in the callback
		public Connector(IPEndPoint remote, Connection.Config config, Action<Connection> onConnect = null, IPEndPoint bind = null)
			:this(config, onConnect, bind)
		{
			m_remote = remote;
			Connect ();
		}

		// creater is in charge of disposing connection in the callback
		public Connector(string host, ushort port, Connection.Config config, Action<Connection> onConnect = null, IPEndPoint bind = null)
			:this(config, onConnect, bind)
		{
			IPAddress address;
			if (IPAddress.TryParse (host, out address)) {
				m_remote = new IPEndPoint (address, port);
				Connect ();
			}
			else {
				// IPAddress.None marks the address as unresolved until OnDns fills it in; Remote
				// returns null until then.
				m_remote = new IPEndPoint (IPAddress.None, port);
				Dns.BeginGetHostAddresses (host, OnDns, null);
			}
		}

		/// <summary>
		/// Returns whether the attempt has finished; con is null until then or after a failure.
		/// Fetching a non-null connection gives it to the caller.
		/// </summary>
		public bool FetchConnection(out Connection con)
		{
			lock (m_lock) {
				if (m_done == null) {
					throw new ObjectDisposedException ("connector");
				}

				con = m_connection;
				if (m_connection != null) {
					m_connectionOwnship = false;
				}
				return m_done.WaitOne (0);
			}
		}

		public WaitHandle WaitHandle {
			get {
				return m_done;
			}
		}

		public IPEndPoint Remote {
			get {
				lock (m_lock) {
					if (m_remote.Address == IPAddress.None) {
						// remote is not resolved
						return null;
					}
					else {
						return new IPEndPoint( m_remote.Address, m_remote.Port); // returns a copy
					}
				}
			}
		}

		private object m_lock = new object ();
		private Connection.Config m_config;

		private Action<Connection> m_onConnect;

		private IPEndPoint m_bind; // local address bind
		private IPEndPoint m_remote;
		private Socket m_socket;

		private Connection m_connection;
		private ManualResetEvent m_done = new System.Threading.ManualResetEvent(false);
		private bool m_connectionOwnship = true;

		private Connector(Connection.Config config, Action<Connection> onConnect, IPEndPoint bind)
		{
			config.Validate ();
			m_config = config;
			m_onConnect = onConnect;
			m_bind = bind;
		}

		// may be running in an arbitrary thread
		private void OnDns(IAsyncResult ar)
		{
			IPAddress[] addressArray;
			try {
				// A failed lookup is treated as no addresses.
				addressArray = Dns.EndGetHostAddresses (ar);
			}
			catch(SocketException) {
				addressArray = null;
			}
			// must Complete in the lock!
			lock (m_lock) {
				// Only the first resolved address is tried.
				if ((addressArray == null) || (addressArray.Length == 0)) {
					Complete (false);
				}
				else {
					// update remote result
					m_remote.Address = addressArray [0];
					Connect ();
				}
			}
		}

		private void Connect()
		{
			// Always creates an IPv4 socket. A failure in Bind or BeginConnect ends the attempt
			// through Complete(false).
			m_socket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			try {
				if (m_bind != null) {
					m_socket.Bind (m_bind);
				}
				m_socket.BeginConnect (m_remote, OnConnect, null);
			}
			catch {
				Complete (false);
			}
		}

		protected override void DisposeManaged()
		{
			// The lock keeps disposal from interleaving with Complete. After m_done is nulled,
			// FetchConnection throws and Complete skips the signal.
			lock (m_lock) {
				ReleaseSocket ();
				if (m_done != null) {
					m_done.Close ();
					m_done = null;
				}
				if (m_connectionOwnship) {
					SafeDispose (ref m_connection);
				}
			}

			base.DisposeManaged ();
		}

		private void ReleaseSocket()
		{
			if (m_socket != null) {
				m_socket.Close ();
				m_socket = null;
			}
		}

		private void OnConnect(IAsyncResult ar)
		{
			lock (m_lock) {
				try {
					// Dispose closes and nulls m_socket, the connect still pending or just done.
					(m_socket ?? throw new ObjectDisposedException ("connector")).EndConnect (ar);
				}
				catch(ObjectDisposedException) {
					// ignore this
					Complete (false);
					return;
				}
				catch(SocketException) {
					Complete (false);
					return;
				}
				Complete (true);
			}
		}

		/// <summary>
		/// The socket is handed to Connection and the field is cleared, so ReleaseSocket cannot
		/// close it. onConnect is called with null on failure, and m_done is set last, after the
		/// callback.
		/// </summary>
		private void Complete(bool ok)
		{
			// call from IO thread or main thread

			if (ok) {
				m_connection = new Connection (m_socket, m_config);
				m_socket = null;
			}
			else {
				ReleaseSocket ();
			}

			if (m_onConnect != null) {
				if (m_connection != null) {
					m_connectionOwnship = false;
				}
				m_onConnect (m_connection);
			}

			if (m_done != null) {
				m_done.Set ();
			}
		}

	}

	public sealed class ListeningPort: DisposableObject
	{
		// CAUTION: onAccept runs in IO thread; use it as short as possible
		public delegate void AcceptCallback(ListeningPort lp, Connection con);

		/// <summary>
		/// Listens on every IPv4 address of the machine.
		/// </summary>
		public ListeningPort(int port, uint acceptCount, uint backlog, Connection.Config connectionConfig, AcceptCallback onAccept)
			:this(new IPEndPoint(IPAddress.Any, port), acceptCount, backlog, connectionConfig, onAccept)
		{
		}

		/// <summary>
		/// acceptCount sets how many accepts are outstanding at once; 0 means one per processor.
		/// The loop stops early if an Accept fails. The pending-accept counter is given Dispose as
		/// its callback.
		/// </summary>
		public ListeningPort(IPEndPoint bind, uint acceptCount, uint backlog, Connection.Config connectionConfig, AcceptCallback onAccept)
		{
			// argument check here, exceptions thrown before constructor ends
			if (onAccept == null) {
				throw new ArgumentNullException ("onAccept");
			}

			connectionConfig.Validate ();

			m_socket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			m_socket.Bind (bind);
			m_socket.Listen ((int)backlog);

			m_connectionConfig = connectionConfig;
			m_pendingAccept = new PendingIOCounter (Dispose);
			m_onAccept = onAccept;

			if (acceptCount == 0) {
				acceptCount = (uint)Environment.ProcessorCount;
			}
			for (uint i = 0; (i < acceptCount) && Accept (); ++i) {
				// Accept
			}
		}

		protected override void DisposeManaged()
		{
			m_socket.Close ();
			m_pendingAccept.WaitForZero ();
			m_pendingAccept.Dispose ();

			base.DisposeManaged ();
		}

		// return false if PendingIOCounter is decreased in this method
		private bool Accept()
		{
			// Same counting pattern as Connection.Receive; synchronous accepts are processed in
			// the loop with the same count.
			m_pendingAccept.Increase ();
			bool failed = true;

			try {
				while (true) {
					IAsyncResult ar = m_socket.BeginAccept (OnAccept, null);
					if (!ar.CompletedSynchronously) {
						break;
					}
					ProcessAccept (ar);
				}
				failed = false;
			}
			catch(SocketException) {
				// nothing to do
			}
			catch(ObjectDisposedException) {
				// nothing to do
			}
			finally {
				if (failed) {
					m_pendingAccept.Decrease ();
				}
			}
			return !failed;
		}

		/// <summary>
		/// A failed EndAccept drops that attempt. If the Connection constructor or onAccept throws,
		/// any connection created is disposed and the exception is not propagated.
		/// </summary>
		private void ProcessAccept(IAsyncResult ar)
		{
			Socket acceptedSocket;
			try {
				acceptedSocket = m_socket.EndAccept (ar);
			}
			catch (SocketException) {
				return;
			}
			Connection con = null;
			try {
				con = new Connection (acceptedSocket, m_connectionConfig);
				m_onAccept (this, con);
			}
			catch {
				if (con != null) { // may be null if exception is thrown when constructing Connection
					con.Dispose ();
				}
			}
		}

		private void OnAccept(IAsyncResult ar)
		{
			// Synchronous completions are handled by the loop in Accept.
			if (ar.CompletedSynchronously) {
				return;
			}
			try {
				ProcessAccept (ar);
				// Accept an other connection
				Accept ();
			}
			catch(ObjectDisposedException) {
				// ignore this
			}
			finally {
				// Accept has already counted the next operation, so the count does not pass
				// through zero here while listening continues.
				m_pendingAccept.Decrease ();
			}
		}

		private Socket m_socket;
		private Connection.Config m_connectionConfig;
		private PendingIOCounter m_pendingAccept;
		private AcceptCallback m_onAccept;
	}


}
