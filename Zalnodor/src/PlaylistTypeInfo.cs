/*
 * Immutable pair of a playlist type and subtype. Both are fixed at construction and read through
 * get-only properties.
 */
namespace Zalnodor
{
  public class PlaylistTypeInfo
  {
    private PlaylistTypes    _type;
    private PlaylistSubTypes _subType;

    public PlaylistTypeInfo(PlaylistTypes type, PlaylistSubTypes subType)
    {
      this._type    = type;
      this._subType = subType;
    }

    public PlaylistTypes PlaylistTypes
    {
      get { return _type; }
    }

    public PlaylistSubTypes PlaylistSubTypes
    {
      get { return _subType; }
    }
  }
}
