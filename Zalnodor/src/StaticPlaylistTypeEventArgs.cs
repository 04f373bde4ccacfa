/*
 * Event data that carries a target id and a playlist name from the raiser. A handler can write
 * back whether the playlist is static.
 */
using System;

namespace Zalnodor
{
    public class StaticPlaylistTypeEventArgs : EventArgs
    {
        //個々のデバイスのID
        private uint _targetId;
        /// <summary>
        /// False until a handler sets it through IsStaticPlaylist.
        /// </summary>
        private bool _isStaticPlaylist;
        private string _playlistName = String.Empty;
        

        /// <summary>
        /// The parameters share the fields' names, so the fields are reached through this.
        /// </summary>
        public StaticPlaylistTypeEventArgs(uint _targetId, string _playlistName)
        {
            this._targetId = _targetId;
            this._playlistName = _playlistName;
        }

        public uint TargetID
        {
            get
            {
                return _targetId;
            }
        }

        public string PlaylistName
        {
            get
            {
                return _playlistName;
            }
        }
        
        /// <summary>
        /// ユーザープレイリストがスタティックユーザープレイリストかどうか。
        /// </summary>
        public bool IsStaticPlaylist
        {
            get
            {
                return _isStaticPlaylist;
            }
            set
            {
                _isStaticPlaylist = value;
            }
        }
        
    }
}
