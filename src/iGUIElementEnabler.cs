/*
 * Lets callers change an iGUIElement's passive flag after a delay. Start caches the element and
 * its flag, SetPassive stores the wanted value, and Unity's Invoke applies it later.
 */
using UnityEngine;

using iGUI;


// Ensure the iGUIElement will be attached to this object
[RequireComponent(typeof(iGUIElement))]
public class iGUIElementEnabler : MonoBehaviour
{
	private iGUIElement m_element;
    private bool m_passive;

	private void Start()
	{
		m_element = GetComponent<iGUIElement>();
	    m_passive = m_element.passive;
	}

    public void SetPassive(bool passive, float delay)
    {
        m_passive = passive;
        Invoke("UpdatePassiveState", delay);
    }

    private void UpdatePassiveState()
    {
        m_element.passive = m_passive;
    }
}
