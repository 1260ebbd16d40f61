using UnityEngine;

// The race's stage, cup and racer selection, shared by the menus and the race.
public class StageHandler : MonoBehaviour
{
	public const int NONE = -1;
	public const int BEACH_CUP = 0;
	public const int MOUNTAIN_CUP = 1;
	public const int CITY_CUP = 2;

	public static int stageId = NONE;
	public static int raceCup = BEACH_CUP;
	public static int selectedPlayer = RacerHandler.FOX_ROCK;
	public static Vector3 CAM_MENU_POS = new Vector3(0f, 0f, -10f);
	public static Vector3 CAM_MENU_ROT = new Vector3(0f, 0f, 0f);
	public static bool debugMode = false;
}
