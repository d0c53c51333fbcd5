/*
 * MonoBehaviour whose Start and Update are empty; attaching it adds no behaviour.
 */
using UnityEngine;

public class Particle : MonoBehaviour {
	
	void Start () 
	{
		
	}
	
	void Update () {
		
	}
}
