// Stand-in for the namespaces of TextMesh Pro (TMPro), Tapjoy (TapjoyUnity), PlayMaker (HutongGames.PlayMaker.Actions) and the iTS traffic asset (iTSMain): src only names them in using lines.
namespace TMPro
{
	internal static class Placeholder { }
}

namespace TapjoyUnity
{
	internal static class Placeholder { }
}

namespace HutongGames.PlayMaker.Actions
{
	internal static class Placeholder { }
}

namespace iTSMain
{
	internal static class Placeholder { }
}
