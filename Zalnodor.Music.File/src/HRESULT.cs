namespace Zalnodor.Music.File
{
	/// <summary>Combined from HRESULT values</summary>
	public class HRESULT
	{
		/// <summary>
		/// S_FALSE is also a success code, so checking only for S_OK treats it as a failure.
		/// </summary>
		public const int S_OK			= 0x00000000;
		public const int S_FALSE		= 0x00000001;
		/// <summary>
		/// The unchecked cast keeps the high bit, giving a negative int that matches the signed
		/// result callers receive.
		/// </summary>
		public const int E_ABORT		= unchecked((int)0x80004004);
	}   // End of class HRESULT
}   // End of namespace Zalnodor.Music.File
