/*
 * A Unity MonoBehaviour whose Start and Update methods have empty bodies.
 */
using UnityEngine;

public class MOResource : MonoBehaviour 
{
    void Start () {
		
	}

	void Update () {
	
	}
}
