/*
 * Contract for a worker thread that the converter can start, stop, cancel and inspect.
 */
using System.Threading;

namespace Zalnodor.Music.File;

internal interface IMediaConverterWokerThread {

	void StartWorkerThread();

	void StopWorkerThread();

	void CancelAsync();

	bool IsAlive {
		get;
	}

	ThreadState ThreadState {
		get;
	}
}
