namespace Zalnodor.Controls
{
	/// <summary>
	/// Analyze status
	/// </summary>
	public enum AnalzeStatus
	{
		/// <summary>
		/// Not Analyze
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
		/// <summary>
		/// On the way analysis
		/// </summary>
		Analyzing,

		/// <summary>
		/// Analyzed
		/// </summary>
		Figured = Analyzed,
		/// <summary>
		/// Failure
		/// </summary>
		Fail = Failure,
		/// <summary>
		/// Not Analyze (the file plays, but has no analysis yet)
		/// </summary>
		Succeeded = NotYet,
	}
}
