/*
 * Runs the car shop view. It shows the best score and gold, marks which cars are locked, moves the
 * selection frame and car view to the chosen car, sets the attribute bars from that car's
 * CarStatus, and slides the Start, Buy and price buttons in or out. Start calls UpdateStatus to
 * reset the view, and UpdateView(selIdx) handles each new selection by running position, lock
 * state and attributes in that order. The playShowing flag records whether Start is the button
 * slid in, so slides begin only when that changes.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ExhibirStatus : MonoBehaviour
{
	public UILabel unlockCoinObj;

	public TweenPosition unlockTweenObj;

	public TweenPosition playTweenObj;

	public TweenPosition buyTweenObj;

	public UILabel scorePointObj;

	public UILabel selfCoinObj;

	public GameObject exhibirCarViewPort;

	public GameObject exhibirSelSprit;

	public UISprite[] carLockSprit;

	public UIPanel[] carAttributes;

	public GameObject freeCoinObj;

	private int[] offsetX;

	private int unlockHidePosX;

	private int playHidePosX;

	private int buyHidePosX;

	private bool playShowing;

	private float animTime;

	public ExhibirStatus()
	{
		// offsetX holds the selection frame's x for each car index before one is added. The hide
		// fields are where Start, Buy and the price slide to when hidden, and 0 is the shown
		// place. Each slide takes animTime seconds.
		offsetX = new int[4] { -131, -1, 128, 258 };
		unlockHidePosX = -220;
		playHidePosX = -200;
		buyHidePosX = 340;
		playShowing = true;
		animTime = 0.3f;
	}

	public virtual void Start()
	{
		UpdateStatus();
	}

	public virtual void Update()
	{
	}

	public virtual void OnEnable()
	{
		this.CheckFreeCoinUI(GameManager.GetSingleton().IsOfferWallEnable());
	}

	public virtual void UpdateStatus()
	{
		if (unlockCoinObj)
		{
			unlockCoinObj.text = "0";
		}
		if (scorePointObj)
		{
			// Adding the number to an empty string turns it into its decimal text, for example
			// 1200 becomes "1200".
			scorePointObj.text = RuntimeServices.op_Addition(string.Empty, RecordData.BestScorePoint(null));
		}
		this.UpdateCoinView();
		int[] unlockList = RecordData.GetUnlockList();
		for (int i = 0; i < unlockList.Length; i++)
		{
			if (this.carLockSprit[i])
			{
				// An entry of 0 means locked, so that car's lock sprite is shown. Any other value
				// hides it.
				this.carLockSprit[i].enabled = unlockList[i] == 0;
			}
		}
		// Buy and the price are put at their hide places with their tweens reset and stopped.
		// Start is put at -200 and then slides to 0 over 0.4 s, so every call ends with Start
		// sliding in, which matches playShowing being true.
		Vector3 vector = Vector3.zero;
		vector.x = playHidePosX;
		this.playTweenObj.gameObject.transform.localPosition = vector;
		vector.x = buyHidePosX;
		this.buyTweenObj.gameObject.transform.localPosition = vector;
		this.buyTweenObj.Reset();
		this.buyTweenObj.enabled = false;
		vector.x = unlockHidePosX;
		this.unlockTweenObj.gameObject.transform.localPosition = vector;
		this.unlockTweenObj.Reset();
		this.unlockTweenObj.enabled = false;
		TweenPosition.Begin(this.playTweenObj.gameObject, 0.4f, new Vector3(0f, 0f, 0f));
		playShowing = true;
	}

	public virtual void UpdateCoinView()
	{
		if (selfCoinObj)
		{
			selfCoinObj.text = RuntimeServices.op_Addition(string.Empty, RecordData.GoldCount(null));
		}
	}

	public virtual void UpdateView(int selIdx)
	{
		UpdateCarViewPos(selIdx);
		this.UpdateLockView(selIdx);
		UpdateCarAttribute(selIdx);
	}

	public virtual void UpdateLockView(int selIdx)
	{
		if (selfCoinObj)
		{
			selfCoinObj.text = RuntimeServices.op_Addition(string.Empty, RecordData.GoldCount(null));
		}
		if (unlockCoinObj)
		{
			unlockCoinObj.text = AllCarStatus.ALL_STATUS[selIdx].Price.ToString();
		}
		// For an unlocked car the slides run only if Buy was showing, and the lock sprite is
		// always hidden. For a locked car the buttons swap the other way only if Start was
		// showing, and the lock sprite is left as it was.
		if (RecordData.IsCarUnlock(selIdx))
		{
			if (!playShowing)
			{
				TweenPosition.Begin(this.playTweenObj.gameObject, animTime, new Vector3(0f, 0f, 0f));
				TweenPosition.Begin(this.buyTweenObj.gameObject, animTime, new Vector3(buyHidePosX, 0f, 0f));
				TweenPosition.Begin(this.unlockTweenObj.gameObject, animTime, new Vector3(unlockHidePosX, 0f, 0f));
				playShowing = true;
			}
			EnableLock(selIdx, false);
		}
		else if (playShowing)
		{
			TweenPosition.Begin(this.playTweenObj.gameObject, animTime, new Vector3(playHidePosX, 0f, 0f));
			TweenPosition.Begin(this.buyTweenObj.gameObject, animTime, new Vector3(0f, 0f, 0f));
			TweenPosition.Begin(this.unlockTweenObj.gameObject, animTime, new Vector3(0f, 0f, 0f));
			playShowing = false;
		}
	}

	private void UpdateCarViewPos(int selIdx)
	{
		Vector3 vector = default(Vector3);
		// Choosing car 1 moves the view port to x -1 unless it is already at 0. Choosing car 2
		// moves it to 129 unless it is already right of 0. Any other index leaves the port where
		// it is.
		if (selIdx == 1)
		{
			if (this.exhibirCarViewPort.transform.localPosition.x != 0f)
			{
				vector = exhibirCarViewPort.transform.localPosition;
				vector.x = -1f;
				exhibirCarViewPort.transform.localPosition = vector;
			}
		}
		else if (selIdx == 2 && !(this.exhibirCarViewPort.transform.localPosition.x > 0f))
		{
			vector = exhibirCarViewPort.transform.localPosition;
			vector.x = 129f;
			exhibirCarViewPort.transform.localPosition = vector;
		}
		vector = this.exhibirSelSprit.transform.localPosition;
		// For car 2 the frame goes to 128 + 1 = 129.
		vector.x = offsetX[selIdx] + 1;
		this.exhibirSelSprit.transform.localPosition = vector;
	}

	private void UpdateCarAttribute(int selIdx)
	{
		CarStatus carStatus = AllCarStatus.ALL_STATUS[selIdx];
		UIPanel attrPanel = this.carAttributes[0];
		Vector4 clipRange = attrPanel.clipRange;
		// Every point below 5 moves the clip 19 units left, hiding that much of the bar. For
		// example, an Attr_Acce of 3 gives -19 * 2 = -38, and 5 gives 0, the full bar.
		clipRange.x = -19 * (5 - carStatus.Attr_Acce);
		attrPanel.clipRange = clipRange;
		attrPanel = this.carAttributes[1];
		clipRange = attrPanel.clipRange;
		clipRange.x = -19 * (5 - carStatus.Attr_TopSpeed);
		attrPanel.clipRange = clipRange;
		attrPanel = this.carAttributes[2];
		clipRange = attrPanel.clipRange;
		clipRange.x = -19 * (5 - carStatus.Attr_Handling);
		attrPanel.clipRange = clipRange;
		attrPanel = this.carAttributes[3];
		clipRange = attrPanel.clipRange;
		// Life steps by 20.5 instead of 19, so a CarLife of 4 gives -20.5.
		clipRange.x = -20.5f * (5f - carStatus.CarLife);
		attrPanel.clipRange = clipRange;
	}

	public virtual void EnableLock(int lockIdx, bool enable)
	{
		if (carLockSprit[lockIdx])
		{
			carLockSprit[lockIdx].enabled = enable;
		}
	}

	public virtual void CheckFreeCoinUI(bool enable)
	{
		// The free-coin button is switched, with all its children, only when its state differs
		// from the one asked for.
		if (enable)
		{
			if (!freeCoinObj.active)
			{
				freeCoinObj.SetActiveRecursively(true);
			}
		}
		else if (freeCoinObj.active)
		{
			freeCoinObj.SetActiveRecursively(false);
		}
	}

	public virtual void Main()
	{
	}
}
