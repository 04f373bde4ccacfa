using System;
using System.IO;
using System.Text;

namespace Zalnodor.Utility
{
	///<summary>
	///String helper functions
	///</summary>
	public static class StringFunctions
	{
		///<summary>
		///Year text from a tag value ("2004", "2004-05-12", "2004/5/12T..."): the leading digits, or "" when there are none.
		///</summary>
		public static string ParseYear( string value )
		{
			if ( value == null )
				return "";
			string s = value.Trim();
			int n = 0;
			while ( n < s.Length && n < 4 && char.IsDigit( s[n] ) )
				n++;
			return s.Substring( 0, n );
		}

		///<summary>
		///Replaces characters that are invalid in a file or folder name with "_".
		///</summary>
		public static string SafeFileName( string name )
		{
			StringBuilder sb = new StringBuilder( name );
			foreach ( char c in Path.GetInvalidFileNameChars() )
				sb.Replace( c, '_' );
			foreach ( char c in "\\/:*?\"<>|" )
				sb.Replace( c, '_' );
			return sb.ToString();
		}

		///<summary>
		///Cuts a zero-terminated string at its first '\0'.
		///</summary>
		public static string FromSZ( this string value )
		{
			int n = value.IndexOf( '\0' );
			return n < 0 ? value : value.Substring( 0, n );
		}
	}
}
