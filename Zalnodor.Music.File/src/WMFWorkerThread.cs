/*
 * Runs WMA encoding requests on one background STA thread that takes requests from a
 * MediaConverterRequestChannel. An Execute request encodes its PCM bytes into a file with
 * WmaEncoder.EncodeForCrossFade and raises MediaConverted with the outcome. Cancel and QuitThread
 * requests end the loop. StopWorkerThread and CancelAsync set a shared cancellation flag, which
 * the encoder receives by reference, and queue an urgent request so that a blocked worker wakes
 * up. The expected order is: construct, call StartWorkerThread, then stop or cancel, then Join;
 * once the loop has ended, the thread cannot be started again.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ThreadState = System.Threading.ThreadState;

namespace Zalnodor.Music.File
{
	#region WMFWokerThread

	public class WMFWorkerThread
	{
		public event MediaConvertedEventHandler MediaConverted;
		public delegate void MediaConvertedEventHandler(WMFMediaConvertedEventArgs e);

		private Thread _workerThread;
		private MediaConverterRequestChannel _channel;
		private bool _cancellationPending;
    /// <summary>
    /// Shared by all instances; it only writes the encoded count to debug output.
    /// </summary>
    static WmaEncoderBase.ProgressNotifyCallback callback = delegate (int now) {
      Debug.WriteLine("Encoded :" + now);
    };

		public WMFWorkerThread(MediaConverterRequestChannel channel)
		{
			this._channel = channel;
			try
			{
				// The constructor creates and configures the thread but does not start it;
				// StartWorkerThread does that.
				this._workerThread = new Thread(new ThreadStart(this.WMFWorkerThreadMethod));
				this._workerThread.SetApartmentState(ApartmentState.STA);
				this._workerThread.IsBackground = true;
				this._workerThread.Priority = ThreadPriority.BelowNormal;
				// The worker takes the creating thread's cultures, so formatting on both threads
				// matches.
				this._workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
				this._workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			}
			catch (System.Exception ex)
			{
				throw new System.Exception(string.Format("WMFWorkerThread : Failure of thread creation. [ExceptionError={0}]", ex.Message));
			}
		}

		public void StartWorkerThread()
		{
			this._workerThread.Start();
		}

		public void StopWorkerThread()
		{
			if (IsAlive)
			{
				// The flag is set before the request is queued, so an encoding already running
				// sees it through its ref parameter.
				this._cancellationPending = true;
				MediaConverterRequest req = new MediaConverterRequest(MediaConverterRequestId.QuitThread, null);
				this._channel.PutRequest(req, RequestPriority.Urge);
			}
		}

		public void CancelAsync()
		{
			this._cancellationPending = true;
			if (this._workerThread != null)
			{
				ThreadState state = this._workerThread.ThreadState;
				// A Cancel request is queued only while the worker is blocked or sleeping; during
				// encoding, the flag alone reaches the encoder.
				if ((state & ThreadState.WaitSleepJoin) == ThreadState.WaitSleepJoin)
				{
					MediaConverterRequest req = new MediaConverterRequest(MediaConverterRequestId.Cancel, null);
					this._channel.PutRequest(req, RequestPriority.Urge);
				}
			}
		}

		public bool IsAlive
		{
			// False before StartWorkerThread has run and after the thread method has returned.
			get { return (this._workerThread != null) && this._workerThread.IsAlive; }
		}

		public ThreadState ThreadState
		{
			get
			{
				if (this._workerThread != null)
				{
					return this._workerThread.ThreadState;
				}
				return ThreadState.Stopped;
			}
		}

		public void Join(int miliseconds)
		{
			// For example, Join(5000) waits up to five seconds, then aborts the thread; the worker
			// catches ThreadAbortException and ends.
			bool b = this._workerThread.Join(miliseconds);
			if (b == false)
			{
				this._workerThread.Abort();
			}
		}

		private void WMFWorkerThreadMethod()
		{
			bool workerValid = true;

			WmaEncoder encoder = new WmaEncoder();

			try
			{
				while (workerValid)
				{
					// The flag is cleared at the start of each request, so the check after the
					// switch sees only cancellation raised while that request was handled.
					this._cancellationPending = false;
					MediaConverterRequest req = this._channel.TakeRequest();
					// For Cancel and QuitThread, Param is null, and casting null to a class type
					// succeeds.
					WmaConverterInfo param = (WmaConverterInfo)req.Param;
					switch (req.RequestId)
					{
						case MediaConverterRequestId.Execute:
							// Stays Failed unless the encoder returns true (Success), or returns
							// false while the flag is set (Canceled).
							MediaConvetedResult result = MediaConvetedResult.Failed;
							// FileMode.Create overwrites any existing file with that name.
							using (FileStream outStream = new FileStream(param.WmaFileName, FileMode.Create, FileAccess.Write))
							using (MemoryStream pcmStream = new MemoryStream(param.PCMData))
							{
                if (encoder.EncodeForCrossFade(pcmStream, outStream, ref this._cancellationPending, callback))
								{
									result = MediaConvetedResult.Success;
								}
								else if (_cancellationPending == true)
								{
									result = MediaConvetedResult.Canceled;
								}
							}
							// Raised for every Execute request, whatever the outcome.
							MediaConvertedEvent(result, param.SourceFileName, param.WmaFileName);
							break;
						case MediaConverterRequestId.Cancel:
							this._cancellationPending = true;
							break;
						case MediaConverterRequestId.QuitThread:
							workerValid = false;
							break;
					}
					// Any request that ends with the flag set stops the loop, so a cancel also
					// ends the thread.
					if (this._cancellationPending)
					{
						workerValid = false;
					}
				}
			}
			catch (ThreadAbortException)
			{
				Debug.WriteLine("WMFWorkerThreadMethod:" + ":WMFWorkerThreadMethod:" + "WMFWorkerThreadMethod");
			}
			catch (ThreadInterruptedException)
			{
				Debug.WriteLine("WMFWorkerThreadMethod:" + ":WMFWorkerThreadMethod:" + "WMFWorkerThreadMethod");
			}
			catch (System.Exception ex)
			{
				// Only the original message is kept; the new exception carries neither the
				// original type nor its stack trace.
				throw new System.Exception(ex.Message);
			}
		}

		private void MediaConvertedEvent(MediaConvetedResult result, string srcFileName, string wmaFileName)
		{
			if (this.MediaConverted != null)
			{
				WMFMediaConvertedEventArgs args = new WMFMediaConvertedEventArgs(result, srcFileName, wmaFileName);

				// When the handler's target is, for example, a control that needs marshaling, the
				// event is posted to that target's thread with BeginInvoke; otherwise it runs on
				// the worker thread. With several handlers, Target is that of the last one.
				ISynchronizeInvoke isynch = this.MediaConverted.Target as ISynchronizeInvoke;
				if (isynch != null && isynch.InvokeRequired)
				{
					isynch.BeginInvoke(this.MediaConverted, new object[] { args });
				}
				else
				{
					this.MediaConverted.Invoke(args);
				}
			}
		}
	}

	public class WMFMediaConvertedEventArgs : System.EventArgs
	{
		private MediaConvetedResult _result = MediaConvetedResult.Failed;
		private string _srcFileName = string.Empty;
		private string _wmaFileName = string.Empty;

		public WMFMediaConvertedEventArgs(MediaConvetedResult result, string srcFileName, string wmaFileName)
		{
			this._result = result;
			this._srcFileName = srcFileName;
			this._wmaFileName = wmaFileName;
		}

		public MediaConvetedResult Result
		{
			get { return this._result; }
		}

		public string SourceFileName
		{
			get { return this._srcFileName; }
		}

		public string WmaFileName
		{
			get { return this._wmaFileName; }
		}
	}

	#endregion
}
