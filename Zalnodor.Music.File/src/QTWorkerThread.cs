/*
 * Runs one background thread that takes requests from a MediaConverterRequestChannel and converts
 * source files to WMA through QuickTime. For each Execute request, the worker pulls PCM chunks
 * from QTMLWrapper.Extract, creates a WmaWriter when the first chunk arrives and writes the data
 * in bounded slices. On success it raises WMFMediaConverted with the output path; on failure or
 * cancel it deletes the output and raises MediaConverted. StopWorkerThread, CancelAsync and Cancel
 * requests share the _cancellationPending flag with the worker, which leaves its loop after a Quit
 * request or whenever the flag is set. Construct the object, call StartWorkerThread, then stop it
 * and call Join.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Yeti.WMFSdk;
using WaveLib;
using Zalnodor.Utility;
using Zalnodor.Music.Types;
using System.IO;

namespace Zalnodor.Music.File
{
	/// <summary>
	/// QuicktimeWorkerThread の概要の説明です。
	/// </summary>
	public class QTWorkerThread : IMediaConverterWokerThread
	{
		/// <summary>
		/// Used for failed or canceled results; every raise in this class passes null as the PCM
		/// data.
		/// </summary>
		public delegate void MediaConvertedEventHandler(QTWorkerThreadMediaCovertedEventArgs e);
		public event MediaConvertedEventHandler MediaConverted;
		/// <summary>
		/// Raised only on success, with the path of the written WMA file.
		/// </summary>
		public event WMFWorkerThread.MediaConvertedEventHandler WMFMediaConverted;

        #region Memeber
        /// <summary>
        /// Created in the constructor but not started until StartWorkerThread is called.
        /// </summary>
        private Thread _workerThread;
		private MediaConverterRequestChannel _channel;
		/// <summary>
		/// Set by StopWorkerThread, CancelAsync and Cancel requests, and read by the worker after
		/// each PCM chunk and after each request; the worker clears it before waiting for the next
		/// request.
		/// </summary>
		private	bool _cancellationPending;
        #endregion

        /// <summary>
        /// メディア変換完了イベント
        /// </summary>
        /// <param name="result">Success:convert succeeded, 
        /// Failed:convert faild</param>
        /// <param name="srcFileName">source file name</param>
        /// <param name="wmaFileName">wma file name</param>
        private void WMFMediaConvertedEvent(MediaConvetedResult result, string srcFileName, string wmaFileName)
        {
            if (this.WMFMediaConverted != null)
            {
                WMFMediaConvertedEventArgs args = new WMFMediaConvertedEventArgs(result, srcFileName, wmaFileName);
                // If the handler's target is an ISynchronizeInvoke, such as a form, and the call
                // comes from another thread, BeginInvoke queues the call on that object's thread
                // without waiting for it; otherwise the handler runs on the worker thread.
                ISynchronizeInvoke target = WMFMediaConverted.Target as ISynchronizeInvoke;
                if ((target != null) && target.InvokeRequired)
                {
                    target.BeginInvoke(this.WMFMediaConverted, new object[] { args });
                }
                else
                {
                    this.WMFMediaConverted(args);
                }
            }
        }

		public QTWorkerThread(MediaConverterRequestChannel channel)
		{
			_channel = channel;

			try
			{
				_workerThread = new Thread(new ThreadStart(QTWorkerThreadMethod));
				// The apartment state must be set before Start, and the worker runs in a
				// single-threaded apartment; IsBackground lets the process exit without waiting
				// for the worker.
				_workerThread.SetApartmentState(ApartmentState.STA);
				_workerThread.IsBackground = true;
				_workerThread.Priority = ThreadPriority.BelowNormal;
				// Copies the creator's cultures so that culture-dependent work on the worker, such
				// as resource lookups, matches the calling thread.
				_workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
				_workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			}
			catch(Exception ex)
			{
				string tmp = string.Format("QTWorkerThread : Failure of thread creation. [ExceptionError={0}]", ex.Message);
				// Any setup failure is rethrown as a plain Exception that carries only the
				// original message.
				throw new Exception(tmp);
			}
		}

		/// <summary>
		/// starts worker thread
		/// </summary>
		public void StartWorkerThread()
		{
			_workerThread.Start();
		}

		/// <summary>
		/// Quits thread.
		/// </summary>
		public void StopWorkerThread()
		{
            // Only a live thread gets the request, which is put with RequestPriority.Urge; the
            // flag also marks an Execute in progress as canceled at its next chunk.
            if (IsAlive)
            {
                _cancellationPending = true;

                MediaConverterRequest request = new MediaConverterRequest(MediaConverterRequestId.QuitThread, null);
                _channel.PutRequest(request, RequestPriority.Urge);
            }
		}

		/// <summary>
		/// Cancels Async
		/// </summary>
		public void CancelAsync()
		{
			_cancellationPending = true;

			if(_workerThread != null)
			{
				ThreadState ts = _workerThread.ThreadState;
			}	
		}		

		public bool IsAlive
		{
			// Also false before StartWorkerThread, because an unstarted thread is not alive.
			get{ return (_workerThread != null) ? _workerThread.IsAlive : false; }
		}

		public ThreadState ThreadState
		{
			get{ return (_workerThread != null) ? _workerThread.ThreadState : ThreadState.Stopped; }
		}


		/// <summary>
		/// Road until it responds to the command execution until thread ends. 
		/// </summary>
		/// <param name="miliseconds">the wait time of JOIN (Mili-Second).</param>
		public void Join(int miliseconds)
		{
			// Waits up to miliseconds; if the worker has not ended by then it is aborted, and the
			// worker's ThreadAbortException catch absorbs the abort.
			bool ret = _workerThread.Join(miliseconds);
			if(ret == false)
				_workerThread.Abort();	
		}


		private void QTWorkerThreadMethod()
		{
			bool loop = true;
            // InitializeQuickTime runs before the try, so the TerminateQuickTime call in the
            // finally follows only a successful start.
            QTMLWrapper qtmlWrapper = new QTMLWrapper();
            qtmlWrapper.InitializeQuickTime();

			try
			{
				while(loop == true)
				{
					// Cleared before blocking on the channel. A cancel that arrives while the
					// worker waits still affects the next request: an Execute is marked canceled
					// at its first chunk, and the loop then ends.
					_cancellationPending = false;
					//　キューにコマンドが入るまでスレッドをスリープさせる
                    MediaConverterRequest request = _channel.TakeRequest();

					switch(request.RequestId)
					{
						case MediaConverterRequestId.Execute:
							string srcFileName = (string)request.Param;
                            string wmaFileName = MediaConverter.GetWmaFileName(srcFileName);

							MediaConvetedResult convertResult = MediaConvetedResult.Success;
							                        
                            WmaWriter wavStream = null;            
                            try
                            {
                                // The writer is built on the first chunk, reading the stream
                                // format from Asbd at that point; if no chunk is produced, no
                                // writer or output file is created.
                                foreach (byte[] pcmData in qtmlWrapper.Extract(srcFileName))
                                {
                                    if (wavStream == null)
                                    {
                                        IWMProfile wmProfile = null;
                                        IWMProfileManager profileManager = Yeti.WMFSdk.WM.CreateProfileManager();
                                        Guid pid = WMProfileIds.WMProfile_V80_128StereoAudio;
                                        // Output always uses the WMProfile_V80_128StereoAudio
                                        // system profile, whatever the source format is.
                                        profileManager.LoadProfileByID(ref pid, out wmProfile);

                                        // Writerを作成
										WaveFormat waveFormat = new WaveLib.WaveFormat((uint)qtmlWrapper.Asbd.mSampleRate, (ushort)qtmlWrapper.Asbd.mBitsPerChannel, (ushort)qtmlWrapper.Asbd.mChannelsPerFrame);
                                        // File.Create overwrites any existing file at the output
                                        // path.
                                        wavStream = new Yeti.WMFSdk.WmaWriter(System.IO.File.Create(wmaFileName), waveFormat, wmProfile);
                                    }

									// [2007/04/20]Support for very large files.
                                    if (pcmData.Length > 0)
                                    {
                                        // Split and write.
                                        const int SPLIT_SIZE = (44100 * 2 * 2 * 2); // 44100(Hz) * WORD(byte 2個分) * 左右 * 2秒
                                        // Example with SPLIT_SIZE = 352800: an 800000-byte chunk
                                        // is written as 352800 bytes at 0, 352800 at 352800, then
                                        // the remaining 94400 at 705600.
                                        for (int i = 0; i < pcmData.Length; i += SPLIT_SIZE)
                                        {
                                            if (pcmData.Length < i + SPLIT_SIZE)
                                            {
                                                wavStream.Write(pcmData, i, (pcmData.Length - i));
                                            }
                                            else
                                            {
                                                wavStream.Write(pcmData, i, SPLIT_SIZE);
                                            }
                                        }
                                    }

                                    // A cancel does not stop extraction; the remaining chunks are
                                    // still written, and only the reported result changes.
                                    if (_cancellationPending == true)
                                    {
                                        convertResult = MediaConvetedResult.Canceled;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logged and reported as Failed; the finally closes the writer and
                                // the output is deleted below.
                                convertResult = MediaConvetedResult.Failed;
                                ExceptionLog.Write(ex, "Crossfade Convert");
                            }
                            finally
                            {
                                // The writer is closed even after a failure or cancel; the partly
                                // written file is then deleted below.
                                if (wavStream != null)
                                {
                                    wavStream.Flush();
                                    wavStream.Close();
                                    wavStream = null;
                                }
                            }

                            if (convertResult == MediaConvetedResult.Success)
                            {
                                // イベント発行
                                this.WMFMediaConvertedEvent(MediaConvetedResult.Success, srcFileName, wmaFileName);
                            }
                            else
                            {
                                // Nothing records or uses a part of a file.
                                if (System.IO.File.Exists(wmaFileName))
                                {
                                    System.IO.File.Delete(wmaFileName);
                                }
                                // イベント発行
                                this.MediaConvertedEvent(convertResult, srcFileName, null);
                            }
                            break;

						case MediaConverterRequestId.Cancel:
							// Only sets the flag; the check after the switch then ends the loop,
							// so the thread stops.
							_cancellationPending = true;
							break;
			
						case MediaConverterRequestId.QuitThread:
							loop = false;
							break;
					}

					if(_cancellationPending == true)
					{
						loop = false;
					}
				}
			}
			catch(ThreadAbortException){}
			catch(ThreadInterruptedException){}
			catch(Exception ex)
			{
				// An abort from Join or an interrupt ends the thread quietly; any other error is
				// rethrown with only its message.
				throw new Exception(ex.Message);
			}
            finally
            {
                qtmlWrapper.TerminateQuickTime();
            }
			
		}

		/// <summary>
		/// メディア変換完了イベント
		/// </summary>
        /// <param name="result">Success:convert succeeded, 
        /// Failed:convert faild</param>
        /// <param name="srcFileName">source file name</param>
		private void MediaConvertedEvent(MediaConvetedResult result, string srcFileName, byte[] pcmData)
		{
            if (this.MediaConverted != null)
			{
                // The PCM data is passed through unchanged; callers in this class pass null.
                QTWorkerThreadMediaCovertedEventArgs args = new QTWorkerThreadMediaCovertedEventArgs(result, srcFileName, pcmData);
				ISynchronizeInvoke target = MediaConverted.Target as ISynchronizeInvoke;
				if ((target != null) && target.InvokeRequired)
				{
					target.BeginInvoke(this.MediaConverted, new object[]{args});
				}
				else
				{
					this.MediaConverted(args);
				}
			}
		}

	}
}
