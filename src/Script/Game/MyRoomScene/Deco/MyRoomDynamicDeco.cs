using UnityEngine;

using MelviRia;


/// <summary>
/// My room decorate.
/// </summary>
public class MyRoomDynamicDeco : MonoBehaviour 
{

}
