/*
 * Freezes the current screen into a full-screen texture and then fades it away, so a change behind
 * it stays hidden. Awake sets the static instance that the static methods use. Capture grabs the
 * frame at end of frame and shows it with the given tint. FadeIn tweens it back to transparent,
 * and Update removes the finished tween so that IsFadeIn turns false. Further captures are ignored
 * until FadeIn clears the captured flag.
 */
using System.Collections;
using UnityEngine;

public class CrossFade : MonoBehaviour
{
    private static CrossFade instance;

    [SerializeField]
    UITexture uiTexture;

    Texture2D texture2D;

    /// <summary>
    /// Blocks repeat captures between one Capture and the next FadeIn.
    /// </summary>
    bool captured;

    TweenColor tcFadeIn;

    void Awake()
    {
        instance = this;

        texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false, false);
        uiTexture.mainTexture = texture2D;
        uiTexture.color = Color.clear;
        transform.localScale = new Vector3(640.0f, 960.0f, 1.0f);
    }

    void Update()
    {
        // TweenColor disables itself once it finishes, and destroying it here is what makes
        // IsFadeIn report false.
        if (tcFadeIn != null && !tcFadeIn.enabled)
        {
            Destroy(tcFadeIn);
            tcFadeIn = null;
        }
    }

    private void Capture_(Color col)
    {
        if (captured)
            return;

        captured = true;

        if (tcFadeIn != null)
            Destroy(tcFadeIn);

        StartCoroutine(CoCapture(col));
    }

    IEnumerator CoCapture(Color col)
    {
        // ReadPixels needs the frame fully rendered, so the read waits for end of frame. Resize
        // then matches the current screen size.
        yield return new WaitForEndOfFrame();

        texture2D.Resize(Screen.width, Screen.height);
        texture2D.ReadPixels(new Rect(0,0, Screen.width, Screen.height), 0,0);
        texture2D.Apply();

        uiTexture.color = col;
    }

    private void FadeIn_(float sec)
    {
        captured = false;
        if (sec > 0.0f)
            tcFadeIn = TweenColor.Begin(gameObject, sec, new Color(1,1,1, 0.0f));
        else
            uiTexture.color = new Color(1,1,1, 0.0f);
    }

    private bool IsFadeIn_()
    {
        return tcFadeIn != null;
    }

    public static void Capture()
    {
        instance.Capture_(Color.white);
    }

    public static void Capture(Color col)
    {
        instance.Capture_(col);
    }

    public static void FadeIn(float sec = 1)
    {
        instance.FadeIn_(sec);
    }

    public static bool IsFadeIn()
    {
        return instance.IsFadeIn_();
    }

}
