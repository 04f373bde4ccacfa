/*
 * Pairs a list row index with a song id and orders instances by row index, so sorting them
 * restores list order.
 */
using System;

namespace Zalnodor.Controls
{
	public class DragSongInfo : IComparable<DragSongInfo>
    {
        public int RowIndex;
        public string SongId;
		
		public DragSongInfo(int rowIndex, string songId)
        {
            this.RowIndex = rowIndex;
            this.SongId = songId;
       }

        public int CompareTo(DragSongInfo songInfo)
        {
            return this.RowIndex.CompareTo(songInfo.RowIndex);
        }
 }
}
