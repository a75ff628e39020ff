/*
 * Turns off its own game object once, at start, on a weak device.
 */
using UnityEngine;

public class DisableObjectForWeakDevice : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        if (DeviceProperties.isDeveiceWeak())
        {
            gameObject.SetActive(false);
        }
	}
}
