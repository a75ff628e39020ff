using iGUI;
using SocialFishing;
using UnityEngine;

/// <summary>
/// Cup of one tournament on the location panel: gold when its unlock conditions are met, grey
/// otherwise. A click raises Clicked; Result tells the listener whether the tournament is open.
/// </summary>
public class iGUISmartPrefab_TournamentCupObject : SmartObjectBase
{
	[HideInInspector]
	public iGUIContainer tournamentCupSmallObjectContainer;

	[HideInInspector]
	public iGUIButton cupButton;

	[HideInInspector]
	public iGUIImage cupIconImage;

	[HideInInspector]
	public iGUIImage cupLockedIconImage;

	[HideInInspector]
	public iGUILabel tournamentNameLabel;

	public event SmartObjectEventHandler Clicked;

	/// <summary>
	/// The first unlock variant checked against the current profile when the tournament was set.
	/// </summary>
	public UnlockConditionCheckingResult Result { get; private set; }

	protected override void Init()
	{
		iGUIButtonActionWrapper.WrapButtonClickCallback(cupButton, cup_Click);
	}

	public void SetTournament(SocialFishing.Catalog.Tournament tournament)
	{
		tournamentNameLabel.label.text = tournament.XmlModel.Name;
		Result = UnlockConditionChecker.CheckUnlockCondition(tournament.UnlockConditions, GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile)[0];
		cupIconImage.enabled = Result.Result;
		cupLockedIconImage.enabled = !Result.Result;
	}

	private void cup_Click(iGUIElement caller)
	{
		if (Clicked != null)
			Clicked(this);
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}
}
