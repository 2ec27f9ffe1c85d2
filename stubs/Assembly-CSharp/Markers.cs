// Plain stand-in of the game client (assembly Assembly-CSharp): namespaces that src/ only imports,
// one empty marker type each, and FileUtils, which src/ uses only to find this assembly.

namespace Hearthstone { /// <summary>Marker: src/ only imports this namespace.</summary>
    public static class HearthstoneMarker { } }

namespace Hearthstone.StoreManagement { /// <summary>Marker: src/ only imports this namespace.</summary>
    public static class StoreManagementMarker { } }

namespace MiniJSON { /// <summary>Marker: src/ only imports this namespace.</summary>
    public static class MiniJSONMarker { } }

namespace BattleNet { /// <summary>Marker: src/ only imports this namespace.</summary>
    public static class BattleNetMarker { } }

public static class FileUtils
{
}
