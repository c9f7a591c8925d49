/*
 * Initialize has an empty body, so calling it changes no state.
 */
namespace Plugin.NewPay
{
	public static class PluginContext
	{
		public static void Initialize()
		{
		}
	}
}
