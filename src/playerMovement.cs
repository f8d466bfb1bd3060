using UnityEngine;

/// <summary>
/// Player hand. It always flies forward along its facing at maxVelocity, holding Z speeds it up,
/// and any non-rope collision ends the run.
/// </summary>
public class playerMovement : MonoBehaviour
{

    /// <summary>
    /// Multicast events. Invoking one with no subscribers throws, but Start always adds winGame and
    /// loseGame.
    /// </summary>
    public delegate void action();          //for win and lose events

    Rigidbody2D rigid;

    public bool active;                     //to start controls

    public float maxVelocity;               //ball max velocity
    public float dampenStrength;            //buzz bar value
    public float loseCharge;                //buzz bar losing
    public float regainCharge;              //buzz bar gaining
    [HideInInspector]
    public bool chargeOut;                  //the buzzbar out of charge bool
    public float rotationSpeed;             //rotation speed of player

    public action win;
    public action lose;
    public action start;
    Vector2 originalScale;

    public float dampen = 2;                //dampen charge speed
    public float speedUp = 1.5f;            //speed charge multiplier
    public float angle = 90;                //rotation of player
    [Header("Juice")]
    public Sprite hurtHand;
    public Rigidbody2D ring;

    public ParticleSystem arm;              //arm particle system

    public GameObject fireball;

    float time;

    public AudioClip squeakForward;
    public AudioClip squeakBack;

    // Use this for initialization
    void Start()
    {

        rigid = GetComponent<Rigidbody2D>();

        ring.isKinematic = true;

        win += winGame;
        lose += loseGame;
        originalScale = transform.localScale;
        arm.Stop();

        arm.gameObject.SetActive(false);
    }

    public void activate()
    {
        active = true;
        if (arm != null)
        {
            arm.gameObject.SetActive(true);
            arm.Play();
            if (start != null)
            {
                start();
            }
        }
    }

    void FixedUpdate()
    {
        if (!active)
        {
            return;
        }

        movement();

        time += Time.deltaTime;
        // In FixedUpdate, deltaTime is the fixed step. After 14 s of active flight, the arm trail
        // stops emitting and the fireball appears, and this stays in effect.
        if (time > 14)
        {
            var e = arm.emission;
            e.rateOverDistance = 0;
            fireball.SetActive(true);
        }
    }


    void movement()                         //the movement of the player and all that
    {
        // angle is the real heading. The rotation is overwritten every step.
        transform.eulerAngles = new Vector3(0, 0, angle);
        // Velocity is set, not added, so there is no momentum and the turns are instant.
        rigid.velocity = transform.up * maxVelocity;        //adding values 
        if (Input.GetKey(KeyCode.Z))             //accelerates if you hod z 
        {
            // Holding Z regains charge at twice the normal rate while also boosting speed by
            // speedUp.
            dampenStrength += Time.deltaTime * 2 * regainCharge; ////addign to the dampen strength so you don't die, based on time
            rigid.velocity *= speedUp;
            transform.localScale = new Vector2(originalScale.x / 1.2f, originalScale.y * 1.2f);
        }
        else
        {
            dampenStrength += Time.deltaTime * regainCharge;              //slowly charge back in, based on time
            transform.localScale = originalScale;
        }

        // Hysteresis: chargeOut turns on below 1 and only clears above 99. Example: a bar at 50
        // keeps whatever state it last had.
        if (dampenStrength < 1f)               //if the dampen strength is overcharges, the boundaries are so you can continue to play in the increasing charge level
        {
            chargeOut = true;
        }

        if (dampenStrength > 99f)
        {
            chargeOut = false;
        }

        // The clamp runs after both checks, so a value pushed past 100 still clears chargeOut
        // first.
        dampenStrength = Mathf.Clamp(dampenStrength, 0, 100);      //the charge bar is clamped here

        // Positive vertical input lowers the angle, turning clockwise.
        angle = angle - Input.GetAxis("Vertical") * rotationSpeed;  //rotation of player
    }

    void OnCollisionEnter2D(Collision2D collision)      //win or lose based on tags
    {
        // Rope segments never end the run.
        if (collision.gameObject.GetComponent<RopeSegment>() != null)
        {
            return;
        }
        // The hand is frozen before the event fires, so the handlers see an inactive player.
        active = false;
        rigid.velocity = Vector2.zero;      //freezes the player
        transform.localScale = originalScale;

        if (collision.gameObject.tag == "thot")
        {
            win();
        }
        else
        {
            if (backgroundMusic.instance != null)
            {
                backgroundMusic.instance.cutMusic();
            }
            lose();
        }
    }

    public float getVelocity()
    {
        return rigid.velocity.magnitude;
    }

    public void winGame()
    {
        Destroy(ring.gameObject);
        // As a trigger it no longer raises OnCollisionEnter2D, so no second win or lose can fire.
        GetComponentInChildren<Collider2D>().isTrigger = true;
    }

    public void loseGame()
    {
        arm.enableEmission = false;
        GetComponentInChildren<SpriteRenderer>().sprite = hurtHand;
        // The ring goes from kinematic to dynamic and gets knocked up and backward.
        ring.bodyType = RigidbodyType2D.Dynamic;
        ring.velocity += Vector2.up * 1;
        ring.velocity -= (Vector2)transform.up * 1;
        GetComponentInChildren<PolygonCollider2D>().enabled = false;
        StartCoroutine(Shake.screenshake(1, 1, transform));
    }

    bool checkIfInverted()
    {
        // Inverted means a heading between 110 and 250 degrees.
        return transform.eulerAngles.z > 110 && transform.eulerAngles.z <= 250;
    }
}
