namespace Zalnodor.Music.File
{
	/// <summary>
	/// named object ID 他
	/// </summary>
	public interface INamedObject
	{
		string Name { get; }
	}

	/// <summary>
	/// A metadata item that also supplies its raw ilst entry as bytes.
	/// </summary>
	public interface IMetaItem : INamedObject
	{
		byte[] GetILstItem();
	}
}
