/*
 * Spins about the z axis at speed degrees per second once active. Start sets it to wait for the
 * player's start event; in replays, ReplayManager sets active instead.
 */
using UnityEngine;

public class rotationThingy : MonoBehaviour
{
    public bool active;
    public float speed = 1; //rotation multiplier

    void Start()
    {
        if (FindObjectOfType<playerMovement>() != null)
        {
            FindObjectOfType<playerMovement>().start += () => { active = true; };
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * speed);
        }
    }
}
