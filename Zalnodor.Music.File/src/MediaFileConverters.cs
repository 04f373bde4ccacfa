/*
 * Declares the callback, request ids, result codes and priorities shared by media conversion
 * requests and their callers.
 */
namespace Zalnodor.Music.File 
{
	using Yeti.MMedia;

	public delegate bool MediaConverterPeekUserCancel();

	public enum MediaConverterRequestId 
	{
		NoDefine,
		QuitThread,
		Execute,
		Cancel
	}

	public enum MediaConvetedResult
	{
		Success,
		Failed,
		Canceled
	}

	public enum RequestPriority 
	{
		Normal,
		Urge
	}
}
