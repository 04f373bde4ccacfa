using System;
using System.IO;
using System.Data;

namespace Zalnodor.Music.Types
{
	/// <summary>
	/// MusicFileException -- Exception about Music.File.
	/// </summary>
	public class MusicFileException: IOException
	{
		/// <summary>
		/// MusicFileException 発生原因 --  MusicFileException Rise Reason.
		/// </summary>
		public enum ErrorType
		{
			/// <summary>その他		</summary>
			Other = 0,
			/// <summary>ディレクトリが見つからない。</summary>
			DirectoryNotFound = 1,
			/// <summary>ファイルが見つからない	</summary>
			FileNotFound = 2,
			/// <summary>非対応形式				</summary>
			UnsupportedFormat = 3,
			/// <summary>著作権保護された曲		</summary>
			Protected = 4,
			// Names other parts use.
			OpenFailed = DirectoryNotFound,
			NotFound = FileNotFound, NOT_FOUND = FileNotFound,
			CannotSupportFileType = UnsupportedFormat, INVALID_FILE = UnsupportedFormat, BrokenFile = UnsupportedFormat
		}



		
		
		
		/// <summary>楽曲ファイルへのパス	--	Path of the Song-File.	</summary>
		protected string _musicFile;
		/// <summary>エラーの種類			--	Kind of Error			</summary>
		protected ErrorType _errorType;
		
		
		/// <summary>コンストラクタ.		--	Constructor.		</summary>
		public MusicFileException( string musicFile, ErrorType errorType)
		{
			// No message is passed on, so Message is the IOException default text; the path and
			// error kind are kept only in these fields and must be read from musicFile and
			// errorType.
			_musicFile = musicFile;
			_errorType = errorType;
		}

		/// <summary>エラーメッセージ付コンストラクタ.	--	Constructor with Error-Message.	</summary>
		public MusicFileException( string musicFile, ErrorType errorType , string message ) : base(message)
		{
			// The message goes to IOException.Message and the path is not added to it, so handlers
			// that log only Message lose which file failed.
			_musicFile = musicFile;
			_errorType = errorType;
		}

		/// <summary>無名コンストラクタ.	--	Constructor with Empty-value.	</summary>
		public MusicFileException( string musicFile, ErrorType errorType , string message, Exception innterException ) : base( message, innterException)
		{
			// The inner exception is kept on the chain, so the original cause stays reachable
			// through InnerException.
			_musicFile = musicFile;
			_errorType = errorType;
		}

		
		
		/// <summary>楽曲ファイルへのパス -- 読み込み専用</summary>
		public string musicFile
		{
			get
			{
				return _musicFile;
			}
		}
		
		/// <summary>エラーの種類 -- 読み込み専用</summary>
		public ErrorType errorType
		{
			get
			{
				return _errorType;
			}
		}
		
	}	






	/// <summary>
	/// The provider name is kept only inside Message, after the text "Invalid Provider. provider=";
	/// a null name leaves that tail empty, since string concatenation treats null as empty.
	/// </summary>
	public class InvalidProviderException : Exception
	{
		public InvalidProviderException( string providerName )
			: base( "Invalid Provider. provider=" + providerName )
		{
		}
	}





	/// <summary>
	/// MusicDatabaseException  -- Exception about Music.Datbase.
	/// </summary>
	public class MusicDatabaseException: DataException
	{
		/// <summary>
		/// MusicDatabaseException Rise Reason --  .
		/// </summary>
		public enum ErrorType
		{
			/// <summary>その他	</summary>
			Other = 0,
			/// <summary>ファイルが見つからない	</summary>
			FileNotFound = 1,
			/// <summary>壊れたファイル			</summary>
			BadDBFileFormat = 2,
			/// <summary>データベース未オープン		</summary>
			DBNotOpen = 3,
			/// <summary>非サポートなデータベース	</summary>
			InvalidSchema = 4,
			/// <summary>非サポートなデータバージョン	</summary>
			InvalidDataVersion = 5,
			/// <summary>データベースのオープンエラー	</summary>
			DatabaseOpenError = 6,
			// Names other parts use.
			FILE_NOT_EXISTS = FileNotFound, DatabaseFileNotFound = FileNotFound, NotFound = FileNotFound,
			FAIL_OPEN = DatabaseOpenError,
			SCHEMA_ERROR = InvalidSchema
		}



		
		
		
		
		/// <summary>データベースファイルへのパス	--	Path of the Database-File.	</summary>
		protected string _databaseFile;
		/// <summary>エラーの種類				--	Kind of Error				</summary>
		protected ErrorType _errorType;

		
		
		/// <summary>コンストラクタ.				--	Constructor.				</summary>
		public MusicDatabaseException( string databaseFile, ErrorType errorType )
		{
			// This type derives from DataException, not IOException, so a catch for IOException or
			// MusicFileException does not catch a database failure, even one of kind FileNotFound.
			_databaseFile = databaseFile;
			_errorType = errorType;
		}

		/// <summary>エラーメッセージ付コンストラクタ.	--	Constructor with Error-Messaeg.	</summary>
		public MusicDatabaseException( string databaseFile, ErrorType errorType , string message ) : base( message)
		{
			// Only the message goes to DataException; databaseFile and errorType are not part of
			// that text.
			_databaseFile = databaseFile;
			_errorType = errorType;
		}

