/*
 * Drives the player from arrow keys and Space. FixedUpdate turns key state into a per-step speed
 * and moves the transform by it, while Update handles jumping, shooting and bow placement. Facing
 * lives in the animator's "isRight" bool, which move() writes and the bow and Shoot read. Foot and
 * hand sensor components report ground and wall contact, which gate jumping and block sideways
 * input.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class Character_Controller : MonoBehaviour
{

    public float acceleration;
    public float speed;
    public float maxSpeed;
    public float jumpVelocity;
    public float jumpForce;
    public bool isTouching;
    public bool canDoubleJump;
    public bool isDashing;
    

    public Rigidbody2D rb;
    public GameObject foot;
    
    public GameObject shootingPoint;
    public GameObject shurikenPrefab;
    public GameObject shurikenParent;

    public GameObject leftHand;
    public GameObject rightHand;

    public GameObject Bow;

    public Animator anim;
    
    void Start()
    {
        // Start overwrites any Inspector values; speed and maxSpeed are world units per physics
        // step, not per second.
        acceleration = 0.012f;
        speed = 0;
        maxSpeed = 0.11f;
        jumpVelocity = 13;
        jumpForce = 1300;
        isTouching = false;
        canDoubleJump = true;
        isDashing = false;
        
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        if (!isDashing)
        {
            move();
        }

        if (foot.GetComponent<FootController>().isGrounded == true)
        {
            canDoubleJump = true;
        }
        if (rb.velocity.y < 0)
        {
            // Vector2 multiplication is component-wise, so this zeroes horizontal velocity and
            // scales the fall by 1.02 each step, e.g. y -5 becomes -5.1.
            rb.velocity = rb.velocity * Vector2.up * 1.02f;
        }       
        // With no arrow held, speed decays toward zero by one acceleration step per physics step.
        if (Input.GetKey(KeyCode.LeftArrow) == false && Input.GetKey(KeyCode.RightArrow) == false)
        {
            if (speed < 0)
            {
                speed += acceleration;
            }
            if (speed > 0)
            {
                speed -= acceleration;
            }
        }
        // Snaps leftovers smaller than one step to zero so the decay cannot oscillate around it,
        // e.g. 0.005 becomes 0.
        if (Mathf.Abs(speed) < acceleration)
        {
            speed = 0;
        }


        //speed cap
        if (speed > maxSpeed)
        {
            // From rest, ten steps of 0.012 would reach 0.12, so the tenth step is clipped to
            // 0.11.
            speed = maxSpeed;

        } else if (speed < -maxSpeed)
        {
            speed = -maxSpeed;
        }

        //hooking left/right movement to speed variable
        transform.position = new Vector2(transform.position.x + speed, transform.position.y);

    }
    
    void Update()
    {
        //Jump Script
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (foot.GetComponent<FootController>().isGrounded == true)
            {
                jump();
            }

        }
        
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Shoot();
        }

        // Mirrors the bow with a 0 or 180 degree yaw and puts it 0.4 units to the facing side, 0.2
        // below the pivot.
        if (anim.GetBool("isRight"))
        {
            Bow.GetComponent<Transform>().transform.localEulerAngles = new Vector3(Bow.GetComponent<Transform>().transform.eulerAngles.x, 0, Bow.GetComponent<Transform>().transform.eulerAngles.z);
            Bow.GetComponent<Transform>().transform.localPosition = new Vector3(0.4f, -0.2f, 0);
        } else
        {
            Bow.GetComponent<Transform>().transform.localEulerAngles = new Vector3(Bow.GetComponent<Transform>().transform.eulerAngles.x, 180, Bow.GetComponent<Transform>().transform.eulerAngles.z);
            Bow.GetComponent<Transform>().transform.localPosition = new Vector3(-0.4f, -0.2f, 0);
        }
    }

    void move()
    {
        //left movement
        if (Input.GetKey(KeyCode.LeftArrow) && !leftHand.GetComponent<LeftHandController>().touching)
        {
            // Each held arrow pushes speed one step unless that side's hand sensor touches
            // something; holding both cancels out and leaves facing right.
            speed -= acceleration;
            anim.SetBool("isRight", false);
            anim.SetBool("isStill", false);
        }

        //right movement
        if (Input.GetKey(KeyCode.RightArrow) && !rightHand.GetComponent<RightHandController>().touching)
        {
            speed += acceleration;
            anim.SetBool("isRight", true);
            anim.SetBool("isStill", false);
        } else if(!Input.GetKey(KeyCode.LeftArrow))
        {
            // isStill is set only when neither arrow is held.
            anim.SetBool("isStill", true);
        }
        // Pressing into a touching wall zeroes speed, so built-up momentum cannot carry the
        // character into it.
        if ((Input.GetKey(KeyCode.LeftArrow) && leftHand.GetComponent<LeftHandController>().touching) || (Input.GetKey(KeyCode.RightArrow) && rightHand.GetComponent<RightHandController>().touching))
        {
            speed = 0;
        }
    }

    void jump()
    {
        // With Start's values this adds 650 units of upward force once, on the key-down frame.
        rb.AddForce(Vector2.up * jumpForce/2);
    }

    void doubleJump()
    {
        // Clearing vertical velocity first makes the second jump independent of the current rise
        // or fall; its force is 1300/2.4, about 541.7.
        rb.velocity = new Vector2(rb.velocity.x, 0);
        rb.AddForce(Vector2.up * jumpForce/2.4f);
        canDoubleJump = false;
    }

    void setAnimatorFields()
    {

        if (rb.velocity.x > 0)
        {
            anim.SetBool("isRight", true);
        }
        else if (rb.velocity.x < 0)
        {
            anim.SetBool("isRight", false);
        }
        if (rb.velocity.x == 0)
        {
            anim.SetBool("isStill", true);
        }
        else
        {
            anim.SetBool("isStill", false);
        }

        anim.SetBool("isGrounded", foot.GetComponent<FootController>().isGrounded);
    }

    void dash()
    {
        rb.AddForce(transform.right);
    }

    void Shoot()
    {
        if (anim.GetBool("isRight"))
        {
            // The shooting point goes 0.4 units to the facing side and 0.2 below the pivot,
            // matching the bow.
            shootingPoint.transform.position = new Vector2(transform.position.x + 0.4f, transform.position.y - 0.2f);
        } else
        {
            shootingPoint.transform.position = new Vector2(transform.position.x - 0.4f, transform.position.y - 0.2f);
        }
        
        GameObject shuriken = Instantiate(shurikenPrefab, shootingPoint.transform);
        // Reparenting under shurikenParent stops the projectile from following the shooting point
        // after it spawns.
        shuriken.transform.parent = shurikenParent.transform;
        shuriken.GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        // Projectiles fly at 20 units per second toward the facing side, with the sprite flipped
        // when going left.
        if (!anim.GetBool("isRight"))
        {
            shuriken.GetComponent<Rigidbody2D>().velocity = new Vector2(-20, 0);
            shuriken.GetComponent<SpriteRenderer>().flipX = true;
        }       
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // isTouching is a plain flag, not a count: leaving any one collider clears it even while
        // another still touches.
        isTouching = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Entrance")
        {
            // Grounding is checked only on entry, so entering airborne and then landing inside the
            // trigger does not advance.
            if (foot.GetComponent<FootController>().isGrounded == true)
            {
                GlobalCode.nextLevel = true;
                
            }
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        isTouching = false;
    }
}
