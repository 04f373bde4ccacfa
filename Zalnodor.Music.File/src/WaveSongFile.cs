/*
 * Implements ISongFile for WAVE files. readSongInfo builds an ISongInfo from file system data, the
 * format fields WaveTagEditor reports and the RIFF INFO tags, then fills a missing title, album or
 * artist from the file and folder names. writeSongInfo writes a subset of those fields back as
 * INFO tags through the same editor and removes tags whose values are empty. getPCMReader walks
 * the RIFF chunks to the 'data' chunk and returns a reader limited to it. Restoring and removing
 * song info throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zalnodor.Music.Types;
using Zalnodor.Utility;

namespace Zalnodor.Music.File
{
    class WaveSongFile : ISongFile
    {
        private string mFilePath;

        public WaveSongFile(string filePath)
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
            // Throws when the file is missing, whether or not its directory exists.
            if (!System.IO.File.Exists(mFilePath))
            {
                throw new MusicFileException(mFilePath, MusicFileException.ErrorType.NOT_FOUND);
            }

            ManagedPathContext context = ManagedPathContext.Create();
            context.GetManagedPath(mFilePath);

            ISongInfo info = new SongInfo();

            FileInfo d = new FileInfo(mFilePath);
            // Records the file's UTC creation time as a text attribute in yyyy-MM-dd HH:mm:ss
            // form.
            info.SONGATT.Add(
                new SongAttribute()
                {
                    ATT_ID = 1002,
                    ATT_SUB_ID = 0,
                    STR_VALUE = { string.Format("{0:yyyy-MM-dd HH:mm:ss}", d.CreationTimeUtc) }
                });



            info.FILE_DATE = d.LastWriteTime;
            info.FILE_DIR = context.GetManagedPath(d.DirectoryName);
            // The dot is stripped and the case lowered, so ".WAV" becomes "wav".
            info.FILE_EXT = d.Extension == null ? "" : d.Extension.Replace(".", "").ToLower();
            info.FILE_NAME = d.Name;
            info.FILE_SIZE = (int)d.Length;
			
            // The editor is disposed at the end of this block, so every format field and tag is
            // copied out inside it.
            using( WaveTagEditor editor = new WaveTagEditor( mFilePath ) )
            {
                info.SAMPLE_CH = editor.waveInfo.SAMPLE_CH;
                info.SAMPLE_RATE = editor.waveInfo.SAMPLE_RATE;
                info.BIT_RATE = editor.waveInfo.BIT_RATE;
                info.SAMPLE_BIT = editor.waveInfo.SAMPLE_BIT;
                info.DURATION = editor.waveInfo.DURATION;

                // INFO chunk metadata
                IDictionary<string, string> metaItems = editor.GetMetaItems();
                // v is reused across the lookups, but GetDictionaryString changes it only on a
                // hit, so each assignment below sees the value for its own key.
                String v = string.Empty;
                if (GetDictionaryString(metaItems, "IART", ref v))
                {
                    info.ARTIST_NAME = v;
                }
                if (GetDictionaryString(metaItems, "ICMT", ref v))
                {
                    info.DESCRIPTION = v;
                }
                if (GetDictionaryString(metaItems, "ICRD", ref v))
                {
                    info.YEAR = StringFunctions.ParseYear(v);
                }
                if (GetDictionaryString(metaItems, "IGNR", ref v))
                {
                    info.GENRE_NAME = v;
                }
                if (GetDictionaryString(metaItems, "INAM", ref v))
                {
                    info.SONG_NAME = v;
                }
                if (GetDictionaryString(metaItems, "IPRD", ref v))
                {
                    info.ALBUM_NAME = v;
                }
                int w;
                // The track is set only when ITRK parses as an integer: "7" gives 7, while "7/12"
                // leaves ALBUM_TRACK as it was.
                if (GetDictionaryString(metaItems, "ITRK", ref v) && int.TryParse(v, out w))
                {
                    info.ALBUM_TRACK = w;
                }
            }

            // The encoding type is just the lower-case extension, and WAVE data is reported as
            // unprotected and not VBR.
            info.ENC_TYPE = info.FILE_EXT;
            info.IS_PROTECTED = false;
            info.IS_VBR = false;

            // A file with no INAM tag takes its title from its file name, e.g. song.wav gives
            // song.
            if (string.IsNullOrEmpty(info.SONG_NAME))
            {
                info.SONG_NAME = Path.GetFileNameWithoutExtension(info.FILE_NAME);
            }

            DirectoryInfo album = Directory.GetParent(mFilePath);
            // The separator and colon test rejects a drive root such as C:\, so a file at the root
            // of a drive gets no album or artist from its folders.
            if (album != null && album.Name.IndexOfAny(new char[] { '\\', '/', ':' }) < 0)
            {
                if (string.IsNullOrEmpty(info.ALBUM_NAME))
                {
                    info.ALBUM_NAME = album.Name;
                }

                // The artist comes from the grandparent folder, e.g. Music\Artist\Album\song.wav
                // gives Artist, but only when the tags left it empty.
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

        /// <summary>
        /// Writes strOut only when the key exists, which lets callers chain lookups on one
        /// variable.
        /// </summary>
        private static bool GetDictionaryString<T>(IDictionary<T, string> dict, T key, ref string strOut)
        {
            if (dict.ContainsKey(key))
            {
                strOut = dict[key];
                return true;
            }
            else
            {
                return false;
            }
        }

        public void writeSongInfo(ISongInfo info)
        {
            // Unlike readSongInfo, this check passes when either the file or its directory exists;
            // it throws NOT_FOUND only when both are missing.
            if (!System.IO.File.Exists(mFilePath)
                &&
                !Directory.Exists(Path.GetDirectoryName(mFilePath)))
            {
                throw new MusicFileException(mFilePath, MusicFileException.ErrorType.NOT_FOUND);
            }

            using( WaveTagEditor editor = new WaveTagEditor(mFilePath) )
            {
                IDictionary<string, string> metaItems = editor.GetMetaItems();

                // An empty value removes the key, so the tag disappears from the file, while a
                // non-empty value adds the tag or overwrites it.
                SubDelegate<IDictionary<string, string>, string, string> SetDictionary =
                    (dict, key, value) =>
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        // Clear if no value
                        if (dict.ContainsKey(key)) dict.Remove(key);          
                    }
                    else
                    {
                        if (dict.ContainsKey(key))
                        {
                            dict[key] = value;
                        }
                        else
                        {
                            dict.Add(key, value);
                        }
                    }
                };

                SetDictionary(metaItems, "INAM", info.SONG_NAME);
                SetDictionary(metaItems, "IGNR", info.GENRE_NAME);
                SetDictionary(metaItems, "IART", info.ARTIST_NAME);
                SetDictionary(metaItems, "IPRD", info.ALBUM_NAME);
                // A track of 0 and a year of "0" count as empty, so their tags are removed rather
                // than written as 0.
                SetDictionary(metaItems, "ITRK", info.ALBUM_TRACK == 0 ? "" : info.ALBUM_TRACK.ToString());
                SetDictionary(metaItems, "ICRD", info.YEAR == "0" ? "" : info.YEAR);

                // The edited dictionary is handed back to the editor before Write, which writes
                // the tags out.
                editor.SetMetaItems(metaItems);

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
            if (!System.IO.File.Exists(mFilePath)
                &&
                !Directory.Exists(Path.GetDirectoryName(mFilePath)))
            {
                throw new MusicFileException(mFilePath, MusicFileException.ErrorType.NOT_FOUND);
            }

            // The returned reader owns this file stream, so the caller must close the reader to
            // release the file.
            LimitedStream limitedStream = new LimitedStream(new FileStream(mFilePath, FileMode.Open, FileAccess.Read));
            BinaryReader reader = new BinaryReader(limitedStream, Encoding.ASCII);

            try
            {
                // Check RIFF and WAVE
                if ("RIFF" != new string(reader.ReadChars(4)))
                {
                    throw new MusicFileException(mFilePath, MusicFileException.ErrorType.INVALID_FILE, "File is not RIFF.");
                }
                // Next Chunk Size
                reader.ReadInt32();
                if ("WAVE" != new string(reader.ReadChars(4)))
                {
                    throw new MusicFileException(mFilePath, MusicFileException.ErrorType.INVALID_FILE, "File is not WAVE.");
                }

                // Seek until 'data' chunk
                while ("data" != new string(reader.ReadChars(4)))
                {
                    // Any chunk before 'data' is skipped by its size plus one pad byte when the
                    // size is odd, so a size of 17 skips 18 bytes.
                    int chunkSize = reader.ReadInt32();

                    // padding
                    if ((chunkSize & 1) == 1) chunkSize++;

                    reader.BaseStream.Seek(chunkSize, SeekOrigin.Current);
                }

                // Next Chunk Size
                long chunkSize32 = reader.ReadInt32();
                // for ignoring trailing meta data
                limitedStream.posEnd = limitedStream.Position + chunkSize32;
            }
            catch (EndOfStreamException)
            {
                // Reaching the end of the file before a complete 'data' header means the chunk
                // list is truncated; the reader is closed before INVALID_FILE is reported.
                if (reader != null) reader.Close();
                throw new MusicFileException(mFilePath, MusicFileException.ErrorType.INVALID_FILE, "End of stream.");
            }

            // The reader is positioned at the first PCM byte, and LimitedStream ends reads at the
            // end of the data chunk.
            return reader;
        }

        #endregion
    }
}
