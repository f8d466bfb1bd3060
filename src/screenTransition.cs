using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// The scene's fade overlay. Each scene starts behind it, opaque, and fades to clear. fadeOut(level)
/// loads build index level + 2: the menu is 0, the level select 1 and the levels start at 2.
/// </summary>
public class screenTransition : MonoBehaviour
{
    public static screenTransition instance;
    public float fadeInSpeed = 0.055f;

    Image overlay;
    bool fadingOut;

    void Awake()
    {
        instance = this;
        overlay = GetComponent<Image>();
        overlay.color = new Color(0, 0, 0, 1);
    }

    void Update()
    {
        if (!fadingOut && overlay.color.a > 0)
        {
            overlay.color = new Color(0, 0, 0, Mathf.Max(0, overlay.color.a - fadeInSpeed));
        }
    }

    public IEnumerator fadeOut(int level, float speed)
    {
        fadingOut = true;
        // Raised by speed each frame until opaque, then the scene is loaded.
        while (overlay.color.a < 1)
        {
            overlay.color = new Color(0, 0, 0, Mathf.Min(1, overlay.color.a + speed));
            yield return null;
        }
        SceneManager.LoadScene(level + 2);
    }
}
