/*
 * Toggles a child options panel that is hidden at Awake. While a game is on, showing or hiding the
 * panel also sets the pause flag. Sound effects are frozen while the panel is shown and resumed
 * when it is hidden.
 */
using UnityEngine;

namespace Dalvavex
{
public class OptionsController : MonoBehaviour
{



	private GameObject optionsPanel;

	void Awake()
	{
		optionsPanel = transform.Find("OptionsPanel%").gameObject;
		optionsPanel.SetActive(false);
	}



	/// <summary>
	/// Does nothing unless a game is running. SwitchActiveAlways toggles in either case.
	/// </summary>
	public void SwitchActive()
	{
		if(GameplayController.GameOn == true)
		{
			SetActive(!optionsPanel.activeSelf);
		}
	}

	public void SwitchActiveAlways()
	{
		SetActive(!optionsPanel.activeSelf);
	}


	public void SetActive(bool value)
	{
		optionsPanel.SetActive(value);
		if(GameplayController.GameOn)
		{
			GameplayController.PauseOn = value;
		}
		if(optionsPanel.activeSelf == true)
		{
			AudioController.FreezeFX();
		}
		else
		{
			AudioController.MeltFX();
		}
	}

}
}
