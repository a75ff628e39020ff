/*
 * Bends a joint chain each frame by rotating every bone about its local z axis, each by bendQ
 * times the previous bone's angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class RodBender : MonoBehaviour
{
    public GameObject rootJoint;
    public float bendAngle = -2.30f;
    public float bendQ = 0.83f;

    List<GameObject> bones;   

	void Start ()
    {
    }

	// Update is called once per frame
	void Update ()
    {
        List<GameObject> bones = GetBones();
        // The first term bendAngle*(1 - bendQ) makes the series sum toward bendAngle; -2.30 and
        // 0.83 give -0.391 rad, then -0.325.
        float angle = bendAngle * (1f - bendQ);

        foreach (GameObject bone in bones)
        {
            bone.transform.localRotation = Quaternion.identity;
            bone.transform.Rotate(new Vector3(0, 0, 1), angle * Mathf.Rad2Deg, Space.Self);
            angle *= bendQ;
        }
	}

    private List<GameObject> GetBones()
    {
        // Cached on first use, in reverse traversal order; RemoveAt drops the last Transform the
        // traversal returned.
        if (bones == null)
        {
            bones = new List<GameObject>();
            bones.Insert(0, rootJoint);
            Transform[] childs = rootJoint.GetComponentsInChildren<Transform>();
            foreach (Transform child in childs)
            {
                bones.Insert(0, child.gameObject);
            }
            bones.RemoveAt(0);
        }
        return bones;
    }
        
}
