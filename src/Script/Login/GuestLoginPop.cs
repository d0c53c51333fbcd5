/*
 * Contains no logic, because its Start and Update bodies are empty.
 */
using UnityEngine;

public class GuestLoginPop : MonoBehaviour
{
    // Method
	void Start () {
	}
	
    void Update ()
    {
	}
}
