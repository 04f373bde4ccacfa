using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Runtime.Serialization.Formatters.Soap;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;
using Zalnodor.Utility;
#if __CODE_PAGE_866__
#endif

namespace Zalnodor.Music.Database
{
// ---------------------------------------------------------------------------------------------------

	public partial class MasterDBObject3 : IDisposable, IMasterDatabase2, IUSBDatabase2, IMasterDatabaseBase
	{
        private const string _CurrentSchemaVersion = "0.8";

        public bool RecoverSync = false;
				
		//変数の整理
		protected DbConnection            _conn;
		protected DbTransaction           _trans;
        private   Thread                        __tOpenedThread;

		// Current Target
		protected uint                          _currentTergetID;
		protected bool                          _bTargetSelected;

		// イベント
        private EventHandler        _preChangeMusicDataHandler;
		private EventHandler        _executedChangeMusicDataHandler;
		private EventHandler        _preErrorHandler;
		private EventHandler        _errorOccurredHandler;

		// view
        protected DataView          _view_T_SONG_MASTER;
		protected DataView          _view_T_SONG_TARGET;
		protected DataView          _view_T_SONGATT;
        protected DataView          _view_T_PLAYLISTATT;

        private static RowCompDelegate _rowCompare;
        private static SubDelegate _subDelegate;
	}

// ---------------------------------------------------------------------------------------------------
}
