using UnityEngine;

/// <summary>
/// Persistent music player, kept across scenes as ReplayManager is. A crash cuts the music; the next
/// scene's copy starts it again before destroying itself.
/// </summary>
public class backgroundMusic : MonoBehaviour
{
    public static backgroundMusic instance;

    AudioSource music;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            music = GetComponent<AudioSource>();
            music.Play();
        }
        else
        {
            if (!instance.music.isPlaying)
            {
                instance.music.Play();
            }
            Destroy(gameObject);
        }
    }

    public void cutMusic()
    {
        music.Stop();
    }
}
