/*
 * Sets the rod pose every frame from castState and tention: it drives RodBender's bend, passes
 * castState to RodLineRenderer, and turns this object away from its starting rotation, adding a
 * smoothed random sway.
 */
using UnityEngine;
using IxleNor;

public class RodAnimation : MonoBehaviour
{
    public RodBender benderScript;
    public RodLineRenderer lineRenderer;
    public float tention = 0.1f;
    public float castState;
    public float defaultBend = 0.6f;
    public float defaultHold = -1f;

    private Quaternion initialLocalRotation;

	// Use this for initialization
	void Start ()
    {
        initialLocalRotation = this.gameObject.transform.localRotation;
	}

    void Update()
    {        
        float variance = (SmoothRandom.Get(200) - 0.5f) * tention;
        
        float castStateSquared = castState * castState;

        // With the defaults and zero variance, castState 0 gives -0.8 and castState 1 gives -(0.8
        // - 3) = 2.2, so a full cast reverses the bend.
        benderScript.bendAngle = -(defaultBend + tention * 2f - castStateSquared * 3f + variance);

        lineRenderer.castState = castState;

        // Reset first so the two Rotate calls below don't accumulate across frames.
        this.gameObject.transform.localRotation = initialLocalRotation;
        this.gameObject.transform.Rotate(new Vector3(0f, 1f, 0f), 60f * -castStateSquared, Space.Self);
        this.gameObject.transform.Rotate(new Vector3(0f, 0f, 1f), 60f * (defaultHold + tention * 0.5f + castStateSquared + variance * 0.25f), Space.Self);
    }
}
