/*
 * Reads and writes the tags of an MPEG-4 audio file and opens its decoded PCM for the song-file
 * interface. readSongInfo fills one song record from three sources in turn: file system facts, the
 * ilst tag items, and QuickTime's length and format annotations. Afterwards, an empty title is
 * filled from the file name, and an empty album or artist from the two parent folder names.
 * writeSongInfo writes back only the title, genre, artist, album, track and year. Restoring and
 * removing tags throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zalnodor.Music.Types;
using Zalnodor.Utility;

namespace Zalnodor.Music.File
{
    /// <summary>
    /// MPEG-4 AAC (.m4a) song file: tags in the ilst items through M4ATagEditor, length and format
    /// from QuickTime's annotations (QTThread), PCM through QTMLPCMStream.
    /// </summary>
    class M4ASongFile : ISongFile
    {
        /// <summary>
        /// Full path given at construction; every member works on this one file.
        /// </summary>
        private string mFilePath;

        public M4ASongFile(string filePath)
        {
            this.mFilePath = filePath;
        }

        #region ISongFile メンバ

        public string filePath
        {
            get { return mFilePath; }
        }

        public ISongInfo readSongInfo()
        {
            // A missing file fails here, before any tag or QuickTime reading starts.
            if (!System.IO.File.Exists(mFilePath))
            {
                throw new MusicFileException(mFilePath, MusicFileException.ErrorType.NOT_FOUND);
            }

            ManagedPathContext context = ManagedPathContext.Create();

            ISongInfo info = new SongInfo();

            FileInfo d = new FileInfo(mFilePath);
            // The creation time is stored as UTC text, such as 2008-03-01 09:05:00, the form
            // MusicFileInfoUtility.ToDateTimeDiplayString parses back into local time.
            info.SONGATT.Add(
                new SongAttribute()
                {
                    ATT_ID = 1002,
                    ATT_SUB_ID = 0,
                    STR_VALUE = { string.Format("{0:yyyy-MM-dd HH:mm:ss}", d.CreationTimeUtc) }
                });

            info.FILE_DATE = d.LastWriteTime;
            info.FILE_DIR = context.GetManagedPath(d.DirectoryName);
            // The extension loses its dot and is lower-cased, so .M4A becomes m4a. This value is
            // also copied into ENC_TYPE below.
            info.FILE_EXT = d.Extension == null ? "" : d.Extension.Replace(".", "").ToLower();
            info.FILE_NAME = d.Name;
            info.FILE_SIZE = (int)d.Length;

            // ilst items
            using (M4ATagEditor editor = new M4ATagEditor(mFilePath, false))
            {
                info.SONG_NAME = editor.GetText("\u00a9nam");
                info.ARTIST_NAME = editor.GetText("\u00a9ART");
                info.ALBUM_ARTIST_NAME = editor.GetText("aART");
                info.ALBUM_NAME = editor.GetText("\u00a9alb");
                info.GENRE_NAME = editor.GetText("\u00a9gen");
                // "gnre" holds the ID3v1 genre number plus one.
                IList<MetaItem> gnre = editor.FindMetaItems("gnre");
                // The number is used only when no text genre was found, the item holds at least
                // two bytes and the value is positive. For example, a stored 18 looks up genre
                // index 17.
                if (string.IsNullOrEmpty(info.GENRE_NAME) && 0 < gnre.Count && 2 <= gnre[0].Size && 0 < gnre[0].GetInt16())
                {
                    info.GENRE_NAME = SongFinder.GetGenreString(gnre[0].GetInt16() - 1);
                }
                info.COMPOSER_NAME = editor.GetText("\u00a9wrt");
                info.DESCRIPTION = editor.GetText("\u00a9cmt");
                info.YEAR = StringFunctions.ParseYear(editor.GetText("\u00a9day"));
                info.ALBUM_TRACK = editor.GetTrackNumber();
            }

            // Length and format from QuickTime; times are in units of Movie.TimeScale.
            QTThread thread = QTThread.ReadyThread;
            thread.URL = mFilePath;
            IAnnotationDictionary annotations = thread.GetAnnotations();
            // Without Movie.Duration, none of the length and format fields are set, so they keep
            // the values SongInfo starts with.
            if (annotations.ContainsKey("Movie.Duration"))
            {
                int timeScale = Convert.ToInt32(annotations["Movie.TimeScale"]);
                // The result is whole seconds: a duration of 10584000 at time scale 44100 gives
                // 240. Math.Max keeps a zero time scale from dividing by zero.
                info.DURATION = (int)(Convert.ToInt64(annotations["Movie.Duration"]) / Math.Max(1, timeScale));
                // DataRate is multiplied by 8, turning bytes per second into bits per second.
                info.BIT_RATE = Convert.ToInt32(annotations["Movie.DataRate"]) * 8;
                info.SAMPLE_CH = Convert.ToInt32(annotations["Track.AudioChannelCount"]);
                info.SAMPLE_RATE = Convert.ToInt32(annotations["Track.AudioSampleRate"]);
                info.SAMPLE_BIT = Convert.ToInt32(annotations["Track.AudioSampleSize"]);
            }

            info.ENC_TYPE = info.FILE_EXT;
            info.IS_PROTECTED = false;
            info.IS_VBR = false;

            if (string.IsNullOrEmpty(info.SONG_NAME))
            {
                info.SONG_NAME = Path.GetFileNameWithoutExtension(info.FILE_NAME);
            }

            DirectoryInfo album = Directory.GetParent(mFilePath);
            // A name holding a separator or colon, as a drive root such as C:\ has, is never used
            // as an album or artist name.
            if (album != null && album.Name.IndexOfAny(new char[] { '\\', '/', ':' }) < 0)
            {
                if (string.IsNullOrEmpty(info.ALBUM_NAME))
                {
                    info.ALBUM_NAME = album.Name;
                }

                // The grandparent folder stands for the artist, as in Music\Artist\Album\song.m4a.
                DirectoryInfo artist = album.Parent;
                if (artist != null && artist.Name.IndexOfAny(new char[] { '\\', '/', ':' }) < 0)
                {
                    if (string.IsNullOrEmpty(info.ARTIST_NAME))
                    {
                        info.ARTIST_NAME = artist.Name;
                    }
                }
            }

            info.SONG_ID = context.GetManagedPath(mFilePath).UniqueID;
            return info;
        }

        public void writeSongInfo(ISongInfo info)
        {
            // The check passes when either the file itself or its folder exists.
            if (!System.IO.File.Exists(mFilePath)
                &&
                !Directory.Exists(Path.GetDirectoryName(mFilePath)))
            {
                throw new MusicFileException(mFilePath, MusicFileException.ErrorType.NOT_FOUND);
            }

            using (M4ATagEditor editor = new M4ATagEditor(mFilePath, true))
            {
                // An empty value removes the item, as for the other song files.
                editor.SetText("\u00a9nam", info.SONG_NAME ?? "");
                editor.SetText("\u00a9gen", info.GENRE_NAME ?? "");
                editor.SetText("\u00a9ART", info.ARTIST_NAME ?? "");
                editor.SetText("\u00a9alb", info.ALBUM_NAME ?? "");
                editor.SetTrackNumber(info.ALBUM_TRACK);
                // A year of "0" counts as no year and is cleared like an empty one.
                editor.SetText("\u00a9day", info.YEAR == "0" ? "" : (info.YEAR ?? ""));
                // Write runs inside the using block, so the editor is still open when the changes
                // are stored.
                editor.Write();
            }
        }

        public void restoructSongInfo(ISongInfo info)
        {
            throw new NotSupportedException();
        }

        public void removeSongInfo()
        {
            throw new NotSupportedException();
        }

        public BinaryReader getPCMReader()
        {
            // This uses the same existence rule as writeSongInfo: the file or its folder must
            // exist.
            if (!System.IO.File.Exists(mFilePath)
                &&
                !Directory.Exists(Path.GetDirectoryName(mFilePath)))
            {
                throw new MusicFileException(mFilePath, MusicFileException.ErrorType.NOT_FOUND);
            }

            // 44.1 kHz 16-bit PCM as QuickTime extracts it; the caller owns and must close the reader.
            return new BinaryReader(new QTMLPCMStream(mFilePath));
        }

        #endregion
    }
}
