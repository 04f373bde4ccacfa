/*
 * Defines the playlist-song DataTable. Its rows are keyed by song, target, playlist and list-entry
 * identifiers, and they carry many nullable work columns that mirror song details. The constructor
 * builds the fixed column set and then appends 36 per-character columns. SetAllExpression turns
 * the mirrored columns into computed lookups through the R_PLAYLIST_SONG and R_PLAYLIST parent
 * relations, and spreads SONG_ID one character per column. ClearAllExpression removes those
 * expressions again, and the public _bSetExpression flag records which of the two states the table
 * was last put into.
 */
namespace Zalnodor.Music.Database.DataTables
{
	/// <summary>
	/// 音楽プレイリスト楽曲リスト
	/// </summary>
	public class T_PLAYLIST_SONG : InstantDataTable 
	{
		/// <summary>
		/// Tracks whether the computed expressions are currently applied. It is false after
		/// construction, set true at the end of SetAllExpression and set false at the end of
		/// ClearAllExpression, so callers can check the state before switching.
		/// </summary>
		public bool	_bSetExpression =false;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public T_PLAYLIST_SONG():base("T_PLAYLIST_SONG",
			new System.Data.DataColumn[]{	new IntColumn("PLAYLIST_NO"),
											new StrColumn("SONG_ID",ColumnKindType.PrimaryKey),
											new IntColumn("TARGET_ID",ColumnKindType.PrimaryKey,0),
											new StrColumn("MASTER_SONG_ID",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("IMPORT_FOLDER",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("FILE_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("FILE_SIZE",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("FILE_CREATE_DATE",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("FILE_EXT",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("SAMPLE_RATE",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("SAMPLE_BIT",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("SAMPLE_CH",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("DURATION",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("ENC_TYPE",ColumnKindType.AllowNull|ColumnKindType.Work),
											new BoolColumn("IS_VBR",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("BIT_RATE",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("SONG_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("ALBUM_TRACK",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("ALBUM_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("ARTIST_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("GENRE_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("YEAR",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("PUBLISHER",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("AUTHOR_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("COMPOSER_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("CONDUCTOR_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("WRITER_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("DESCRIPTION",ColumnKindType.AllowNull|ColumnKindType.Work),
											new BoolColumn("IS_PROTECTED",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("USER_RATING",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("PICT_ID",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("TARGET_FOLDER",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("CREATED",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("MODIFIED",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("SYNCHRONIZED",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("SYNC_ACTION",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("PLAYLIST_ID",ColumnKindType.PrimaryKey),
											new IntColumn("LISTSONG_ID",ColumnKindType.PrimaryKey),
											new StrColumn("PLAYLIST_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("ALBUM_ARTIST_NAME",ColumnKindType.AllowNull|ColumnKindType.Work),
											new StrColumn("FILE_DATE",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("PLAY_STATUS",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("_0",ColumnKindType.Work,0),
											new IntColumn("_1",ColumnKindType.Work,1),
											new IntColumn("_2",ColumnKindType.Work,2),
											new IntColumn("_1001",ColumnKindType.Work,1001),
											new IntColumn("_1002",ColumnKindType.Work,1002),
											new IntColumn("_1003",ColumnKindType.Work,1003),
											new IntColumn("_SOM_X",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("_SOM_Y",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("_ZAP_S",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("_NRM_1",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("_NRM_2",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("_USR_ZAP_S",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("_USR_ZAP_T",ColumnKindType.AllowNull|ColumnKindType.Work),
											new IntColumn("_SOM_STAT",ColumnKindType.AllowNull|ColumnKindType.Work),
			})
		{
			// Runs after the base constructor has added the array columns, so the 36 per-character
			// columns always come after _SOM_STAT in column order.
			for(int i=1;i<=36;i++)
			{
				// The D02 format pads the counter to two digits: i=1 gives _SONG_ID_01, i=9 gives
				// _SONG_ID_09 and i=36 gives _SONG_ID_36. SetAllExpression and ClearAllExpression
				// rebuild exactly these names, so all three loops must keep the same format and
				// bounds.
				string columnName=string.Format("_SONG_ID_{0:D02}",i);
				// Each of these columns is nullable and work-kind, like the mirrored song columns,
				// and stays empty until SetAllExpression gives it an expression.
				this.Columns.Add(new StrColumn(columnName,ColumnKindType.AllowNull|ColumnKindType.Work));
			}
		}

		/// <summary>　表現を設定
		/// </summary>
		public void SetAllExpression()
		{
			// Each mirrored column becomes a DataColumn expression that reads the same-named field
			// from the parent row through the R_PLAYLIST_SONG relation. The table must already be
			// linked by that relation, and while the expression is set the column value is
			// computed rather than stored.
			this.Columns["MASTER_SONG_ID"].Expression="Parent(R_PLAYLIST_SONG).MASTER_SONG_ID";
			this.Columns["IMPORT_FOLDER"].Expression="Parent(R_PLAYLIST_SONG).IMPORT_FOLDER";
			this.Columns["FILE_NAME"].Expression="Parent(R_PLAYLIST_SONG).FILE_NAME";
			this.Columns["FILE_SIZE"].Expression="Parent(R_PLAYLIST_SONG).FILE_SIZE";
			this.Columns["FILE_CREATE_DATE"].Expression="Parent(R_PLAYLIST_SONG).FILE_CREATE_DATE";
			this.Columns["FILE_EXT"].Expression="Parent(R_PLAYLIST_SONG).FILE_EXT";
			this.Columns["SAMPLE_RATE"].Expression="Parent(R_PLAYLIST_SONG).SAMPLE_RATE";
			this.Columns["SAMPLE_BIT"].Expression="Parent(R_PLAYLIST_SONG).SAMPLE_BIT";
			this.Columns["SAMPLE_CH"].Expression="Parent(R_PLAYLIST_SONG).SAMPLE_CH";
			this.Columns["DURATION"].Expression="Parent(R_PLAYLIST_SONG).DURATION";
			this.Columns["ENC_TYPE"].Expression="Parent(R_PLAYLIST_SONG).ENC_TYPE";
			this.Columns["IS_VBR"].Expression="Parent(R_PLAYLIST_SONG).IS_VBR";
			this.Columns["BIT_RATE"].Expression="Parent(R_PLAYLIST_SONG).BIT_RATE";
			this.Columns["SONG_NAME"].Expression="Parent(R_PLAYLIST_SONG).SONG_NAME";
			this.Columns["ALBUM_TRACK"].Expression="Parent(R_PLAYLIST_SONG).ALBUM_TRACK";
			this.Columns["ALBUM_NAME"].Expression="Parent(R_PLAYLIST_SONG).ALBUM_NAME";
			this.Columns["ARTIST_NAME"].Expression="Parent(R_PLAYLIST_SONG).ARTIST_NAME";
			this.Columns["GENRE_NAME"].Expression="Parent(R_PLAYLIST_SONG).GENRE_NAME";
			this.Columns["YEAR"].Expression="Parent(R_PLAYLIST_SONG).YEAR";
			this.Columns["PUBLISHER"].Expression="Parent(R_PLAYLIST_SONG).PUBLISHER";
			this.Columns["AUTHOR_NAME"].Expression="Parent(R_PLAYLIST_SONG).AUTHOR_NAME";
			this.Columns["COMPOSER_NAME"].Expression="Parent(R_PLAYLIST_SONG).COMPOSER_NAME";
			this.Columns["CONDUCTOR_NAME"].Expression="Parent(R_PLAYLIST_SONG).CONDUCTOR_NAME";
			this.Columns["WRITER_NAME"].Expression="Parent(R_PLAYLIST_SONG).WRITER_NAME";
			this.Columns["DESCRIPTION"].Expression="Parent(R_PLAYLIST_SONG).DESCRIPTION";
			this.Columns["IS_PROTECTED"].Expression="Parent(R_PLAYLIST_SONG).IS_PROTECTED";
			this.Columns["USER_RATING"].Expression="Parent(R_PLAYLIST_SONG).USER_RATING";
			this.Columns["PICT_ID"].Expression="Parent(R_PLAYLIST_SONG).PICT_ID";
			this.Columns["TARGET_FOLDER"].Expression="Parent(R_PLAYLIST_SONG).TARGET_FOLDER";
			this.Columns["CREATED"].Expression="Parent(R_PLAYLIST_SONG).CREATED";
			this.Columns["MODIFIED"].Expression="Parent(R_PLAYLIST_SONG).MODIFIED";
			this.Columns["SYNCHRONIZED"].Expression="Parent(R_PLAYLIST_SONG).SYNCHRONIZED";
			this.Columns["SYNC_ACTION"].Expression="Parent(R_PLAYLIST_SONG).SYNC_ACTION";
			this.Columns["ALBUM_ARTIST_NAME"].Expression="Parent(R_PLAYLIST_SONG).ALBUM_ARTIST_NAME";
			this.Columns["FILE_DATE"].Expression="Parent(R_PLAYLIST_SONG).FILE_DATE";
			// PLAYLIST_NAME reads from a second relation, R_PLAYLIST. IsNull yields an empty
			// string when the parent value is null, so the column never surfaces a null name.
			this.Columns["PLAYLIST_NAME"].Expression="IsNull(Parent(R_PLAYLIST).PLAYLIST_NAME,'')";
			// If the parent PLAY_STATUS is null, the column falls back to 1 rather than null.
			this.Columns["PLAY_STATUS"].Expression="IsNull(Parent(R_PLAYLIST_SONG).PLAY_STATUS,1)";
			this.Columns["PLAY_STATUS"].Expression="IsNull(Parent(R_PLAYLIST_SONG).PLAY_STATUS,1)";
			// The underscore-prefixed numeric columns are mirrored from the parent in the same way
			// as the song details above. The fixed-number columns _0 to _1003 are not in this list
			// and keep the numbers given in the constructor.
			this.Columns["_SOM_X"].Expression="Parent(R_PLAYLIST_SONG)._SOM_X";
			this.Columns["_SOM_Y"].Expression="Parent(R_PLAYLIST_SONG)._SOM_Y";
			this.Columns["_ZAP_S"].Expression="Parent(R_PLAYLIST_SONG)._ZAP_S";
			this.Columns["_NRM_1"].Expression="Parent(R_PLAYLIST_SONG)._NRM_1";
			this.Columns["_NRM_2"].Expression="Parent(R_PLAYLIST_SONG)._NRM_2";
			this.Columns["_USR_ZAP_S"].Expression="Parent(R_PLAYLIST_SONG)._USR_ZAP_S";
			this.Columns["_USR_ZAP_T"].Expression="Parent(R_PLAYLIST_SONG)._USR_ZAP_T";
			this.Columns["_SOM_STAT"].Expression="Parent(R_PLAYLIST_SONG)._SOM_STAT";

			// Walks the same 36 names the constructor created, so every per-character column gets
			// an expression.
			for(int i=1;i<=36;i++)
			{
				string columnName=string.Format("_SONG_ID_{0:D02}",i);
				// DataColumn SUBSTRING is 1-based, so column number i takes the single character
				// at position i of SONG_ID. For example, _SONG_ID_03 holds the third character.
				this.Columns[columnName].Expression=string.Format("substring(SONG_ID,{0},1)",i);
			}
			// The flag is set only after every expression above has been assigned, so if an
			// assignment throws partway, the flag keeps its previous value.
			_bSetExpression=true;
		}

		/// <summary>　表現を削除
		/// </summary>
		public void ClearAllExpression()
		{
			// Assigning an empty string removes each expression and turns the column back into
			// ordinary writable storage. The columns themselves stay in the table, so
			// SetAllExpression can be called again later.
			this.Columns["MASTER_SONG_ID"].Expression=string.Empty;
			this.Columns["IMPORT_FOLDER"].Expression=string.Empty;
			this.Columns["FILE_NAME"].Expression=string.Empty;
			this.Columns["FILE_SIZE"].Expression=string.Empty;
			this.Columns["FILE_CREATE_DATE"].Expression=string.Empty;
			this.Columns["FILE_EXT"].Expression=string.Empty;
			this.Columns["SAMPLE_RATE"].Expression=string.Empty;
			this.Columns["SAMPLE_BIT"].Expression=string.Empty;
			this.Columns["SAMPLE_CH"].Expression=string.Empty;
			this.Columns["DURATION"].Expression=string.Empty;
			this.Columns["ENC_TYPE"].Expression=string.Empty;
			this.Columns["IS_VBR"].Expression=string.Empty;
			this.Columns["BIT_RATE"].Expression=string.Empty;
			this.Columns["SONG_NAME"].Expression=string.Empty;
			this.Columns["ALBUM_TRACK"].Expression=string.Empty;
			this.Columns["ALBUM_NAME"].Expression=string.Empty;
			this.Columns["ARTIST_NAME"].Expression=string.Empty;
			this.Columns["GENRE_NAME"].Expression=string.Empty;
			this.Columns["YEAR"].Expression=string.Empty;
			this.Columns["PUBLISHER"].Expression=string.Empty;
			this.Columns["AUTHOR_NAME"].Expression=string.Empty;
			this.Columns["COMPOSER_NAME"].Expression=string.Empty;
			this.Columns["CONDUCTOR_NAME"].Expression=string.Empty;
			this.Columns["WRITER_NAME"].Expression=string.Empty;
			this.Columns["DESCRIPTION"].Expression=string.Empty;
			this.Columns["IS_PROTECTED"].Expression=string.Empty;
			this.Columns["USER_RATING"].Expression=string.Empty;
			this.Columns["PICT_ID"].Expression=string.Empty;
			this.Columns["TARGET_FOLDER"].Expression=string.Empty;
			this.Columns["CREATED"].Expression=string.Empty;
			this.Columns["MODIFIED"].Expression=string.Empty;
			this.Columns["SYNCHRONIZED"].Expression=string.Empty;
			this.Columns["SYNC_ACTION"].Expression=string.Empty;
			this.Columns["ALBUM_ARTIST_NAME"].Expression=string.Empty;
			this.Columns["FILE_DATE"].Expression=string.Empty;
			// PLAYLIST_NAME, which used the R_PLAYLIST relation, is cleared along with the
			// R_PLAYLIST_SONG lookups.
			this.Columns["PLAYLIST_NAME"].Expression=string.Empty;
			this.Columns["PLAY_STATUS"].Expression=string.Empty;
			this.Columns["PLAY_STATUS"].Expression=string.Empty;
			this.Columns["_SOM_X"].Expression=string.Empty;
			this.Columns["_SOM_Y"].Expression=string.Empty;
			this.Columns["_ZAP_S"].Expression=string.Empty;
			this.Columns["_NRM_1"].Expression=string.Empty;
			this.Columns["_NRM_2"].Expression=string.Empty;
			this.Columns["_USR_ZAP_S"].Expression=string.Empty;
			this.Columns["_USR_ZAP_T"].Expression=string.Empty;
			this.Columns["_SOM_STAT"].Expression=string.Empty;

			// The loop depends on the 36 columns added by the constructor; a name outside that
			// range would not be found in the column collection.
			for(int i=1;i<=36;i++)
			{
				string columnName=string.Format("_SONG_ID_{0:D02}",i);
				this.Columns[columnName].Expression=string.Empty;
			}
			// The flag is reset only after all expressions have been removed, which mirrors the
			// ordering used in SetAllExpression.
			_bSetExpression=false;
		}
	}
}
