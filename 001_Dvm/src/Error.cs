/*
 * Gives the project one exception type whose constructors can also pass the message to a string
 * callback while the exception is being built, so the text reaches a log before anything catches
 * it.
 */
using System;

namespace Dvm
{
	/// <summary>
	/// Common error class of dvm project. This can be used
	/// for notification to output log to console.
	/// </summary>
	public class Error : Exception
	{
		#region Constructor

		public Error() {}

		public Error( string message ) : base( message ) {}

		public Error( string message, Action< string > output )
			: base( message )
		{
			// A null output only skips the callback; the exception is still constructed.
			if( output != null )
				output( message );
		}

		public Error( string message, Exception innerException )
			: base( message, innerException ) { }

		public Error( string message, Exception innerException, Action< string > output )
			: base( message, innerException )
		{
			if( output != null )
				output( message );
		}

		#endregion
	}
}
