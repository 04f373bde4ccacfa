// Stand-in for Windows Media: lets the DirectShow stand-in's ASF writer load the same system profiles.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DirectShow")]
