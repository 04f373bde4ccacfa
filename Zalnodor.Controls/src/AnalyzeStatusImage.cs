namespace Zalnodor.Controls
{
	using System;
	using System.Windows.Forms;
	
	/// <summary>
	/// DatabaseAnalyze StatusImage
	/// </summary>
	public enum AnalyzeStatusImage
	{
		/// <summary>
		/// No Analyze
		/// </summary>
		NotYet,
		/// <summary>
		/// Analyzed
		/// </summary>
		Analyzed,
		/// <summary>
		/// Failure
		/// </summary>
		Failure,
	}

	/// <summary>
	/// Analyze Now of Struct Include Information
	/// </summary>
	public struct AnalyzingSongInfo
	{
		/// <summary>
		/// Now Analyzing SongId
		/// </summary>
		public string SongId;

		/// <summary>
		/// Progress State
		/// </summary>
		public int Percent;
	}
}
