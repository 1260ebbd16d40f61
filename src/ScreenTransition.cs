using UnityEngine;

// A fade between two screens: its type, how long it lasts and how long it waits before it starts.
public class ScreenTransition : MonoBehaviour
{
	public const int NONE = 0;
	public const int START_FADE_OUT = 1;

	public int transitionType = NONE;
	public float duration;
	public float delay;

	public virtual void Init(int type, float duration, float delay)
	{
		transitionType = type;
		this.duration = duration;
		this.delay = delay;
	}
}
