/*
 * A component that only exposes a public array of iGUIElement references.
 */
using UnityEngine;

using iGUI;

public class iGUIElementHolder : MonoBehaviour
{
    public iGUIElement[] elements;
}
