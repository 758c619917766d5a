// Stand-in for PlayMaker (HutongGames.PlayMaker, HutongGames.PlayMaker.Actions): the game only imports
// these namespaces and uses none of their members; one internal type makes both namespaces exist.
namespace HutongGames.PlayMaker.Actions
{
	internal static class NamespaceMarker
	{
	}
}
