// Stand-in for Unity's UnityEngine.EventSystems namespace: UIModifyKeyButton.cs names it in a using
// directive and uses nothing from it. A namespace exists for other assemblies only through a type,
// hence this empty one.
namespace UnityEngine.EventSystems
{
	internal static class NamespaceMarker
	{
	}
}
