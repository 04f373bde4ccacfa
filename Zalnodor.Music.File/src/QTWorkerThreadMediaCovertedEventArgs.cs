using System;
using Zalnodor.Music.Types;
namespace Zalnodor.Music.File
{
	/// <summary>
	/// MediaCovertedEventArgs の概要の説明です。
	/// </summary>
	public class QTWorkerThreadMediaCovertedEventArgs : System.EventArgs
	{
        #region Fileds
        /// <summary>
        /// QTWorkerThread always passes null here, so PCMData is null for every event it raises.
        /// </summary>
        private byte[] _pcmData;
        /// <summary>
        /// 実行結果
        /// </summary>
        private MediaConvetedResult _result = MediaConvetedResult.Failed;

        /// <summary>
        /// ソースファイル名
        /// </summary>
        private string _srcFileName = string.Empty;
        #endregion
		/// <summary>
		/// コンストラクタ
		/// </summary>
        /// <param name="result">Success:convert succeeded, 
        /// Failed:convert faild</param>
        /// <param name="srcFileName">source file name</param>
		public QTWorkerThreadMediaCovertedEventArgs(MediaConvetedResult result, string srcFileName, byte[] pcmData)
		{
			// The constructor overwrites the Failed default, so Result is exactly what the worker
			// passed in.
			this._result = result;
			this._srcFileName = srcFileName;
            this._pcmData = pcmData;
		}


		/// <summary>
		/// 実行結果
		/// </summary>
		/// <value> Successfully done is returned. </value>
		public MediaConvetedResult Result
		{
			get{ return this._result; }
		}

        /// <summary>
        /// ソース　ファイル名
        /// </summary>
        public string SourceFileName
        {
            get{ return this._srcFileName; }
        }

        public byte[] PCMData
        {
            get{ return this._pcmData; }
        }
	}
}
