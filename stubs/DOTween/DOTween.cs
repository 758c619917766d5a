// Stand-in for DOTween (DG.Tweening): the game only imports the namespace and uses none of its members;
// one internal type makes the namespace exist.
namespace DG.Tweening
{
	internal static class NamespaceMarker
	{
	}
}
