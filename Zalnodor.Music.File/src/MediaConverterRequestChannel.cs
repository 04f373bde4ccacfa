using System.Collections.Generic;
using System.Threading;

namespace Zalnodor.Music.File
{
	/// <summary>
	/// Request queue between MediaConverter and a worker thread. PutRequest may be called from any
	/// thread; TakeRequest blocks until a request is there. Urge requests go ahead of all waiting
	/// ones.
	/// </summary>
	public class MediaConverterRequestChannel
	{
		/// <summary>Name of the channel ("QT", "WMF"), for debugging.</summary>
		private readonly string _name;
		private readonly LinkedList<MediaConverterRequest> _queue = new LinkedList<MediaConverterRequest>();

		public MediaConverterRequestChannel(string name)
		{
			_name = name;
		}

		public void PutRequest(MediaConverterRequest request, RequestPriority priority)
		{
			lock (_queue)
			{
				if (priority == RequestPriority.Urge)
				{
					_queue.AddFirst(request);
				}
				else
				{
					_queue.AddLast(request);
				}
				Monitor.PulseAll(_queue);
			}
		}

		public MediaConverterRequest TakeRequest()
		{
			lock (_queue)
			{
				while (_queue.Count == 0)
				{
					Monitor.Wait(_queue);
				}
				MediaConverterRequest request = _queue.First.Value;
				_queue.RemoveFirst();
				return request;
			}
		}
	}

	/// <summary>
	/// One request for a worker thread. Param is the source path (QuickTime worker), a
	/// WmaConverterInfo (WMF worker), or null (QuitThread, Cancel).
	/// </summary>
	public class MediaConverterRequest
	{
		private readonly MediaConverterRequestId _requestId;
		private readonly object _param;

		public MediaConverterRequest(MediaConverterRequestId requestId, object param)
		{
			_requestId = requestId;
			_param = param;
		}

		public MediaConverterRequestId RequestId
		{
			get { return _requestId; }
		}

		public object Param
		{
			get { return _param; }
		}
	}

	/// <summary>
	/// What the WMF worker encodes: the source name, the WMA file to write and the PCM to encode.
	/// </summary>
	public class WmaConverterInfo
	{
		private readonly string _sourceFileName;
		private readonly string _wmaFileName;
		private readonly byte[] _pcmData;

		public WmaConverterInfo(string sourceFileName, string wmaFileName, byte[] pcmData)
		{
			_sourceFileName = sourceFileName;
			_wmaFileName = wmaFileName;
			_pcmData = pcmData;
		}

		public string SourceFileName
		{
			get { return _sourceFileName; }
		}

		public string WmaFileName
		{
			get { return _wmaFileName; }
		}

		public byte[] PCMData
		{
			get { return _pcmData; }
		}
	}
}
