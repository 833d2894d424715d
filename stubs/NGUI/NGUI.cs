// Stand-in for the NGUI user-interface library: plain, only the members the game's scripts and
// the host call. Widgets keep their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float absolute;

		public void SetVertical(Transform parent, float localPos)
		{
			target = parent;
			absolute = localPos;
		}
	}

	public AnchorPoint bottomAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
}

public class UISprite : UIWidget
{
	public float fillAmount = 1;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

/// <summary>Runs its onClick delegates when a click reaches it and its collider is enabled.</summary>
public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public List<Action> onClick = new List<Action>();

	void OnClick()
	{
		if (collider2D != null && !collider2D.enabled) return;
		foreach (Action action in onClick.ToArray()) action();
	}
}

public class TweenScale : MonoBehaviour
{
	public bool forward;

	/// <summary>Plays the tween the other way.</summary>
	public void Toggle() { forward = !forward; }
}

public class UICamera : MonoBehaviour
{
	/// <summary>Touches over the interface; the host's clicks are not touches, so it stays 0.</summary>
	public static int touchCount;
}
