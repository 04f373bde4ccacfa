/*
 * Finds audio files under given paths and wraps each in an ISongFile chosen by its extension,
 * limited by a shared static FileMask. The static constructor adds M4a to the default Mp3, Wma and
 * Wav mask only when M4AWorking reports availability. SetFileMask can later replace the whole
 * mask, and isSongFile and _getSongFile both read it. There are two ways to walk: find builds a
 * list eagerly and a callback can stop it, while enumFiles and find2 yield lazily after
 * _sortPattern has dropped missing paths and paths already covered by a folder. Both visit a
 * folder's files in sorted order before its subfolders.
 */
using System;
using System.IO;

using System.Collections.Generic;

using Zalnodor.Music.Types;

namespace Zalnodor.Music.File {
	/// <summary>
	/// 楽曲ファイルを探す
	/// </summary>
	public static class SongFinder {
		/// <summary>
		/// GetFind2Count matches this signature.
		/// </summary>
		public delegate int GetFind2CountDelegate(string[] patterns);
		public static readonly bool IsAvailableQT;
		/// <summary>
		/// Not readonly because the static constructor and SetFileMask both change it, and every
		/// extension check reads its current value.
		/// </summary>
		private static FileMask AvailableFileType = FileMask.Mp3 | FileMask.Wma | FileMask.Wav;
		/// <summary>
		/// Ends a folder key of _sortPattern: "\" on Windows, "/" here.
		/// </summary>
		private static readonly string FolderMark = Path.DirectorySeparatorChar.ToString();
		/// <summary>
		/// Runs once before any member is first used, so M4a support depends on the availability
		/// check at that moment. A later SetFileMask call can override it.
		/// </summary>
		static SongFinder() {
			using (M4AWorking working = new M4AWorking()) {
				IsAvailableQT = working.IsAvailable;
				if (IsAvailableQT) {
					AvailableFileType |= FileMask.M4a;
				}
			}
		}

		/// <summary>
		/// pattern が指すフォルダを再帰的に検索し楽曲ファイルすべてを返す
		/// </summary>
		/// <param name="pattern">検索パス フルパス</param>
		public static List<ISongFile> find(string pattern) {
			List<ISongFile> files = new List<ISongFile>();
			// A file path is wrapped on its own and a folder is walked without a callback. A path
			// that is neither leaves the list empty rather than throwing.
			if (System.IO.File.Exists(pattern)) {
				appendFile(files, pattern);
			} else if (Directory.Exists(pattern)) {
				appendFolder(files, pattern, null);
			}
			return files;
		}

		public static bool isSongFile(string fileName) {
			// Case is folded, so "SONG.MP3" matches. A name with no extension yields an empty
			// string and falls through to false, as does a known extension whose mask bit is
			// clear.
			string ext = Path.GetExtension(fileName).ToLower();
			if (ext.Equals(".mp3")) {
				return (AvailableFileType & FileMask.Mp3) != 0;
			} else if (ext.Equals(".wma")) {
				return (AvailableFileType & FileMask.Wma) != 0;
			} else if (ext.Equals(".m4a")) {
				return (AvailableFileType & FileMask.M4a) != 0;
			} else if (ext.Equals(".wav")) {
				return (AvailableFileType & FileMask.Wav) != 0;
			}
			return false;
		}

