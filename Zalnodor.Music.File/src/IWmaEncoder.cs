/*
 * Declares an encoder that reads one stream, writes another, and returns whether it succeeded.
 */
using System.IO;
namespace Zalnodor.Music.File
{
	internal interface IWmaEncoder
	{
		bool Encode(Stream inStream, Stream outStream);
	}
}
