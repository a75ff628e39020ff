/*
 * Draws the fish strength and line tension bars, plus the line length. Callers set IsAggressive,
 * FishStrenght, LineTension and LineLength, which only store values. Update copies them into the
 * labels and progress bars every frame, so a change shows on the next frame. Init sets the
 * translated bar labels once, and Hide and Show only toggle the container's enabled flag.
 */
using System.Linq;

using iGUI;

using SocialFishing;

using UnityEngine;

#pragma warning disable 659

/// <summary>
/// Fishing bars top panel. 
/// </summary>
public class iGUISmartPrefab_FishingBarsPanel : SmartObjectBase
{
    private static iGUISmartPrefab_FishingBarsPanel instance;

	#region GUI elements

	[HideInInspector]
	public iGUIContainer fisheryBarsContainer;
	
	[HideInInspector]
	public iGUIContainer fisheryStrengthPanel;
	
	[HideInInspector]
	public iGUILabel fisheryAggressiveLabel;
	
	[HideInInspector]
	public iGUILabel fisheryStrengthLabel;
	
	[HideInInspector]
	public iGUIProgressBar fisheryStrengthPB;

	[HideInInspector]
	public iGUIProgressBar fisheryStrengthPB_Red;
	
	[HideInInspector]
	public iGUIContainer fisheryTensionPanel;

	[HideInInspector]
	public iGUILabel fisheryLenghtLabel;

	[HideInInspector]
	public iGUILabel fisheryTensionLabel;
	
	[HideInInspector]
	public iGUIProgressBar fisheryTensionPB;
	
	[HideInInspector]
	public iGUIProgressBar fisheryTensionPB_Red;
	
	#endregion
	
	#region variables
	
	/// <summary>
	/// These back the properties below and are read only by Update; strength and tension are
	/// multiplied by a bar maximum there.
	/// </summary>
	private bool m_aggressive;
	private float m_fishStrenght;
	private float m_tension;
	private int m_lineLength;
	
	#endregion

	protected override void Init ()
	{
		this.fisheryAggressiveLabel.label.text = Localization.Translate("IDS_FISHING_BARS_AGGRESSIVE");
		this.fisheryStrengthLabel.label.text = Localization.Translate("IDS_FISHING_BARS_STRENGHT");
		this.fisheryTensionLabel.label.text = Localization.Translate("IDS_FISHING_BARS_TENSION");
	}

	#region monobehaviours
	
	public void Update()
	{
		// Aggressive mode swaps the strength label and normal bar for the aggressive label and red
		// bar, and exactly one of each pair is enabled.
		this.fisheryAggressiveLabel.enabled = this.m_aggressive;
		this.fisheryStrengthLabel.enabled = !this.m_aggressive;
		
		this.fisheryStrengthPB_Red.enabled = this.m_aggressive;
		this.fisheryStrengthPB.enabled = !this.m_aggressive;
		
		this.fisheryTensionPB.enabled = this.m_tension < 1.0f;
		// At a tension of 1.0 or above the red bar replaces the normal one: 0.99 shows the normal
		// bar and 1.2 the red one.
		this.fisheryTensionPB_Red.enabled = this.m_tension >= 1.0f;
		
		// The value never drops below 8: with a max of 100, a strength of 0.5 shows 50, while 0.02
		// gives 2 and is raised to 8.
		this.fisheryStrengthPB.value = Mathf.Max(8.0f, this.m_fishStrenght * fisheryStrengthPB.max);
		this.fisheryStrengthPB_Red.value = Mathf.Max(8.0f, this.m_fishStrenght * fisheryStrengthPB_Red.max);
		
		this.fisheryTensionPB.value = Mathf.Max(8.0f, this.m_tension * fisheryStrengthPB.max);
		this.fisheryTensionPB_Red.value = Mathf.Max(8.0f, this.m_tension * fisheryStrengthPB.max);
		
		this.fisheryLenghtLabel.label.text = this.m_lineLength + " ft";
	}
	
	
	public void Hide()
	{
        // Only the container is disabled; Update keeps running and writing values while it is
        // hidden.
        this.fisheryBarsContainer.enabled = false;
	}	
	
	
	public void Show()
	{
        this.fisheryBarsContainer.enabled = true;
	}

	#endregion
	
	#region properties
	
	public bool IsAggressive {
		get {
			return m_aggressive;
		}
		set {
			m_aggressive = value;
		}
	}
	
	public float FishStrenght {
		get {
			return m_fishStrenght;
		}
		set {
			m_fishStrenght = value;
		}
	}
	
	public float LineTension {
		get {
			return m_tension;
		}
		set {
			m_tension = value;
		}
	}
	
	public int LineLength {
		get {
			return m_lineLength;
		}
		set {
			m_lineLength = value;
		}
	}
	
	#endregion
}
