using System;
using System.Data;

namespace Zalnodor.Music.Database
{
	/// <summary>
	/// DBトランザクションを自動で開けたり閉じたりできる
	/// </summary>
	internal class AutoOpenCloseTransaction3 : IDbTransaction
	{
		//関連オブジェクト
		private MasterDBObject3 _db = null;

		//排他キー
		private IDisposable _oLock = null;

		//DBコネクション
		private IDbConnection _conn = null;

		//接続状態
		private bool bOpen = false;

		//トランザクションオブジェクト
		private IDbTransaction _trans = null;


		/// <summary>
		/// オープン
		/// </summary>
		/// <param name="db">DBオブジェクト。</param>
		/// <param name="oLock">DB排他キー</param>
		/// <param name="conn">DB接続子</param>
		public AutoOpenCloseTransaction3( MasterDBObject3 db, IDisposable oLock, System.Data.IDbConnection conn )
			: this(oLock, conn)
		{
			_db = db;
		}

		/// <summary>
		/// オープン
		/// </summary>
		/// <param name="oLock">DB排他キー</param>
		/// <param name="conn">DB接続子</param>
		public AutoOpenCloseTransaction3( IDisposable oLock, System.Data.IDbConnection conn )
		{
			// The lock key is held for the whole life of this object and is released only in
			// Dispose, so every open must be paired with a Dispose.
			_oLock = oLock;
			_conn = conn;

			// ハンドル内のオープンを行う可変性があるので DB を Lock
			lock ( _conn )
			{
				// 内部で開いていなかった場合開く
				try
				{
					// If Open throws, bOpen stays false and _trans stays null, so Commit and
					// Rollback then leave the connection untouched.
					_conn.Open();
					bOpen = true;

					// A failure to begin closes the connection again and is passed on, so no work
					// runs without the transaction.
					try
					{
						_trans = conn.BeginTransaction();
					}
					catch ( Exception )
					{
						_conn.Close();
						throw;
					}
				}
				catch ( Exception ) when ( !bOpen )
				{
					// 開かない
				}
			}
		}



		#region IDbTransaction メンバ


		/// <summary>
		/// トランザクションをコミット
		/// </summary>
		public void Commit()
		{
			// ハンドル内の close を行う可変性があるため DB を Lock
			lock ( _conn )
			{
				if ( _trans != null )
				{
					_trans.Commit();

					// Cleared before closing so a later Dispose sees no transaction and does not
					// roll back committed work.
					_trans = null;

					// 内部で開けていたら閉じる
					if ( bOpen )
					{
						_conn.Close();
						bOpen = false;
					}
				}
			}
		}

		/// <summary>
		/// コネクションを返却
		/// </summary>
		public IDbConnection Connection
		{
			get
			{
				return _conn;
			}
		}

		/// <summary>
		/// 隔離レベルを返却
		/// </summary>
		public IsolationLevel IsolationLevel
		{
			get
			{
				if ( _trans != null )
				{
					return _trans.IsolationLevel;
				}
				else
				{
					// Reading the level after Commit, Rollback or a failed begin throws, because
					// no transaction remains to ask.
					throw new NotImplementedException();
				}
			}
		}

		/// <summary>
		/// トランザクションを連鎖停止
		/// </summary>
		public void Rollback()
		{
			// ハンドル内の close を行う可変性があるため DB を Lock
			lock ( _conn )
			{
				// A transaction whose connection is already gone is not rolled back, but it is
				// still dropped and the connection still closed.
				if ( _trans != null && _trans.Connection != null )
				{
					_trans.Rollback();
				}
				_trans = null;

				//内部で開けていたら閉じる
				if ( bOpen )
				{
					_conn.Close();
					bOpen = false;
				}
			}
		}

		#endregion

		#region IDisposable メンバ

		/// <summary>
		/// オブジェクトの開放を行う
		/// </summary>
		public void Dispose()
		{
			// After a Commit this is skipped, since Commit has already closed the connection.
			if ( _trans != null )
			{
				//トランザクションが存在してたらロールバック。
				this.Rollback();
			}
			_conn = null;
			// The key is nulled here, so a second Dispose would fail on this line.
			_oLock.Dispose();
			_oLock = null;
		}

		#endregion
	}







	/// <summary>
	/// リソースの排他処理クラス。
	/// lockステートメントで可能。
	/// </summary>
	internal class LockMe : IDisposable
	{
		private object _db = null;//マスターDB.
		private string _lockName = null;

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="db"></param>
		/// <param name="lockName"></param>
		public LockMe( object db, string lockName )
		{
			_db = db;
			_lockName = lockName;
			// Monitor is reentrant per thread, so entering here right after TryEnter only raises
			// the hold count.
			System.Threading.Monitor.Enter( _db );
		}

		/// <summary>
		/// インスタンス生成。
		/// </summary>
		/// <param name="db"></param>
		/// <param name="lockName"></param>
		/// <returns></returns>
		public static LockMe TryLock( object db, string lockName )
		{
			bool bLocked = false;
			try
			{
				// Example: TryEnter takes the hold count to 1, the constructor raises it to 2, and
				// the finally drops it back to 1, leaving exactly the hold that Dispose releases.
				bLocked = System.Threading.Monitor.TryEnter( db );
				if ( bLocked )
				{
					return new LockMe( db, lockName );
				}
				else
				{
					// Null means another thread holds the lock, so callers must check the result
					// before disposing it.
					return null;
				}
			}
			finally
			{
				if ( bLocked )
				{
					System.Threading.Monitor.Exit( db );
				}
			}
		}


		#region IDisposable メンバ

		/// <summary>
		/// オブジェクトの開放を行う
		/// </summary>
		public void Dispose()
		{
			System.Threading.Monitor.Exit( _db );
			_db = null;
		}

		#endregion
	}
}