		public static IEnumerable<string> enumFiles(string folderPath) {
			string[] files = null;
			// An unreadable folder contributes no files instead of ending the enumeration; the
			// same holds for listing its subfolders below.
			try {
				files = Directory.GetFiles(folderPath);
				Array.Sort<string>(files);
			} catch {
				files = new string[0];
			}

			// All files of a folder come out before any descent, so for a/x.mp3 and a/b/y.mp3 the
			// order is x, then y.
			foreach (string filePath in files) {
				yield return filePath;
			}
			string[] folders = null;
			try {
				folders = Directory.GetDirectories(folderPath);
				Array.Sort<string>(folders);
			} catch {
				folders = new string[0];
			}
			foreach (string path in folders) {
				foreach (string filePath in SongFinder.enumFiles(path)) {
					yield return filePath;
				}
			}
		}
		/// <summary>
		/// Sorts the caller's array in place. Drops paths that do not exist and paths under a
		/// folder already kept. Keys are upper-cased where file names ignore case (Windows) and
		/// folder keys end with the directory separator, so "C:\AB" is not taken as inside
		/// "C:\A\". A duplicate key makes Add throw, and the catch drops it.
		/// </summary>
		public static SortedDictionary<string, string> _sortPattern(string[] patterns) {
			// Sorting puts a folder ahead of the paths inside it, so the containment check below
			// finds the parent key already stored. Example on Windows: {"C:\Music\a.mp3",
			// "C:\Music"} sorts "C:\Music" first, which is stored as key "C:\MUSIC\". Then
			// "C:\MUSIC\A.MP3" starts with that key and is dropped.
			Array.Sort<string>(patterns);
			SortedDictionary<string, string> patterns2 = new SortedDictionary<string, string>();
			foreach (string p in patterns) {
				try {
					string key = (FolderMark == @"\") ? p.ToUpper() : p;
					if (Directory.Exists(p)) {
						if (!key.EndsWith(FolderMark)) {
							key += FolderMark;
						}
					} else if (!System.IO.File.Exists(p)) {
						continue;
					}

					bool isInFolder = false;
					// Only folder keys, which end with the separator, can absorb later entries; a
					// file key never hides anything.
					foreach (string pattern in patterns2.Keys) {
						if (pattern.EndsWith(FolderMark) && key.IndexOf(pattern) == 0) {
							isInFolder = true;
							break;
						}
					}
					if (!isInFolder) {
						patterns2.Add(key, p);
					}
				} catch {
					// ignore
				}
			}
			return patterns2;
		}

		/// <summary>
		/// 指定されたパスに基づいて、ファイルを列挙します。
		/// </summary>
		public static IEnumerable<string> enumFiles(string[] patterns) {
			// Keys are visited in the SortedDictionary's order, but the path that is walked or
			// yielded is the stored original, not the upper-cased key.
			SortedDictionary<string, string> _patterns = _sortPattern(patterns);
			foreach (string p in _patterns.Keys) {
				// A trailing directory separator marks a folder key.
				if (p.EndsWith(FolderMark)) {
					string folderPath = _patterns[p];
					foreach (string filePath in SongFinder.enumFiles(folderPath)) {
						yield return filePath;
					}
				} else {
					string filePath = _patterns[p];
					yield return filePath;
				}
			}
		}
		/// <summary>
		/// 指定されたパスに基づいてファイルを列挙します。
		/// </summary>
		public static IEnumerable<string> enumFiles(string[] patterns, bool sort) {
			// With sort false, the input is yielded unchanged: there is no existence check, no
			// de-duplication and no folder expansion.
			if (sort) {
				SortedDictionary<string, string> _patterns = _sortPattern(patterns);
				{
					foreach (string p in _patterns.Keys) {
						if (p.EndsWith(FolderMark)) {
							string folderPath = _patterns[p];
							foreach (string filePath in SongFinder.enumFiles(folderPath)) {
								yield return filePath;
							}
						} else {
							string filePath = _patterns[p];
							yield return filePath;
						}
					}
				}
			} else {
				foreach (string p in patterns) {
					yield return p;
				}
			}
		}

		public static IEnumerable<ISongFile> find2(string[] patterns) {
			// The extension test runs first, so non-audio paths never reach _getSongFile.
			// Exceptions from _getSongFile are not caught here.
			foreach (string filePath in enumFiles(patterns)) {
				if (isSongFile(filePath)) {
					ISongFile songFile = _getSongFile(filePath);
					if (songFile != null) {
						yield return songFile;
					}
				}
			}
		}

		public static int GetFind2Count(string[] patterns) {
			int count = 0;
			// Counts each path the same sorted, pruned enumeration yields, without opening any
			// file.
			foreach (string filePath in enumFiles(patterns)) {
				count++;
			}
			return count;
		}
		/// <summary>
		/// 指定された文字列リストの中のパスが指すフォルダを再帰的に検索し楽曲ファイルすべてを返す
		/// </summary>
		/// <param name="patterns">パスのリスト　フルパス</param>
		/// <param name="callback">途中状況を返すデリゲート</param>
		public static List<ISongFile> find(string[] patterns, FinderCallback callback) {
			List<ISongFile> files = new List<ISongFile>();
			// Sorts the caller's array in place. The callback sees each top-level pattern and then
			// every folder visited. A false return stops the whole search and keeps what was
			// collected so far.
			Array.Sort<string>(patterns);
			foreach (string pattern in patterns) {
				if (callback != null && !callback(pattern)) break;
				if (System.IO.File.Exists(pattern)) {
					appendFile(files, pattern);
				} else if (Directory.Exists(pattern)) {
					// Directory reads inside appendFolder have no catch, so an access error ends
					// find with an exception.
					if (!appendFolder(files, pattern, callback)) break;
				}
			}
			return files;
		}
		/// <summary>
		/// 指定されたフォルダに対して検索し、指定されたリストを更新します。
		/// </summary>
		static private bool appendFolder(List<ISongFile> files, string path, FinderCallback callback) {
			// A false result is returned through every recursive level, so the caller's loop also
			// breaks.
			if (callback != null && !callback(path)) return false;
			string[] elements = Directory.GetFiles(path);
			Array.Sort<string>(elements);
			foreach (string fileName in elements) {
				appendFile(files, fileName);
			}
			elements = Directory.GetDirectories(path);
			Array.Sort<string>(elements);
			foreach (string folderName in elements) {
				if (!appendFolder(files, folderName, callback)) {
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// 指定されたリストに楽曲ファイルを追加します。
		/// </summary>
		static private void appendFile(List<ISongFile> files, string path) {
			// GetSongFile turns any exception into null, so a broken file is skipped instead of
			// ending the walk.
			ISongFile sfile = GetSongFile(path);
			if (sfile != null) {
				files.Add(sfile);
			}
		}

		/// <summary>
		/// 指定されたファイルパスから楽曲ファイルを返します。
		/// 楽曲ファイルでない場合は null を返します。
		/// </summary>
		/// <param name="filePath">ファイルパス</param>
		/// <returns>楽曲ファイル。楽曲ファイルでない場合は null。</returns>
		internal static ISongFile _getSongFile(string filePath) {
			ISongFile sfile = null;
			// Null results from a missing file, an unknown extension or a type whose mask bit is
			// clear. Mp3 and Wma share the WMFSongFile wrapper.
			if (System.IO.File.Exists(filePath)) {
				string ext = Path.GetExtension(filePath).ToLower();
				if (ext.Equals(".mp3")) {
					if ((AvailableFileType & FileMask.Mp3) != 0) {
						sfile = new WMFSongFile(filePath);
					}
				} else if (ext.Equals(".wma")) {
					if ((AvailableFileType & FileMask.Wma) != 0) {
						sfile = new WMFSongFile(filePath);
					}
				} else if (ext.Equals(".m4a")) {
					if ((AvailableFileType & FileMask.M4a) != 0) {
						sfile = new M4ASongFile(filePath);
					}
				} else if (ext.Equals(".wav")) {
					if ((AvailableFileType & FileMask.Wav) != 0) {
						sfile = new WaveSongFile(filePath);
					}
				}
			}
			return sfile;
		}
		/// <summary>
		/// 指定されたファイルパスから楽曲ファイルを返します。
		/// 楽曲ファイルでない場合は null を返します。
		/// </summary>
		/// <param name="filePath">ファイルパス</param>
		/// <returns>楽曲ファイル。楽曲ファイルでない場合は null。</returns>
		public static ISongFile GetSongFile(string filePath) {
			// Any exception from the existence check or a wrapper constructor becomes null.
			try {
				return _getSongFile(filePath);
			} catch (Exception) {
				return null;
			}
		}

		public static string GetGenreString(int index) {
			return Music.File.Properties.Resources.GetGenre(index);
		}
		/// <summary>
		/// Replaces the whole mask, including the M4a bit the static constructor may have set.
		/// </summary>
		public static void SetFileMask(FileMask newFileMask) {
			AvailableFileType = newFileMask;
		}
		public static FileMask GetFileMask() {
			return AvailableFileType;
		}
	}

	public class M4AWorking : IDisposable {
		void IDisposable.Dispose() {
		}
		/// <summary>
		/// IsAvailable
		/// </summary>
		public bool IsAvailable {
			get {
				// Reads the value anew on each access; Dispose does nothing.
				return (QTThread._IsAvailable);
			}
		}
	}
}
