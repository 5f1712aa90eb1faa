// Stand-in for the NGUI interface kit: panels and widgets keep their state (nothing is drawn),
// tweens run on the engine stand-in's clocks, and UIButtonMessage turns input into messages.
using UnityEngine;

public class UIPanel : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color widgetColor = Color.white;
	[SerializeField] Pivot widgetPivot = Pivot.Center;

	public Color color { get { return widgetColor; } set { widgetColor = value; } }
	public Pivot pivot { get { return widgetPivot; } set { widgetPivot = value; } }
	/// <summary>There is no art to size the widget by.</summary>
	public void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	[SerializeField] string sprite;
	public string spriteName
	{
		get { return sprite; }
		set { if (sprite != value) { sprite = value; EngineLoop.TraceChange("sprite", this, value); } }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string labelText = "";
	public string text
	{
		get { return labelText; }
		set { if (labelText != value) { labelText = value; EngineLoop.TraceChange("label", this, value); } }
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture texture;
	public Texture mainTexture { get { return texture; } set { texture = value; } }
}

/// <summary>Moves a value from where it is to a target over its duration, then turns itself off.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	float elapsed;

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay) return;
		float factor = duration > 0f ? Mathf.Clamp((elapsed - delay) / duration, 0f, 1f) : 1f;
		Sample(Ease(factor));
		if (factor >= 1f) enabled = false;
	}

	float Ease(float f)
	{
		switch (method) {
		case Method.EaseIn: return 1f - Mathf.Sin(Mathf.PI / 2f * (1f - f));
		case Method.EaseOut: return Mathf.Sin(Mathf.PI / 2f * f);
		case Method.EaseInOut: return (1f - Mathf.Sin(Mathf.PI * (f + 0.5f))) / 2f;
		case Method.BounceIn: return 1f - Bounce(1f - f);
		case Method.BounceOut: return Bounce(f);
		}
		return f;
	}

	// Three shrinking hops that land on 1.
	static float Bounce(float f)
	{
		if (f < 0.5f) return 4f * f * f;
		if (f < 0.85f) { float d = f - 0.675f; return 1f - 0.1225f + 4f * d * d; }
		float e = f - 0.925f;
		return 1f - 0.0225f + 4f * e * e;
	}

	protected abstract void Sample(float factor);

	/// <summary>Reuses the tween already on the object, or adds one.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		return tween;
	}
}

public class TweenColor : UITweener
{
	UIWidget widget;
	Color from, to;

	protected override void Sample(float f) { if (widget != null) widget.color = from + (to - from) * f; }

	/// <summary>Tweens the widget on the object or below it.</summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Begin<TweenColor>(go, duration);
		tween.widget = go.transform.GetComponentInChildren<UIWidget>();
		tween.from = tween.widget != null ? tween.widget.color : color;
		tween.to = color;
		return tween;
	}
}

public class TweenScale : UITweener
{
	Vector3 from, to;

	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}
}

public class TweenPosition : UITweener
{
	Vector3 from, to;

	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}

/// <summary>Sends its function to its target (its own object when none) when its trigger happens.
/// The host sends OnPress, OnClick and OnHover to an object whose collider is enabled.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }
	void OnHover(bool isOver) { if (trigger == (isOver ? Trigger.OnMouseOver : Trigger.OnMouseOut)) Send(); }

	void Send()
	{
		if (!string.IsNullOrEmpty(functionName)) (target != null ? target : gameObject).SendMessage(functionName);
	}
}
