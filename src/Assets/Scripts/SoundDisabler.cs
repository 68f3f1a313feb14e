/*
 * Keeps the global AudioListener volume in step with a toggle. The setting is read from
 * PlayerPrefs "sounds" (default 1, on) when enabled and saved when disabled.
 */
using UnityEngine;

public class SoundDisabler : MonoBehaviour
{
	public UIToggle Toggle;

	public void OnEnable()
	{
		Toggle.value = PlayerPrefs.GetInt("sounds",1) == 1;
		OnMute();
	}

	public void OnDisable()
	{
		PlayerPrefs.SetInt("sounds",Toggle.value ? 1 : 0);
	}

	public void OnMute()
	{
		AudioListener.volume = Toggle.value ? 1 : 0;
	}

}
