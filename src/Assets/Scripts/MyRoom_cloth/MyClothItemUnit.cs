using UnityEngine; 

/// <summary>
/// My cloth item unit.
/// </summary>
public class MyClothItemUnit : MonoBehaviour 
{
}
