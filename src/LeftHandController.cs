using UnityEngine;

public class LeftHandController : MonoBehaviour
{
    public bool touching;
    private int contacts;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shurikens are ignored so the player's own projectiles do not block movement.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Shuriken")
        {
            contacts++;
            touching = true;
        }
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag != "Shuriken")
        {
            touching = --contacts > 0;
        }
    }
}
