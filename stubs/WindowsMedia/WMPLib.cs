// Stand-in for the Windows Media Player type library (WMPLib): the interfaces and enum the player code uses.
namespace WMPLib
{
	public enum WMPPlayState
	{
		wmppsUndefined = 0,
		wmppsStopped = 1,
		wmppsPaused = 2,
		wmppsPlaying = 3,
		wmppsScanForward = 4,
		wmppsScanReverse = 5,
		wmppsBuffering = 6,
		wmppsWaiting = 7,
		wmppsMediaEnded = 8,
		wmppsTransitioning = 9,
		wmppsReady = 10,
		wmppsReconnecting = 11
	}

	public interface IWMPControls
	{
		void play();
		void stop();
		void pause();
		double currentPosition { get; set; }
	}

	public interface IWMPSettings
	{
		int volume { get; set; }
		bool mute { get; set; }
		bool autoStart { get; set; }
	}

	public interface IWMPMedia
	{
		double duration { get; }
	}
}
