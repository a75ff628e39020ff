using System;

namespace SocialFishing.UserProfile.JSONModel
{
  /// <summary>
  /// Progress of a single quest condition. Wraps raw data in the user profile.
  /// </summary>
  public class UPQuestConditionState
  {
    public JMQuestConditionState StateRaw;

    public UPQuestConditionState(JMQuestConditionState stateRaw)
    {
      StateRaw = stateRaw;
    }

    /// <summary>
    /// Copies the number and the custom values.
    /// </summary>
    public UPQuestConditionState(UPQuestConditionState state)
    {
      StateRaw = new JMQuestConditionState();
      StateRaw.number = state.Number;
      StateRaw.values.AddRange(state.StateRaw.values);
    }

    public UPQuestConditionState()
    {
      StateRaw = new JMQuestConditionState();
    }

    /// <summary>
    /// Checks whether a value has already been recorded for this condition.
    /// </summary>
    public bool IsCustomValuePresent(string value)
    {
      return StateRaw.values.Exists(val => val.Equals(value));
    }

    public void AddCustomValue(string value)
    {
      StateRaw.values.Add(value);
    }

    public int Number
    {
      get { return StateRaw.number; }
      set { StateRaw.number = value; }
    }
  }
}
