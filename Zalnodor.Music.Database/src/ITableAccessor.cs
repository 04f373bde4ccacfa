using System;
using System.Data;
using System.Data.Common;

namespace Zalnodor.Music.Database
{
	public interface ITableAccessor : IDisposable
	{
		/// <summary>
		/// データベース接続を取得するプロパティ。
		/// </summary>
		DbConnection Connection
		{
			// Must be set before Fill or Update can reach the database.
			get;
			set;
		}

		/// <summary>
		/// テーブル名称を取得する。
		/// </summary>
		string TableName
		{
			get;
		}

		/// <summary>
		/// テーブルを取得する。
		/// </summary>
		DataTable Table
		{
			// Fill loads this table and Update writes its changes back. Between SuspendUpdate and
			// ResumeUpdate the table may differ from the database, and the flag passed to
			// ResumeUpdate decides whether those changes are committed.
			get;
		}

		/// <summary>
		/// テーブルデータをデータベースと同期する。
		/// <para>テーブルの変更箇所が、データベースに反映される。</para>
		/// </summary>
		void Update();

		/// <summary>
		/// テーブルにデータベースの内容を取り込む。
		/// </summary>
		void Fill();

		/// <summary>
		/// データベースのデータ更新を一旦止める。
		/// <para>テーブルの値と、データベースの値が一致されなくなる。</para>
		/// </summary>
		/// <returns></returns>
		void SuspendUpdate();

		/// <summary>
		/// データベースのデータ更新を再開する。
		/// </summary>
		/// <returns></returns>
		void ResumeUpdate( bool bCommit );
	}
}
