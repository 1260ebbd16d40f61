using UnityEngine;

// A menu button's state: Init puts it in a state, Clear(true) puts it back to idle.
public class ButtonStandardHandler : MonoBehaviour
{
	public const int IDLE = 0;

	public int buttonState = IDLE;

	public virtual void Init(int state) { buttonState = state; }

	public virtual void Clear(bool toIdle) { if (toIdle) buttonState = IDLE; }
}
