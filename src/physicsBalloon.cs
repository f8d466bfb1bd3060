/*
 * While active, sets the velocity to straight up at speed every frame.
 */
using UnityEngine;

public class physicsBalloon : balloon
{
    Rigidbody2D rigid;

    protected override void Start ()
    {
        base.Start();
        rigid = GetComponent<Rigidbody2D>();
	}

    void Update ()
    {
        if (active)
            rigid.velocity = Vector2.up*speed;
	}
}
