/*
 * Copies the character's x onto the camera each frame until GlobalCode.died is set, keeping the
 * camera's own y and z.
 */
using UnityEngine;

public class Camera_Controller: MonoBehaviour
{
    public GameObject character;
    void Start()
    {
        
    }
    void Update()
    {
        if (GlobalCode.died == false)
        {
            transform.position = new Vector3(character.transform.position.x, transform.position.y, transform.position.z);
        }              
    }
}
