/*
 * Records the game's audio requests in static state: two flags for whether the menu's and the
 * race's sound assets are loaded, the music id last asked for, and each sound effect id in call
 * order.
 */
using System.Collections.Generic;

// The game's music and sound effects, with the menu's and the race's sound assets loaded apart.
public static class AudioManager
{
	public const int NONE = -1;
	public const int MENU_MUSIC = 0;
	/// <summary>
	/// Sound ids are counted apart from music ids, because PlayMusic and PlaySoundFX store into
	/// different fields, so 0 here does not clash with MENU_MUSIC.
	/// </summary>
	public const int UI_CLEAR_DATA = 0;
	public const int UNLOCK_FEATURE = 1;

	public static bool menuAssetsLoaded;
	public static bool inGameAssetsLoaded;
	public static int playingMusic = NONE;
	public static readonly List<int> playedSoundFX = new List<int>();

	public static void LoadMenuAssets() { menuAssetsLoaded = true; }

	public static void LoadInGameAssets() { inGameAssetsLoaded = true; }

	public static void UnloadMenuAssets() { menuAssetsLoaded = false; }

	public static void UnloadInGameAssets() { inGameAssetsLoaded = false; }

	public static void PlayMusic(int musicId) { playingMusic = musicId; }

	public static void PlaySoundFX(int soundId) { playedSoundFX.Add(soundId); }
}
