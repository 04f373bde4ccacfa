namespace Zalnodor.Music.Database
{
    /// <summary>
    /// 楽曲の属性情報テーブルのカラム名
    /// </summary>
    public static class SongAttTableColumnName
    {
        #region ムードパラメータ
        /// <summary>
        /// ムードパラメータ
        /// </summary>
        public static class MusicSommelier
        {
            /// <summary>
            /// 属性ID
            /// </summary>
            public const int ATT_ID = 1001;

            /// <summary>
            /// 親属性子ID
            /// </summary>
            public const int ATT_SUB_ID = 0;

            /// <summary>
            /// 親属性子ID：楽曲データ用
            /// </summary>
            public const int ATT_SUB_ID_USER = 1;

            /// <summary>
            /// 親属性子ID：再生時間データ用
            /// </summary>
            public const int ATT_SUB_ID_PLAYBACKTIME = 2;
        }
        #endregion

        #region ゲイン情報
        /// <summary>
        /// ゲイン情報
        /// </summary>
        public static class Nomalize
        {
            /// <summary>
            /// 属性ID
            /// </summary>
            public const int ATT_ID = 1003;

            /// <summary>
            /// 属性子ID
            /// </summary>
            public const int ATT_SUB_ID = 1;
        }
        #endregion

        #region 音声認識解析用ノイズ値
        /// <summary>
        /// 音声認識用ノイズ値
        /// </summary>
        public static class VoiceIndex
        {
            /// <summary>
            /// 属性ID
            /// </summary>
            public const int ATT_ID = 2001;

            /// <summary>
            /// 属性子ID
            /// </summary>
            public const int ATT_SUB_ID = 1;
        }
        #endregion

        /// <summary>
        /// カラム名の定義
        /// </summary>
        public static class ColumnName
        {
            /// <summary>
            /// ターゲットID
            /// </summary>
            public const string TARGET_ID = "TARGET_ID";

            /// <summary>
            /// ソングID
            /// </summary>
            public const string SONG_ID = "SONG_ID";

            /// <summary>
            /// 属性情報ID
            /// </summary>
            public const string ATT_ID = "ATT_ID";

            /// <summary>
            /// 属性情報子ID
            /// </summary>
            public const string ATT_SUB_ID = "ATT_SUB_ID";

            /// <summary>
            /// 整数型の値1
            /// </summary>
            public const string INT_VALUE1 = "INT_VALUE1";

            /// <summary>
            /// 整数型の値2
            /// </summary>
            public const string INT_VALUE2 = "INT_VALUE2";

            /// <summary>
            /// 整数型の値3
            /// </summary>
            public const string INT_VALUE3 = "INT_VALUE3";

            /// <summary>
            /// 整数型の値4
            /// </summary>
            public const string INT_VALUE4 = "INT_VALUE4";

            /// <summary>
            /// 文字列型の値1
            /// </summary>
            public const string STR_VALUE1 = "STR_VALUE1";

            /// <summary>
            /// 文字列型の値2
            /// </summary>
            public const string STR_VALUE2 = "STR_VALUE2";

            /// <summary>
            /// 文字列型の値3
            /// </summary>
            public const string STR_VALUE3 = "STR_VALUE3";

            /// <summary>
            /// 文字列型の値4
            /// </summary>
            public const string STR_VALUE4 = "STR_VALUE4";

            /// <summary>
            /// 文字列型の値5
            /// </summary>
            public const string STR_VALUE5 = "STR_VALUE5";
        }

        #region 変換メソッド
        /// <summary>
        /// ソング属性の整数型の値の配列を生成する
        /// </summary>
        /// <param name="intVal1">整数型の値1</param>
        /// <param name="intVal2">整数型の値2</param>
        /// <param name="intVal3">整数型の値3</param>
        /// <param name="intVal4">整数型の値4</param>
        /// <returns>ソング属性の整数型の値の配列</returns>
        public static int[] MakeSongAttIntValue(int intVal1, int intVal2, int intVal3, int intVal4)
        {
            // The slot order decides which value lands in INT_VALUE1 to INT_VALUE4: slot i maps to
            // column i+1.
            int[] intVal = new int[4];
            int i = 0;

            intVal[i] = intVal1;
            ++i;

            intVal[i] = intVal2;
            ++i;

            intVal[i] = intVal3;
            ++i;

            intVal[i] = intVal4;
            ++i;

            return intVal;
        }

        /// <summary>
        /// ソング属性の文字列型の値の配列を生成する
        /// </summary>
        /// <param name="strVal1">文字列型の値1</param>
        /// <param name="strVal2">文字列型の値2</param>
        /// <param name="strVal3">文字列型の値3</param>
        /// <param name="strVal4">文字列型の値4</param>
        /// <param name="strVal5">文字列型の値5</param>
        /// <returns>ソング属性の文字列型の値の配列</returns>
        public static string[] MakeSongAttStrValue(string strVal1, string strVal2, string strVal3, string strVal4, string strVal5)
        {
            // The slot order decides which value lands in STR_VALUE1 to STR_VALUE5: slot i maps to
            // column i+1.
            string[] strVal = new string[5];
            int i = 0;

            strVal[i] = strVal1;
            ++i;

            strVal[i] = strVal2;
            ++i;

            strVal[i] = strVal3;
            ++i;

            strVal[i] = strVal4;
            ++i;

            strVal[i] = strVal5;
            ++i;

            return strVal;
        }


        /// <summary>
        /// floatをintに変換
        /// </summary>
        /// <param name="impressionData"></param>
        /// <returns></returns>
        public static int FloatToIntForImpressionData(float impressionData)
        {
            // Stores the value as thousandths. The cast truncates toward zero, so 0.1234f becomes
            // 123 and -0.5678f becomes -567. Inputs beyond about ±2147483 do not fit in an int and
            // give an unspecified result.
            int tmpImpressionData = (int)(impressionData * 1000);
            return tmpImpressionData;
        }

        /// <summary>
        ///  intをfloatに変換
        /// </summary>
        /// <param name="impressionData"></param>
        /// <returns></returns>
        public static float IntToFloatForImpressionData(int impressionData)
        {
            // Reverses the scaling, so 123 becomes 0.123f. Digits dropped by the earlier
            // truncation are not restored.
            float tmpImpressionData = (float)impressionData / 1000;
            return tmpImpressionData;
        }


        /// <summary>
        /// int に変換
        /// </summary>
        /// <param name="zapData"></param>
        /// <returns></returns>
        public static int ToIntZapTimeData(float zapData)
        {
            // The fraction is truncated toward zero, so 12.9f becomes 12 and -1.5f becomes -1.
            int tmpZapData = (int)zapData;
            return tmpZapData;
        }

        #endregion
    }
}
