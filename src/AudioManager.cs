using log4net;

/// <summary>
/// The game's sound effects. Playing a sound is the device's part; here it is logged.
/// </summary>
public class AudioManager : GameObjectGameSingleton<AudioManager>
{
	private static ILog LOG = LogManager.GetLogger(typeof(AudioManager));

	public enum Effects
	{
		ButtonClick,
		ButtonBuy,
		ButtonSell,
		ButtonFixItem,
		CollectResources,
		OtherPopups,
		WarningPopup,
		EpicWinPopup,
		BadFishingResultPopup,
		QuestReceivedPopup,
		FishAddedToLake,
		FishRemovedFromLake,
		FishCollectionComplete
	}

	public void PlaySound(Effects effect)
	{
		LOG.Debug("PlaySound: " + effect);
	}
}
