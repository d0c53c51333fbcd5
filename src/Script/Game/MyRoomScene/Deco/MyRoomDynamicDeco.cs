using UnityEngine;



/// <summary>
/// My room decorate.
/// </summary>
public class MyRoomDynamicDeco : MonoBehaviour 
{

}
