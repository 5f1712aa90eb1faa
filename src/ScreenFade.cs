/*
 * Drives a full-screen UITexture for fades and flashes by tweening its color with TweenColor. Each
 * effect runs as a coroutine that destroys any existing tween, waits one frame, and then starts a
 * new one. isFadeBegin covers that wait, so IsFadeActive is true from the moment of the call.
 * isFadedOut records the last direction, which lets repeat FadeOut or FadeIn calls be ignored
 * unless forced. The collider, if present, is enabled while the screen is faded out.
 */
using UnityEngine;

public class ScreenFade : MonoBehaviour
{
	private UITexture uiTexture;
	
	private bool isPress;
	
	private bool isFadeBegin;
    private bool isFadedOut;
    /// <summary>
    /// Duration of the last accepted FadeOut, reused when FadeIn is given a negative duration.
    /// </summary>
    private float secFadeOut;
	private TweenColor tweenColorFade;

	void Awake()
	{
		uiTexture = GetComponent<UITexture>();
	}

	public bool IsPressNow()
	{
		return isPress;
	}

	void Press()
	{
		// Presses that arrive while a fade or flash is running are ignored.
		if (!IsFadeActive()) {
			isPress = true;
		}
	}

	void Update()
	{
		// Cleared every frame, so a press reports true only until the next Update.
		isPress = false;
	}

	public void Flash(Color color, float sec = 0.1f)
	{
		StartCoroutine(CoFlash(color, sec));
	}
	
	System.Collections.IEnumerator CoFlash(Color color, float sec)
	{
		isFadeBegin = true;
		Destroy(uiTexture.GetComponent<TweenColor>());

		// Waiting one frame lets the deferred Destroy of the old tween complete before
		// TweenColor.Begin adds a new one.
		yield return 0;
		uiTexture.color = color;
		// The flash starts at full color and eases out to the same color at zero alpha.
		Color colorLast = color;
		colorLast.a = 0.0f;
		tweenColorFade = TweenColor.Begin(uiTexture.gameObject, sec, colorLast);
		tweenColorFade.method = UITweener.Method.EaseOut;
		
		isFadeBegin = false;
	}

    public void FadeOut(float sec = 0.5f, bool force = false)
    {
        FadeOut(Color.black, sec, force);
    }

	public void FadeOut(Color color, float sec = 0.5f, bool force = false)
	{
        if (force || !isFadedOut)
        {
            secFadeOut = sec;
            StartCoroutine(CoFadeOut(color));
            // Set immediately, even though the tween starts a frame later, so a second call in the
            // same frame is already blocked.
            isFadedOut = true;

            if (collider != null)
                collider.enabled = true;
        }
	}
	
	public bool IsFadedOut()
	{
		return isFadedOut;
	}

	System.Collections.IEnumerator CoFadeOut(Color color)
	{
		isFadeBegin = true;
		Destroy(uiTexture.GetComponent<TweenColor>());

		yield return 0;
		Color colorBegin = color;
		colorBegin.a = 0.0f;
		uiTexture.color = colorBegin;
		tweenColorFade = TweenColor.Begin(uiTexture.gameObject, secFadeOut, color);

		isFadeBegin = false;
	}

    public void FadeIn(bool force = false)
    {
        // Passing -1 makes the fade-in reuse the last FadeOut duration.
        FadeIn(-1, force);
    }

    public void FadeIn(float sec, bool force = false)
    {
        if (force || isFadedOut)
        {
            if (sec < 0)
                sec = secFadeOut;
            StartCoroutine(CoFadeIn(sec));
            isFadedOut = false;
        }
    }

	public bool IsFadeActive()
	{
		if (tweenColorFade != null && tweenColorFade.enabled) {
			return true;
		}
		return isFadeBegin;
	}

	System.Collections.IEnumerator CoFadeIn(float sec)
	{
		isFadeBegin = true;

		Destroy(uiTexture.GetComponent<TweenColor>());

		yield return 0;
		// Keeps the current color and fades only its alpha, so a fade out to white also fades back
		// from white.
		Color colorLast = uiTexture.color;
		colorLast.a = 0.0f;
		tweenColorFade = TweenColor.Begin(uiTexture.gameObject, sec, colorLast);

        if (collider != null)
    		collider.enabled = false;

		isFadeBegin = false;
	}
}
