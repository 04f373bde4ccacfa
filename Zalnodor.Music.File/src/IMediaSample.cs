/*
 * Declares an imported IUnknown-based interface over a native media sample: its buffer, sizes,
 * time stamps, sync, preroll and discontinuity marks, and media type. Members are called through
 * the vtable in declared order, so they must not be reordered.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Zalnodor.Music.File
{
	#region IMediaSample interface
	[Guid("56A8689A-0AD4-11CE-B03A-0020AF0BA770")]
	[ComConversionLoss()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	public interface IMediaSample
	{
		void GetPointer(
			[Out] IntPtr ppBuffer);

		/// <summary>
		/// PreserveSig returns the native result as the int instead of turning it into an
		/// exception.
		/// </summary>
		[PreserveSig]
		int GetSize();

		void GetTime(
			out long pTimeStart, 
			out long pTimeEnd);

		void SetTime(
			[In] ref long pTimeStart, 
			[In] ref long pTimeEnd);

		void IsSyncPoint();

		void SetSyncPoint(
			int bIsSyncPoint);

		void IsPreroll();

		void SetPreroll(
			int bIsPreroll);

		[PreserveSig]
		int GetActualDataLength();

		void SetActualDataLength(
			int __MIDL__IMediaSample0000);

		void GetMediaType(
			[Out] IntPtr ppMediaType);

		void SetMediaType(
			[In] ref _AMMediaType pMediaType);

		void IsDiscontinuity();

		void SetDiscontinuity(
			int bDiscontinuity);

		void GetMediaTime(
			out long pTimeStart, 
			out long pTimeEnd);

		void SetMediaTime(
			[In] ref long pTimeStart,
			[In] ref long pTimeEnd);
	}
	#endregion
}
