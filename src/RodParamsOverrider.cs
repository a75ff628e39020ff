/*
 * Distance values that RodLineRenderer copies at Start when a GameObject named RodParamsOverrider
 * exists.
 */
using UnityEngine;

public class RodParamsOverrider : MonoBehaviour
{
    public float nearDistance = 0f;
    public float farDistance = 100f;

}
