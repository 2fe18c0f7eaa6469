/*
 * Menu screen behaviour that hides home ads on start and, on every enable, syncs the sound icon
 * with the recorded sound setting and shows the free-coin animation and background only while the
 * game manager reports the offer wall enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuStatus : MonoBehaviour
{
	public AudioSetting ui_audioSetting;

	public GameObject freeCoinAmin;

	public GameObject freeCoinBG;

	public MenuStatus()
	{
	}

	public virtual void Start()
	{
		GameManager.GetSingleton().HideHomeAds();
	}

	public virtual void Update()
	{
	}

	public virtual void OnEnable()
	{
		this.ui_audioSetting.UpdateSoundIcon(RecordData.EnableSound(null));
		this.CheckFreeCoinUI(GameManager.GetSingleton().IsOfferWallEnable());
	}

	/// <summary>
	/// Each object is switched only when its state differs from the target, so repeated calls
	/// change nothing.
	/// </summary>
	public virtual void CheckFreeCoinUI(bool enable)
	{
		if (enable)
		{
			if (!freeCoinAmin.active)
			{
				freeCoinAmin.SetActiveRecursively(true);
			}
			if (!this.freeCoinBG.active)
			{
				freeCoinBG.SetActiveRecursively(true);
			}
		}
		else
		{
			if (freeCoinAmin.active)
			{
				freeCoinAmin.SetActiveRecursively(false);
			}
			if (this.freeCoinBG.active)
			{
				freeCoinBG.SetActiveRecursively(false);
			}
		}
	}

	public virtual void Main()
	{
	}
}
