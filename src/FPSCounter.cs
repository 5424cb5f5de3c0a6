/*
 * Measures frames per second over repeated intervals and writes the result to a text display.
 * Start picks one of two endless coroutines, depending on whether a tk2dTextMesh is attached. Each
 * coroutine counts frames and real elapsed time across one wait of frequency seconds. It then
 * stores the rounded rate in FramesPerSec and shows it as text.
 */
using System.Collections;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    tk2dTextMesh mUIText;
    public float frequency = 0.5F;
    public int FramesPerSec { get; protected set; }

    void Start()
    {
        mUIText = GetComponent<tk2dTextMesh>();
        if (mUIText)
        {
            StartCoroutine(FPS2DToolkit());
        }
        else
        {
            // Without a tk2dTextMesh, the fallback loop needs a GUIText on the same object, which
            // it fetches on every update.
            StartCoroutine(FPS());
        }
        
    }

    private IEnumerator FPS()
    {
        for (; ; )
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            // The span comes from real time, so it measures actual elapsed seconds. For example,
            // 30 frames over 0.5 seconds gives 60.
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            gameObject.GetComponent<GUIText>().text = FramesPerSec.ToString() + " fps";
        }
    }

    private IEnumerator FPS2DToolkit()
    {
        for (; ; )
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            mUIText.text = FramesPerSec.ToString() + " fps";
            // Commit is called after changing the text.
            mUIText.Commit();
        }
    }

}
