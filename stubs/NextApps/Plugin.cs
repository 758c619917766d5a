// Stand-in for the NextApps offerwall plug-in (Nas.Plugin): no offerwall service here.
// init and open are accepted and show nothing; rewards would come from the game server, so none arrive.
namespace Nas
{
	public class Plugin
	{
		public static Plugin Instance { get; } = new Plugin();

		public void init(bool testMode, string handlerName)
		{
		}

		public void open(string userId, int arg1, int arg2)
		{
		}
	}
}
