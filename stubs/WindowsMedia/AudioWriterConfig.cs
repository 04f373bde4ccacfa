// Stand-in for Yeti.MMedia.AudioWriterConfig (Yeti audio library): the writer settings named by IEditAudioWriterConfig.
namespace Yeti.MMedia
{
	public class AudioWriterConfig
	{
	}
}
