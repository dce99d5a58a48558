// Stand-in for NGUI's NGUITools and RealTime: activating objects, adding widgets as new children,
// finding the camera that draws a layer, and the unscaled clock.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>A new child of parent, on its layer, at its origin.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child of go with a widget T at that depth.</summary>
	public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
	{
		GameObject child = AddChild(go);
		child.name = typeof(T).Name;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	/// <summary>A new child of go with a UISprite of that atlas sprite, at that depth.</summary>
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth)
	{
		UISprite sprite = AddWidget<UISprite>(go, depth);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>The camera on an object of that layer (the UI camera sits on the UI's layer), or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (cam.gameObject.layer == layer) return cam;
		}
		return null;
	}
}

public static class RealTime
{
	/// <summary>Seconds since the start, not scaled by Time.timeScale.</summary>
	public static float time { get { return Time.unscaledTime; } }

	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
