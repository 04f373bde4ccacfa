using System;
using System.IO;

namespace Zalnodor.Utility
{
	/// <summary>
	/// Exception log Writer
	/// </summary>
	public static class ExceptionLog
	{
		/// <summary>
		/// return the log file path
		/// </summary>
		/// <returns></returns>
		public static string FilePath
		{
			get
			{
				string log;
				// This is the lock the writers use. It is re-entrant, which Write relies on when
				// it reads FilePath while holding the lock.
				lock ( _writeLogLock )
				{
					log = _logFile;
				}
				return log;
			}
			set
			{
				lock ( _writeLogLock )
				{
					_logFile = value;
				}
			}
		}

		/// <summary>
		/// Write the log message
		/// </summary>
		/// <param name="ex">the raised exception</param>
		/// <param name="fmt">Writing Message as formatted string</param>
		/// <param name="prms">Message Parameter</param>
		/// <exception cref="Exception">Write to Log Error</exception>
		static public void Write( Exception ex, string fmt, params object[] prms )
		{
			string message = fmt;

			// A bad format or null parameter array falls back to the raw fmt, so logging never
			// fails on formatting.
			try
			{
				if ( 0 < prms.Length )
					message = string.Format( fmt, prms );
			}
			catch ( Exception )
			{
				//do nothing
			}

			lock ( _writeLogLock )
			{
				// Append creates the file if it is missing. I/O errors, such as a missing folder,
				// propagate to the caller.
				using ( StreamWriter sw = new StreamWriter ( new FileStream( FilePath, FileMode.Append ) ) )
				{
					sw.WriteLine( @"========================" );
					sw.WriteLine( @"Exception {0:yyyy/MM/dd HH:mm:ss}", DateTime.Now );

					sw.WriteLine( message );
					sw.WriteLine( ex.Message );
					sw.WriteLine( ex.GetType().Name );
					sw.WriteLine( ex.StackTrace );

					// Walks the whole inner-exception chain, outermost first.
					for ( Exception inner = ex.InnerException; inner != null; inner = inner.InnerException )
					{
						sw.WriteLine(@"....................");
						sw.WriteLine(@"InnterException");
						sw.WriteLine(inner.Message);
						sw.WriteLine(inner.GetType().Name);
						sw.WriteLine(inner.StackTrace);
					}

					sw.WriteLine( @"========================" );
				}
			}
		}

		/// <summary>
		/// Write the log message
		/// </summary>
		/// <param name="fmt">Writing Message as formatted string</param>
		/// <param name="prms">Message Parameter</param>
		/// <exception cref="Exception">Write to Log Error</exception>
		static public void Write( string fmt, params object[] prms )
		{
			// Unlike the other overload, a format error throws here.
			string message = string.Format( fmt, prms );

			lock ( _writeLogLock )
			{
				using ( StreamWriter sw = new StreamWriter( new FileStream( FilePath, FileMode.Append ) ) )
				{
					sw.WriteLine( message );
				}
			}
		}
		
		
		#region Private Fields

		/// <summary>
		/// Exclusive object to make log on exclusive control
		/// </summary>
		static private readonly object _writeLogLock = new object();

		/// <summary>
		/// Log file path
		/// </summary>
		static private string _logFile;

		#endregion

		#region Default 

		/// <summary>
		/// Log file name
		/// </summary>
		static ExceptionLog()
		{
			string myPath = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
			// The default is Exception.log in the user's Personal folder. Assign FilePath to
			// change it.
			_logFile = string.Format( @"{0}\Exception.log", myPath );
		}
	
		#endregion
	}
}
