using UnityEngine;

/// <summary>
/// Sets the size of an effect object, such as a splash on the water.
/// </summary>
public class Scale : MonoBehaviour
{
    public void UpdateScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
