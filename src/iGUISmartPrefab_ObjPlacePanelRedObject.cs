/*
 * Fills one leaderboard row with a name, a place, a score and a background colour.
 * SetGlobalTournamentResult takes raw values and a fixed pound format, while SetCompetitor reads
 * name, points and the player flag from an ICompetitorDataSource and uses a format supplied by the
 * caller. Both go through the same private setters, so the row looks the same either way.
 */
using UnityEngine;

public class iGUISmartPrefab_ObjPlacePanelRedObject : SmartObjectBase 
{
	[HideInInspector]
	public iGUI.iGUIContainer container1;
	[HideInInspector]
	public iGUI.iGUIPanel objPlacePanelRedObjectPanel;
	[HideInInspector]
	public iGUI.iGUIImage imagePlace1;
	[HideInInspector]
	public iGUI.iGUIImage imagePlace2;
	[HideInInspector]
	public iGUI.iGUIImage imagePlace3;
	[HideInInspector]
	public iGUI.iGUILabel labelName;
	[HideInInspector]
	public iGUI.iGUILabel labelScore;
	[HideInInspector]
	public iGUI.iGUILabel labelPlace;
	[HideInInspector]
	public iGUI.iGUIPanel containerRedBackground;
	[HideInInspector]
	public iGUI.iGUIPanel containerBlueBackground;

	public void SetGlobalTournamentResult(int place, string name, float points, bool isCurrentUserResult)
	{
		labelName.label.text = name;
		SetPlace(place);
		// With "{0:F1} lbs", 12.34 points is shown as "12.3 lbs".
		SetPoints(points, "{0:F1} lbs");
		SetBackground(isCurrentUserResult);
	}

	public void SetCompetitor(ICompetitorDataSource competitor, int place, string resultFormat)
	{
		this.SetName(competitor);
		this.SetPlace(place);
		this.SetPoints(competitor.Points, resultFormat);
		this.SetBackground(competitor.IsPlayer);
	}

	/// <summary>
	/// The current player's row gets the blue background and every other row the red one; exactly
	/// one of the two panels is enabled.
	/// </summary>
	private void SetBackground(bool isPlayer)
	{
		if (isPlayer)
		{
			containerRedBackground.enabled = false;
			containerBlueBackground.enabled = true;
		}
		else
		{
			containerRedBackground.enabled = true;
			containerBlueBackground.enabled = false;
		}
	}

	private void SetName(ICompetitorDataSource competitor)
	{
		this.labelName.label.text = competitor.Name;
	}

	/// <summary>
	/// resultFormat must contain a {0} placeholder; the points fill it, and without one the format
	/// string is shown as it is.
	/// </summary>
	private void SetPoints(float points, string resultFormat)
	{
		this.labelScore.label.text = string.Format(resultFormat, points);
	}

	/// <summary>
	/// place is zero-based: 0, 1 and 2 show the first, second and third place images; any other
	/// value hides them and shows place + 1 as text, so 3 shows "4".
	/// </summary>
	private void SetPlace(int place)
	{
		if (place == 0)
		{
			imagePlace1.enabled = true;
			imagePlace2.enabled = false;
			imagePlace3.enabled = false;
			labelPlace.enabled = false;
		}
		else if (place == 1)
		{
			imagePlace1.enabled = false;
			imagePlace2.enabled = true;
			imagePlace3.enabled = false;
			labelPlace.enabled = false;
		}
		else if (place == 2)
		{
			imagePlace1.enabled = false;
			imagePlace2.enabled = false;
			imagePlace3.enabled = true;
			labelPlace.enabled = false;
		}
		else
		{
			imagePlace1.enabled = false;
			imagePlace2.enabled = false;
			imagePlace3.enabled = false;
			labelPlace.enabled = true;
			labelPlace.label.text = (place + 1).ToString();
		}
	}
}
