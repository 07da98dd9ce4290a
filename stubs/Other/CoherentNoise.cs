// Stand-in of the CoherentNoise library: DataLoader imports the namespace and uses nothing of it.
namespace CoherentNoise
{
	internal static class Namespace
	{
	}
}
