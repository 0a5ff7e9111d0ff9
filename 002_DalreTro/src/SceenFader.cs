/*
 * Fades a full-screen Image between black and clear, one step per frame in Update. StartSceen
 * begins a fade to clear that ends by disabling the image. EndSceen re-enables it, fades to black
 * and then calls the given callback. Each starter clears the other flag, so only one direction
 * runs at a time.
 */
using UnityEngine;
using com.zalrenix.dalretro.util;
using UnityEngine.UI;
using UnityEngine.Events;
public class SceenFader : MonoBehaviour
{
    /// <summary>
    /// Range limits only the Inspector slider; StartSceen can store any value.
    /// </summary>
    [Range(0.5f, 1.5f)]
    public float fadeSpeed = 1.5f;
    public delegate void OnFinish();
    Image fader;
    bool sceenStarting = false;
    bool sceenEnding = false;
    OnFinish onFinish;

    void Awake()
    {
        fader = GetComponent<Image>();
        fader.color = Color.black;
    }

    // Update is called once per frame
    void Update()
    {
        if (sceenStarting == true)
        {
            FadeToClear();
            // Each frame Lerp keeps 1 - fadeSpeed*deltaTime of the remaining alpha. At 1.5 and 60
            // fps that is 0.975, so falling from 1 to 0.05 takes about 119 frames, roughly two
            // seconds. Snapping at the threshold avoids an endless approach to zero.
            if (fader.color.a <= 0.05f)
            {
                fader.color = Color.clear;
                fader.enabled = false;
                sceenStarting = false;

            }
        }
        if (sceenEnding == true)
        {
            FadeToBlack();
            if (fader.color.a >= 0.95f)
            {
                fader.color = Color.black;
                sceenEnding = false;

                // The callback runs once, because sceenEnding is cleared just above, which stops
                // further calls.
                if (onFinish != null)
                {
                    onFinish();
                }
            }
        }
    }

    void FadeToClear()
    {
        //Lerp the color of the objecg

        fader.color = Color.Lerp(fader.color, Color.clear, fadeSpeed * Time.deltaTime);
    }


    void FadeToBlack()
    {
        fader.color = Color.Lerp(fader.color, Color.black, fadeSpeed * Time.deltaTime);
    }

    public void StartSceen(float fadeSpeed)
    {
        this.fadeSpeed = fadeSpeed;
        sceenStarting = true;
        sceenEnding = false;
    }

    public void EndSceen(OnFinish finish)
    {
        onFinish = finish;
        fader.enabled = true;
        sceenStarting = false;
        sceenEnding = true;
    }
}
