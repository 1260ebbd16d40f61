using UnityEngine;

// The how-to-play screens of a race, whose assets are loaded with the race's.
public class HowToManager : MonoBehaviour
{
	public bool assetsLoaded;

	public virtual void LoadInGameAssets() { assetsLoaded = true; }

	public virtual void UnloadInGameAssets() { assetsLoaded = false; }
}
