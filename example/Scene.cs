// The engine's part for LoopHandler: a fresh engine, the device, and the scene that Unity would load, with one
// object per field that the scene assigns (the public fields that are serialized), carrying the components
// that Awake fetches from it, and blank sprites in place of the art.
using System;
using System.Collections.Generic;
using System.Reflection;
using Prime31;
using UnityEngine;

public static class Scene
{
	// The scripts that Awake fetches from scene objects other than the buttons.
	private static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>
	{
		{ "eLoadingWorldRenderer", typeof(BounceEffect) }, { "eStarsRewardRenderer", typeof(BounceEffect) },
		{ "buttonActionItemRenderer", typeof(BounceEffect) }, { "textStatTrackTime", typeof(BounceEffect) },
		{ "textStatStarsCollected", typeof(BounceEffect) }, { "textStatCoinsCollected", typeof(BounceEffect) },
		{ "eLANBEVIALogoRenderer", typeof(LogoEffectHandler) }, { "eLANBEVIANameRenderer", typeof(LogoEffectHandler) },
		{ "textPause", typeof(SimpleTextHandler) }, { "textGameOver", typeof(SimpleTextHandler) },
		{ "textMissions", typeof(SimpleTextHandler) }, { "textEnemyCount", typeof(SimpleTextHandler) },
		{ "textPlaytimeMsg", typeof(SimpleTextHandler) }, { "textPlaytimeScore", typeof(SimpleTextHandler) },
		{ "textEnemyScore", typeof(ScoreOnScreenHandler) },
	};

	// Starts a fresh engine and plug-ins on the given device and loads the scene; Awake is not called yet.
	public static LoopHandler Build(RuntimePlatform platform, int width, int height, float dpi)
	{
		EngineLoop.Reset();
		PluginStandIns.Reset();
		Application.platform = platform;
		Screen.width = width;
		Screen.height = height;
		Screen.dpi = dpi;

		GameObject loopObject = new GameObject("LoopHandler");
		LoopHandler loop = (LoopHandler)loopObject.AddComponent(typeof(LoopHandler));
		GameObject cameraObject = new GameObject("Camera-UI");
		cameraObject.AddComponent(typeof(Camera));
		cameraObject.transform.SetParent(loopObject.transform);

		foreach (FieldInfo field in typeof(LoopHandler).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Unity serializes no field marked NonSerialized, nor an array of more than one dimension.
			if (field.IsNotSerialized || field.FieldType.IsArray && field.FieldType.GetArrayRank() > 1) continue;
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (type != typeof(Sprite) && !typeof(Component).IsAssignableFrom(type)) continue;
			if (!field.FieldType.IsArray)
			{
				field.SetValue(loop, Make(field.Name, type));
				continue;
			}
			// The racer's stat bars have four segments; the stars and cups come in threes.
			Array items = Array.CreateInstance(type, field.Name.StartsWith("buttonPlayer") ? 4 : 3);
			for (int i = 0; i < items.Length; i++) items.SetValue(Make(field.Name, type), i);
			field.SetValue(loop, items);
		}

		// The play screen holds the race's UI and the how-to-play UI, which the screen fit leaves alone.
		Transform howToPlay = new GameObject("How_To_Play_UI").transform;
		howToPlay.SetParent(loop.playScreenTransform);
		new GameObject("How_To_Play_Hint").transform.SetParent(howToPlay);
		loop.buttonPauseRenderer.transform.SetParent(loop.playScreenTransform);
		return loop;
	}

	private static object Make(string name, Type type)
	{
		if (type == typeof(Sprite)) return new Sprite();
		GameObject gameObject = new GameObject(name);
		Component component = type == typeof(Transform) ? gameObject.transform : gameObject.AddComponent(type);
		if (name.StartsWith("button"))
		{
			gameObject.AddComponent(typeof(Collider2D));
			gameObject.AddComponent(typeof(ButtonStandardHandler));
		}
		Type script;
		if (scripts.TryGetValue(name, out script)) gameObject.AddComponent(script);
		return component;
	}
}
