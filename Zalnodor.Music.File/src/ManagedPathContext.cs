/*
 * Keeps one shared table that maps drive roots to 32-bit serials, marks which drives are targets,
 * and converts between real paths and managed path strings. Refresh rebuilds that table. On
 * Windows it lists disk devices through SetupAPI, walks each device's parents to find USB ones,
 * and matches each drive letter's disk number against them. On '/'-separated systems every mount
 * or directory under /media or /mnt becomes a target. GetManagedPath variants produce
 * "<//machine>path" or "<#serial>path" strings, and GetRealPath2 maps them back through the same
 * table, so serial forms resolve only after a Refresh. Every public instance method holds the one
 * static lock.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using Zalnodor.Music.Types;
using System.IO;
using Zalnodor.Utility;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using System.ComponentModel;

namespace Zalnodor.Music.File
{
	/// <summary>
	/// 曲のⅠＤ管理オブジェクト
	/// 管理情報の保持と
	/// 管理情報からの実在パスの特定
	/// 管理情報をもたない実在パス等からの
	/// 管理情報生成
	/// 管理情報とターゲット機器の
	/// ボリュームシリアルナンバー対応表
	/// 等の操作や情報供給
	/// ＦＡＴターゲットデバイスのドライブ操作・情報供給
	/// を担当する
	/// </summary>
	/// <remarks>
	/// SINGLETON
	/// </remarks>
	public class ManagedPathContext
	{

		/// <summary>
		/// 排他用オブジェクト
		/// 　マルチスレッドのみ文書化します
		/// 　注意：complete
		/// </summary>
		protected static object _lock = new object();

		/// <summary>
		/// bool initialize
		/// </summary>
		protected bool _bInit = false;

		/// <summary>
		/// SINGLETONのインスタンス参照
		/// </summary>
		protected static ManagedPathContext _singleton = null;

		/// <summary>
		/// ドライブルート（"E:\"、このマシンではマウント先 "/media/usb" 等）、ターゲットシリアルナンバー
		/// 対応表
		/// </summary>
		protected IDictionary<string, uint> _letterSerialMap = new Dictionary<string, uint>();

		/// <summary>
		/// ターゲットディレクトリ（ドライブインフォ）のリスト
		/// </summary>
		protected IList<DriveInfo> _targetDrives = new List<DriveInfo>();

		/// <summary>
		/// ドライブはターゲットかどうかのマップ
		/// </summary>
		protected IDictionary<string, DriveInfo> _targetDrivesMap = new Dictionary<string, DriveInfo>();

		/// <summary>
		/// コンストラクタ（SINGLETONのため外部からは生成しない）
		/// </summary>
		protected ManagedPathContext()
		{
		}

		/// <summary>
		/// ターゲットかどうかを返す
		/// </summary>
		/// <param name="chDriveLetter">ドライブレター</param>
		/// <returns>ターゲットかどうか</returns>
		public bool CanUseForTarget(char chDriveLetter)
		{
			// The key is always letter + ":\", so this only matches Windows-style roots; on '/'
			// systems the map keys are paths such as "/media/usb" and the answer is false for
			// every letter.
			lock (ManagedPathContext._lock)
			{
				return this._targetDrivesMap.ContainsKey(chDriveLetter + @":\");
			}
		}

		/// <summary>
		/// 作れるインスタンスを１つに制限している
		/// </summary>
		/// <returns></returns>
		public static ManagedPathContext Create()
		{
			// The outer null test skips the lock once the instance exists; the inner test stops
			// two threads that both saw null from each building one. Refresh is not called here,
			// so a new instance starts with empty maps.
			if (ManagedPathContext._singleton == null)
			{
				lock (ManagedPathContext._lock)
				{
					if (ManagedPathContext._singleton == null)
					{
						ManagedPathContext._singleton = new ManagedPathContext();
					}
				}
			}
			return ManagedPathContext._singleton;
		}
 
		/// <summary>
		/// デバイスキーの格納構造体
		/// </summary>
		public struct DeviceKey
		{

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="hEnum"></param>
			/// <param name="interfaceData"></param>
			/// <param name="devInfo"></param>
			/// <param name="devID"></param>
			/// <param name="className"></param>
			/// <param name="partitionNumber"></param>
			/// <param name="diskNumber"></param>
			internal DeviceKey(IntPtr hEnum, WinAPI.PSP_DEVICE_INTERFACE_DATA interfaceData, WinAPI.PSP_DEVINFO_DATA devInfo, string devID, string className, int partitionNumber, int diskNumber)
			{
				// hEnum is the device information set opened by EnumDevice, which EnumParent
				// reuses to open parent devices; that set is destroyed in EnumDevice's finally
				// block, so a key is only usable while that enumeration is still running.
				this.hEnum = hEnum;
				this.interfaceData = interfaceData;
				this.devInfo = devInfo;
				this.devID = devID;
				this.className = className;
				this.partitionNumber = partitionNumber;
				this.diskNumber = diskNumber;
			}

			/// <summary>
			/// フィールドはパッケージ内に公開
			/// </summary>
			internal IntPtr hEnum;

			/// <summary>
			/// フィールドはパッケージ内に公開
			/// </summary>
			internal WinAPI.PSP_DEVICE_INTERFACE_DATA interfaceData;

			/// <summary>
			/// フィールドはパッケージ内に公開
			/// </summary>
			internal WinAPI.PSP_DEVINFO_DATA devInfo;

			/// <summary>
			/// フィールドはパッケージ内に公開
			/// </summary>
			internal string devID;

			/// <summary>
			/// フィールドはパッケージ内に公開
			/// </summary>
			internal string className;

			/// <summary>
			/// ディスク番号
			/// </summary>
			internal int diskNumber;

			/// <summary>
			/// パーティション番号
			/// </summary>
			internal int partitionNumber;
		}

		/// <summary>
		/// デバイス列挙情報、ワイルドカード検索用に使う
		/// </summary>
		public struct EnumDeviceInfo
		{
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="partitionNumber"></param>
			/// <param name="diskNumber"></param>
			/// <param name="isUsb"></param>
			internal EnumDeviceInfo(int partitionNumber, int diskNumber, bool isUsb)
			{
				// Refresh records one of these per enumerated disk device; the drive check later
				// compares DiskNumber with a volume's disk and reads IsUSB.
				this.PartitionNumber = partitionNumber;
				this.DiskNumber = diskNumber;
				this.IsUSB = isUsb;
			}

			/// <summary>
			/// フィールドはパッケージ内に公開
			/// </summary>
			internal int PartitionNumber;

			/// <summary>
			/// フィールドはパッケージ内に公開
			/// </summary>
			internal int DiskNumber;

			/// <summary>
			/// フィールドはパッケージ内に公開
			/// </summary>
			internal bool IsUSB;
		}

		/// <summary>
		/// ターゲット情報管理を更新します。
		/// マルチスレッドサポート
		/// </summary>
		public void Refresh()
		{
			// The whole rebuild runs under the lock, so readers of the maps never see them
			// half-cleared or half-filled.
			lock (ManagedPathContext._lock)
			{
				// 初期化済みにします
				if ( ! this._bInit)
				{
					this._bInit = true;
				}

				// USBデバイス列挙
				List<EnumDeviceInfo> enumDeviceList = new List<EnumDeviceInfo>();
				// このマシン（'/'区切り）では /media、/mnt 配下のマウント（またはディレクトリ）をUSBドライブとみなす
				bool bMountTargets = (Path.DirectorySeparatorChar == '/');
				// On '/' systems an empty array replaces the device enumeration, so no SetupAPI
				// call is made there.
				foreach (DeviceKey devKey in bMountTargets ? new DeviceKey[0] : ManagedPathContext.EnumDevice())
				{
					// 再帰探索できないので
					// USBから親ディスク繋がりを・・
					bool usb = (devKey.className == "USB");
					// A device counts as USB when its own class is "USB" or when any ancestor
					// yielded by EnumParent has that class; the first USB ancestor ends the walk.
					if ( !usb )
					{
						foreach (DeviceKey parentKey in ManagedPathContext.EnumParent(devKey))
						{
							if (parentKey.className == "USB")
							{
								usb = true;
								break;
							}
						}
					}
					// Every device is recorded, USB or not, with the disk and partition numbers
					// that GetDiskNumber read.
					enumDeviceList.Add(new EnumDeviceInfo(devKey.partitionNumber, devKey.diskNumber, usb));
				}
				
				// ドライブレター->ストレージ番号解決
				FunctionDelegate<bool, char> GetDriveVolumeStorageNumber = new FunctionDelegate<bool, char>(delegate(char chDrv)
				{
					// Despite its name this returns whether the drive's volume lies on a USB disk.
					// The volume is opened as "\\.\E:" with access 0, which is enough to send the
					// query ioctl.
					IntPtr hDev = WinAPI.INVALID_HANDLE_VALUE;
					try
					{
						hDev = WinAPI.CreateFile(String.Format(@"\\.\{0}:", chDrv),
							0,
							0x00000001 | 0x00000002 /* FILE_SHARE_READ | FILE_SHARE_WRITE */,
							IntPtr.Zero,
							3 /* OPEN_EXISTING */,
							0,
							IntPtr.Zero);
						// ストレージ番号調査
						if (hDev == WinAPI.INVALID_HANDLE_VALUE)
						{
							// A Win32Exception built with no arguments carries the last Win32
							// error; Refresh catches it per drive and skips that drive.
							throw new Win32Exception();
						}
						const int BUFFER_SIZE = 4096;
						byte[] byteArray = new byte[BUFFER_SIZE];
						WinAPI.PUInt32 bytesReturned = new WinAPI.PUInt32();
						if (!WinAPI.DeviceIoControl(hDev, 0x00560000 /* IOCTL_VOLUME_GET_VOLUME_DISK_EXTENTS */, null, 0, byteArray, (uint)byteArray.Length, bytesReturned, IntPtr.Zero))
						{
							throw new Win32Exception();
						}
						// Trims the buffer to the bytes the driver wrote, so the reader never runs
						// into unused zeros.
						Array.Resize(ref byteArray, (int)bytesReturned.value);
						// VOLUME_DISK_EXTENTS (see WinIoCtl.h)
						using (BinaryReader br = new BinaryReader(new MemoryStream(byteArray)))
						{
							// VOLUME_DISK_EXTENTS begins with a 32-bit extent count, then 4 bytes
							// of alignment padding (read and dropped on the next line), then the
							// first extent, which begins with its disk number.
							int numberOfDiskExtents = br.ReadInt32();
							br.ReadInt32();
							// Only a volume lying on exactly one disk can qualify; a volume
							// spanning two disks gives false even when one of them is USB.
							if (numberOfDiskExtents == 1)
							{
								uint nDiskNumber = br.ReadUInt32();
								// Several partitions of one disk share its number, so any matching
								// entry with IsUSB set is enough to return true.
								foreach (EnumDeviceInfo info in enumDeviceList)
								{
									if (info.DiskNumber == nDiskNumber)
									{
										if (info.IsUSB)
										{
											return true;
										}
									}
								}
							}
						}
						// Reached when the extent count is not 1 or no USB entry has this disk
						// number.
						return false;
					}
					finally
					{
						// The volume handle is closed on every path, including when a
						// Win32Exception is thrown.
						if (hDev != WinAPI.INVALID_HANDLE_VALUE)
						{
							WinAPI.CloseHandle(hDev);
						}
					}
				});
				// 古い情報を消します
				this._letterSerialMap.Clear();
				// The maps are cleared only after the device list is built, and they are rebuilt
				// from scratch on each call, so drives that have gone away leave no entries.
				this._targetDrives.Clear();
				this._targetDrivesMap.Clear();
				// DriveI/F使用列挙
				List<KeyValuePair<string, DriveInfo>> drives = new List<KeyValuePair<string, DriveInfo>>();
				// On Windows every drive is kept. On '/' systems only roots that start with
				// "/media/" or "/mnt/" are kept, so "/media" and "/mnt" themselves are excluded by
				// the trailing slash.
				foreach (DriveInfo drive in DriveInfo.GetDrives())
				{
					string root = drive.RootDirectory.FullName;
					if (!bMountTargets || root.StartsWith("/media/") || root.StartsWith("/mnt/"))
					{
						drives.Add(new KeyValuePair<string, DriveInfo>(root, drive));
					}
				}
				// On '/' systems the immediate subdirectories of /media and /mnt are also
				// considered, even when nothing is mounted on them.
				foreach (string top in bMountTargets ? new string[] { "/media", "/mnt" } : new string[0])
				{
					foreach (string dir in Directory.Exists(top) ? Directory.GetDirectories(top) : new string[0])
					{
						// マウントでないディレクトリもドライブとする（Mono の DriveInfo(string) はそれを含む
						// マウントを返すので、ディレクトリ自身をルートとする (path, fstype) コンストラクタを使う）
						if (!drives.Exists(d => (d.Key + "/").StartsWith(dir + "/")))
						{
							// Calls a non-public (path, format) constructor through reflection, so
							// the resulting DriveInfo's root is the directory itself. The format
							// is copied from the DriveInfo built for that directory.
							DriveInfo standIn = (DriveInfo)Activator.CreateInstance(typeof(DriveInfo), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
								null, new object[] { dir, new DriveInfo(dir).DriveFormat }, null);
							drives.Add(new KeyValuePair<string, DriveInfo>(dir, standIn));
						}
					}
				}
				// Seeds the generated serials; it advances 10 ms after each use, so successive
				// drives in one pass get different time inputs.
				DateTime dtNow = DateTime.Now;
				foreach (KeyValuePair<string, DriveInfo> rootDrive in drives)
				{
					DriveInfo drive = rootDrive.Value;
					// 情報が壊れているものは除外サポート
					char letter = rootDrive.Key[0];
					// Drive A is skipped outright, and so are drives that are not ready; these get
					// no serial entry at all.
					if (letter != 'A')
					{
						if (drive.IsReady)
						{
							// Drives that FileUtil.IsIndirectDrive reports are skipped and get no
							// entry.
							if (!FileUtil.IsIndirectDrive(letter))
							{
								// The volume's own serial is recorded first for every remaining
								// drive, target or not. GetDriveRoot and
								// GetManagedPathForRemovableTarget look roots up among these keys.
								VolumeInfo info = FileUtil.GetVolumeInfo(rootDrive.Key);
								this._letterSerialMap[rootDrive.Key] = info.volumeSerial;
								bool bTarget = false;
								try
								{
									// On '/' systems every listed drive is a target without any
									// query. On Windows a Win32Exception from the USB check drops
									// the drive from the rest of this pass, but its volume-serial
									// entry from the line above stays.
									bTarget = bMountTargets || GetDriveVolumeStorageNumber(letter);
								}
								catch (Win32Exception) { continue; }
								// Removable drives and targets have their serial replaced: from
								// the settings file if one is present, otherwise by a generated
								// value.
								if (drive.DriveType == DriveType.Removable || bTarget)
								{
									// 設定ファイルからのシリアル確定
									string filepath = Path.Combine(Path.Combine(rootDrive.Key, "zalnodor.dap"), "config.settings");
									if (System.IO.File.Exists(filepath))
									{
										// TargetDeviceBinder limits the types named in the SOAP
										// file to the assembly that defines ITargetDevice.
										IFormatter formatter = new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();
										formatter.Binder = new TargetDeviceBinder();
										using (Stream fs = System.IO.File.OpenRead(filepath))
										{
											ITargetDevice tgtinfo = formatter.Deserialize(fs) as ITargetDevice;
											// The file's TargetID replaces the volume serial, so
											// "<#...>" paths written against that id resolve to
											// whichever root carries the file.
											this._letterSerialMap[rootDrive.Key] = tgtinfo.TargetID;
										}
									}
									else
									{
										// With no settings file, the drive gets a serial from
										// FileUtil.GenVolumeSerial instead of its volume serial.
										this._letterSerialMap[rootDrive.Key] = FileUtil.GenVolumeSerial(dtNow);
										dtNow = dtNow.AddMilliseconds(10);
									}
								}
								if (bTarget)
								{
									// On Windows a target must also be formatted FAT or FAT32; on
									// '/' systems any format is accepted.
									if (drive.DriveFormat == "FAT" || drive.DriveFormat == "FAT32" || bMountTargets)
									{
										_targetDrives.Add(drive);
										_targetDrivesMap.Add(rootDrive.Key, drive);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Refresh()後、ターゲットの一覧の取得
		/// 　注意：complete
		/// </summary>
		public IList<DriveInfo> GetTargetDrives()
		{
			// Returns a copy, so callers can iterate it after the lock is released without a later
			// Refresh changing it under them.
			lock (ManagedPathContext._lock)
			{
				return new List<DriveInfo>(this._targetDrives);
			}
		}

		/// <summary>
		/// 管理情報から、固定的なデータかのように、パスを返す。
		/// 　注意：intensive
		/// </summary>
		/// <param name="managed_path">管理情報</param>
		/// <returns>パス</returns>
		public string GetRealPath(IManagedFilePath managed_path)
		{
			lock (ManagedPathContext._lock)
			{
				// Resolves without checking, then returns the result only if a file or directory
				// exists there; otherwise it returns "".
				string strRealpath = this.GetRealPath2(managed_path);
				if (strRealpath != "")
				{
					if ( System.IO.File.Exists(strRealpath) || Directory.Exists(strRealpath) )
					{
						return strRealpath;
					}
				}
				return "";
			}
		}

		/// <summary>
		/// 管理情報から固定的なデータかのようにパスを返すが
		/// 検査はしない
		/// 意味上、テンポラリ内関数なので文書化不要。
		/// 排他のみ確定させてます。
		/// 　注意：intensive
		/// </summary>
		/// <param name="managed_path"></param>
		/// <returns></returns>
		public string GetRealPath2(IManagedFilePath managed_path)
		{
			// Monitor locks are re-entrant, so calling this from GetRealPath while already holding
			// the lock does not block.
			lock (ManagedPathContext._lock)
			{
				try
				{
					string strManagedpath = managed_path.ManagedPath;
					if (strManagedpath == null || strManagedpath == "")
					{
						return "";
					}

					string strResult = "";

					// Group 1 is "//" for the machine form or "#" for the serial form, group 2 is
					// the host name or hex serial, and group 3 is the rest of the path. A string
					// without this prefix is returned as it stands.
					Regex regexManagedpath = new Regex(@"^<(//|#)([^>]+)>(.*)$");
					Match matchManagedpath = regexManagedpath.Match(strManagedpath);
					if (matchManagedpath.Success == false)
					{
						strResult = strManagedpath;
					}
					else if (matchManagedpath.Groups[1].Value == "//")
					{
						// Host names are compared case-insensitively; a path recorded on another
						// machine resolves to "".
						if (matchManagedpath.Groups[2].Value.ToLower() == Environment.MachineName.ToLower())
						{
							strResult = matchManagedpath.Groups[3].Value;
						}
					}
					else if (matchManagedpath.Groups[1].Value == "#")
					{
						// For example "<#00001a2b>/music/a.mp3" gives 0x1A2B. uint.Parse throws
						// FormatException on non-hex text and OverflowException above 32 bits.
						uint nSerial = uint.Parse(matchManagedpath.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
						// Only a root that is currently a target can resolve, and the first match
						// wins. Root "E:\" with "/music/a.mp3" becomes "E:/music/a.mp3", then
						// "E:\music\a.mp3" after separator replacement.
						foreach (string root in this._letterSerialMap.Keys)
						{
							if (nSerial == this._letterSerialMap[root])
							{
								if (this._targetDrivesMap.ContainsKey(root))
								{
									strResult = root.TrimEnd('\\', '/') + matchManagedpath.Groups[3].Value;
									break;
								}
							}
						}
					}
					// Removes one trailing slash, but keeps it for a bare drive root "E:/" or "/".
					// For example "E:/music/" becomes "E:/music".
					if (!strResult.EndsWith(@":/") && strResult != "/")
					{
						if (strResult.EndsWith(@"/"))
						{
							strResult = strResult.Substring(0, strResult.Length - 1);
						}
					}
					// Turns '/' into the platform separator; on '/' systems this changes nothing.
					strResult = strResult.Replace('/', Path.DirectorySeparatorChar);
					return strResult;
				}
				finally { }
			}
		}

		/// <summary>
		/// 実在パスから、固定的なデータかのように、管理情報を返す。
		/// マシンによって可変なので、intensiveです。
		/// 　注意：intensive
		/// </summary>
		/// <param name="realPath"></param>
		/// <returns></returns>
		public IManagedFilePath GetManagedPath(string realPath)
		{
			lock (ManagedPathContext._lock)
			{
				// Accepts a bare letter or a letter with a colon: "E" and "E:" both become "E:\".
				if (realPath.Length == 1 && !Path.IsPathRooted(realPath))
				{
					realPath = realPath + @":\";
				}
				if (realPath.EndsWith(":"))
				{
					realPath = realPath + @"\";
				}
				// A serial of 0 selects the machine-bound "<//machine>" form.
				return this._getManagedPathCore(realPath, 0);
			}
		}

		/// <summary>
		/// ターゲット用の実在パスから、固定的なデータかのように、管理情報を返す。
		/// 　注意：intensive
		/// </summary>
		/// <param name="realPath"></param>
		/// <returns></returns>
		public IManagedFilePath GetManagedPathForRemovableTarget(string realPath)
		{
			lock (ManagedPathContext._lock)
			{

				if (realPath.Length == 1 && !Path.IsPathRooted(realPath))
				{
					realPath = realPath + @":\";
				}
				if (realPath.EndsWith(":"))
				{
					realPath = realPath + @"\";
				}

				// The root must be one recorded by the last Refresh, or DriveNotFoundException is
				// thrown; the existence check comes after it.
				string letter = this.GetDriveRoot(realPath);
				if (letter == null || !this._letterSerialMap.ContainsKey(letter))
				{
					throw new DriveNotFoundException();
				}
				if (!System.IO.File.Exists(realPath) && !Directory.Exists(realPath))
				{
					throw new FileNotFoundException();
				}
				uint nSerial = this._letterSerialMap[letter];
				// A recorded serial of 0 is swapped for a generated one, because 0 would make
				// _getManagedPathCore produce the machine-bound form.
				if (nSerial == 0)
				{
					nSerial = FileUtil.GenVolumeSerial();
				}
				return this._getManagedPathCore(realPath, nSerial);
			}
		}


#region  存在保障とファイル重複指定保障実装支援内部関数

		protected IManagedFilePath _getManagedPathCore(string realPath, uint nSerial)
		{
			ManagedFilePath managedFilePath = new ManagedFilePath();
			if (realPath == null)
			{
				realPath = "";
			}
			else
			{
				realPath = realPath.Trim();
			}

			if (realPath == "")
			{
				new FileNotFoundException("実ファイル名がnullか空文字です。");
			}
			// Relative paths are made absolute against the current directory before the existence
			// test and prefix handling.
			realPath = Path.GetFullPath(realPath);
			// 1 means file, 2 means directory, 0 means neither. Only 2 changes the result, by
			// forcing a trailing "/".
			int nFileType = (System.IO.File.Exists(realPath) == true ? 1 : (Directory.Exists(realPath) == true ? 2 : 0));
			if (nFileType == 0)
			{
				new FileNotFoundException("実ファイル名はフォルダでもファイルでもありません。");
			}

			// ドライブレターを使う絶対指定の場合は、ターゲットのFATであることを検査する
			int p = realPath.IndexOf(':');
			// 相対的にフォルダサポート
			String strManagedpath = "";
			// On '/' systems a nonzero serial keeps only the path below the deepest known root.
			// With serial 0x1A2B, root "/media/usb" and path "/media/usb/music/a.mp3", the result
			// is "<#00001a2b>/music/a.mp3". Serial 0 gives "<//host>" followed by the full path,
			// with the host name lowercased.
			if (Path.DirectorySeparatorChar == '/')
			{
				// このマシンのパスは '/' から始まり、ドライブレターもUNCもない
				if (nSerial != 0)
				{
					strManagedpath = String.Format("<#{0:x8}>", nSerial) + realPath.Substring(this.GetDriveRoot(realPath).TrimEnd('/').Length);
				}
				else
				{
					strManagedpath = String.Format(@"<//{0}>{1}", Environment.MachineName.ToLower(), realPath);
				}
			}
			else if (p < 0)
			{
				// A path with no colon, such as a UNC path, is kept whole apart from slash
				// conversion below.
				strManagedpath = realPath;
			}
			else if (p == 1)
			{
				// ドライブレター
				String strDrive = realPath.Substring(0, 1);
				// ドライブレターで識別できるもの全てのはず
				DriveInfo drive = new DriveInfo(strDrive);
				// 管理情報シリアルナンバーの指定
				if (nSerial != 0)
				{
					// 既存pathは再検査必須置き場
					string _realpath = FileUtil.ToRealPath(realPath);
					char letter = _realpath.ToCharArray()[0];
					// x8 pads the serial to eight lowercase hex digits. "E:\music\a.mp3" with
					// serial 0x1A2B gives "<#00001a2b>\music\a.mp3", which becomes "/music/a.mp3"
					// after slash conversion.
					string ch43_8x = String.Format("<#{0:x8}>", nSerial);
					strManagedpath = ch43_8x + realPath.Substring(p + 1);
				}
				else
				{
					// The drive letter stays in the machine form, for example "<//pc>E:\music",
					// which becomes "<//pc>E:/music".
					strManagedpath = String.Format(@"<//{0}>{1}", Environment.MachineName.ToLower(), realPath);
				}
			}
			// Managed paths always use '/', which GetRealPath2 converts back to the platform
			// separator.
			strManagedpath = strManagedpath.Replace('\\', '/');
			// Directories always end in "/", for example "<//pc>E:/music/"; GetRealPath2 removes
			// that slash again when resolving.
			if (nFileType == 2 && (strManagedpath.Substring(strManagedpath.Length - 1, 1) != "/"))
			{
				strManagedpath += "/";
			}
			
			managedFilePath.ManagedPath = strManagedpath; 
			return managedFilePath;
		}

		/// <summary>
		/// 実在パスを含むドライブルート（"E:\"、このマシンでは Refresh() が見つけた最も深いマウント先）。
		/// 見つからなければ null
		/// </summary>
		protected string GetDriveRoot(string realPath)
		{
			// On Windows the root comes from the first character, uppercased and not checked
			// against the table: "e:\x" gives "E:\". On '/' systems the longest matching key in
			// _letterSerialMap wins, and null means no recorded root contains the path.
			if (Path.DirectorySeparatorChar != '/')
			{
				return char.ToUpper(realPath[0]) + @":\";
			}
			string found = null;
			foreach (string root in this._letterSerialMap.Keys)
			{
				// Comparing with a trailing "/" on both sides keeps "/media/usb2/x" from matching
				// root "/media/usb".
				if ((realPath.TrimEnd('/') + "/").StartsWith(root.TrimEnd('/') + "/") && (found == null || found.Length < root.Length))
				{
					found = root;
				}
			}
			return found;
		}

#endregion


#region ◆ターゲットドライブ機能◆

		/// <summary>
		/// ディスクデバイスを列挙します。
		/// 　注意：complete
		/// </summary>
		public static IEnumerable<DeviceKey> EnumDevice()
		{
			// This is a lazy iterator: nothing runs until enumeration starts, and the finally
			// block destroys the set when the foreach ends or is disposed.
			IntPtr hEnum = WinAPI.INVALID_HANDLE_VALUE;
			try
			{
				Guid classGuid = new Guid(@"53f56307-b6bf-11d0-94f2-00a0c91efb8b");
				hEnum = WinAPI.SetupDiGetClassDevs(
					ref classGuid,
					null,
					IntPtr.Zero,
					2 | 16
				);
				// The exception surfaces on the first MoveNext inside Refresh, which has no
				// handler around this enumeration.
				if (hEnum == WinAPI.INVALID_HANDLE_VALUE)
				{
					throw new Win32Exception();
				}
				uint index = 0;
				// Indices are tried in order until error 259. Any other enumeration failure falls
				// through to the increment at the bottom and tries the next index.
				while (true)
				{
					WinAPI.PSP_DEVICE_INTERFACE_DATA interfaceData =
						new WinAPI.PSP_DEVICE_INTERFACE_DATA();
					if (!WinAPI.SetupDiEnumDeviceInterfaces(
						hEnum,
						null,
						ref classGuid,
						index,
						interfaceData
						))
					{
						int error = Marshal.GetLastWin32Error();
						if (error == 259)
						{
							// no more data
							break;
						}
					}
					else
					{
						WinAPI.PSP_DEVINFO_DATA devInfo = new WinAPI.PSP_DEVINFO_DATA();
						WinAPI.PUInt32 pSize = new WinAPI.PUInt32(0);
						// The first call passes no buffer; it fills devInfo and expects error 122.
						// Any other failure skips this index, and the continue avoids the second
						// increment.
						if (!WinAPI.SetupDiGetDeviceInterfaceDetail(
							hEnum,
							interfaceData,
							null,
							0,
							pSize,
							devInfo
						))
						{
							int cbRequired = Marshal.GetLastWin32Error();
							if (cbRequired != 122 /* error buffer insufficient */)
							{
								++index;
								continue;
							}
						}
						// デバイスＩＤ取得
						StringBuilder bufID = new StringBuilder(4096);
						// A return of 0 means the device ID was read; any other value skips the
						// device.
						uint hr = WinAPI.CM_Get_Device_ID(devInfo.devInst, bufID, (uint)bufID.Capacity, 0);
						if (0 == hr)
						{
							// ディスク番号、パーティション番号取得
							int diskNumber = 0;
							int partitionNumber = 0;
							// Devices whose disk number cannot be read are never yielded.
							if (GetDiskNumber(hEnum, interfaceData, devInfo, out partitionNumber, out diskNumber))
							{
								// クラス取得
								string className = GetClassName(hEnum, devInfo);

								// Every yielded key shares the same hEnum, which EnumParent
								// reuses.
								yield return new DeviceKey(hEnum, interfaceData, devInfo, bufID.ToString(), className, partitionNumber, diskNumber);
							}
						}
					}
					++index;
				}
			}
			finally
			{
				if (hEnum != WinAPI.INVALID_HANDLE_VALUE)
				{
					WinAPI.SetupDiDestroyDeviceInfoList(hEnum);
				}
			}
		}

		/// <summary>
		/// デバイスパスを取得します。
		/// </summary>
		private static string GetDevicePath(IntPtr hEnum, WinAPI.PSP_DEVICE_INTERFACE_DATA interfaceData, WinAPI.PSP_DEVINFO_DATA devInfo)
		{
			IntPtr detailDataBuffer = IntPtr.Zero;
			string devicePath = string.Empty;

			try
			{
				WinAPI.PUInt32 pDetailSize = new WinAPI.PUInt32(0);
				// Size query: the call fails with error 122 and reports the needed byte count in
				// pDetailSize; any other failure returns an empty path.
				if (!WinAPI.SetupDiGetDeviceInterfaceDetail(
					hEnum,
					interfaceData,
					null,
					0,
					pDetailSize,
					devInfo
					))
				{
					int cbRequired = Marshal.GetLastWin32Error();
					if (122 /* error buffer insufficient */ != cbRequired)
					{
						return devicePath;
					}
				}

				detailDataBuffer = Marshal.AllocHGlobal((int)pDetailSize.value);
				WinAPI.SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData = new WinAPI.SP_DEVICE_INTERFACE_DETAIL_DATA();
				WinAPI.PUInt32 pDummy = new WinAPI.PUInt32(0);
				// cbSize must be the fixed header size, not the buffer size: 8 on 64-bit, and on
				// 32-bit the Pack=2 struct measures 4 + 2 = 6.
				deviceInterfaceDetailData.cbSize = (IntPtr.Size == 8) ? 8 : Marshal.SizeOf(typeof(WinAPI.SP_DEVICE_INTERFACE_DETAIL_DATA));

				Marshal.StructureToPtr(deviceInterfaceDetailData, detailDataBuffer, false);
				if (WinAPI.SetupDiGetDeviceInterfaceDetail(
					hEnum,
					interfaceData,
					detailDataBuffer,
					(int)pDetailSize.value,
					pDummy,
					devInfo
					))
				{
					// The device path string starts right after the 4-byte cbSize field.
					IntPtr pInterfaceDetail = new IntPtr(detailDataBuffer.ToInt64() + Marshal.SizeOf(typeof(int)));
					
					// Auto reads UTF-16 on Windows, which matches the Unicode import of this call.
					devicePath = Marshal.PtrToStringAuto(pInterfaceDetail);
				}
			}
			finally
			{
				// The buffer is freed on every path, including an early return.
				if (detailDataBuffer != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(detailDataBuffer);
					detailDataBuffer = IntPtr.Zero;
				}
			}
			return devicePath;
		}

		/// <summary>
		/// デバイスパスからディスク番号、パーティション番号を取得します。
		/// </summary>
		private static bool GetDiskNumberByDevicePath(string devicePath, out int partitionNumber, out int diskNumber)
		{
			bool bActive = false;
			diskNumber = 0;
			partitionNumber = 0;

			IntPtr hDev = WinAPI.INVALID_HANDLE_VALUE;
			IntPtr ptrBuff = IntPtr.Zero;
			try
			{
				// The device is opened with access 0 and shared read/write. A failure throws here,
				// and GetDiskNumber does not catch it, so it propagates through EnumDevice.
				hDev = WinAPI.CreateFile(devicePath,
					0,
					0x00000001 | 0x00000002 /* FILE_SHARE_READ | FILE_SHARE_WRITE */,
					IntPtr.Zero,
					3 /* OPEN_EXISTING */,
					0,
					IntPtr.Zero);
				if (hDev == WinAPI.INVALID_HANDLE_VALUE)
				{
					throw new Win32Exception();
				}
				// ストレージ番号調査
				WinAPI.STORAGE_DEVICE_NUMBER stStorageDeviceNumber = new WinAPI.STORAGE_DEVICE_NUMBER();
				// The buffer is the 12-byte structure of three ints that
				// IOCTL_STORAGE_GET_DEVICE_NUMBER fills.
				int size = Marshal.SizeOf(stStorageDeviceNumber);
				ptrBuff = Marshal.AllocHGlobal(size);
				WinAPI.PUInt32 dummy = new WinAPI.PUInt32();
				if (!WinAPI.DeviceIoControl(hDev, 0x002D1080 /* IOCTL_STORAGE_GET_DEVICE_NUMBER */, IntPtr.Zero, 0,
					ptrBuff, (uint)size, dummy, IntPtr.Zero))
				{
					throw new Win32Exception();
				}

				stStorageDeviceNumber = (WinAPI.STORAGE_DEVICE_NUMBER)Marshal.PtrToStructure(ptrBuff, typeof(WinAPI.STORAGE_DEVICE_NUMBER));
				partitionNumber = stStorageDeviceNumber.PartitionNumber;
				diskNumber = stStorageDeviceNumber.DeviceNumber;
				bActive = true;
			}
			finally
			{
				if (hDev != WinAPI.INVALID_HANDLE_VALUE)
				{
					WinAPI.CloseHandle(hDev);
				}
				if (ptrBuff != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(ptrBuff);
					ptrBuff = IntPtr.Zero;
				}
			}
			return bActive;
		}

		/// <summary>
		/// デバイスのディスク番号、パーティション番号を取得します。
		/// </summary>
		private static bool GetDiskNumber(IntPtr hEnum, WinAPI.PSP_DEVICE_INTERFACE_DATA interfaceData, WinAPI.PSP_DEVINFO_DATA devInfo, out int partitionNumber, out int diskNumber)
		{
			partitionNumber = 0;
			diskNumber = 0;

			string devicePath = GetDevicePath(hEnum, interfaceData, devInfo);

			// An empty path means the interface detail could not be read.
			if (string.IsNullOrEmpty(devicePath))
			{
				return false;
			}
			if (!GetDiskNumberByDevicePath(devicePath, out partitionNumber, out diskNumber))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 親デバイスを列挙します。
		/// </summary>
		public static IEnumerable<DeviceKey> EnumParent(DeviceKey deviceKey)
		{
			try
			{
				WinAPI.PUInt32 pDevInstParent = new WinAPI.PUInt32(0);
				uint devInst = deviceKey.devInfo.devInst;
				// Climbs one parent per pass until CM_Get_Parent fails, which happens at the top
				// of the device tree.
				while (0 == WinAPI.CM_Get_Parent(pDevInstParent, devInst, 0))
				{
					// 親デバイスへ移動
					devInst = pDevInstParent.value;

					// デバイスＩＤ取得
					StringBuilder bufID = new StringBuilder(4096);
					uint hr2 = WinAPI.CM_Get_Device_ID(devInst, bufID, (uint)bufID.Capacity, 0);
					if (hr2 != 0)
					{
						break;
					}

					WinAPI.PSP_DEVINFO_DATA devInfo = new WinAPI.PSP_DEVINFO_DATA();
						
					// Opens the parent into the shared set, so GetClassName can read that parent's
					// class; failure ends the walk.
					if (WinAPI.SetupDiOpenDeviceInfo(
						deviceKey.hEnum,
						bufID.ToString(),
						IntPtr.Zero,
						0,
						devInfo
					))
					{
						;
					}
					else
					{
						break;
					}

					int partitionNumber;
					int diskNumber;
					// Queries the original device's interface, not the parent's, so every yielded
					// parent carries the child's disk and partition numbers; a failure ends the
					// walk.
					if (!GetDiskNumber(deviceKey.hEnum, deviceKey.interfaceData, deviceKey.devInfo, out partitionNumber, out diskNumber))
					{
						break;
					}

					// クラス取得
					string className = GetClassName(deviceKey.hEnum, devInfo);

					yield return new DeviceKey(deviceKey.hEnum, deviceKey.interfaceData, devInfo, bufID.ToString(), className, partitionNumber, diskNumber);
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// デバイスのクラス名を取得します。
		/// </summary>
		private static string GetClassName(IntPtr deviceInfoSet, WinAPI.PSP_DEVINFO_DATA devInfo)
		{
			WinAPI.PUInt32 dataType = new WinAPI.PUInt32(0);
			WinAPI.PUInt32 requiredSize = new WinAPI.PUInt32(0);
			StringBuilder obPropertyBuffer = new StringBuilder(4096);
			// Reads the device's setup class name, such as "USB", into a 4096-character buffer; on
			// failure the result is empty.
			if (WinAPI.SetupDiGetDeviceRegistryProperty(
				deviceInfoSet,
				devInfo,
				7,			//SPDRP_CLASS
				dataType,
				obPropertyBuffer,
				(uint)obPropertyBuffer.Capacity,
				requiredSize
			))
			{
				return obPropertyBuffer.ToString();
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// A settings file on a drive may name only the device types that the program writes
		/// there, all of Zalnodor.Music.Types, so reading it creates no other object.
		/// </summary>
		private class TargetDeviceBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Only the simple assembly name is compared, so the version and key in
				// assemblyName are ignored. A type from another assembly, or one not found, raises
				// SerializationException with the type name.
				System.Reflection.Assembly types = typeof(ITargetDevice).Assembly;
				Type type = new System.Reflection.AssemblyName(assemblyName).Name == types.GetName().Name ? types.GetType(typeName) : null;
				if (type == null)
				{
					throw new SerializationException(typeName);
				}
				return type;
			}
		}

		/// <summary>
		/// WIN32APIのメタデータの定義
		/// </summary>
		public static class WinAPI
		{
			private const string KERNEL = "Kernel32.dll";
			private const string SETUPAPI = "setupapi.dll";
			[DllImportAttribute(KERNEL, CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "CreateFile")]
			internal static extern IntPtr CreateFile(
				string lpFileName,
				uint dwDesiredAccess,
				uint dwShareMode,
				IntPtr lpSecurityAttributes,
				uint dwCreationDisposition,
				uint dwFlagsAndAttributes,
				IntPtr hTemplateFile);
			/// <summary>
			/// The byte[] overload receives the volume extent buffer, and the IntPtr overload
			/// receives the storage number buffer.
			/// </summary>
			[DllImportAttribute(KERNEL, SetLastError = true, EntryPoint = "DeviceIoControl")]
			internal static extern bool DeviceIoControl(
				IntPtr hDevice,
				uint dwIoControlCode,
				byte[] lpInBuffer,
				uint nInBufferSize,
				byte[] lpOutBuffer,
				uint nOutBufferSize,
				PUInt32 lpBytesReturned,
				IntPtr lpOverlapped);
			[DllImportAttribute(KERNEL, SetLastError = true, EntryPoint = "DeviceIoControl")]
			internal static extern bool DeviceIoControl(
				IntPtr hDevice,
				uint dwIoControlCode,
				IntPtr lpInBuffer,
				uint nInBufferSize,
				IntPtr lpOutBuffer,
				uint nOutBufferSize,
				PUInt32 lpBytesReturned,
				IntPtr lpOverlapped);
			[DllImportAttribute(KERNEL, SetLastError = true, EntryPoint = "CloseHandle")]
			internal static extern bool CloseHandle(IntPtr hObject);

			/// <summary>
			/// デバイス情報セットを取得します。
			/// </summary>
			/// <param name="classGuid">GUID</param>
			/// <param name="enumerator">列挙子</param>
			/// <param name="hwndParent">親ウィンドウ</param>
			/// <param name="flags">フラグ（OR演算）</param>
			/// <returns>デバイス情報セットのハンドル</returns>
			[DllImport(SETUPAPI, CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetupDiGetClassDevs")]
			internal static extern IntPtr SetupDiGetClassDevs(
				ref Guid classGuid,
				string enumerator,
				IntPtr hwndParent,
				int flags);
			/// <summary>
			/// Passing null for deviceInfoData enumerates interfaces across the whole set.
			/// </summary>
			[DllImport(SETUPAPI, SetLastError = true, EntryPoint = "SetupDiEnumDeviceInterfaces")]
			internal static extern bool SetupDiEnumDeviceInterfaces(
				IntPtr deviceInfoSet,
				PSP_DEVINFO_DATA deviceInfoData,
				ref Guid interfaceClassGuid,
				uint memberIndex,
				PSP_DEVICE_INTERFACE_DATA deviceInterfaceData
			);
			/// <summary>
			/// The byte[] overload is called with null for the size-only query; the IntPtr overload
			/// receives the allocated detail buffer.
			/// </summary>
			[DllImportAttribute(SETUPAPI, CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetupDiGetDeviceInterfaceDetail")]
			internal static extern bool SetupDiGetDeviceInterfaceDetail(
				IntPtr deviceInfoSet,
				PSP_DEVICE_INTERFACE_DATA deviceInterfaceData,
				byte[] deviceInterfaceDetailData,
				int deviceInterfaceDetailDataSize,
				PUInt32 requiredSize,
				PSP_DEVINFO_DATA deviceInfoData
			);
			[DllImportAttribute(SETUPAPI, CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetupDiGetDeviceInterfaceDetail")]
			internal static extern bool SetupDiGetDeviceInterfaceDetail(
				IntPtr deviceInfoSet,
				PSP_DEVICE_INTERFACE_DATA deviceInterfaceData,
				IntPtr deviceInterfaceDetailData,
				int deviceInterfaceDetailDataSize,
				PUInt32 requiredSize,
				PSP_DEVINFO_DATA deviceInfoData
			);
			[DllImport(SETUPAPI, SetLastError = true, EntryPoint = "SetupDiDestroyDeviceInfoList")]
			internal static extern bool SetupDiDestroyDeviceInfoList(
				IntPtr deviceInfoSet);
			[DllImport(SETUPAPI, CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetupDiGetDeviceRegistryProperty")]
			internal static extern bool SetupDiGetDeviceRegistryProperty(
				IntPtr deviceInfoSet,
				PSP_DEVINFO_DATA deviceInfoData,
				uint property,
				PUInt32 propertyRegDataType,
				StringBuilder propertyBuffer,
				uint propertyBufferSize,
				PUInt32 requiredSize);
			/// <summary>
			/// Returns a status code, where 0 means success; it does not set the last Win32 error.
			/// </summary>
			[DllImport(SETUPAPI, SetLastError = false, EntryPoint = "CM_Get_Parent")]
			internal static extern uint CM_Get_Parent(
				PUInt32 pdnDevInst,
				uint dnDevInst,
				uint ulFlags);
			[DllImport(SETUPAPI, CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "CM_Get_Device_ID")]
			internal static extern uint CM_Get_Device_ID(
				uint dnDevInst,
				StringBuilder buffer,
				uint bufferLen,
				uint ulFlags);
			[DllImport(SETUPAPI, CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetupDiOpenDeviceInfo")]
			internal static extern bool SetupDiOpenDeviceInfo(
				IntPtr deviceInfoSet,
				string deviceInstanceId,
				IntPtr hwndParent,
				uint openFlags,
				PSP_DEVINFO_DATA deviceInfoData
			);

			/// <summary>
			/// 32ビットサイズの符号無し整数クラス
			/// ポインタ渡し用
			/// </summary>
			[StructLayoutAttribute(LayoutKind.Sequential)]
			public class PUInt32
			{
				/// <summary>
				/// A blittable class is passed to native code by pointer, so counts the API writes
				/// land in this field.
				/// </summary>
				public uint value;
				public PUInt32()
				{
					this.value = 0;
				}
				public PUInt32(uint value)
				{
					this.value = value;
				}
			}
			/// <summary>
			/// The handle value -1 that CreateFile and SetupDiGetClassDevs return on failure.
			/// </summary>
			public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
			[StructLayoutAttribute(LayoutKind.Sequential)]
			public class PSP_DEVINFO_DATA
			{
				/// <summary>
				/// The API checks cbSize, so it is preset to this class's marshaled size; the
				/// interface data class below does the same.
				/// </summary>
				internal uint cbSize = (uint)Marshal.SizeOf(typeof(PSP_DEVINFO_DATA));
				internal Guid classGuid = Guid.Empty;
				internal uint devInst;
				internal IntPtr reserved = IntPtr.Zero;
			}
			[StructLayoutAttribute(LayoutKind.Sequential)]
			internal class PSP_DEVICE_INTERFACE_DATA
			{
				internal uint cbSize = (uint)Marshal.SizeOf(typeof(PSP_DEVICE_INTERFACE_DATA));
				internal Guid interfaceClassGuid = Guid.Empty;
				internal uint flags;
				internal IntPtr reserved = IntPtr.Zero;
			}
			/// <summary>
			/// Pack=2 makes Marshal.SizeOf 6 on 32-bit, the header size GetDevicePath writes to
			/// cbSize.
			/// </summary>
			[StructLayoutAttribute(LayoutKind.Sequential, Pack = 2)]
			internal struct SP_DEVICE_INTERFACE_DETAIL_DATA
			{
				internal int cbSize;
				/// <summary>
				/// Stands for the first character of the inline path string, which GetDevicePath
				/// reads from offset 4.
				/// </summary>
				internal short devicePath;
			}
			/// <summary>
			/// デバイス番号構造体
			/// </summary>
			internal struct STORAGE_DEVICE_NUMBER
			{
				/// <summary>
				/// デバイスタイプ
				/// </summary>
				public int DeviceType;

				/// <summary>
				/// デバイス番号
				/// </summary>
				public int DeviceNumber;

				/// <summary>
				/// パーティション番号
				/// </summary>
				public int PartitionNumber;
			}
		}

#endregion


	}
}