		/// <summary>無名コンストラクタ.			--	Constructor with Empty-Value.		</summary>
		public MusicDatabaseException( string databaseFile, ErrorType errorType , string message, Exception innterException ) : base( message, innterException)
		{
			_databaseFile = databaseFile;
			_errorType = errorType;
		}

		
		
		/// <summary>データベースファイルへのパス -- 読み込み専用</summary>
		public string databaseFile
		{
			get
			{
				return _databaseFile;
			}
		}
		
		/// <summary>エラーの種類 -- 読み込み専用</summary>
		public ErrorType errorType
		{
			get
			{
				return _errorType;
			}
		}
		
	}







	
	
	/// <summary>
	/// MusicRecordException  -- Exception about Music.Datbase records.
	/// </summary>
	public class MusicRecordException: DataException
	{
		/// <summary>
		/// MusicRecordException Rise Reason --  .
		/// </summary>
		public enum ErrorType
		{
			/// <summary>その他	</summary>
			Other = 0,
			/// <summary>レコードが見つからない	</summary>
			RecordNotFound = 1,
			/// <summary>レコードが既に存在する			</summary>
			RecordExists = 2,
			// Names other parts use.
			NOT_FOUND = RecordNotFound, NotFound = RecordNotFound,
			FOUND_DUPLICATE = RecordExists, Duplicate = RecordExists, PK_VIOLATION = RecordExists,
			PLAYLIST_EXISTED = RecordExists, PlaylistSameName = RecordExists, SamePlaylistName = RecordExists,
			SamePlaylistNameError = RecordExists
		}



		
		
		
		
		/// <summary>データベースファイルへのパス	--	Path of the Database-File.	</summary>
		protected string _databaseFile;
		/// <summary>エラーの種類				--	Kind of Error				</summary>
		protected ErrorType _errorType;
	
		/// <summary>テーブル名					--	Table name					</summary>
		protected string _tableName;

		
		/// <summary>コンストラクタ.				--	Constructor.				</summary>
		public MusicRecordException( string databaseFile, string tableName, ErrorType errorType , string message)  : base( message)
		{
			// There is no constructor without a message, so every record error carries text along
			// with the database path and table name.
			_databaseFile = databaseFile;
			_tableName = tableName;
			_errorType = errorType;
		}

		/// <summary>無名コンストラクタ.			--	Constructor with Empty-Value.		</summary>
		public MusicRecordException( string databaseFile, string tableName, ErrorType errorType , string message, Exception innterException ) : base( message, innterException)
		{
			_databaseFile = databaseFile;
			_tableName = tableName;
			_errorType = errorType;
		}

		
		
		/// <summary>データベースファイルへのパス -- 読み込み専用</summary>
		public string databaseFile
		{
			get
			{
				return _databaseFile;
			}
		}
		
		/// <summary>エラーの種類 -- 読み込み専用</summary>
		public ErrorType errorType
		{
			get
			{
				return _errorType;
			}
		}
		
		/// <summary>テーブル名 -- 読み込み専用</summary>
		public string tableName
		{
			get
			{
				return _tableName;
			}
		}
	}








	/// <summary>
	/// Same fields and ErrorType values as MusicRecordException, but a separate type: a catch for
	/// MusicRecordException does not catch it, although both are DataException.
	/// </summary>
	public class VoiceIndexRecordException: DataException
	{
		/// <summary>
		/// VoiceIndexRecordException Rise Reason --  .
		/// </summary>
		public enum ErrorType
		{
			/// <summary>その他	</summary>
			Other = 0,
			/// <summary>レコードが見つからない	</summary>
			RecordNotFound = 1,
			/// <summary>レコードが既に存在する			</summary>
			RecordExists = 2
		}



		
		
		
		
		/// <summary>データベースファイルへのパス	--	Path of the Database-File.	</summary>
		protected string _databaseFile;
		/// <summary>エラーの種類				--	Kind of Error				</summary>
		protected ErrorType _errorType;
	
		/// <summary>テーブル名					--	Table name					</summary>
		protected string _tableName;

		
		/// <summary>コンストラクタ.				--	Constructor.				</summary>
		public VoiceIndexRecordException( string databaseFile, string tableName, ErrorType errorType , string message)  : base( message)
		{
			_databaseFile = databaseFile;
			_tableName = tableName;
			_errorType = errorType;
		}

		/// <summary>無名コンストラクタ.			--	Constructor with Empty-Value.		</summary>
		public VoiceIndexRecordException( string databaseFile, string tableName, ErrorType errorType , string message, Exception innterException ) : base( message, innterException)
		{
			_databaseFile = databaseFile;
			_tableName = tableName;
			_errorType = errorType;
		}

		
		
		/// <summary>データベースファイルへのパス -- 読み込み専用</summary>
		public string databaseFile
		{
			get
			{
				return _databaseFile;
			}
		}
		
		/// <summary>エラーの種類 -- 読み込み専用</summary>
		public ErrorType errorType
		{
			get
			{
				return _errorType;
			}
		}
		
		/// <summary>テーブル名 -- 読み込み専用</summary>
		public string tableName
		{
			get
			{
				return _tableName;
			}
		}
	}

}
