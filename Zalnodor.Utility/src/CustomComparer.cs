/*
 * Compares strings for equality by the rules of a CompareInfo and a set of CompareOptions,
 * optionally ignoring trailing white space, so it can key a Dictionary or HashSet. Equals and
 * GetHashCode apply the same trim and the same options, which keeps equal strings on equal hashes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zalnodor.Utility
{
    //============================================================//
    // IEqualityComparer<string> の実装。
    //============================================================//
    public class CustomComparer : IEqualityComparer<string>
    {
        /// <summary>
        /// Stays CompareOptions.None unless a constructor or the property sets it, so matching is
        /// culture-aware but case-sensitive.
        /// </summary>
        private CompareOptions _cmpOpts;
        private CompareInfo _cmpInfo = CultureInfo.CurrentCulture.CompareInfo;
        private Boolean _bRTrim = false;

        public CustomComparer() { }
        public CustomComparer(CompareInfo cmpInfo) { _cmpInfo = cmpInfo; }
        public CustomComparer(CompareOptions cmpOpts) { _cmpOpts = cmpOpts; }
        public CustomComparer(CompareInfo cmpInfo, CompareOptions cmpOpts)
        {
            _cmpInfo = cmpInfo;
            _cmpOpts = cmpOpts;
        }

        public CustomComparer(CompareInfo cmpInfo, CompareOptions cmpOpts, Boolean bRTrim)
        {
            _cmpInfo = cmpInfo;
            _cmpOpts = cmpOpts;
            _bRTrim = bRTrim;
        }
        
        public CompareInfo CompareInfo
        {
            get { return _cmpInfo; }
            set { _cmpInfo = value; }
        }

        public CompareOptions CompareOptions
        {
            get { return _cmpOpts; }
            set { _cmpOpts = value; }
        }

        public bool IsTrimEnd
        {
            get { return _bRTrim; }
            set { _bRTrim = value; }
        }

        #region IEqualityComparer<string> メンバ

        public bool Equals(string x, string y)
        {
            // 右側トリムが指定されていたら文字列をトリムする
            if (_bRTrim)
            {
                // With trimming on, a null argument throws here because TrimEnd is called on it.
                x = x.TrimEnd();
                y = y.TrimEnd();
            }

            int cmp = _cmpInfo.Compare(x, y, _cmpOpts);
            return (cmp == 0);
        }

        public int GetHashCode(string obj)
        {

            // 右側トリムが指定されていたら文字列をトリムする
            if (_bRTrim)
            {
                obj = obj.TrimEnd();
            }

            // Strings that compare equal under the same options give identical sort keys, so
            // GetHashCode agrees with Equals; with IgnoreCase, "abc" and "ABC" hash alike.
            SortKey key = _cmpInfo.GetSortKey(obj, _cmpOpts);
            int hash = key.GetHashCode();
            return hash;
        }

        #endregion
    }
}
