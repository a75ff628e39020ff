using UnityEngine;

/// <summary>
/// Start is empty, so the component adds no behaviour of its own.
/// </summary>
public class ListHolder : MonoBehaviour {

	// Use this for initialization
	public void Start () {
	
	}
}
