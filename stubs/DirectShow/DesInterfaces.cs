// Stand-in for DirectShow Editing Services / DirectShow: the interfaces and constants CrossFadeFileBuilder uses
// that Zalnodor.Music.File does not declare itself, with the members it calls.
using System;

namespace Zalnodor.Music.File
{
	/// <summary>DES render engine: builds the front end of a graph from a timeline.</summary>
	public interface IRenderEngine
	{
		void SetTimelineObject(IAMTimeline pTimeline);
		void ConnectFrontEnd();
		void GetFilterGraph(out IGraphBuilder ppFG);
		void GetGroupOutputPin(int Group, out IPin ppRenderPin);
		void ScrapIt();
	}

	/// <summary>Capture graph builder: adds the file writer and connects streams to it (SetFiltergraph spelled as called).</summary>
	public interface ICaptureGraphBuilder2
	{
		void SetFilterGraph(IGraphBuilder pfg);
		void SetOutputFileName(ref Guid pType, string lpstrFile, out IBaseFilter ppf, IntPtr ppSink);
		void RenderStream(IntPtr pCategory, IntPtr pType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
	}

	/// <summary>WM ASF Writer configuration (IConfigAsfWriter, spelled as called).</summary>
	public interface IConfigAsfWeiter
	{
		void ConfigureFilterUsingProfileGuid(ref Guid guidProfile);
	}

	/// <summary>The graph-notify message and the event codes CrossFadeFileBuilder handles.</summary>
	public enum WMMessage
	{
		/// <summary>The message the graph posts to the notify window (WM_APP + 1).</summary>
		WM_MEDIACONTROL = 0x8001,
		EC_COMPLETE = 0x01,
		EC_USERABORT = 0x02,
		EC_ERRORABORT = 0x03,
		EC_ERRORABORTEX = 0x45,
		/// <summary>The HRESULT EC_ERRORABORTEX carries when the render was stopped (E_ABORT).</summary>
		VFW_E_USER_CANCELED = unchecked((int)0x80004004)
	}
}
