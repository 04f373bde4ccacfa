/*
 * Runs a DoWork handler on a background thread in a single-threaded apartment, so it can use
 * STA-bound components, and returns progress and completion through ISynchronizeInvoke.
 * RunWorkerAsync reuses or recreates the thread; ThreadFunc raises DoWork, catches its exception
 * and posts RunWorkerCompleted with the result, error and cancel flag; ReportProgress, called from
 * DoWork, posts ProgressChanged. CancelAsync only sets a flag that DoWork must poll.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace Zalnodor.Utility
{
	/// <summary>
	/// バックグラウンドスレッドで処理を行う、ねんごろのSTABackgroundWorker的なクラス
	/// なのでSTAなクラスが使えます。
	/// </summary>
	public class STABackgroundWorker
	{
		private Thread _thWorker = null;
		private event DoWorkEventHandler DoWorkEvent = null;
		private event RunWorkerCompletedEventHandler _RunWorkerCompleted = null;
        private event ProgressChangedEventHandler _ProgressChanged = null;
		private bool _CancellationPending;

        public event DoWorkEventHandler DoWork
        {
            add { DoWorkEvent += value; }
            remove { DoWorkEvent -= value; }
        }

        public event RunWorkerCompletedEventHandler RunWorkerCompleted
        {
			add
			{
				// Handlers must be instance methods on an object implementing ISynchronizeInvoke,
				// such as a Windows Forms control, because delivery goes through its BeginInvoke.
				if (value.Target == null)
					throw new ArgumentException("RunWorkerCompleted イベントには staticメソッドの指定はできません。");
				ISynchronizeInvoke enableSyncObj = value.Target as ISynchronizeInvoke;
				if (enableSyncObj == null)
					throw new ArgumentException(string.Format("ISynchronizeInvoke インターフェイスをインポートしていない {0} オブジェクトのメソッドは RunWorkerCompleted イベントに指定できません。", value.Target.GetType().FullName));
				_RunWorkerCompleted += value;
			}
			remove { _RunWorkerCompleted -= value; }
        }

		public event ProgressChangedEventHandler ProgressChanged
		{
			add
			{
				if (value.Target == null)
					throw new ArgumentException("ProgressChanged イベントには staticメソッドの指定はできません。");
				ISynchronizeInvoke enableSyncObj = value.Target as ISynchronizeInvoke;
				if (enableSyncObj == null)
					throw new ArgumentException(string.Format("ISynchronizeInvoke インターフェイスをインポートしていない {0} オブジェクトのメソッドは ProgressChanged イベントに指定できません。", value.Target.GetType().FullName));
				_ProgressChanged += value;
			}
			remove { _ProgressChanged -= value; }
		}

		public bool CancellationPending
		{
			// Locked because CancelAsync writes it on the caller's thread while the worker reads
			// it.
			get { lock (this) return _CancellationPending; }
			private set { lock (this) _CancellationPending = value; }
		}

		public void CancelAsync()
		{
			CancellationPending = true;
		}

		public bool IsBusy { get { return _thWorker != null && _thWorker.IsAlive; } }

		private void ThreadFunc(object argument)
		{
			Exception errex = null;

			DoWorkEventArgs e = new DoWorkEventArgs(argument);
			try
			{
				// Cleared at the start of each run, so CancelAsync called before RunWorkerAsync
				// has no effect.
				CancellationPending = false;
				DoWorkEvent(this, e);
			}
			catch (Exception ex)
			{
				// Not rethrown; the exception reaches RunWorkerCompleted as its Error.
				errex = ex;
			}
			if (_RunWorkerCompleted != null)
			{
				// For a multicast delegate, Target is that of the last handler added; completion
				// is posted asynchronously, and only when that target reports InvokeRequired.
				ISynchronizeInvoke si = _RunWorkerCompleted.Target as ISynchronizeInvoke;
				if (si != null && si.InvokeRequired)
					si.BeginInvoke(_RunWorkerCompleted, new object[] { this, new RunWorkerCompletedEventArgs(e.Result, errex, CancellationPending) });

			}
			
		}

		public void ReportProgress(int percentProgress)
		{
			ReportProgress(percentProgress, null);
		}

		public void ReportProgress(int percentProgress, object userState)
		{
			if (_ProgressChanged != null)
			{
				ISynchronizeInvoke si = _ProgressChanged.Target as ISynchronizeInvoke;
				if (si != null && si.InvokeRequired)
					si.BeginInvoke(_ProgressChanged, new object[] { this, new ProgressChangedEventArgs(percentProgress, userState) });
			}
		}

		public void RunWorkerAsync()
		{
			RunWorkerAsync(null);
		}
		public void RunWorkerAsync(object argument)
		{
			if (DoWorkEvent != null)
			{
				CreateThead();
				if (DoWorkEvent == null) throw new InvalidOperationException("DoWorkイベントが未設定です。");
				// CreateThead keeps a thread that has not stopped, so starting again while it runs
				// throws here.
				if (IsBusy) throw new InvalidOperationException("Busyです");
				_thWorker.Start(argument);
			}
		}

		private bool CreateThead()
		{
			bool created = false;
			bool redo = false;
			if (_thWorker == null)
				redo = true;
			else if ((_thWorker.ThreadState & ThreadState.Stopped) == ThreadState.Stopped)
			{
				redo = true;
				_thWorker = null;
			}
			if (redo)
			{
				// A finished Thread cannot be restarted, so a stopped one is replaced; apartment
				// state must be set before Start, and IsBackground lets the process exit without
				// waiting.
				_thWorker = new Thread(new ParameterizedThreadStart(ThreadFunc));
				_thWorker.SetApartmentState(ApartmentState.STA);
				_thWorker.IsBackground = true;
				_thWorker.CurrentCulture = Thread.CurrentThread.CurrentCulture;
				_thWorker.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
				created = true;
			}

			return created;
		}
	}
}
