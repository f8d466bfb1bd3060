using UnityEngine;
using System.Collections;

public static class Shake
{
    /// <summary>
    /// Jolts target by random offsets of up to magnitude each frame for duration seconds, then puts
    /// it back where it was.
    /// </summary>
    public static IEnumerator screenshake(float duration, float magnitude, Transform target)
    {
        Vector3 original = target.localPosition;
        float t = 0;
        while (t < duration)
        {
            target.localPosition = original + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
            t += Time.deltaTime;
            yield return null;
        }
        target.localPosition = original;
    }
}
