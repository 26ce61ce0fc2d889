// Working replacement for the engine library PixelEngine: the sub-namespaces the game files
// import. Their types stand in PixelEngine itself.
namespace PixelEngine.GUI
{
	internal static class Namespace
	{
	}
}

namespace PixelEngine.Particles
{
	internal static class Namespace
	{
	}
}

namespace PixelEngine.Utility
{
	internal static class Namespace
	{
	}
}
