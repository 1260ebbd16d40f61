using UnityEngine;

// The racers that a player can pick.
public class RacerHandler : MonoBehaviour
{
	public const int FOX_ROCK = 0;
	public const int SHEENA_PUNK = 1;
}
