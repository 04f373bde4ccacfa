// Stand-in for DirectShow Editing Services' smart render engine, the capture graph builder, the filter graph
// and the WM ASF Writer: running the graph mixes the timeline's clips (decoded by ffmpeg, each with its volume
// envelope, overlapping as placed) and encodes the mix into a WMA file by ffmpeg at the profile's bitrate.
// Progress comes from the writer's position; completion and cancellation arrive as graph events, posted to the
// notify window like DirectShow's PostMessage.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Zalnodor.Music.File
{
	public class SmartRenderEngineClass : IRenderEngine
	{
		private AMTimelineClass _timeline;
		private FilterGraph _graph;

		public void SetTimelineObject(IAMTimeline pTimeline)
		{
			_timeline = (AMTimelineClass)pTimeline;
		}

		/// <summary>Builds the graph's front end: one output pin per timeline group.</summary>
		public void ConnectFrontEnd()
		{
			if (_timeline == null)
				throw new COMException("No timeline set.", unchecked((int)0x80004005));
			_graph = new FilterGraph();
			foreach (TimelineGroup group in _timeline.Groups)
				_graph.Pins.Add(new GroupOutputPin(group));
		}

		public void GetFilterGraph(out IGraphBuilder ppFG)
		{
			ppFG = _graph;
		}

		public void GetGroupOutputPin(int Group, out IPin ppRenderPin)
		{
			ppRenderPin = _graph.Pins[Group];
		}

		public void ScrapIt()
		{
			if (_graph != null)
				_graph.Halt();
			_graph = null;
		}
	}

	public class CaptureGraphBuilder2Class : ICaptureGraphBuilder2
	{
		private static readonly Guid MEDIASUBTYPE_Asf = new Guid("3DB80F90-9412-11d1-ADED-0000F8754B99");
		private FilterGraph _graph;

		public void SetFilterGraph(IGraphBuilder pfg)
		{
			_graph = (FilterGraph)pfg;
		}

		/// <summary>Adds a WM ASF Writer for the file to the graph.</summary>
		public void SetOutputFileName(ref Guid pType, string lpstrFile, out IBaseFilter ppf, IntPtr ppSink)
		{
			// ppSink is ignored and never set here, unlike the capture graph builder, which hands
			// back the multiplexer's file sink through it when it is given.
			if (pType != MEDIASUBTYPE_Asf)
				throw new COMException("Only ASF output is supported.", unchecked((int)0x80004001));
			_graph.Writer = new AsfWriterFilter(AMTimelineClass.FilePath(lpstrFile));
			ppf = _graph.Writer;
		}

		/// <summary>Connects a group's output pin to the writer.</summary>
		public void RenderStream(IntPtr pCategory, IntPtr pType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
		{
			((AsfWriterFilter)pfRenderer).Inputs.Add(((GroupOutputPin)pSource).Group);
		}
	}

	/// <summary>The WM ASF Writer: the profile sets the bitrate; its position is the time written so far.</summary>
	internal class AsfWriterFilter : IBaseFilter, IConfigAsfWeiter, IMediaSeeking
	{
		public readonly string FileName;
		public readonly List<TimelineGroup> Inputs = new List<TimelineGroup>();
		public int Bitrate = 128000;
		/// <summary>100 ns units.</summary>
		public long Duration, Position;

		public AsfWriterFilter(string fileName)
		{
			FileName = fileName;
		}

		public void ConfigureFilterUsingProfileGuid(ref Guid guidProfile)
		{
			// Only the profile's bitrate is kept, while the WM ASF Writer sets up every stream,
			// codec and format from the profile.
			Bitrate = Yeti.WMFSdk.ProfileManager.Load(guidProfile).Bitrate;
		}

		public int GetDuration(out long pDuration)
		{
			pDuration = Interlocked.Read(ref Duration);
			return 0;
		}

		public int GetCurrentPosition(out long pCurrent)
		{
			pCurrent = Interlocked.Read(ref Position);
			return 0;
		}

		#region IMediaSeeking members the program does not call
		/// <summary>
		/// Every member in this region throws NotSupportedException here instead of answering as
		/// the writer's IMediaSeeking does.
		/// </summary>
		int IMediaSeeking.GetCapabilities(out AMSeekingSeekingCapabilities pCapabilities) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.CheckCapabilities(ref AMSeekingSeekingCapabilities pCapabilities) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.IsFormatSupported(Guid pFormat) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.QueryPreferredFormat(out Guid pFormat) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.GetTimeFormat(out Guid pFormat) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.IsUsingTimeFormat(Guid pFormat) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.SetTimeFormat(Guid pFormat) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.GetStopPosition(out long pStop) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.ConvertTimeFormat(out long pTarget, Guid pTargetFormat, long Source, Guid pSourceFormat) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.SetPositions(ref long pCurrent, AMSeekingSeekingFlags dwCurrentFlags, ref long pStop, AMSeekingSeekingFlags dwStopFlags) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.GetPositions(out long pCurrent, out long pStop) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.GetAvailable(out long pEarliest, out long pLatest) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.SetRate(double dRate) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.GetRate(out double pdRate) { throw AMTimelineClass.NotCalled(); }
		int IMediaSeeking.GetPreroll(out long pllPreroll) { throw AMTimelineClass.NotCalled(); }
		#endregion
	}

	/// <summary>A render engine's output pin for one timeline group.</summary>
	internal class GroupOutputPin : IPin
	{
		public readonly TimelineGroup Group;

		public GroupOutputPin(TimelineGroup group)
		{
			Group = group;
		}

		#region IPin members the program does not call
		/// <summary>
		/// Each pin call below throws NotSupportedException here, where a DirectShow pin carries
		/// the call out.
		/// </summary>
		void IPin.Connect(IPin pReceivePin, ref _AMMediaType pmt) { throw AMTimelineClass.NotCalled(); }
		void IPin.ReceiveConnection(IPin pConnector, ref _AMMediaType pmt) { throw AMTimelineClass.NotCalled(); }
		void IPin.Disconnect() { throw AMTimelineClass.NotCalled(); }
		void IPin.ConnectedTo(out IPin pPin) { throw AMTimelineClass.NotCalled(); }
		void IPin.ConnectionMediaType(out _AMMediaType pmt) { throw AMTimelineClass.NotCalled(); }
		void IPin.QueryPinInfo(out _PinInfo pInfo) { throw AMTimelineClass.NotCalled(); }
		void IPin.QueryDirection(out _PinDirection pPinDir) { throw AMTimelineClass.NotCalled(); }
		void IPin.QueryId(out string Id) { throw AMTimelineClass.NotCalled(); }
		void IPin.QueryAccept(ref _AMMediaType pmt) { throw AMTimelineClass.NotCalled(); }
		void IPin.EnumMediaTypes(out IEnumMediaTypes ppenum) { throw AMTimelineClass.NotCalled(); }
		void IPin.QueryInternalConnections(out IPin apPin, ref uint nPin) { throw AMTimelineClass.NotCalled(); }
		void IPin.EndOfStream() { throw AMTimelineClass.NotCalled(); }
		void IPin.BeginFlush() { throw AMTimelineClass.NotCalled(); }
		void IPin.EndFlush() { throw AMTimelineClass.NotCalled(); }
		void IPin.NewSegment(long tStart, long tStop, double dRate) { throw AMTimelineClass.NotCalled(); }
		#endregion
	}

	/// <summary>The filter graph: Run renders on a worker thread; events are queued for GetEvent.</summary>
	internal class FilterGraph : IGraphBuilder, IMediaControl, IMediaEventEx, IMediaEvent, IMediaPosition
	{
		private const int E_ABORT = unchecked((int)0x80004004);

		public readonly List<GroupOutputPin> Pins = new List<GroupOutputPin>();
		public AsfWriterFilter Writer;

		private readonly Queue<int[]> _events = new Queue<int[]>();
		private IntPtr _notifyWindow;
		private int _notifyMessage, _notifyInstance;
		private Thread _worker;
		private volatile bool _cancel;

		#region IMediaControl

		public void Run()
		{
			if (_worker != null)
				return;
			if (Writer == null || Writer.Inputs.Count == 0)
				throw new COMException("The graph has no connected writer.", unchecked((int)0x80040209));
			_cancel = false;
			_worker = new Thread(Render);
			_worker.IsBackground = true;
			_worker.Start();
		}

		/// <summary>Stops a running render: the writer is abandoned and EC_ERRORABORTEX(VFW_E_USER_CANCELED) is queued.</summary>
		public void Stop()
		{
			Halt();
		}

		internal void Halt()
		{
			Thread worker = _worker;
			if (worker == null)
				return;
			_cancel = true;
			worker.Join();
		}

		#endregion

		private void Render()
		{
			try
			{
				Mixer.Render(Writer, () => _cancel);
				if (_cancel)
					Queue((int)WMMessage.EC_ERRORABORTEX, (int)WMMessage.VFW_E_USER_CANCELED, 0);
				else
					Queue((int)WMMessage.EC_COMPLETE, 0, 0);
			}
			catch (Exception e)
			{
				Trace.WriteLine(e);
				Queue((int)WMMessage.EC_ERRORABORT, Marshal.GetHRForException(e), 0);
			}
			finally
			{
				_worker = null;
			}
		}

		private void Queue(int code, int param1, int param2)
		{
			lock (_events)
				_events.Enqueue(new int[] { code, param1, param2 });
			IntPtr hwnd;
			int msg, instance;
			lock (_events)
			{
				hwnd = _notifyWindow;
				msg = _notifyMessage;
				instance = _notifyInstance;
			}
			if (hwnd != IntPtr.Zero)
				NotifyWindow.Post(hwnd, msg, IntPtr.Zero, (IntPtr)instance);
		}

		#region IMediaEventEx / IMediaEvent

		/// <summary>Takes the next queued event; with none queued it fails with E_ABORT, as on a timeout.</summary>
		public void GetEvent(out int lEventCode, out int lParam1, out int lParam2, int msTimeout)
		{
			// msTimeout is ignored, so with nothing queued this fails at once with E_ABORT, where
			// DirectShow first waits up to msTimeout milliseconds.
			lock (_events)
			{
				if (_events.Count == 0)
					throw new COMException("No event queued.", E_ABORT);
				int[] e = _events.Dequeue();
				lEventCode = e[0];
				lParam1 = e[1];
				lParam2 = e[2];
			}
		}

		/// <summary>
		/// Empty here because the queued parameters are plain integers, while in DirectShow it
		/// frees memory that some event parameters point to.
		/// </summary>
		public void FreeEventParams(int lEvCode, int lParam1, int lParam2)
		{
		}

		/// <summary>Each queued event posts lMsg to hwnd (0 turns notification off).</summary>
		public void SetNotifyWindow(int hwnd, int lMsg, int lInstanceData)
		{
			lock (_events)
			{
				_notifyWindow = (IntPtr)hwnd;
				_notifyMessage = lMsg;
				_notifyInstance = lInstanceData;
			}
		}

		#endregion

		#region members the program does not call
		/// <summary>
		/// All members below throw NotSupportedException rather than doing what the DirectShow
		/// filter graph manager does.
		/// </summary>
		object IMediaControl.FilterCollection { get { throw AMTimelineClass.NotCalled(); } }
		object IMediaControl.RegFilterCollection { get { throw AMTimelineClass.NotCalled(); } }
		void IMediaControl.Pause() { throw AMTimelineClass.NotCalled(); }
		void IMediaControl.GetState(int msTimeout, out int pfs) { throw AMTimelineClass.NotCalled(); }
		void IMediaControl.RenderFile(string strFilename) { throw AMTimelineClass.NotCalled(); }
		void IMediaControl.AddSourceFilter(string strFilename, out object ppUnk) { throw AMTimelineClass.NotCalled(); }
		void IMediaControl.StopWhenReady() { throw AMTimelineClass.NotCalled(); }
		void IMediaEventEx.GetEventHandle(out int hEvent) { throw AMTimelineClass.NotCalled(); }
		void IMediaEventEx.WaitForCompletion(int msTimeout, out int pEvCode) { throw AMTimelineClass.NotCalled(); }
		void IMediaEventEx.CancelDefaultHandling(int lEvCode) { throw AMTimelineClass.NotCalled(); }
		void IMediaEventEx.RestoreDefaultHandling(int lEvCode) { throw AMTimelineClass.NotCalled(); }
		void IMediaEventEx.SetNotifyFlags(int lNoNotifyFlags) { throw AMTimelineClass.NotCalled(); }
		void IMediaEventEx.GetNotifyFlags(out int lplNoNotifyFlags) { throw AMTimelineClass.NotCalled(); }
		void IMediaEvent.GetEventHandle(out int hEvent) { throw AMTimelineClass.NotCalled(); }
		void IMediaEvent.WaitForCompletion(int msTimeout, out int pEvCode) { throw AMTimelineClass.NotCalled(); }
		void IMediaEvent.CancelDefaultHandling(int lEvCode) { throw AMTimelineClass.NotCalled(); }
		void IMediaEvent.RestoreDefaultHandling(int lEvCode) { throw AMTimelineClass.NotCalled(); }
		double IMediaPosition.Duration { get { throw AMTimelineClass.NotCalled(); } }
		double IMediaPosition.CurrentPosition { get { throw AMTimelineClass.NotCalled(); } set { throw AMTimelineClass.NotCalled(); } }
		double IMediaPosition.StopTime { get { throw AMTimelineClass.NotCalled(); } set { throw AMTimelineClass.NotCalled(); } }
		double IMediaPosition.PrerollTime { get { throw AMTimelineClass.NotCalled(); } set { throw AMTimelineClass.NotCalled(); } }
		double IMediaPosition.Rate { get { throw AMTimelineClass.NotCalled(); } set { throw AMTimelineClass.NotCalled(); } }
		int IMediaPosition.CanSeekForward() { throw AMTimelineClass.NotCalled(); }
		int IMediaPosition.CanSeekBackward() { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.AddFilter(IBaseFilter pFilter, string pName) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.RemoveFilter(IBaseFilter pFilter) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.EnumFilters(out IEnumFilters ppenum) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.FindFilterByName(string pName, out IBaseFilter ppFilter) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.ConnectDirect(IPin ppinOut, IPin ppinIn, ref _AMMediaType pmt) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.Reconnect(IPin pPin) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.Disconnect(IPin pPin) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.SetDefaultSyncSource() { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.Connect(IPin ppinOut, IPin ppinIn) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.Render(IPin ppinOut) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.RenderFile(string lpcwstrFile, string lpcwstrPlayList) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.SetLogFile(uint hFile) { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.Abort() { throw AMTimelineClass.NotCalled(); }
		void IGraphBuilder.ShouldOperationContinue() { throw AMTimelineClass.NotCalled(); }
		#endregion
	}

	/// <summary>
	/// PostMessage: the message goes into the window's queue and reaches its WndProc later, on its UI thread.
	/// Under Mono that is the Windows Forms driver's PostMessage (which also reaches a NativeWindow attached to the
	/// handle); elsewhere the control's own WndProc is invoked on its thread.
	/// </summary>
	internal static class NotifyWindow
	{
		private static readonly MethodInfo _post = FindPost();

		private static MethodInfo FindPost()
		{
			Type xplatui = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
			Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
			if (xplatui == null || msg == null)
				return null;
			return xplatui.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
				new Type[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
		}

		public static void Post(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			if (_post != null)
			{
				_post.Invoke(null, new object[] { hwnd, Enum.ToObject(_post.GetParameters()[1].ParameterType, msg), wParam, lParam });
				return;
			}
			// A handle that is not a live Control of this process drops the message here, where
			// PostMessage would still queue it for any valid window.
			Control c = Control.FromHandle(hwnd);
			if (c == null || c.IsDisposed)
				return;
			c.BeginInvoke(new MethodInvoker(delegate
			{
				Message m = Message.Create(hwnd, msg, wParam, lParam);
				c.WindowTarget.OnMessage(ref m);
			}));
		}
	}
}
