// Stand-in for the sign-in service (Google Play Games on Android, Game Center on iOS), not the service: it
// records the session it was asked to open and whether its data was cleared.
public class SocialGaming
{
    public const int NONE = 0;
    public const int PLAY_GAMES = 1;
    public const int GAME_CENTER = 2;

    public static int session = NONE;
    public static bool dataCleared;

    public static void InitGameSession(int sessionType) { session = sessionType; }

    public static void UnloadUnusedGameAssets() { }

    public static void ClearSocialGamingData() { dataCleared = true; }
}
