using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Replay hand. It flies a recorded run, moving as playerMovement.movement() does but taking the
/// vertical axis and the speed key from the commands instead of from Input.
/// </summary>
public class aiHand : MonoBehaviour
{
    public float maxVelocity;
    public float rotationSpeed;
    public float speedUp = 1.5f;

    Rigidbody2D rigid;
    List<inputCommand> commands;
    int current;
    float angle;
    float time;
    bool pathing;

    public void startPathing(List<inputCommand> commands)
    {
        this.commands = commands;
        rigid = GetComponent<Rigidbody2D>();
        // The heading starts from the spawn rotation, the player's start pose.
        angle = transform.eulerAngles.z;
        pathing = true;
    }

    void FixedUpdate()
    {
        if (!pathing)
        {
            return;
        }
        // The recorder stamps a change with the time after the step that first saw it.
        time += Time.deltaTime;
        while (current + 1 < commands.Count && commands[current + 1].time <= time)
        {
            current++;
        }

        transform.eulerAngles = new Vector3(0, 0, angle);
        rigid.velocity = transform.up * maxVelocity;
        if (commands[current].speedUp)
        {
            rigid.velocity *= speedUp;
        }
        angle = angle - commands[current].VerticalAxis * rotationSpeed;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Replay hands pass through one another and through rope segments.
        if (collision.gameObject.GetComponent<aiHand>() != null || collision.gameObject.GetComponent<RopeSegment>() != null)
        {
            return;
        }
        pathing = false;
        rigid.velocity = Vector2.zero;
    }
}
