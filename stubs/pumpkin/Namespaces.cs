// Stand-in for uniSWF namespaces that the game imports but takes nothing from (pumpkin.external,
// pumpkin.geom, pumpkin.tween, pumpkin.utils): a namespace exists only where a type is declared in it,
// so each gets one empty internal type.
namespace pumpkin.external
{
	internal static class NamespaceMarker
	{
	}
}

namespace pumpkin.geom
{
	internal static class NamespaceMarker
	{
	}
}

namespace pumpkin.tween
{
	internal static class NamespaceMarker
	{
	}
}

namespace pumpkin.utils
{
	internal static class NamespaceMarker
	{
	}
}
