// Build-time view of Zalnodor.Music.File's DirectShow interop (never shipped): DirectShowStructs.cs imports these
// namespaces of other stand-ins without using any of their types.
namespace Yeti.MMedia { }
namespace WaveLib { }
namespace QTOControlLib { }
namespace QTOLibrary { }
