using System;
using Zalnodor.Music.Types;
using System.Drawing;

namespace Zalnodor.Music.Types {
	/// <summary>
	/// Targets implement ICloneable, so callers can copy a target description without sharing the
	/// instance.
	/// </summary>
	public interface ITargetDevice : ICloneable{
		/// <summary>
		/// ターゲットIDを取得または設定します。
		/// </summary>
		uint TargetID { get; set; }

		/// <summary>
		/// ターゲットの種類を取得または設定します。
		/// </summary>
		TargetKind TargetKind { get; set; }

		/// <summary>
		/// ターゲットのファイルパスを取得または設定します。
		/// </summary>
		IManagedFilePath TargetFolder { get; set; }

		/// <summary>
		/// アイコンを取得または設定します。
		/// </summary>
		IPictureContents Icon { get; set; }

		/// <summary>
		/// 名前を取得または設定します。
		/// </summary>
		string TargetName { get; set; }

		/// <summary>
		/// 容量を取得または設定します。
		/// </summary>
		uint TargetSize { get; set; }

		/// <summary>
		/// 使用するプレイヤーを取得または設定します。
		/// </summary>
		string TargetPlayer { get; set; }

		/// <summary>
		/// <para>楽曲のみのなら Song、歌詞のみなら Lyric、楽曲と歌詞ならその和を指定します。</para>
		/// </summary>
		FileMask FileMask { get; set; }

		/// <summary>
		/// 画像変換を行うかどうかを取得または設定します。
		/// </summary>
		/// <remarks>
		/// trueならIcon.BMPが画像設定として使用されます。
		/// falseならIconがそのまま画像変換されます。
		/// </remarks>
		bool IsTransferPicture { get; set; }

		/// <summary>
		/// BitmapからByte配列に変換し、転送時のペイン画像として使用できる形式に変換して取得します。
		/// </summary>
		byte[] ConvertPicture(IPictureContents pict);

		/// <summary>
		/// 機器実作成後に足されるFILEパス情報
		/// </summary>
		string ExtendProperty { get; set; }

		/// <summary>
		/// ポータブルデバイスの場合は	\zalnodor_music\database.sdb を、
		/// CDフォルダなら フォルダ名\database.sdb を返します。
		/// </summary>
		IManagedFilePath DatabaseFile { get;}

		/// <summary>
		/// <para>ポータブルデバイスの場合は	\zalnodor_music\navime\mymusic\files</para>
		/// <para>CDフォルダなら 音楽フォルダ名を返します。</para>
		/// </summary>
		IManagedFilePath SongFolder { get; }

		/// <summary>
		/// <para>ポータブルデバイスの場合は	\zalnodor_music\</para>
		/// <para>CDフォルダなら存在しないため、SongFolderと同じ音楽フォルダ名を返します。</para>
		/// </summary>
		IManagedFilePath SystemFolder { get; }
	}

}
