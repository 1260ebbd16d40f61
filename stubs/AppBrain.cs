// Stand-in for the AppBrain ad SDK (AppBrainSdk.AppBrain), not the service: it records that it was set up.
namespace AppBrainSdk
{
    public static class AppBrain
    {
        public static bool initialized;

        public static void Init() { initialized = true; }
    }
}
