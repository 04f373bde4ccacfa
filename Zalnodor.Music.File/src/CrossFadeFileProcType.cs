namespace Zalnodor.Music.File
{
	/// <summary>
	/// Processing step of a cross-fade file build, in the order they run.
	/// </summary>
	public enum CrossFadeFileProcType
	{
		/// <summary>m4a sources are converted to temporary WMA files.</summary>
		MediaConverting,
		/// <summary>The XTL timeline file is written.</summary>
		CreatingXtlFile,
		/// <summary>The timeline is rendered into the cross-fade file.</summary>
		CreatingCrossFadeFile
	}

	/// <summary>
	/// Result of a cross-fade file build step. Unknown is the default until a step reports.
	/// </summary>
	public enum CrossFadeFileResultCode
	{
		Unknown,
		Success,
		Canceld
	}
}
