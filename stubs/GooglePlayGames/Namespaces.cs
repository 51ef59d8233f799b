// Stand-in for the Google Play Games plug-in namespaces that src/GooglePlayGames only imports (one empty type each so the namespace exists).
namespace GooglePlayGames.BasicApi.Nearby
{
    public interface INearbyConnectionClient
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public abstract class PlatformConfiguration
    {
    }
}
