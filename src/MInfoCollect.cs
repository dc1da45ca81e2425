/*
 * Shows the combined unlock progress of one dinosaur as a count and percentage, refreshed from
 * MInfo.dinoNumber on enable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MInfoCollect : MonoBehaviour
{
	[Space]
	public MInfo mInfo;
	[Space]
	public Text collectText;

	void OnEnable()
	{
		UpdateCollectText(mInfo.dinoNumber);
	}

	public void UpdateCollectText(int _number)
	{
		List<int> dinoUnlockCount = DinoDataFunction.GetDinoUnlockCount(_number);
		List<int> etcUnlockCount = DinoDataFunction.GetEtcUnlockCount(_number);
		// Element 0 is the unlocked count and element 1 the total; e.g. 15 of 20 shows "15/20
		// (75%)".
		int[] countInfo = {
			dinoUnlockCount[0] + etcUnlockCount[0],
			dinoUnlockCount[1] + etcUnlockCount[1]
		};
		// -- マジックナンバー
		collectText.text = Xml.GetXmlString(Xml.UIElement.Collect) + "\n"
			+ countInfo[0] + "/" + countInfo[1] + " (" + Mathf.RoundToInt(((float)countInfo[0] / countInfo[1])*100f) + "%)";

		// Turns the text yellow once everything is unlocked.
		if(countInfo[0] >= countInfo[1])
		{
			collectText.color = Color.yellow;
		}
		else
		{
			collectText.color = Color.white;
		}
	}
}
