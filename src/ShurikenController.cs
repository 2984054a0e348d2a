using UnityEngine;

public class ShurikenController : MonoBehaviour
{
    private Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        // Each shuriken lasts at most half a second, so at 20 units per second it travels about 10
        // units.
        Destroy(this.gameObject, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // It passes through the player, hands and bow, and is destroyed on anything else.
        if (collision.tag != "Player" && collision.tag != "Hand" && collision.tag != "Bow")
        {
            Destroy(this.gameObject);
        }
    }
}
