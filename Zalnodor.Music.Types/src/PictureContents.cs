/*
 * Holds an image as encoded bytes plus content type, description and a type code, and builds one
 * from a file or from an in-memory image. Assigning Bytes is the only place the MD5-based UniqueID
 * is computed, so the ID follows the current bytes and equal content yields equal IDs. Bitmaps are
 * decoded from the stored bytes on each request.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Zalnodor.Music.Types
{
	[Serializable]
	public class PictureContents : IPictureContents
	{
		private byte[] _bytes;
		private int _pictureType;
		private string _UniqueID = "";
		private string _contentType = "";
		private string _description = "";

		/// <summary>
		/// Leaves Bytes null and UniqueID empty until Bytes is assigned.
		/// </summary>
		public PictureContents()
		{
		}

		public PictureContents(string contentType, byte[] bytes, int pictureType, string description)
		{
			ContentType = contentType;
			Bytes = bytes;
			PictureType = pictureType;
			Description = description;
		}

		public PictureContents(byte[] bytes)
		{
			ContentType = "";
			Bytes = bytes;
			PictureType = 0;
			Description = "";
		}

		/// <summary>
		/// Reads the whole file into Bytes and takes the MIME type from the "Content Type" value
		/// under the extension's key in HKEY_CLASSES_ROOT; with no such key or value, ContentType
		/// stays "". PictureType is left at 0.
		/// </summary>
		public static IPictureContents FromFile(string filePath)
		{
			PictureContents pc = new PictureContents();

			//Load file bytes.
			using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				byte[] buffer = new byte[fs.Length];
				fs.Read(buffer, 0, buffer.Length);

				//Get ContentType from registry
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(Path.GetExtension(filePath)))
				{
					if (key != null)
					{
						pc.ContentType = key.GetValue("Content Type") as string;
					}
				}
				pc.Bytes = buffer;
				pc.Description = "";
			}

			return pc;
		}

		/// <summary>
		/// BMP, GIF, JPEG and PNG sources keep their own format and get the matching MIME type;
		/// every other format is re-encoded as PNG. A source that is not already a Bitmap is first
		/// copied into a new one.
		/// </summary>
		public static IPictureContents FromImage(Image img)
		{
			PictureContents pc = new PictureContents();

			// Obtain a Bitmap for the Image
			// If the function argument is a bitmap then we can use it directly.
			// ( An alternative would be to use img.GetThumbnailImage instead.)
			Bitmap bmp = img as Bitmap;
			if (bmp == null)
			{
				bmp = new Bitmap(img);
			}

			// Save the bitmap into a byte array
			// MJPEG 等特殊なImageFormatの識別のためにタグを判別する必要がある…
			ImageFormat format = bmp.RawFormat;

			// MemoryBmp, the raw format of a bitmap built in memory rather than decoded from a
			// file, is saved as BMP as well.
			if (format.Guid == ImageFormat.Bmp.Guid || bmp.RawFormat.Guid == ImageFormat.MemoryBmp.Guid)
			{
				format = ImageFormat.Bmp;
				pc.ContentType = "image/bmp";
			}
			else if (format.Guid == ImageFormat.Gif.Guid)
			{
				pc.ContentType = "image/gif";
			}
			else if (format.Guid == ImageFormat.Jpeg.Guid)
			{
				pc.ContentType = "image/jpeg";
			}
			else if (format.Guid == ImageFormat.Png.Guid)
			{
				pc.ContentType = "image/png";
			}
			else
			{
				// Example: a TIFF or icon source lands here and its stored bytes become PNG.
				format = ImageFormat.Png;
				pc.ContentType = "image/png";
			}

			// コンバート処理
			using (MemoryStream ms = new MemoryStream())
			{
				bmp.Save(ms, format);
				// メモリストリームを一度フラッシュすることで、後でバイナリ配列の取得が可能となる
				ms.Flush();

				// Get the raw bytes of the image -- vital for storage within the database
				pc.Bytes = ms.ToArray();
			}

			// Description is not currently used by the picture.
			pc.Description = "";

			return pc;
		}

		public string UniqueID
		{
			get { return _UniqueID; }
		}

		public string ContentType
		{
			get { return _contentType; }
			set { _contentType = (value == null) ? "" : value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = (value == null) ? "" : value; }
		}

		public int PictureType
		{
			get { return _pictureType; }
			set { _pictureType = value; }
		}

		public byte[] Bytes
		{
			get { return _bytes; }
			set
			{
				// Every assignment rehashes: the MD5 of the bytes becomes a lower-case GUID string
				// in UniqueID. Null makes ComputeHash throw ArgumentNullException after _bytes has
				// already been set to null.
				_bytes = value;
				MD5 md5 = new MD5CryptoServiceProvider();
				Guid guid = new Guid(md5.ComputeHash(_bytes));
				_UniqueID = guid.ToString().ToLower();
			}
		}

		public Bitmap CreateBitmap()
		{
			// The MemoryStream is not disposed because a GDI+ Bitmap read from a stream needs that
			// stream for as long as the bitmap lives; the caller owns the returned bitmap and must
			// dispose it.
			MemoryStream ms = new MemoryStream(Bytes);
			Bitmap img = new Bitmap(ms);
			return img;
		}

		public Bitmap CreateBitmap(Size bounds)
		{
			// Scales the decoded image to exactly the given width and height, without keeping its
			// aspect ratio.
			Bitmap b = new Bitmap(CreateBitmap(), bounds);
			return b;
		}
	}
}
