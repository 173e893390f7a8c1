using System;
using System.Collections.Generic;

namespace Dvm
{
	/// <summary>
	/// Base class of objects that release what they hold once, when disposed.
	/// Derived classes override DisposeManaged and DisposeUnmanaged.
	/// </summary>
	public abstract class DisposableObject : IDisposable
	{
		#region Dispose

		private bool m_disposed;

		public bool Disposed
		{ get { return m_disposed; } }

		public void Dispose()
		{
			if( m_disposed )
				return;

			m_disposed = true;
			DisposeManaged();
			DisposeUnmanaged();
		}

		protected virtual void DisposeManaged() {}

		protected virtual void DisposeUnmanaged() {}

		#endregion

		#region SafeDispose

		/// <summary>
		/// Disposes the object if there is one and clears the reference.
		/// </summary>
		public static void SafeDispose< T >( ref T obj ) where T : class, IDisposable
		{
			var o = obj;
			obj = null;
			if( o != null )
				o.Dispose();
		}

		/// <summary>
		/// Disposes every object of the sequence that is not null.
		/// </summary>
		public static void SafeDispose< T >( IEnumerable< T > objs ) where T : IDisposable
		{
			if( objs == null )
				return;

			foreach( var o in objs )
			{
				if( o != null )
					o.Dispose();
			}
		}

		#endregion
	}

	public static class DisposableObjectExtensions
	{
		public static void SafeDispose< T >( this IEnumerable< T > objs ) where T : IDisposable
		{ DisposableObject.SafeDispose( objs ); }
	}
}
