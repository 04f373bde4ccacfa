/*
 * Wraps Win32 volume, DOS-device and path-name calls, turning their buffers and error codes into
 * .NET values and exceptions. GetVolumeInfo is the base for the serial lookups and both drive
 * maps. QueryDosDevice feeds IsIndirectDrive, which the maps use to skip SUBST and redirected
 * drives, and ToRealPath, which uses it to unwind such drives to a real path. The short and long
 * path conversions check that the path exists before calling Win32, so a missing path raises
 * FileNotFoundException rather than a Win32 error.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace Zalnodor.Utility
{
	///<summary>
	///ファイルユーティリティ
	///</summary>
	public static class FileUtil
	{
		/// <summary>
		/// ボリューム情報取得
		/// </summary>
		/// <param name="rootDir">
		/// ドライブルート
		/// </param>
		/// <returns>
		/// ボリューム情報
		/// </returns>
		public static VolumeInfo GetVolumeInfo( string rootDir )
		{
			VolumeInfo volumeInfo = new VolumeInfo();

			StringBuilder volumeNameBuff = new StringBuilder( 4096 );
			StringBuilder fileSystemNameBuff = new StringBuilder( 4096 );

			// The VolumeInfo fields are passed by ref, so Win32 writes the serial, maximum
			// component length and flags straight into the returned object; both names come back
			// through 4096-character buffers.
			if ( !Win32API.GetVolumeInformation( rootDir
					, volumeNameBuff, (uint)volumeNameBuff.Capacity
					, ref volumeInfo.volumeSerial
					, ref volumeInfo.maxComponentLength
					, ref volumeInfo.fileSystemOption
					, fileSystemNameBuff, (uint)fileSystemNameBuff.Capacity ) )
			{
				// Win32 failures surface as Win32Exception carrying the last error code, which
				// GetVolumeSerialFromDriveLetter turns into DriveNotFoundException.
				throw ( new Win32Exception( Marshal.GetLastWin32Error() ) );
			}

			volumeInfo.rootDir = rootDir;
			volumeInfo.volumeName = volumeNameBuff.ToString();
			volumeInfo.fileSystemName = fileSystemNameBuff.ToString();

			return volumeInfo;
		}

		/// <summary>
		/// Volume Serial number of Drive Letter
		/// </summary>
		/// <param name="chDrive"></param>
		/// <returns></returns>
		/// <exception cref="DriveNotFoundException">Invalid Drive Letter</exception>
		/// <exception cref="DriveNotFoundException">Drive Letter Win32 Error</exception>
		public static UInt32 GetVolumeSerialFromDriveLetter( char chDrive )
		{
			try
			{
				// A drive that exists but is not ready, such as an empty removable drive, is
				// reported as an invalid letter rather than reaching GetVolumeInformation.
				DriveInfo drive = new DriveInfo( chDrive.ToString() );
				if ( !drive.IsReady )
					throw new DriveNotFoundException( string.Format( "Invalid Drive Letter. ({0})", chDrive ) );

				VolumeInfo volumeInfo = GetVolumeInfo( drive.Name );
				if ( volumeInfo == null )
					throw new DriveNotFoundException( string.Format( "Volume Info Get Error. ({0})", chDrive ) );

				return volumeInfo.volumeSerial;
			}
			catch ( Win32Exception e )
			{
				// The Win32 error is kept as the inner exception so the original code is still
				// available.
				throw new DriveNotFoundException( string.Format( "Win32 Error. ({0}:)", chDrive ), e );
			}
		}

		/// <summary>
		/// Volume Serial number - Drive Letter 
		/// </summary>
		/// <returns>List with List of Drive serial number, Drive letter array</returns>
		public static ILetterMap CreateSerialLetterMap()
		{
			ILetterMap driveMap = new LetterMap();

			DriveInfo[] drives = DriveInfo.GetDrives();
			foreach ( DriveInfo drive in drives )
			{
				// old floppy drive
				if ( drive.Name.Substring( 0, 1 ).ToUpper() == "A" )
					continue;

				if ( !drive.IsReady )
					continue;

				// The letter is taken as DriveInfo reports it, while CreateLetterSerialMap
				// upper-cases it because there the letter is the key.
				char chDrive = drive.Name.ToCharArray()[0];
				if ( IsIndirectDrive( chDrive ) )
					continue;

				VolumeInfo volInfo = GetVolumeInfo( drive.Name );

				// When several drives share a serial, the first one enumerated keeps the entry and
				// later ones are dropped.
				if ( !driveMap.ContainsKey( volInfo.volumeSerial ) )
					driveMap.Add( volInfo.volumeSerial, chDrive );
			}

			return driveMap;
		}

		/// <summary>
		/// Drive Letter - Volume Serial number 
		/// </summary>
		/// <returns>List with List of Drive serial number, Drive letter array</returns>
		public static ILetterSerialMap CreateLetterSerialMap()
		{
			ILetterSerialMap driveMap = new LetterSerialMap();

			DriveInfo[] drives = DriveInfo.GetDrives();
			foreach ( DriveInfo drive in drives )
			{
				// old floppy drive
				if ( drive.Name.Substring( 0, 1 ).ToUpper() == "A" )
					continue;

				if ( !drive.IsReady )
					continue;

				char chDrive = drive.Name.ToUpper().ToCharArray()[0];
				if ( IsIndirectDrive( chDrive ) )
					continue;

				VolumeInfo volInfo = GetVolumeInfo( drive.Name );

				// Keys are upper-case letters, so callers must look them up in upper case.
				if ( !driveMap.ContainsKey( chDrive ) )
					driveMap.Add( chDrive, volInfo.volumeSerial );
			}

			return driveMap;
		}

		/// <summary>
		/// MS-DOSデバイスのターゲット情報を取得する。
		/// </summary>
		/// <remarks>
		/// 'C:' に指定すると'\Device\HardDisk1\Partition1' が返ってくる。
		/// また、'CON'に指定すると'\Device\Con' が返ってくる。
		/// </remarks>
		/// <param name="sDeviceName"></param>
		/// <returns></returns>
		public static string QueryDosDevice( string sDeviceName )
		{
			StringBuilder deviceInfo = new StringBuilder( 4096 );

			// A zero return means failure; on success only the first target name in the buffer is
			// returned.
			uint nRetLen = Win32API.QueryDosDevice( sDeviceName, deviceInfo, deviceInfo.Capacity );
			if ( nRetLen == 0 )
			{
				throw ( new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() ) );
			}

			return deviceInfo.ToString();
		}

		/// <summary>
		/// 新SubstPathを実ドライブ名に置き換える
		/// </summary>
		/// <remarks>
		/// 例：V:/WorkDir ->HardDisk1/Partition1/WorkDir
		/// </remarks>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string ToRealPath( string path )
		{
			try
			{
				string sPathUpper = "";
				// Repeats until a pass leaves the path unchanged, so a chain of mappings is
				// followed to the end: SUBST V: to a UNC share gives "\\server\share" plus the
				// rest, and a SUBST to "C:\dir" gives "C:\dir\..." and is looked up again, where
				// the device target matches none of the patterns and the loop stops.
				while ( path != sPathUpper )
				{
					sPathUpper = path;
					int nIndex = path.IndexOf( ':' );
					if ( nIndex >= 0 )
					{
						try
						{
							string sDrv = path.Substring( 0, nIndex + 1 );
							string sRemain = path.Substring( nIndex + 1 );

							// Backslashes become slashes so the patterns can be written without
							// escaping backslashes; the result is turned back to backslashes
							// before it is joined to the remainder.
							string sWin32Path = QueryDosDevice( sDrv ).Replace( '\\', '/' );

							Regex reUnc = new Regex( @"/\?\?/UNC/", RegexOptions.IgnoreCase );
							Regex reAbsolutePath = new Regex( @"/\?\?/" );
							Regex reWinFS = new Regex( @"/Device/LanmanRedirector/;[^/]+/", RegexOptions.IgnoreCase );

							// The UNC prefix is tested before the plain "/??/" prefix, which it
							// also contains; otherwise "UNC/" would stay in the path.
							if ( reUnc.IsMatch( sWin32Path ) )//SUBST'エドのUNC では'\??\UNC\'でサーバー側に指定したパス
								path = reUnc.Replace( sWin32Path, @"//" ).Replace( '/', '\\' ) + sRemain;
							else if ( reAbsolutePath.IsMatch( sWin32Path ) )//SUBST'エドのローカルドライブでは'\??\'で指定したパスが入っている。
								path = reAbsolutePath.Replace( sWin32Path, "" ).Replace( '/', '\\' ) + sRemain;
							else if ( reWinFS.IsMatch( sWin32Path ) )//WinFSドライブには'\Device\LanmanRedirector\;'が付く。
								path = reWinFS.Replace( sWin32Path, @"//" ).Replace( '/', '\\' ) + sRemain;
						}
						catch ( Win32Exception )
						{
						}
					}
				}
			}
			catch ( Exception )
			{
				throw;
			}
			return path;
		}

		/// <summary>
		/// SUBSTされたドライブかどうかを判定する。
		/// </summary>
		/// <remarks>
		/// SUBST', Networkﾏｯﾋﾟﾝｸﾞ'N'ﾄﾞﾗｲﾌﾞは無条件でSUBST'Ｄﾄﾞﾗｲﾌﾞﾔﾌﾞです。
		/// </remarks>
		/// <param name="chDrive">
		/// 判別したいドライブ
		/// </param>
		/// <returns>
		/// 指定したドライブがSUBSTされていれば、trueを返す。
		/// それ以外なら falseを返す。
		/// </returns>
		public static bool IsIndirectDrive( char chDrive )
		{
			try
			{
				// Builds a device name such as "V:" for QueryDosDevice.
				string sDev = chDrive + @":";

				string sWin32Path = QueryDosDevice( sDev ).Replace( '\\', '/' );

				Regex reAbsolutePath = new Regex( @"/\?\?/" );
				Regex reWinFS = new Regex( @"/Device/LanmanRedirector/;[^/]+/", RegexOptions.IgnoreCase );
				// A local SUBST target starts with "\??\", and a redirected network drive starts
				// with "\Device\LanmanRedirector\;", so both count as indirect; a physical drive's
				// "\Device\..." target does not.
				if ( //SUBST'ドエのローカルドライブでは'\??\'で指定したパスが入っている。
					reAbsolutePath.IsMatch( sWin32Path ) ||
					//WinFSドライブには'\Device\LanmanRedirector\;'が付く。
					reWinFS.IsMatch( sWin32Path )
					)
					return true;
			}
			catch ( Win32Exception )
			{
			}
			// A failed lookup, for example an unassigned letter, also gives false.
			return false;
		}


		/// <summary>
		/// SUBSTされたドライブかどうかを判定する。
		/// </summary>
		/// <remarks>
		/// SUBST', Networkﾏｯﾋﾟﾝｸﾞ'N'ﾄﾞﾗｲﾌﾞは無条件でSUBST'Ｄﾄﾞﾗｲﾌﾞﾔﾌﾞです。
		/// </remarks>
		/// <param name="sDrive">
		/// 判別したいドライブ
		/// </param>
		/// <returns>
		/// 指定したドライブがSUBSTされていれば、trueを返す。
		/// それ以外なら falseを返す。
		/// </returns>
		public static bool IsIndirectDrive( string sDrive )
		{
			// Only the first character is used, so "C", "C:" and "C:\" all test drive C; an empty
			// string throws.
			return IsIndirectDrive( sDrive.ToCharArray()[0] );
		}

		/// <summary>
		/// Volume Serial番号生成
		/// </summary>
		/// <returns>
		/// Volume Serial
		/// </returns>
		public static uint GenVolumeSerial( DateTime tm )
		{
			uint[] aVolSerial = new uint[4];

			// The four 16-bit values are added in pairs. With month 3, day 15, second 56 and
			// millisecond 789, the high half is (768+15)+(14336+78)=15197. The high sum is at most
			// 18306 and the low sum (hour, minute plus year) at most 15946, so both halves fit in
			// 16 bits and the OR does not overlap.
			aVolSerial[0] = (uint)(tm.Month << 8) + (uint)tm.Day;
			// Milliseconds are divided by 10, giving 0 to 99, so they stay below the next multiple
			// of 256 added by the seconds.
			aVolSerial[1] = (uint)(tm.Second << 8) + (uint)tm.Millisecond / 10;
			aVolSerial[2] = (uint)(tm.Hour << 8) + (uint)tm.Minute;
			aVolSerial[3] = (uint)tm.Year;

			return ((aVolSerial[0] + aVolSerial[1]) << 16) | (aVolSerial[2] + aVolSerial[3]);
		}

		/// <summary>
		/// Volume Serial番号生成
		/// </summary>
		/// <returns>
		/// Volume Serial
		/// </returns>
		public static UInt32 GenVolumeSerial()
		{
			return GenVolumeSerial( DateTime.Now );
		}

		/// <summary>
		/// short nameを取得する
		/// </summary>
		/// <remarks>
		/// Windows NTFSではファイル、フォルダ名になる
		/// </remarks>
		/// <param name="longName">フルパスまたはファイル名</param>
		/// <returns>short形式ファイル名</returns>
		public static string ToShortPathName( string longName )
		{
			longName = longName.Trim();

			// The existence check comes first so a missing path raises FileNotFoundException, not
			// a Win32 error from FindFirstFile.
			if ( !File.Exists( longName ) && !Directory.Exists( longName ) )
			{
				throw ( new FileNotFoundException( "File Not Found", longName ) );
			}

			return getShortPathName( longName );
		}

		/// <summary>
		/// 短いパスを取得する
		/// FindFirstFileのショートネームは取れるが、フォルダ属性のFile型にはshortネームを取得する方法がないので、following ruleで求める。
		/// 1. 親があるならば、親の短いパスを探す
		/// 2. 親の短いパスがあれば、Findでショートネームを求める。
		/// </summary>
		/// <param name="longName"></param>
		/// <returns></returns>
		private static string getShortPathName( string longName )
		{
			IntPtr handle = Win32API.INVALID_HANDLE_VALUE;
			try
			{
				// Recurses from the full path up to the root. Path.GetDirectoryName returns null
				// only for a root such as "C:\", which ends the recursion, so each level adds one
				// short component to its parent's short path.
				string parent = Path.GetDirectoryName( longName );
				if ( parent == null )	//親なしはDiskのルート
					return longName.ToUpper();

				string shortParent = getShortPathName( parent );

				Win32API.WIN32_FIND_DATA findData;
				// Searching for the exact path returns that one entry, whose cAlternate field
				// holds its 8.3 name.
				handle = Win32API.FindFirstFile( longName, out findData );
				if ( Win32API.INVALID_HANDLE_VALUE == handle )
				{
					throw new Win32Exception( Marshal.GetLastWin32Error() );
				}

				string shortChild = findData.cAlternate;
				// An empty alternate name means the long name already fits 8.3, so it is
				// upper-cased to match the form of short names.
				if ( shortChild == String.Empty )	//short名ない場合はlongと一緒
					shortChild = findData.cFileName.ToUpper();

				return Path.Combine( shortParent, shortChild );
			}
			finally
			{
				// The search handle is closed on both the success path and the exception path, so
				// each recursion level frees its own handle.
				if ( handle != Win32API.INVALID_HANDLE_VALUE )
				{
					Win32API.FindClose( handle );
					handle = Win32API.INVALID_HANDLE_VALUE;
				}
			}
		}

		/// <summary>
		/// long nameを取得する
		/// </summary>
		/// <remarks>
		/// Windows NTFSではファイル、フォルダ名になる
		/// </remarks>
		/// <param name="shortName">フルパスまたはshort形式ファイル名(8.3形式)</param>
		/// <returns>long形式ファイル名</returns>
		public static string ToLongPathName( string shortName )
		{
			shortName = shortName.Trim();

			StringBuilder stringBuilder = new StringBuilder( 4096 );

			if ( !File.Exists( shortName ) && !Directory.Exists( shortName ) )
			{
				throw ( new FileNotFoundException( "File Not Found", shortName ) );
			}

			uint capacity = Win32API.GetLongPathName( shortName, stringBuilder, (uint)stringBuilder.Capacity );
			// GetLongPathName returns the required size when the buffer is too small, so the call
			// is repeated once with a buffer of that size.
			if ( capacity > stringBuilder.Capacity )
			{
				stringBuilder.Capacity = (int)capacity;
				capacity = Win32API.GetLongPathName( shortName, stringBuilder, (uint)stringBuilder.Capacity );
			}

			// Zero from either call is a failure and raises Win32Exception with the last error.
			if ( capacity == 0 )
			{
				throw ( new Win32Exception( Marshal.GetLastWin32Error() ) );
			}

			return stringBuilder.ToString();
		}
	}
}
