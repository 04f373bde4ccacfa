/*
 * Decides whether a file counts as hidden, by its own Hidden attribute or by a hidden folder above
 * it, caching per-folder results for the life of the instance.
 */
using System.Collections.Generic;
using System.IO;

namespace Zalnodor.Utility
{
	/// <summary>
	/// 隠しファイル、フォルダのチェックを行う
	/// 因みに隠しフォルダにあるのは隠しファイル(直接親の属性が無い場合)なので
	/// 親の隠し属性もチェックする
	/// </summary>
	/// <remarks>
	/// インスタンスを作りなおすと情報が更新される
	/// </remarks>
	public class HiddenChecker
    {
        private Dictionary<string, BoolObject> dicHiddenFolder = new Dictionary<string,BoolObject>();
        private class BoolObject
        {
            public bool Value;
            public BoolObject(bool value)
            {
                this.Value = value;
            }
        }

		// ファイルパスでIO操作する場合は隠し属性も考慮する
		public bool IsHidden(string filePath)
		{
			FileInfo fileInfo = new FileInfo(filePath);

			// 自分の属性で示される
			if ((fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
				return true;

			// One flag object is stored under every folder visited in this call, so setting it
			// once records the answer for all of them.
			BoolObject hide = new BoolObject(false);
			// 親フォルダの属性チェック
			for (DirectoryInfo d = fileInfo.Directory; d != null; d = d.Parent)
			{
				if (dicHiddenFolder.ContainsKey(d.FullName))
				{
					hide.Value = dicHiddenFolder[d.FullName].Value;
					return hide.Value;
				}
				else
					dicHiddenFolder.Add(d.FullName, hide);

				// The folder was already cached under the shared flag, so a hidden ancestor marks
				// it and every folder below it true.
				if ((d.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
				{
					hide.Value = true;
					return true;
				}
				
			}

			return false;
		}
	}
}
