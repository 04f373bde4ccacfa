/*
 * Carries a request for autocomplete candidates from the requester to a handler. The data type is
 * set once by the constructor and can only be read. The candidate list starts as null and is
 * filled in through the settable property.
 */
using System;
using System.Collections.Generic;

using Zalnodor.Common;

namespace Zalnodor
{
    /// <summary>
    /// サジェスト候補データの要求
    /// </summary>
    public partial class PropertyAutoCompleteDataRequestArgs : EventArgs
    {
        private AutoCompleteDataType  _type;
        /// <summary>
        /// Holds the list reference the setter received, and stays null until it is assigned.
        /// </summary>
        private List<string>          _nameList;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="type"></param>
        public PropertyAutoCompleteDataRequestArgs(AutoCompleteDataType type)
        {
            _type = type;
        }

        /// <summary>
        /// そとから参照する為の読み取り専用プロパティ
        /// </summary>
        public AutoCompleteDataType AutoCompleteDataType
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// 各種の情報をセットすると、サジェスト候補を今まで入力されていたものに限定する
        /// 各種の情報をセットしないと、サジェスト候補は DB 中のすべてのデータとなる。
        /// </summary>
        public List<string> AutoCompleteDataList
        {
            get
            {
                return _nameList;
            }
            set
            {
                _nameList = value;
            }
        }
    }
}
