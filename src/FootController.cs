using System.Security.Policy;
using UnityEngine;

public class FootController : MonoBehaviour
{
    //Ensures character can't jump while in the air
    public bool isGrounded;
    private int contacts;
    // Start is called before the first frame update
    void Start()
    {
        isGrounded = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
    /// <summary>
    /// Any collision counts as ground, until the last one exits.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
            contacts++;
            isGrounded = true;    
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        isGrounded = --contacts > 0;
    }
    
}
