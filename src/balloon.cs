using UnityEngine;

/// <summary>
/// Base for balloons. They start with the player's first activation; in the replay scene
/// ReplayManager sets active instead.
/// </summary>
public class balloon : MonoBehaviour
{
    public bool active;
    public float speed;

    protected virtual void Start()
    {
        if (FindObjectOfType<playerMovement>() != null)
        {
            FindObjectOfType<playerMovement>().start += () => { active = true; };
        }
    }
}
