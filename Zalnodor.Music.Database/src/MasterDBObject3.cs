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

	public partial class MasterDBObject3 : IDisposable, IMasterDatabase2, IUSBDatabase2, IMasterDatabaseBase, IDatabaseUtility
	{
        public bool RecoverSync = false;
				
		//変数の整理
		protected DbTransaction           _trans;

		// イベント
        private EventHandler        _preChangeMusicDataHandler;
		private EventHandler        _executedChangeMusicDataHandler;
		private EventHandler        _preErrorHandler;
		private EventHandler        _errorOccurredHandler;

		// view
		protected DataView          _view_T_SONG_TARGET;

        private static RowCompDelegate _rowCompare;
        private static SubDelegate _subDelegate;
	}

// ---------------------------------------------------------------------------------------------------
}
