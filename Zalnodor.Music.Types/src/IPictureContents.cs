/*
 * Contract for stored picture data: encoded bytes with content type, description, type code and
 * hash ID, decodable into bitmaps.
 */
using System.Drawing;

namespace Zalnodor.Music.Types
{
	public interface IPictureContents
	{
		string UniqueID
		{
			get;
		}

		string ContentType
		{
			get;
		}

		string Description
		{
			get;
		}

		int PictureType
		{
			get;
		}

		byte[] Bytes
		{
			get;
		}

		Bitmap CreateBitmap();
		Bitmap CreateBitmap(Size bounds);
	}
}
