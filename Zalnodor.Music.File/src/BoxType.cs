namespace Zalnodor.Music.File
{
	/// <summary>
	/// How M4ATagEditor treats a box whose path matches one of its patterns.
	/// </summary>
	public enum BoxType
	{
		/// <summary>Not recorded; the box is stepped over.</summary>
		Skip,
		/// <summary>ftyp: major and compatible brands.</summary>
		Ftyp,
		/// <summary>Recorded by position only (mvhd, stco, co64, mdat).</summary>
		Leaf,
		/// <summary>Recorded and descended into.</summary>
		StandardContainer,
		/// <summary>Descended into but not recorded (the ilst item boxes).</summary>
		StandardSkipContainer,
		/// <summary>meta: version and flags before its children.</summary>
		MetaContainer,
		/// <summary>hdlr inside meta.</summary>
		MetaHandler,
		/// <summary>ilst "----" item, kept as raw bytes.</summary>
		ReadOnlyMetaItem,
		/// <summary>data box of an ilst item.</summary>
		MetaItemData,
		/// <summary>free/skip inside meta.</summary>
		MetaFree,
		/// <summary>free/skip at the root.</summary>
		RootFree
	}
}
