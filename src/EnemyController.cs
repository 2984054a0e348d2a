/*
 * Patrols by setting horizontal velocity each frame, reversing on a frame counter or on hitting
 * anything but the player. Touching the player sets GlobalCode.died; a Shuriken trigger destroys
 * thisObj.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public int damage;
    public float speed;
    public Rigidbody2D rb;
    public GameObject thisObj;
    public float time;
    public float turn = 40f;

    public static bool destroyed;

    // Start is called before the first frame update
    void Start()
    {
        damage = 0;
        speed = 3f;
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(speed, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // time counts frames, not seconds: the post-increment compares 0 up to 40, so direction
        // flips every 41 frames.
        if (time++ >= turn)
        {
            speed *= -1;
            time = 0;
        }
        rb.velocity = new Vector2(speed, 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Shuriken")
        {
            Destroy(thisObj);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag != "Player")
        {
            speed *= -1;            
        }
        if (collision.gameObject.tag == "Player")
        {
            GlobalCode.died = true;
            // The static flag is shared by all enemies, so only the first hit destroys the player;
            // FadeController clears it.
            if (!destroyed)
            {
                Destroy(collision.gameObject);
                destroyed = true;
            }
        }
    }
}
