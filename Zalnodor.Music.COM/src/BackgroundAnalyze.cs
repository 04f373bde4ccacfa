/*
 * Runs song analysis on one background STA thread and writes the results back into the song
 * attribute table. Work comes first from a queue of requested song ids and then from attribute
 * rows whose three int values are all zero. Each file is passed to MusicSommelier.AnalyzeOnePath
 * with a progress callback that can pause, throttle status events or abort the analysis. The
 * callers and the worker share volatile cancel and keep-alive flags, a suspend flag and a setting
 * guarded by lock(this), a queue guarded by its own lock, and an auto-reset event that wakes the
 * worker. Progress counters group consecutive files into a batch that ends with a completed event.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Zalnodor.Music.Types;
using Zalnodor.Music.Database;
using Zalnodor.Music.File;
using Zalnodor.Utility;
using System.ComponentModel;
using System.Collections.Generic;

namespace Zalnodor.Music.COM
{
	/// <summary>
	/// Raised just before a file is analyzed; ProgressNow and ProgressMax are the batch counters at
	/// that moment.
	/// </summary>
	public class AnalyzeStartNotifyEventArgs:EventArgs
	{
		public readonly string SongID;
		public readonly string FileName;
		public readonly int ProgressNow;
		public readonly int ProgressMax;

		public AnalyzeStartNotifyEventArgs( string songId , string fileName , int now , int max )
		{
			SongID = songId;
			FileName = fileName;
			ProgressNow = now;
			ProgressMax = max;
		}
	}

	/// <summary>
	/// Throttled progress of the current file; the shown caller puts the analyzer's callback value
	/// in Percentage and masterSongID in SongId.
	/// </summary>
	public class StatusNotifyEventArgs:EventArgs
	{
		public readonly string FilePath;
		public readonly string SongId;
		public readonly int Percentage;
		public readonly int ProgressNow;
		public readonly int ProgressMax;
		public StatusNotifyEventArgs( string filePath , string songId , int percentage , int now , int max )
		{
			FilePath = filePath;
			SongId = songId;
			Percentage = percentage;
			ProgressNow = now;
			ProgressMax = max;
		}
	}

	/// <summary>
	/// Outcome of one file; the impression and zap values are the raw floats on success and 0 for
	/// Failed, Canceled and FatalError.
	/// </summary>
	public class AnalizFinishedFileNotifyEventArgs:EventArgs
	{
		public readonly BackAnalyisResult Result;
		public readonly string SongId;
		public readonly string SongName;
		public readonly float ImpressionValueX;
		public readonly float ImpressionValueY;
		public readonly float ZapTime;
		public readonly string masterSongID;
		public readonly uint targetID;
		public readonly int ProgressNow;
		public readonly int ProgressMax;

		public AnalizFinishedFileNotifyEventArgs(BackAnalyisResult result , string songId , string songName , float x , float y , float zapTime, uint targetID, string masterSongID,
			int now , int max)
		{
			Result = result;
			SongId = songId;
			SongName = songName;
			ImpressionValueX = x;
			ImpressionValueY = y;
			ZapTime = zapTime;
			this.targetID = targetID;
			this.masterSongID = masterSongID;
			ProgressNow = now;
			ProgressMax = max;
		}
	}

	/// <summary>
	/// 楽曲解析時の通知間隔
	/// </summary>
	public class BackgroundAnalysisSettings
	{
		/// <summary>
		/// 中止
		/// </summary>
		public const int Stop = 0;

		/// <summary>
		/// 標準
		/// </summary>
		public const int Normal = 1;

		/// <summary>
		/// 最速
		/// </summary>
		public const int Highest = 2;
	}

	/// <summary>
	/// Failed and Canceled take the implicit values 2 and 3; FatalError is sent after a second
	/// OutOfMemoryException, just before the thread ends.
	/// </summary>
	public enum BackAnalyisResult
	{
		FatalError = -1,
		Successed = 1,
		Failed,
		Canceled,
	}

	/// <summary>
	/// 楽曲解析を掌る実行スレッドクラス
	/// </summary>
	public class BackgroundAnalyze
	{
		#region delegates
		/// <summary>
		/// Events may be raised on the worker thread; when a delegate's Target is an
		/// ISynchronizeInvoke that needs invoking, they are posted with BeginInvoke instead.
		/// </summary>
		public delegate void AnalyzeStartNotifyEventHandler(object sender ,AnalyzeStartNotifyEventArgs e);

		public delegate void StatusNotifyEventHandler(object sender ,StatusNotifyEventArgs e);

		public delegate void AnalizFinishedFileNotifyEventhandler(object sender , AnalizFinishedFileNotifyEventArgs e);

		public delegate void AnalyzeCompletedEventHandler(object sender, EventArgs e);
		#endregion delegates

		#region events
		/// <summary>楽曲解析通知のイベント</summary>
		public event AnalyzeStartNotifyEventHandler OnAnalyzeStartNotify;

		/// <summary>解析状況通知のイベント</summary>
		public event StatusNotifyEventHandler OnStatusNotify;

		/// <summary>楽曲解析終了通知のイベント</summary>
		public event AnalizFinishedFileNotifyEventhandler OnAnalizeFinishedFilesNotify;

		/// <summary>それまでのバックグラウンド解析が終了</summary>
		public event AnalyzeCompletedEventHandler OnAnalyzeCompleted;
		#endregion events

		#region fields
		/// <summary>
		/// Read and written only through AnalyzeState; it decides whether CreateThread builds a
		/// thread, signals a waiting one, or does nothing.
		/// </summary>
		private BackgroundAnalyzeState _backgroundAnalyzeState;
		private Thread _backgroungThread=null;
		/// <summary>
		/// Auto-reset, so each Set releases exactly one WaitOne of the worker; it is set by Stop
		/// and by CreateThread in the Ready state.
		/// </summary>
		private static System.Threading.EventWaitHandle ewh=null;
		private MusicSommelier _musicSommelier=null;
		/// <summary>
		/// Loop condition of AnalyzeThread; only Stop clears it.
		/// </summary>
		private volatile bool _keepAlive=true;
		/// <summary>
		/// Set by PostAnalyzeRequest, Stop and setting the mode to Stop; the progress callback then
		/// returns false, and the loop clears it again before each file.
		/// </summary>
		private volatile bool _analyzeCancel=false;
		/// <summary>
		/// Song ids waiting for analysis, locked on the queue itself; ids already queued are not
		/// added twice.
		/// </summary>
		private Queue<string> _analyzeRequestQueue=new Queue<string>();
		private IMasterDatabase2 _dbMaster=null;

		private Form _parentForm;
		private bool _suspend;
		private bool _bLoopWait;
		/// <summary>
		/// True between the first SetMaxProgressValue of a batch and ResetProgress; the counter
		/// methods ignore or redirect calls outside a batch.
		/// </summary>
		private bool _analysisStart;
		private int _maxAnalysisFiles;
		private int _nowAnalyzedFiles;
		/// <summary>
		/// One of the BackgroundAnalysisSettings values; 0 (Stop) makes the worker suspend itself.
		/// </summary>
		private int _analysisSetting;

		#endregion fields

		#region constructor
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BackgroundAnalyze( Form parent , IMasterDatabase2 dataBaseInstance )
		{
			// No thread is started here; Start, Update, Resume or PostAnalyzeRequest start it
			// through CreateThread.
			_parentForm = parent;
			_dbMaster = dataBaseInstance;
		}
		#endregion constructor

		#region public methods
		/// <summary>
		/// スレッドのスタート
		/// スレッドが終了していても、もう一回Start()を呼べば、新規にスレッドが生成されて起動します
		/// </summary>
		public void Start()
		{
			// CreateThread starts a thread only in NotReady and only signals it in Ready; in
			// Running or Finalizing the call does nothing.
			CreateThread();
		}

		/// <summary>
		/// スレッドの停止
		/// サイズの大きな楽曲の場合フリーズしたように見えるかもしれません
		/// </summary>
		public void Stop()
		{
			// Cancel makes a running analysis return from its callback, clearing keep-alive ends
			// the loop, and Set wakes a thread blocked in WaitOne; Join then blocks the caller
			// until the worker has exited.
			if( _backgroungThread != null )
			{
				_analyzeCancel = true;
				_keepAlive = false;
				ewh.Set();
				_backgroungThread.Join();
				_backgroungThread = null;
			}
		}

		/// <summary>
		/// スレッドの中断
		/// じわ～っと終了するより強制的に終わらせたいときに
		/// </summary>
		public void Abort()
		{
			if( _backgroungThread != null )
			{
				// The ThreadAbortException is caught and logged in AnalyzeThread, and its finally
				// block sets Finalizing.
				_backgroungThread.Abort();
				_backgroungThread.Join();
				_backgroungThread = null;
			}
		}

		/// <summary>
		/// スレッドの作成
		/// 必要なときスレッドがまだ作成されていなかったら作成してスタート
		/// もういつ呼んでも構わない
		/// </summary>
		public void Update()
		{
			// Same path as Start; calling it while the thread is Running changes nothing.
			CreateThread();
		}

		public void Resume()
		{
			lock(this)
			{
				// With the setting at Stop the worker would just suspend itself again, so the flag
				// is left set.
				if(_analysisSetting != BackgroundAnalysisSettings.Stop)
				{
					_suspend = false;
					Start();
				}
			}
		}

		public void Suspend()
		{
			lock(this)
			{
				// Only sets the flag; the worker sees it at its next loop pass or next progress
				// callback, switches to Ready and blocks on the event.
				_suspend = true;
			}
		}
		#endregion public methods

		#region private properties
		private bool IsSusspend
		{
			get
			{
				bool result = false;
				lock(this)
				{
					if(_suspend.Equals(true))
					{
						result = true;
					}
				}
				return result;
			}
		}

		private BackgroundAnalyzeState AnalyzeState
		{
			get
			{
				BackgroundAnalyzeState state;
				lock(this)
				{
					state = _backgroundAnalyzeState;
				}
				return state;
			}
			set
			{
				lock(this)
				{
					_backgroundAnalyzeState = value;
				}
			}
		}

		#endregion private properties

		#region private methods
		/// <summary>
		/// 楽曲解析バックグラウンドスレッド作成
		/// </summary>
		private void CreateThread()
		{
			// NotReady is the enum's zero value, so the first call on a new instance creates the
			// thread.
			switch(AnalyzeState)
			{
				case BackgroundAnalyzeState.NotReady:
					{
						_backgroungThread = new Thread(new ThreadStart(AnalyzeThread));
						_backgroungThread.Priority = ThreadPriority.Normal;
						_backgroungThread.Name = "BackgroundAnalyzeThread";
						_backgroungThread.SetApartmentState(ApartmentState.STA);
						ewh = new EventWaitHandle(false , EventResetMode.AutoReset);
						_musicSommelier = new MusicSommelier();
						// Running is set before the thread starts, so a second call made before
						// the worker reaches a wait falls through the switch and does not create
						// another thread.
						AnalyzeState = BackgroundAnalyzeState.Running;
						_backgroungThread.Start();
					}
					break;
				case BackgroundAnalyzeState.Ready:
					// The worker is blocked in WaitOne (idle or suspended); one Set wakes it to
					// re-run its loop.
					ewh.Set();
					break;
			}
		}

		/// <summary>
		/// 楽曲解析スレッドのスレッド関数
		/// </summary>
		private void AnalyzeThread()
		{
			// m4aWork is disposed when the thread function returns by any path.
			using(M4AWorking m4aWork = new M4AWorking())
			{
				try
				{
                    // Reused for every file; GetAnalyzeFile and GetAnalyzeRequestFileInfo fill it
                    // in place by ref.
                    AnalyzeFileInfo fileInfo = new AnalyzeFileInfo();

					MusicSommelier.AnalyzedData resultData = new MusicSommelier.AnalyzedData();

					// Last progress value sent in a status event; -1 makes the first callback
					// value count as a change.
					int percentage = -1;
					_analyzeCancel = false;

					_keepAlive = true;

					AnalysisFileStatus analysisFileStatus = AnalysisFileStatus.NoAnalysisFile;

					while(_keepAlive)
					{
						// Cleared per file, so a cancel aimed at the previous file does not abort
						// the next one.
						_analyzeCancel = false;

						// Suspend() leaves analysisFileStatus at NoAnalysisFile, so this pass goes
						// to the idle branch below, sets Ready and waits; setting a nonzero mode
						// later clears the flag and signals it again.
						if(IsStopped)
						{
							analysisFileStatus = AnalysisFileStatus.NoAnalysisFile;
							Suspend();
						}
						else if(IsSusspend)
						{
							analysisFileStatus = AnalysisFileStatus.NoAnalysisFile;
							AnalyzeState = BackgroundAnalyzeState.Ready;
							ewh.WaitOne();
							continue;
						}
						else
						{
							analysisFileStatus = GetAnalyzeFile(ref fileInfo);
						}

						// Suspend may have been called while the file was being looked up; then no
						// branch matches, the found file is not processed on this pass, and the
						// next pass reaches the suspend wait.
						if(IsSusspend == false && analysisFileStatus == AnalysisFileStatus.FileFound)
						{
							bool analyzered = false;

							// A DataView follows changes to its table, so Count can be re-checked
							// inside the callback to notice the row being removed during analysis.
							System.Data.DataView viewAtt = new System.Data.DataView();
							viewAtt.Table = _dbMaster.GetSongAttTable();
							viewAtt.RowFilter = string.Format("SONG_ID='{0}' and ATT_ID={1} and ATT_SUB_ID={2}",
								EscapeFilterValue(fileInfo.songID) , 1001 , 0);

							// The file path is passed as the second argument, so FileName in the
							// event arguments holds the path.
							AnalizeStartNotifyEvent(fileInfo.songID , fileInfo.filePath);
							Application.DoEvents();
							// Allows one retry after GC.Collect when analysis runs out of memory;
							// a second OutOfMemoryException ends the thread.
							int deadRetryCount = 0;
							AnalyzeFileType analyzeFileType;
							while(true)
							{
								// Failed means the song has no row for ATT_ID 1001, ATT_SUB_ID 0;
								// Analyzed means all three int values are nonzero; otherwise it is
								// NotYet. The callback and the cancel branch use this.
								analyzeFileType = AnalyzeFileType.NotYet;
								if(viewAtt.Count == 0)
								{
									analyzeFileType = AnalyzeFileType.Failed;
								}
								else if((int)viewAtt[0]["INT_VALUE1"] != 0 && (int)viewAtt[0]["INT_VALUE2"] != 0 && (int)viewAtt[0]["INT_VALUE3"] != 0)
								{
									analyzeFileType = AnalyzeFileType.Analyzed;
								}
								try
								{
									var safeTick = new Zalnodor.Utility.SafeTick();
									analyzered = _musicSommelier.AnalyzeOnePath ( true, // ここでのモードは常に気持ち速い方
										fileInfo.filePath ,
										fileInfo.fileSize,
										fileInfo.duration ,
										fileInfo.sampligRate ,
										fileInfo.channel ,
										ref resultData ,
										delegate(int now, int max)
									   {
											// Pausing inside the callback keeps the analysis where
											// it was; Ready lets Resume's CreateThread signal this
											// wait instead of creating a thread.
											if( IsSusspend )
											{
												AnalyzeState = BackgroundAnalyzeState.Ready;
												ewh.WaitOne();
											}
											this.BackgroundThreadSleep();

											// A status event is sent only when the value changed
											// and SafeTick counts more than 100 since the last
											// one; for example, values 5, 5, 6 within 100 send
											// nothing for the second 5.
											if(OnStatusNotify != null && percentage != now && 100 < safeTick.TickCount )
											{
												var event_args=new StatusNotifyEventArgs ( fileInfo.filePath, fileInfo.masterSongID, now, _nowAnalyzedFiles, _maxAnalysisFiles );
												// BeginInvoke posts to the UI thread without
												// blocking the analysis; a handler that needs no
												// invoking runs here on the worker thread.
												var invoker = OnStatusNotify.Target as ISynchronizeInvoke;
												if(invoker != null && invoker.InvokeRequired)
												{
													invoker.BeginInvoke( OnStatusNotify, new object[]{ this, event_args } );
												}
												else
												{
													OnStatusNotify( this, event_args );
												}
												percentage = now;
												safeTick.Reset();
											}

											// A song that had no row at the start keeps being
											// analyzed while the song itself still exists; a row
											// removed during analysis stops it.
											if( viewAtt.Count < 1 )
											{
												if(analyzeFileType == AnalyzeFileType.Failed)
												{
													ISongInfo rowViewSong = _dbMaster.FindSongByID( fileInfo.targetID, fileInfo.songID);
													if(rowViewSong == null)
													{
														return false;
													}
												}
												else
												{
													return false;
												}
											}
											if(_analyzeCancel)
											{
												return false;
											}
											return true;
										}
									);
									// Counts every call that neither threw nor was cancelled,
									// including analyses that returned false.
									if(_analyzeCancel == false)
									{
										AnalyzedFileCountIncrement();
									}
									// Any call that does not throw ends the retry loop.
									break;
								}
								catch(OutOfMemoryException ex)
								{
									if (0 < deadRetryCount)
									{
										ExceptionLog.Write(ex, "BackgroundAnalyzeThread : OutOfMemory");
										AnalizFinishedFileNotifyEvent( BackAnalyisResult.FatalError , fileInfo.songID , fileInfo.songName , 0.0f , 0.0f , 0.0f , fileInfo.targetID, fileInfo.masterSongID);
										return;
									}
									else
									{
										ExceptionLog.Write("Recover OutOfMemory@BackgroundAnalyze");
										GC.Collect();
										++deadRetryCount;
									}
								}
								catch(Exception exp)
								{
									// analyzered stays false, so the file falls into the Failed or
									// Canceled branch below.
									ExceptionLog.Write(exp , "BackgroundAnalyzeThread : AnalyzeOnePath Exception Error [MSG={0}" , exp.Message);
									break;
								}
							}

							if(analyzered)
							{
								bool setSongAtt=false;
								int impressionValueX = 0;
								int impressionValueY = 0;
								int zapTime = 0;
								int[] intValues = null;
								try
								{
									// The floats are converted by the SongAttTableColumnName
									// helpers and packed into the int array for the 1001/0 row; if
									// that throws, intValues stays null.
									impressionValueX = SongAttTableColumnName.FloatToIntForImpressionData( resultData.X );
									impressionValueY = SongAttTableColumnName.FloatToIntForImpressionData( resultData.Y );
									zapTime = SongAttTableColumnName.ToIntZapTimeData( resultData.ZapPos );

									intValues = SongAttTableColumnName.MakeSongAttIntValue( impressionValueX , impressionValueY , zapTime, 0 );
								}
								catch(Exception exp)
								{
									ExceptionLog.Write(exp , "BackgroundAnalyze");
									MessageBox.Show(exp.Message + "\r\n" + exp.StackTrace , "BackgroundAnalyze");
								}

								try
								{
									// The existence check and both attribute writes happen under
									// one hold of the database lock.
									using(_dbMaster.Lock())
									{
										var rowViewSong = _dbMaster.FindSongByID(fileInfo.targetID, fileInfo.songID);
										if(rowViewSong != null)
										{
											_dbMaster.SetSongAtt( fileInfo.songID , 1001 , 0 , intValues , null );
											_dbMaster.SetSongAtt( fileInfo.songID , 1003 , 1 , new int[]{resultData.Nrm_Peak, resultData.Nrm_Avg}, null );
											setSongAtt = true;
										}
									}
                                }
								catch(Exception exp)
								{
									ExceptionLog.Write(exp , "BackgroundAnalyze - dbMaster.SetSongAtt");
									MessageBox.Show(exp.Message , "BackgroundAnalyze - dbMaster.SetSongAtt");
								}

								// Success is reported only when the song was still present and
								// both writes were made.
								if(setSongAtt == true )
								{
									AnalizFinishedFileNotifyEvent( BackAnalyisResult.Successed , fileInfo.songID , fileInfo.songName , resultData.X , resultData.Y , resultData.ZapPos, fileInfo.targetID, fileInfo.masterSongID);
								}
							}
							else if(_analyzeCancel == false && viewAtt.Count > 0 )
							{
								using(_dbMaster.Lock())
								{
									var rowViewSong = _dbMaster.FindSongByID(fileInfo.targetID, fileInfo.songID);
									if(rowViewSong != null)
									{
										_dbMaster.SetSongAtt( fileInfo.songID , 1001 , 0 , (int[])null , null );
									}
								}
								AnalizFinishedFileNotifyEvent( BackAnalyisResult.Failed , fileInfo.songID , fileInfo.songName , 0.0f , 0.0f , 0.0f , fileInfo.targetID, fileInfo.masterSongID);
							}
							else if(_analyzeCancel == true )
							{
								AnalizFinishedFileNotifyEvent( BackAnalyisResult.Canceled , fileInfo.songID , fileInfo.songName , 0.0f , 0.0f , 0.0f , fileInfo.targetID, fileInfo.masterSongID);
								// Non-NotYet files are the ones a request added to the total with
								// AddMaxProgressValue; a cancelled NotYet file keeps its all-zero
								// row and is picked again, so it stays in the total. A cancelled
								// file is not counted as analyzed.
								if(analyzeFileType != AnalyzeFileType.NotYet)
								{
									--_maxAnalysisFiles;
								}
							}

						}
						else if(analysisFileStatus == AnalysisFileStatus.NoAnalysisFile)
						{
							// No work left: Ready lets the next CreateThread signal the thread,
							// and ResetProgress ends the batch with a completed event.
							AnalyzeState = BackgroundAnalyzeState.Ready;
							ResetProgress();
							try
							{
								// MemoryFailPoint(1) checks that about 1 MB can be allocated; when
								// it cannot, a collection runs before going idle.
								using(System.Runtime.MemoryFailPoint failurePoint = new System.Runtime.MemoryFailPoint(1))
								{}
							}
							catch(System.InsufficientMemoryException)
							{
								GC.Collect ();
							}
							catch(System.NotImplementedException)
							{
								// Mono has no MemoryFailPoint.
							}
							ewh.WaitOne();
						}
						else if(analysisFileStatus == AnalysisFileStatus.FileNotFound)
						{
							using(_dbMaster.Lock())
							{
								var rowViewSong = _dbMaster.FindSongByID(0, fileInfo.songID);
								if(rowViewSong != null)
								{
									_dbMaster.SetSongAtt( fileInfo.songID , 1001 , 0 , (int[])null, null );
								}
							}
							AnalizFinishedFileNotifyEvent( BackAnalyisResult.Failed , fileInfo.songID, fileInfo.songName, 0.0f, 0.0f , 0.0f, fileInfo.targetID, fileInfo.masterSongID);

						}
					} // while(keepAlive)
				}
				catch(ThreadAbortException)
				{
					// The runtime rethrows ThreadAbortException after this block, so the thread
					// still ends.
					ExceptionLog.Write("AnalyzeThread : ThreadAbortException");
				}
				finally
				{
					// Finalizing is left in place, so later CreateThread calls neither create a
					// thread nor signal one.
					AnalyzeState = BackgroundAnalyzeState.Finalizing;
				}
			}
		}

		/// <summary>
		/// 解析対象ファイルの取得
		/// </summary>
		/// <param name="fileInfo"></param>
		/// <returns>解析対象ファイルの状態</returns>
        private AnalysisFileStatus GetAnalyzeFile(ref AnalyzeFileInfo fileInfo)
		{
			AnalysisFileStatus analysisFileStatus = AnalysisFileStatus.NoAnalysisFile;
			// Queued requests take priority over scanning the table.
			if(GetAnalyzeRequestFileInfo(ref fileInfo))
			{
				return AnalysisFileStatus.FileFound;
			}
			System.Data.DataTable dtSelectSongAtt = _dbMaster.GetSongAttTable();
			using(_dbMaster.Lock())
			{
				System.Data.DataView viewAtt = new System.Data.DataView();
				viewAtt.Table = dtSelectSongAtt;

				// Selects pending rows: ATT_ID 1001, ATT_SUB_ID 0 and all three int values zero;
				// only the first row is used on each call.
				viewAtt.RowFilter = string.Format("{0}={1} and {2}={3} and {4}=0 and {5}=0 and {6}=0" ,
					"ATT_ID" , 1001 ,
					"ATT_SUB_ID" , 0 ,
					"INT_VALUE1" ,
					"INT_VALUE2" ,
					"INT_VALUE3" );

				if(viewAtt.Count > 0)
				{
					System.Data.DataRowView rowView = viewAtt[0];
					var songid = (string)rowView["SONG_ID"];
					// The column holds a boxed int, so it is unboxed as int before the conversion
					// to uint.
					var targetID = (uint)(int)rowView["TARGET_ID"];
					var intvalue0 = (int)rowView["INT_VALUE1"];
					var intvalue1 = (int)rowView["INT_VALUE2"];
					var intvalue2 = (int)rowView["INT_VALUE3"];

					if(intvalue0.Equals(0) && intvalue1.Equals(0) && intvalue2.Equals(0))
					{
						ISongInfo rowViewSong = _dbMaster.FindSongByID( targetID , songid);
						// If the song is not found, NoAnalysisFile is returned and the worker goes
						// idle.
						if(rowViewSong != null)
						{
							var mktContext = ManagedPathContext.Create();
							var mktPath = new ManagedFilePath(rowViewSong.FILE_DIR .ManagedPath + rowViewSong.FILE_NAME);
							string path = mktContext.GetRealPath(mktPath);

							fileInfo.songID = songid;
							fileInfo.songName = rowViewSong.SONG_NAME;
							fileInfo.filePath = path;
							fileInfo.fileSize = (uint)rowViewSong.FILE_SIZE;
							// DURATION is scaled by 1000 and truncated, e.g. 215.5 becomes 215500.
							fileInfo.duration = (uint)(rowViewSong.DURATION * 1000);
							fileInfo.channel = (uint)rowViewSong.SAMPLE_CH;
							fileInfo.sampligRate = (uint)rowViewSong.SAMPLE_RATE;
							fileInfo.targetID = targetID;
							fileInfo.masterSongID = mktPath.UniqueID;

							if(System.IO.File.Exists( path ))
							{
								analysisFileStatus = AnalysisFileStatus.FileFound;
							}
							else
							{
								analysisFileStatus = AnalysisFileStatus.FileNotFound;
							}
							// Takes effect only at the start of a batch: with 40 pending rows the
							// total becomes 40, and later calls leave it unchanged until
							// ResetProgress.
							SetMaxProgressValue(viewAtt.Count);
						}
					}
				}
			}

			return analysisFileStatus;
		}

		/// <summary>
		/// ループコントロールの設定
		/// </summary>
		/// <param name="sw"></param>
		public void SetLoopWait(bool sw)
		{
			_bLoopWait = sw;
		}

		private void AnalizeStartNotifyEvent( string songId , string songName )
		{
			if( OnAnalyzeStartNotify != null )
			{
				var event_args=new AnalyzeStartNotifyEventArgs ( songId, songName, _nowAnalyzedFiles, _maxAnalysisFiles );
				var invoker = OnAnalyzeStartNotify.Target as ISynchronizeInvoke;
				if( invoker != null && invoker.InvokeRequired )
				{
					invoker.BeginInvoke( OnAnalyzeStartNotify, new object[]{ this, event_args } );
				}
				else
				{
					OnAnalyzeStartNotify( this, event_args );
				}
				// The sleep runs only when there is a subscriber.
				System.Threading.Thread.Sleep(5);														// ControlInvoke使ってるので待ち入れています
			}
		}

		private void AnalizFinishedFileNotifyEvent(BackAnalyisResult result , string songId , string songName , float x , float y, float zapTime, uint targetID, string masterSongID)
		{
			if( OnAnalizeFinishedFilesNotify != null )
			{
				var event_args=new AnalizFinishedFileNotifyEventArgs ( result , songId , songName , x , y, zapTime, targetID, masterSongID, _nowAnalyzedFiles, _maxAnalysisFiles );
				var invoker = OnAnalizeFinishedFilesNotify.Target as ISynchronizeInvoke;
				if( invoker != null && invoker.InvokeRequired )
				{
					invoker.BeginInvoke( OnAnalizeFinishedFilesNotify, new object[]{ this, event_args } );
				}
				else
				{
					OnAnalizeFinishedFilesNotify( this, event_args );
				}
            }
            // Unlike the start event, this sleep runs even when nobody subscribes.
            System.Threading.Thread.Sleep(5);														// ControlInvoke使ってるので待ち入れています
		}

		/// <summary>
		/// 解析リクエストをキューに入れる。
		/// 解析への優先動作（再開）
		/// 現在解析中のファイルはキャンセルされる。
		/// 複数同時実行の心配しなくて済むように
		/// Nullは相手にしない
		/// </summary>
		/// <param name="songId"></param>
		public void PostAnalyzeRequest(string songId)
		{
			// Null ids are ignored; an id only skips enqueueing if it is still waiting in the
			// queue.
			if(songId == null)
			{
				return;
			}
			lock(_analyzeRequestQueue)
			{
				if(_analyzeRequestQueue.Contains(songId) == false)
				{
					_analyzeRequestQueue.Enqueue(songId);

					// Start creates or wakes the worker; the cancel flag then aborts any file
					// being analyzed, so the loop comes back and takes this request first.
					Start();
					_analyzeCancel = true;
				}
			}
		}

		/// <summary>
		/// キューから解析リクエストを取り出し
		/// 空だったら初めからnull
		/// </summary>
		/// <returns></returns>
		private string GetAnalyzeRequest()
		{
			string result = null;
			lock(_analyzeRequestQueue)
			{
				if(_analyzeRequestQueue.Count > 0)
				{
					result = _analyzeRequestQueue.Dequeue();
				}
			}
			return result;
		}

		/// <summary>
		/// もしキューに新しいリクエストがあれば、曲情報をセットしtrueを返す
		/// なければfalseを返す
		/// </summary>
		/// <param name="fileInfo"></param>
		/// <returns></returns>
		private bool GetAnalyzeRequestFileInfo(ref AnalyzeFileInfo fileInfo)
		{
			bool request = false;

			string songId = null;
			// Dequeues until it finds an id whose song exists (looked up with target 0); ids
			// without a song are dropped. File existence is not checked here.
			while((songId = GetAnalyzeRequest()) != null)
			{
				if(songId != null)
				{
					using(_dbMaster.Lock())
					{
						uint targetID = 0;
						ISongInfo rowViewSong = _dbMaster.FindSongByID( targetID , songId );
						if(rowViewSong != null)
						{
							System.Data.DataTable dtSelectSongAtt = _dbMaster.GetSongAttTable();
							System.Data.DataView viewAtt = new System.Data.DataView();
							viewAtt.Table = dtSelectSongAtt;

							viewAtt.RowFilter = string.Format("{0}='{1}' and {2}={3} and {4}={5} and {6}=0 and {7}=0 and {8}=0" ,
								"SONG_ID" , EscapeFilterValue(songId) ,
								"ATT_ID" , 1001 ,
								"ATT_SUB_ID" , 0 ,
								"INT_VALUE1" ,
								"INT_VALUE2" ,
								"INT_VALUE3" );

							var mktContext = ManagedPathContext.Create();
							var mktPath = new ManagedFilePath(rowViewSong.FILE_DIR .ManagedPath + rowViewSong.FILE_NAME);
							string path = mktContext.GetRealPath(mktPath);

							fileInfo.songID = songId;
							fileInfo.songName = rowViewSong.SONG_NAME;
							fileInfo.filePath = path;
							fileInfo.fileSize = (uint)rowViewSong.FILE_SIZE;
							fileInfo.duration = (uint)(rowViewSong.DURATION * 1000);
							fileInfo.channel = (uint)rowViewSong.SAMPLE_CH;
							fileInfo.sampligRate = (uint)rowViewSong.SAMPLE_RATE;
							fileInfo.targetID = targetID;
							fileInfo.masterSongID = mktPath.UniqueID;

							request = true;

							// A still-pending song is already part of a table-based total, so it
							// only starts a batch; a song with no pending row adds one, e.g. a
							// batch of 40 becomes 41.
							if (viewAtt.Count > 0)
							{
								SetMaxProgressValue(viewAtt.Count);
							}
							else
							{
								AddMaxProgressValue();
							}
							break;
						}
					}
				}
			}

			return request;
		}

		private static string EscapeFilterValue(string value)
		{
			// Doubles single quotes so the id can sit inside a quoted RowFilter literal; null is
			// returned unchanged.
			return value == null ? value : value.Replace("'", "''");
		}

        /// <summary>
        /// Fields not reassigned keep the previous file's values.
        /// </summary>
        internal struct AnalyzeFileInfo
        {
            internal string songID;
            internal string songName;
            internal string filePath;
            internal uint fileSize;
            internal uint duration;
            internal uint sampligRate;
            internal uint channel;
            internal uint targetID;
            internal string masterSongID;
        }

		public void AddMaxProgressValue(int addCount)
		{
			// Ignored outside a batch, so it cannot grow a total that ResetProgress will clear.
			if(_analysisStart == true)
			{
				_maxAnalysisFiles += addCount;
			}
		}

		public void AddMaxProgressValue()
		{
			// Outside a batch this starts one with a total of 1.
			if(_analysisStart == true)
			{
				AddMaxProgressValue(1);
			}
			else
			{
				SetMaxProgressValue(1);
			}
		}

		private void SetMaxProgressValue(int max)
		{
			// Only the first call in a batch sets the total; later calls are ignored.
			if(_analysisStart == false)
			{
				_analysisStart = true;
				_maxAnalysisFiles = max;
			}
		}

		private void AnalyzedFileCountIncrement()
		{
			if(_analysisStart == true)
			{
				++_nowAnalyzedFiles;
			}
		}

		private void ResetProgress()
		{
			// The completed event is raised only if a batch had started; the counters are always
			// zeroed.
			if(_analysisStart == true)
			{
				AnalyzeCompletedEvent();
			}
			_analysisStart = false;
			_maxAnalysisFiles = 0;
			_nowAnalyzedFiles = 0;
		}

		/// <summary>
		/// それまでのバックグラウンド解析が終了したら呼ぶ
		/// </summary>
		private void AnalyzeCompletedEvent()
		{
			if(OnAnalyzeCompleted != null)
			{
				var invoker = OnAnalyzeCompleted.Target as ISynchronizeInvoke;
				if(invoker != null && invoker.InvokeRequired)
				{
					invoker.BeginInvoke( OnAnalyzeCompleted, new object[]{ this, EventArgs.Empty } );
				}
				else
				{
					OnAnalyzeCompleted(this, EventArgs.Empty);
				}
			}
			System.Threading.Thread.Sleep(5);														// ControlInvoke使ってるので待ち入れています
		}
		#endregion private methods

		#region public properties
		/// <summary>
		/// 解析の設定。停止中の場合スレッドを動作させる
		/// </summary>
		public int AnalysisSetting
		{
			get
			{
				int result;
				lock(this)
				{
					result = _analysisSetting;
				}
				return result;
			}
			set
			{
				lock(this)
				{
					_analysisSetting = value;
					// 0 cancels the current file, and the worker suspends itself at its next loop
					// pass; a nonzero value resumes a suspended worker.
					if(_analysisSetting == 0)
					{
						_analyzeCancel = true;
					}
					else if( _suspend == true )
					{
						_suspend = false;
						Start();
					}
				}
			}
		}

		/// <summary>
		/// 解析がストップされているかどうかを返します
		/// </summary>
		public bool IsStopped
		{
			get
			{
				bool result;
				lock(this)
				{
					if(this._analysisSetting == 0)
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}
				return result;
			}
		}

		private void BackgroundThreadSleep()
		{
			// Normal adds a 2 ms sleep to every progress callback, which slows the analysis;
			// Highest and other values add none.
			switch (AnalysisSetting)
			{
				case BackgroundAnalysisSettings.Normal:
					System.Threading.Thread.Sleep(2);
					break;
				default:
					break;
			}
		}
		#endregion public properties

        /// <summary>
        /// Classifies the current song's attribute row before analysis; see its use in
        /// AnalyzeThread.
        /// </summary>
        internal enum AnalyzeFileType
        {
            NotYet = 0,
            Analyzed = 1,
            Failed = 2
        }

        /// <summary>
        /// NotReady until the first CreateThread, Running while working, Ready while blocked on the
        /// event, and Finalizing after the thread function ends.
        /// </summary>
        internal enum BackgroundAnalyzeState : int
        {
            NotReady = 0,
            Ready = 1,
            Running = 2,
            Finalizing = 3
        }

        /// <summary>
        /// FileNotFound is only returned for table rows whose resolved path does not exist.
        /// </summary>
        internal enum AnalysisFileStatus : int
        {
            FileNotFound = 0,
            FileFound = 1,
            NoAnalysisFile = 2
        }

    }
}
