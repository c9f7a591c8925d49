// Stand-in for the unpublished Awesome.Iiko.ViewSession library, whose windows need the host's desktop.
namespace Awesome.Iiko.ViewSession
{
	public static class ViewSession
	{
		public static bool IsOpen;

		public static void Initialize() => IsOpen = true;

		public static void Shutdown() => IsOpen = false;
	}
}
