/*
 * Stand-in for the NGUI user-interface plugin, which can't be had here. Widgets are plain
 * components holding the values the scripts read and write; nothing is drawn. A checkbox flips on a
 * click and tells its own object through OnActivate.
 */
using UnityEngine;

public class UIPanel : MonoBehaviour { }
public class UIAnchor : MonoBehaviour { }
public class UIImageButton : MonoBehaviour { }
public class UISprite : MonoBehaviour { }

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;

	void OnClick()
	{
		isChecked = !isChecked;
		SendMessage("OnActivate", isChecked, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	/// <summary>A copy of prefab placed under parent.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		return go;
	}

	public static void SetActive(GameObject go, bool state) { go.SetActiveRecursively(state); }

	public static void DestroyImmediate(Object obj) { Object.DestroyImmediate(obj); }
}
