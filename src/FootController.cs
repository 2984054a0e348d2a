using System.Security.Policy;
using UnityEngine;

public class FootController : MonoBehaviour
{
    //Ensures character can't jump while in the air
    public bool isGrounded;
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
    /// Any collision counts as ground, and any exit clears it, even if another contact remains.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
            isGrounded = true;    
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        isGrounded = false;
    }
    
}
