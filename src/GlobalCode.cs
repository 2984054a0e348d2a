using UnityEngine;

//Impperfect script that contains some global values
public class GlobalCode : MonoBehaviour
{
    public static bool died;
    public static bool nextLevel;
}
