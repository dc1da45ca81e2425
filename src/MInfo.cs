/*
 * Opens the info window for the player's current dinosaur, filling dinoNumber and dinoIndex before
 * activation so OnEnable and other components read them.
 */
using UnityEngine;

public class MInfo: MonoBehaviour
{
	[HideInInspector]
	public int dinoIndex;
	[HideInInspector]
	public int dinoNumber;
	[Space]
	public PublicData publicData;
	public Buttons buttons;
	[Space]
	public MInfoView mInfoView;
	public MInfoSpine mInfoSpine;

	public void ViewInfo()
	{
		UIObejctDeepManager.PushWindow(gameObject);
		dinoNumber = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber;
		// Both fields are set before SetActive so EnableInit sees the new dinosaur.
		dinoIndex = DinoDataFunction.GetNumberToIndex(dinoNumber);
		gameObject.SetActive(true);
	}

	void OnEnable()
	{
		EnableInit();
	}

	private void EnableInit()
	{
		mInfoSpine.SetSpine(dinoIndex, dinoNumber);
		mInfoSpine.SetSkin(dinoNumber);
		mInfoSpine.SetStand(dinoNumber);
	}

	public void _InfoCancelButton()
	{
		UIObejctDeepManager.EscapeKeyDown();
	}

}
