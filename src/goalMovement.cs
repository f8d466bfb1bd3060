using UnityEngine;

/// <summary>
/// The goal moves to secondPosition once the player comes within radius. With no player, as in the
/// replay scene, it starts there directly.
/// </summary>
public class goalMovement : MonoBehaviour
{
    public Transform secondPosition;    //position to move to
    public float radius;                //radius to move in to 

    Vector2 pos;                        //position it goes to
    playerMovement player;              //to know if the player is freerunning

    void Start()
    {
        player = FindObjectOfType<playerMovement>();
        if (player == null)
        {
            pos = secondPosition.position;
            transform.position = secondPosition.transform.position;
        }
        else
        {
            pos = transform.position;
        }
    }

    void Update()
    {
        if (player != null && Vector2.Distance(player.transform.position, transform.position) < radius)
        {
            pos = secondPosition.position;
        }

        if (player == null)
        {
            pos = secondPosition.position;
        }

        // It moves at 20 units per second, so the jump is visible rather than instant.
        transform.position = Vector2.MoveTowards(transform.position, pos, Time.deltaTime * 20);
    }

    void OnDrawGizmos()         //draw the radius you touch to collect the goal
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
