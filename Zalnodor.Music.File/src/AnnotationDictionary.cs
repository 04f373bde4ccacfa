using System.Collections.Generic;

namespace Zalnodor.Music.File
{
	/// <summary>
	/// Annotations of a QuickTime movie by key, plus the "Movie.*" and "Track.*" values that
	/// QTContext.GetAnnotations adds.
	/// </summary>
	public interface IAnnotationDictionary
	{
		void Add(string key, object value);
		bool ContainsKey(string key);
		object this[string key] { get; }
	}

	public class AnnotationDictionary : Dictionary<string, object>, IAnnotationDictionary
	{
	}
}
