/*
 * Holds one sync target's drive letter, display text, icon, GUID and initialized flag, checked and
 * normalized on construction, and sorts by display text through IComparable. The fields are
 * internal, so other code in the assembly reads them directly once the constructor has run.
 */
using System;

namespace Zalnodor.Controls
{
    /// <summary>
    /// 同期対象デバイスのデータ構造を定義します。
    /// </summary>
    public class TargetDeviceListInfo : IComparable
    {
        internal string _driveLetter;
        internal string _targetText;
        internal System.Drawing.Image _iconImage;
        internal string _targetGuid;

        internal bool _initialized;

        /// <summary>
        /// TargetDeviceListInfoコンストラクタです。
        /// </summary>
        /// <param name="driveLetter">ドライブレター</param>
        /// <param name="text">DOSドライブ名</param>
        /// <param name="iconImage">アイコンイメージ</param>
        /// <param name="targetGuid">対象GUID</param>
        /// <param name="initalized">初期化</param>
        public TargetDeviceListInfo(string driveLetter, string text, System.Drawing.Image iconImage, string targetGuid, bool initalized)
        {
            // Text, icon and GUID are required and any null throws ArgumentException; a null drive
            // letter is allowed and stored as null.
            if ((text == null) || (iconImage == null) || (targetGuid == null))
            {
                throw new ArgumentException("Target DisplayName or IconImage is null");
            }

            if (driveLetter != null && System.IO.Path.DirectorySeparatorChar == '/')
            {
                // Here a drive is named by its mount point, such as "/media/stick", kept as it is.
                _driveLetter = driveLetter;
            }
            else if (driveLetter != null)
            {
                // A colon is appended when absent and the result is upper-cased, e.g. "e" becomes
                // "E:" and "f:" becomes "F:".
                if (driveLetter.Contains(":").Equals(false))
                {
                    driveLetter += ":";
                }

                _driveLetter = driveLetter.ToUpper();
            }
            else
            {
                _driveLetter = null;
            }
            _targetText = text;
            _iconImage = iconImage;
            _targetGuid = targetGuid;
            _initialized = initalized;
        }


        #region interface IComparable

        /// <summary>
        /// オブジェクトの比較を行います。
        /// </summary>
        /// <param name="obj">比較対象のオブジェクト</param>
        /// <returns>比較結果</returns>

        public virtual int CompareTo(object obj)
        {
            // Anything null or not a TargetDeviceListInfo throws ArgumentException instead of
            // taking part in the sort.
            TargetDeviceListInfo targetInfo = obj as TargetDeviceListInfo;

            if (targetInfo == null)
            {
                throw new ArgumentException("TargetDeviceListInfo is null");
            }

            // Orders by string.CompareTo on the display text, which compares under the current
            // culture; drive letter and GUID play no part, so two targets with equal text compare
            // as 0.
            return (_targetText.CompareTo(targetInfo._targetText));
        }
        #endregion


    }
}
