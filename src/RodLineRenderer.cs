/*
 * Draws the fishing line as a sagging polyline from lineRoot to a point on the water. Start
 * applies optional distance overrides and fixes the near and far water points. Update places the
 * end between them by distance and castState, lifts it while casting, and sags the middle by
 * tention. The splash methods spawn prefabs at that end point.
 */
using UnityEngine;

public class RodLineRenderer : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Transform lineRoot;
    
    public int lengthOfLineRenderer = 10;
    public float waterLevel = 0f;
    public float nearDistence = 0f;
    public float farDistance = 100f;
    public float distance = 0f;
    public float tention = 0f;
    public float castState = 0f;

    private Vector3 lineStart;
    private Vector3 lineEnd;

	void Start()
    {
        // Must run before PrepareLine, which uses the overridden distances.
        OverrideParams();
        PrepareLine();
    }

    void OverrideParams()
    {
        GameObject source = GameObject.Find("RodParamsOverrider");
        if (source != null)
        {
            RodParamsOverrider overrider = source.GetComponent<RodParamsOverrider>();
            this.nearDistence = overrider.nearDistance;
            this.farDistance = overrider.farDistance;
        }
    }
	
    void PrepareLine ()
    {
        lineRenderer.SetVertexCount(lengthOfLineRenderer);
        
        // Both ends are flattened onto waterLevel and computed only here, so later moves of
        // lineRoot don't shift them.
        lineStart = lineRoot.position + lineRoot.up * nearDistence;
        lineStart.y = waterLevel;

        lineEnd = lineRoot.position + lineRoot.up * farDistance;
        lineEnd.y = waterLevel;
	}

    void Update()
    {
        Vector3 start = lineRoot.position;
        Vector3 end = CalculateEndPosition();
        // Blends the end height from waterLevel at castState 0 to 12 at castState 1.
        float endLift = castState * 12f + waterLevel * (1f - castState);
        end.y = endLift;
        
        // Needs at least two vertices, since both fractions divide by lengthOfLineRenderer - 1;
        // with 10 vertices the steps are 1/9.
        for (int i = 0; i < lengthOfLineRenderer; i++)
        {
            Vector3 point = Vector3.Lerp(start, end, (float)i / (float)(lengthOfLineRenderer - 1));
            float sagAngle = Mathf.PI * i / (float)(lengthOfLineRenderer - 1);
            // sin peaks at mid-line; tention 0 gives a full sag of 1, tention 1 gives none.
            float sag = Mathf.Sin(sagAngle) * (1f - Mathf.Pow(tention, 0.1f));
            // This factor is zero at castState 0.25 and -1 at castState 1, where the line bows
            // upward instead.
            sag *= 1f - (Mathf.Pow(castState, 0.5f) * 2f);
            
            point.y -= sag;
            
            lineRenderer.SetPosition(i, point);
        }
    }

    private Vector3 CalculateEndPosition()
    {
        // distance 1225 gives fraction = 1, the far end; the (1 - castState)^2 factor pulls the end
        // back toward lineStart while casting.
        float fraction = Mathf.Sqrt(distance) / 35f;
        fraction *= Mathf.Pow(1f - castState, 2f);
        // No clamp: distance 2500 gives about 1.43, past lineEnd.
        return lineStart + (lineEnd - lineStart) * fraction;
    }

    public void MakeSplashForLanding()
    {
        // Y is waterLevel here, so the splash sits 0.02 above the water whatever castState is; the
        // loaded prefab needs a Scale component.
        Vector3 position = CalculateEndPosition();
        position.y += 0.02f;
        GameObject splash = Instantiate(Resources.Load("Splashes/CastSplash")) as GameObject;
        splash.transform.position = position;
        splash.GetComponent<Scale>().UpdateScale(0.3f);
    }

    public void MakeSplashForBite()
    {
        Vector3 position = CalculateEndPosition();
        position.y += 0.02f;
        GameObject splash = Instantiate(Resources.Load("Splashes/BiteSplash")) as GameObject;
        splash.transform.position = position;
        splash.GetComponent<Scale>().UpdateScale(0.3f);
    }

    public void MakeSplashForAggressive()
    {
        Vector3 position = CalculateEndPosition();
        position.y += 0.02f;
        GameObject splash = Instantiate(Resources.Load("Splashes/AggrSplash")) as GameObject;
        splash.transform.position = position;
        splash.GetComponent<Scale>().UpdateScale(0.3f);
    }       
}
