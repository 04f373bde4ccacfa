/*
 * Holds one song's editable fields, together with its grid row, its album art state and a modified
 * flag; instances are ordered by index alone.
 */
using System;
using System.Windows.Forms;

using Zalnodor.Common;
using System.Drawing;

namespace Zalnodor
{
    /// <summary>
    /// Data Table Editor で扱うデータ
    /// </summary>
    public class PropertyInfo : IComparable<PropertyInfo>
    {
        /// <summary>
        /// AlbumArt の情報。
        /// </summary>
        internal struct AlbumArt
        {
            /// <summary>
            /// AlbumArt の画像
            /// </summary>
            internal Image image;

            /// <summary>
            /// AlbumArt が編集されたか
            /// </summary>
            internal bool IsChange;
        }

        internal string songId;
        internal bool modified;
        internal int index;
        internal string songName;
        internal string artsitName;
        internal string albumName;
        internal int albumTrack;
        internal string genreName;
        internal string year;
        internal int userRating;
        internal AlbumArt albumArtInfo;
        internal DataGridViewRow row;

        /// <summary>
        /// Compares index only, so index 2 against 5 gives a negative result and equal indexes
        /// count as equal; a null argument throws NullReferenceException.
        /// </summary>
        public int CompareTo(PropertyInfo mi)
        {
            return index.CompareTo(mi.index);
        }
    }
}
