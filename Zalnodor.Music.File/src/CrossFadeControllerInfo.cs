/*
 * Read-only records for cross-fade processing, with all values fixed at construction.
 * CrossFadeFileInfo describes one file by name, size, last-update text, overlap time and profile
 * id. CrossFadeFileSettingInfo bundles a playlist id, a list of file names, an overlap time and a
 * WMA profile id.
 */
using System;
using System.Collections.Generic;

namespace Zalnodor.Music.File
{
    public class CrossFadeFileInfo
    {
        private uint _fileSize;
        private int _overlapTime;
        private string _fileName = string.Empty;
        /// <summary>
        /// The empty-string and Guid.Empty defaults are always overwritten by the constructor,
        /// which stores whatever it is given, null included.
        /// </summary>
        private string _lastUpdate = string.Empty;
        private Guid _profileId = Guid.Empty;

        public CrossFadeFileInfo(string fileName, uint fileSize, string lastUpdate, int overlapTime, Guid profileId)
        {
            _fileName = fileName;
            _fileSize = fileSize;
            _lastUpdate = lastUpdate;
            _overlapTime = overlapTime;
            _profileId = profileId;
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public uint FileSize
        {
            get { return _fileSize; }
        }

        public string LastUpdate
        {
            get { return _lastUpdate; }
        }

        public int OverlapTime
        {
            get { return _overlapTime; }
        }

        public Guid ProfileID
        {
            get { return _profileId; }
        }
    }

    public class CrossFadeFileSettingInfo
    {
        private string _playlistId;
        private IList<string> _fileNameList;
        private int _overlapTime;
        private Guid _wmaProfileId = Guid.Empty;

        public CrossFadeFileSettingInfo(string playlistId, IList<string> fileNameList, int overlapTime, Guid wmaProfileId)
        {
            _playlistId = playlistId;
            _fileNameList = fileNameList;
            _overlapTime = overlapTime;
            _wmaProfileId = wmaProfileId;
        }

        /// <summary>
        /// Returns the playlist id given to the constructor.
        /// </summary>
        public string ProfileID
        {
            get { return _playlistId; }
        }

        public IList<string> FileNameList
        {
            // Returns the caller's list itself, so later changes to that list show through here.
            get { return _fileNameList; }
        }

        public int OverlapTime
        {
            get { return _overlapTime; }
        }

        public Guid WmaProfileID
        {
            get { return _wmaProfileId; }
        }
    }
}
