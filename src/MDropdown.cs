/*
 * Lets the player filter the management card list by dinosaur group through a nine-option
 * dropdown. The chosen group is kept in a static field, so every instance shares it and it
 * survives disabling; GetDropdownGroupIndexList turns it into the setting indexes that Management
 * pages through, and each change sends Management back to page 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MDropdown : MonoBehaviour
{
	[Space]
	public Management management;
	[Space]
	public Dropdown dropdown;
	public AudioClip paperAudioClip;
	public Image emblemImage;

	/// <summary>
	/// Shared filter read by GetDropdownGroupIndexList; values other than 0 to 8 leave it
	/// unchanged.
	/// </summary>
	public static DinoSetting.Group dorpGroup;

	private bool pageSound = true;

	private void OnEnable()
	{
		DropDownInit();
	}

	private void OnDisable()
	{
		// Setting Dropdown.value raises its change event, so the sound flag is cleared around the
		// reset to keep the page sound silent.
		pageSound = false;
		dropdown.value = 0;
		pageSound = true;
	}

	private void DropDownInit()
	{
		dropdown.captionText.text = Xml.GetXmlString(Xml.GroupElement.All);
		// Assumes the dropdown has at least nine options, in the same order as the switch in
		// _DropdownChange.
		dropdown.options[0].text = Xml.GetXmlString(Xml.GroupElement.All); 
		dropdown.options[1].text = Xml.GetXmlString(Xml.GroupElement.StormDragon);
		dropdown.options[2].text = Xml.GetXmlString(Xml.GroupElement.HolyDino);
		dropdown.options[3].text = Xml.GetXmlString(Xml.GroupElement.DoubleTarget);
		dropdown.options[4].text = Xml.GetXmlString(Xml.GroupElement.BlackUnion);
		dropdown.options[5].text = Xml.GetXmlString(Xml.GroupElement.MachineCorps);
		dropdown.options[6].text = Xml.GetXmlString(Xml.GroupElement.PteranLab);
		dropdown.options[7].text = Xml.GetXmlString(Xml.GroupElement.BladeOfNinja);
		dropdown.options[8].text = Xml.GetXmlString(Xml.GroupElement.Independent);
	}

	public void _DropdownChange()
	{
		if(pageSound)
		{
			Singleton<SoundManager>.singleton.SEPlay(paperAudioClip);
		}
		switch (dropdown.value)
		{
			case 0:
				dorpGroup = DinoSetting.Group.All;
				break;
			case 1:
				dorpGroup = DinoSetting.Group.StormDragon;
				break;
			case 2:
				dorpGroup = DinoSetting.Group.HolyDino;
				break;
			case 3:
				dorpGroup = DinoSetting.Group.DoubleTarget;
				break;
			case 4:
				dorpGroup = DinoSetting.Group.BlackUnion;
				break;
			case 5:
				dorpGroup = DinoSetting.Group.MachineCorps;
				break;
			case 6:
				dorpGroup = DinoSetting.Group.PteranLab;
				break;
			case 7:
				dorpGroup = DinoSetting.Group.BladeOfNinja;
				break;
			case 8:
				dorpGroup = DinoSetting.Group.Independent;
				break;
		}
		emblemImage.SetNativeSize();
		management._PageButton(0);
	}

	public List<int> GetDropdownGroupIndexList()
	{
		List<int> list = new List<int>();

		// For All, every index from 0 to Count-1 is listed, so list position equals setting index;
		// other groups list only matching indexes in dictionary order.
		if(dorpGroup == DinoSetting.Group.All)
		{
			for(int i = 0; i < DinoSetting.setting.Count; ++i)
			{
				list.Add(i);
			}
		}
		else
		{
			foreach(var pair in DinoSetting.setting)
			{
				if (pair.Value.group == dorpGroup)
				{
					list.Add(pair.Value.index);
				}
			}
		}

		return list;
	}
}
