/*
 * Plays a quarter-second eyelid blink: two NGUI sprites stretch vertically to cover the view and
 * then shrink back. A caller's callback fires at the halfway point, while the view is covered.
 * Blink runs two coroutines side by side, one animating the sprites and one waiting half the
 * duration before calling back.
 */
using UnityEngine;
using System.Collections;

public class CameraBlink : MonoBehaviour
{
    protected const float Duration = 0.25f;

    protected static CameraBlink Instance;
    public UIPanel CameraBlinkPanel;
    public UISprite TopSprite;
    public UISprite BottomSprite;

    protected PublicConstants.SimpleCallback MidPointCallback;

    void Awake()
    {
        Instance = this;
        NGUITools.SetActive(CameraBlinkPanel.gameObject, false);
    }

    public static CameraBlink GetInstance()
    {
        return Instance;
    }

    public void Blink(PublicConstants.SimpleCallback MidPointDelegate)
    {
        MidPointCallback = MidPointDelegate;
        StartCoroutine(BlinkNow());
        StartCoroutine(DoMidPoint(Duration / 2.0f));
    }

    IEnumerator DoMidPoint(float D)
    {
        yield return new WaitForSeconds(D);
        MidPointCallback();
    }

    IEnumerator BlinkNow()
    {
        float fTime = 0.0f;
        NGUITools.SetActive(CameraBlinkPanel.gameObject, true);

        float VerticalScale = 0.0f;
        while(fTime < Duration)
        {
            fTime += Time.deltaTime;
            // The y scale rises from 0 to 540 over the first 0.125 s and falls back over the rest.
            // At fTime 0.0625 and again at 0.1875 it is 270. On the last frame fTime can pass
            // 0.25, but Lerp clamps t, so the scale ends at 0.
            if(fTime <= Duration/2.0f)
                VerticalScale = Mathf.Lerp(0, 540, fTime / (Duration / 2.0f));
            else
                VerticalScale = Mathf.Lerp(540, 0, (fTime - (Duration / 2.0f)) / (Duration/2.0f));
            Vector3 CurrentScale = TopSprite.transform.localScale;
            CurrentScale.y = VerticalScale;
            TopSprite.transform.localScale = CurrentScale;
            BottomSprite.transform.localScale = CurrentScale;
            yield return 1;     
        }
        NGUITools.SetActive(CameraBlinkPanel.gameObject, false);
    }
}
