/*
 * Drives the in-game HUD: the elapsed-time clock, the distance and score counters, a pooled
 * rising-coin effect, the life bar, a two-layer speed bar, the speed dial, the score multiplier,
 * the warning, pause and game-over panels, and a three-step explosion countdown. Update runs the
 * clock and the countdown only while GameManager reports RUNNING. While GameManager.InGameTouch
 * holds, Update grows the speed bar; otherwise it resets the bar and the multiplier. The countdown
 * is timed by the clock fields time_secs and millsecs_part, so it stops whenever the clock does.
 * Reset stores the run's score in RecordData before clearing the counters.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class InGameStatus : MonoBehaviour
{
	public GameObject coinModel;

	/// <summary>
	/// Local units per second that a coin icon rises in LateUpdate.
	/// </summary>
	public float moveSpeedY;

	/// <summary>
	/// Local height at which a rising coin is switched off and returned to the pool. With the
	/// defaults 5 and 60, a coin starting at 0 lasts about a twelfth of a second.
	/// </summary>
	public float moveOffsetY;

	/// <summary>
	/// Pool of CoinElement components. Enabled ones are rising; AddCoin reuses disabled ones before
	/// it makes a new clone.
	/// </summary>
	private UnityScript.Lang.Array coinClones;

	/// <summary>
	/// Parent of all coin clones, created once in Start beside coinModel.
	/// </summary>
	private GameObject cloneRootObj;

	private Vector3 dumyPosition;

	public UILabel ui_distance;

	public UILabel ui_score;

	/// <summary>
	/// Whole distance units already turned into score by UpdateDistPoint.
	/// </summary>
	private int moveDistance;

	private int curScorePoint;

	public UIPanel ui_lifePanel;

	/// <summary>
	/// Clip shift per missing life, used by SetLifeCount together with defaultX.
	/// </summary>
	private float lifeWidth;

	private float defaultX;

	private int maxLifeCount;

	public UILabel ui_time;

	/// <summary>
	/// Clock ticks per second: millsecs_part counts hundredths of a second from 0 up to this value.
	/// </summary>
	private int secs_factor;

	/// <summary>
	/// Whole seconds of running time. The explosion countdown timestamps are also built from it.
	/// </summary>
	private int time_secs;

	private int secs_part;

	private int mins_part;

	private float millsecs_part;

	public UISprite[] ui_spSprite;

	public UIPanel[] ui_spPanel;

	public UILabel ui_speedLabel;

	public UISprite ui_speedColck;

	private int ui_defaultDegree;

	public Animation ui_pointFactorAmin;

	public UILabel ui_pointFactor;

	/// <summary>
	/// Speed bar stage, from 0 up to ui_spStateCount. Each completed fill of the back bar raises it
	/// by one.
	/// </summary>
	private int ui_spState;

	private int ui_spStateCount;

	private int ui_spDefaultWidth;

	private int ui_spMaxWidth;

	/// <summary>
	/// Index into ui_spPanel and ui_spSprite of the layer that grows. ui_spfrontIdx (1) holds the
	/// last completed stage at full width.
	/// </summary>
	private int ui_spbackIdx;

	private int ui_spfrontIdx;

	public UIPanel ui_bloodSidePanel;

	public UIPanel ui_gameOverPanel;

	public UIPanel ui_gamePausePanel;

	public UILabel ui_infoScore;

	public UILabel ui_infoCoins;

	public UILabel ui_infoDist;

	public UILabel ui_infoHighScore;

	public UILabel ui_infoTime;

	private int gainCoins;

	public Animation ui_explosionAmin;

	public UILabel ui_explosionCounter;

	public UISprite ui_explosionBG;

	private bool ui_exploCTStarted;

	/// <summary>
	/// Clock time, in hundredths of a second, of the last countdown tick.
	/// </summary>
	private int ui_exploCTSec;

	private Action ui_exploCTCallback;

	private int ui_exploCTDefault;

	/// <summary>
	/// Steps left in the running countdown. Each start resets it to ui_exploCTDefault.
	/// </summary>
	private int ui_exploCT;

	public AudioSetting ui_audioSetting;

	public InGameStatus()
	{
		this.moveSpeedY = 60f;
		this.moveOffsetY = 5f;
		this.coinClones = new UnityScript.Lang.Array();
		this.dumyPosition = Vector3.zero;
		this.lifeWidth = 20.5f;
		this.defaultX = 50f;
		this.maxLifeCount = 5;
		this.secs_factor = 100;
		this.ui_defaultDegree = 30;
		this.ui_spStateCount = 5;
		this.ui_spDefaultWidth = 150;
		this.ui_spMaxWidth = 471;
		this.ui_spfrontIdx = 1;
		// An empty callback lets UpdateExplosionCT call it even when no callback has been stored.
		this.ui_exploCTCallback = delegate
		{
		};
		this.ui_exploCTDefault = 3;
		this.ui_exploCT = this.ui_exploCTDefault;
	}

	public virtual void Start()
	{
		// The root is made only once. Start therefore needs coinModel assigned, and AddCoin needs
		// Start to have run first.
		if (this.cloneRootObj == null)
		{
			this.cloneRootObj = new GameObject("Clones");
			this.cloneRootObj.transform.parent = this.coinModel.transform.parent;
			this.cloneRootObj.transform.localPosition = Vector3.zero;
			this.cloneRootObj.transform.localScale = Vector3.one;
		}
		this.ResetSpeedProgress();
	}

	public virtual void OnEnable()
	{
		// Brings the sound icon back in line with RecordData each time the HUD is enabled.
		this.ui_audioSetting.UpdateSoundIcon(RecordData.EnableSound(null));
	}

	public virtual void Update()
	{
		if (GameManager.GetSingleton().getGameState() != (int)GAMESTATE.RUNNING)
		{
			return;
		}
		// At 60 frames per second each frame adds about 1.67 hundredths. When the total reaches
		// 100, one second moves into time_secs and the remainder is kept.
		millsecs_part += Time.smoothDeltaTime * secs_factor;
		if (!(millsecs_part < secs_factor))
		{
			time_secs++;
			millsecs_part -= secs_factor;
			secs_part = time_secs % 60;
			// Minutes wrap at 60, so 125 seconds shows as 2 minutes 5 seconds and a full hour
			// reads as zero.
			mins_part = time_secs / 60 % 60;
		}
		// Seconds are not zero-padded but hundredths are: 2 minutes 5.37 seconds prints as 2'5"37.
		ui_time.text = string.Format("{0}'{1}\"{2:00}", mins_part, secs_part, Mathf.FloorToInt(millsecs_part));
		if (this.ui_exploCTStarted)
		{
			this.UpdateExplosionCT();
		}
		// Holding touch grows the speed bar. Any running frame without touch resets both the bar
		// and the multiplier label.
		if (GameManager.InGameTouch)
		{
			UpdateSpeedProgress();
			return;
		}
		ResetSpeedProgress();
		ResetScoreFactor();
	}

	public virtual void LateUpdate()
	{
		if (!GameManager.GetSingleton().CanRefreshUpdate())
		{
			return;
		}
		// Each enabled coin rises by moveSpeedY per second until its local y reaches moveOffsetY.
		// It is then disabled so that AddCoin can reuse it.
		for (int i = 0; i < coinClones.length; i++)
		{
			CoinElement coinElement = coinClones[i] as CoinElement;
			if (!coinElement.enabled)
			{
				continue;
			}
			if (!(coinElement.gameObject.transform.localPosition.y >= this.moveOffsetY))
			{
				dumyPosition = coinElement.gameObject.transform.localPosition;
				dumyPosition.y += Time.smoothDeltaTime * moveSpeedY;
				coinElement.gameObject.transform.localPosition = dumyPosition;
			}
			else
			{
				coinElement.SetElements(false);
			}
		}
	}

	public virtual void AddCoin(int addedCoin)
	{
		int i = 0;
		CoinElement coinElement = null;
		// The first disabled coin is reused and restarted from the clone root's origin.
		for (; i < coinClones.length; i++)
		{
			coinElement = coinClones[i] as CoinElement;
			if (!coinElement.enabled)
			{
				coinElement.SetElements(true);
				coinElement.gameObject.transform.localPosition = Vector3.zero;
				break;
			}
		}
		// The loop ends with i equal to the pool length only when no disabled coin was found. In
		// that case a new clone is made and added to the pool.
		if (i >= coinClones.length)
		{
			GameObject coinObj = UnityEngine.Object.Instantiate(coinModel) as GameObject;
			coinObj.transform.parent = cloneRootObj.transform;
			coinObj.transform.localPosition = Vector3.zero;
			coinObj.transform.localScale = Vector3.one;
			coinElement = coinObj.GetComponent("CoinElement") as CoinElement;
			coinElement.SetElements(true);
			coinClones.Add(coinElement);
		}
		// The coin label is written live only while the game-over panel is showing. Otherwise
		// ShowGameOverPanel copies gainCoins when the panel opens.
		gainCoins += addedCoin;
		if (ui_gameOverPanel.gameObject.active)
		{
			ui_infoCoins.text = gainCoins.ToString();
		}
	}

	private void DisableAllCoins()
	{
		for (int i = 0; i < coinClones.length; i++)
		{
			CoinElement coinElement = coinClones[i] as CoinElement;
			if (coinElement.enabled)
			{
				// Each visible coin's sound is stopped as well as hidden, so no coin sound carries
				// on after Reset.
				coinElement.gameObject.audio.Stop();
				coinElement.SetElements(false);
			}
		}
	}

	public virtual void RemoveAllClones()
	{
		for (int i = 0; i < coinClones.length; i++)
		{
			CoinElement coinElement = coinClones[i] as CoinElement;
			// Destroys every clone and empties the pool. The clone root stays, so later AddCoin
			// calls build new clones under it.
			UnityEngine.Object.DestroyObject(coinElement.gameObject);
		}
		coinClones.Clear();
	}

	public virtual void Reset()
	{
		// The finished run's score is recorded first, while curScorePoint still holds it. Each
		// call adds an entry to RecordData's score list.
		UpdateScorePoint();
		moveDistance = 0;
		curScorePoint = 0;
		time_secs = 0;
		millsecs_part = 0f;
		secs_part = 0;
		mins_part = 0;
		ui_distance.text = moveDistance.ToString();
		ui_score.text = curScorePoint.ToString();
		ResetSpeedProgress();
		ResetScoreFactor();
		// 90 is the highest speed at which the dial stays at its default angle.
		UpdateSpeedLabel(90);
		DisableAllCoins();
		gainCoins = 0;
		StopExplosionCT();
	}

	public virtual void UpdateDistPoint(float dist, int factor)
	{
		// Score is added only once dist passes moveDistance by a whole unit. Example: moveDistance
		// 10, dist 12.7 and factor 3 give dist 12, score plus 6 and moveDistance 12. The leftover
		// 0.7 is counted once dist reaches 13.
		if (!(dist - moveDistance < 1f))
		{
			dist = Mathf.FloorToInt(dist);
			curScorePoint += Mathf.FloorToInt((dist - moveDistance) * factor);
			moveDistance = Mathf.FloorToInt(dist);
			ui_distance.text = moveDistance.ToString();
			ui_score.text = curScorePoint.ToString();
		}
	}

	public virtual int GetCurScorePoint()
	{
		return curScorePoint;
	}

	public virtual void UpdateScorePoint()
	{
		// The best score is replaced only when beaten, while every call adds the score to the
		// score list.
		if (curScorePoint > RecordData.BestScorePoint(null))
		{
			RecordData.BestScorePoint(curScorePoint);
		}
		RecordData.UpdateScoreList(curScorePoint);
	}

	public virtual void SetLifeCount(int lifeNum)
	{
		// Shifts the life panel's clip by lifeWidth per missing life. Example: 3 lives of 5 gives
		// 50 - 20.5 × 2 = 9, and 0 lives gives -52.5. Negative counts act as 0.
		float clipX = defaultX - lifeWidth * Mathf.Min(maxLifeCount - Mathf.Max(lifeNum, 0), maxLifeCount);
		Vector4 clipRange = ui_lifePanel.clipRange;
		clipRange.x = clipX;
		ui_lifePanel.clipRange = clipRange;
	}

	public virtual void ResetSpeedProgress()
	{
		// Both bar layers return to the default width of 150, in white, at stage 0. The loop
		// indexes ui_spSprite with ui_spPanel's indices, so both arrays need matching entries.
		ui_spState = 0;
		for (int i = 0; i < ui_spPanel.Length; i++)
		{
			Vector4 clipRange = ui_spPanel[i].clipRange;
			clipRange.z = ui_spDefaultWidth;
			ui_spPanel[i].clipRange = clipRange;
			ui_spSprite[i].color = new Color(1f, 1f, 1f, 1f);
		}
	}

	private void UpdateSpeedProgress()
	{
		// At stage 0 the back bar turns green as soon as it starts growing from its default width.
		if (ui_spState == 0 && !(ui_spPanel[ui_spbackIdx].clipRange.z > ui_spDefaultWidth))
		{
			ui_spSprite[ui_spbackIdx].color = new Color(147f / 255f, 1f, 0f, 1f);
		}
		// Growth is scaled by Time.fixedDeltaTime, so each call adds the same amount whatever the
		// frame rate. With 0.02, stage 0 adds 2 per call, and filling from 150 to 471 takes about
		// 161 calls. Later stages grow more slowly: 90 down to 60 per second.
		if (!(ui_spPanel[ui_spbackIdx].clipRange.z > ui_spMaxWidth))
		{
			Vector4 clipRange = ui_spPanel[ui_spbackIdx].clipRange;
			if (ui_spState == 0)
			{
				clipRange.z += 100f * Time.fixedDeltaTime;
				ui_spPanel[ui_spbackIdx].clipRange = clipRange;
			}
			else if (ui_spState == 1)
			{
				clipRange.z += 90f * Time.fixedDeltaTime;
				ui_spPanel[ui_spbackIdx].clipRange = clipRange;
			}
			else if (ui_spState == 2)
			{
				clipRange.z += 80f * Time.fixedDeltaTime;
				ui_spPanel[ui_spbackIdx].clipRange = clipRange;
			}
			else if (ui_spState == 3)
			{
				clipRange.z += 70f * Time.fixedDeltaTime;
				ui_spPanel[ui_spbackIdx].clipRange = clipRange;
			}
			else if (ui_spState == 4)
			{
				clipRange.z += 60f * Time.fixedDeltaTime;
				ui_spPanel[ui_spbackIdx].clipRange = clipRange;
			}
		}
		// Below the maximum the bar just keeps growing. Past it, the bar is clamped to 471 and the
		// stage may advance.
		if (ui_spPanel[ui_spbackIdx].clipRange.z <= ui_spMaxWidth)
		{
			return;
		}
		Vector4 backRange = ui_spPanel[ui_spbackIdx].clipRange;
		backRange.z = ui_spMaxWidth;
		ui_spPanel[ui_spbackIdx].clipRange = backRange;
		// Advancing copies the full back bar and its colour to the front layer. The back bar then
		// restarts at 150 in the next stage colour: orange, blue, purple, red.
		if (ui_spState < ui_spStateCount)
		{
			ui_spState++;
			Vector4 frontRange = ui_spPanel[ui_spfrontIdx].clipRange;
			frontRange.z = ui_spPanel[ui_spbackIdx].clipRange.z;
			ui_spPanel[ui_spfrontIdx].clipRange = frontRange;
			ui_spSprite[ui_spfrontIdx].color = ui_spSprite[ui_spbackIdx].color;
			backRange = ui_spPanel[ui_spbackIdx].clipRange;
			backRange.z = ui_spDefaultWidth;
			ui_spPanel[ui_spbackIdx].clipRange = backRange;
			// At stage 5 no colour branch matches, so the back bar keeps red at its default width.
			// No growth branch matches either, so it stays there until ResetSpeedProgress.
			if (ui_spState == 1)
			{
				ui_spSprite[ui_spbackIdx].color = new Color(1f, 140f / 255f, 0f, 1f);
			}
			else if (ui_spState == 2)
			{
				ui_spSprite[ui_spbackIdx].color = new Color(0f, 194f / 255f, 248f / 255f, 1f);
			}
			else if (ui_spState == 3)
			{
				ui_spSprite[ui_spbackIdx].color = new Color(128f / 255f, 0f, 128f / 255f, 1f);
			}
			else if (ui_spState == 4)
			{
				ui_spSprite[ui_spbackIdx].color = new Color(220f / 255f, 20f / 255f, 60f / 255f, 1f);
			}
		}
	}

	public virtual void PlayScoreFactorAnim()
	{
		// Unity's object test skips the animation when the field is unassigned or destroyed.
		if (ui_pointFactorAmin)
		{
			ActiveAnimation.Play(ui_pointFactorAmin, AnimationOrTween.Direction.Forward);
		}
	}

	public virtual void UpdateScoreFactor(int factor)
	{
		if (ui_pointFactor)
		{
			ui_pointFactor.text = factor.ToString();
		}
	}

	public virtual void ResetScoreFactor()
	{
		if (ui_pointFactor)
		{
			ui_pointFactor.text = "1";
		}
	}

	public virtual void UpdateSpeedLabel(int speed)
	{
		if (ui_speedLabel)
		{
			ui_speedLabel.text = speed.ToString();
		}
		// Above 90 the dial turns back one degree per unit of speed. Example: speed 100 gives 20
		// degrees, and speeds above 120 give negative angles.
		if (speed <= 90)
		{
			UpdateSpeedClock(ui_defaultDegree);
		}
		else
		{
			UpdateSpeedClock(ui_defaultDegree - (speed - 90));
		}
	}

	public virtual void UpdateSpeedClock(float degree)
	{
		if (ui_speedColck.gameObject.transform.rotation.z != degree)
		{
			ui_speedColck.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, degree);
		}
	}

	public virtual void ResetSpeedClock()
	{
		UpdateSpeedClock(ui_defaultDegree);
	}

	public virtual void ShowWarningPanel(bool visible)
	{
		if (ui_bloodSidePanel.enabled != visible)
		{
			ui_bloodSidePanel.enabled = visible;
		}
	}

	public virtual void ShowGameOverPanel(bool visible)
	{
		// The summary copies the HUD texts as they currently stand. The high score shown is the
		// larger of this run's score and the stored best, so a new record shows even before
		// UpdateScorePoint stores it.
		if (visible)
		{
			ui_infoTime.text = this.ui_time.text;
			ui_infoDist.text = ui_distance.text;
			ui_infoScore.text = ui_score.text;
			ui_infoHighScore.text = Mathf.Max(curScorePoint, RecordData.BestScorePoint(null)).ToString();
			ui_infoCoins.text = gainCoins.ToString();
			// The game-over and pause panels are kept exclusive: opening either one hides the
			// other.
			if (ui_gamePausePanel.gameObject.active)
			{
				this.ui_gamePausePanel.gameObject.SetActiveRecursively(false);
			}
		}
		if (ui_gameOverPanel.gameObject.active != visible)
		{
			this.ui_gameOverPanel.gameObject.SetActiveRecursively(visible);
		}
	}

	public virtual void ShowGamePausePanel(bool visible)
	{
		if (visible && ui_gameOverPanel.gameObject.active)
		{
			this.ui_gameOverPanel.gameObject.SetActiveRecursively(false);
		}
		if (ui_gamePausePanel.gameObject.active != visible)
		{
			this.ui_gamePausePanel.gameObject.SetActiveRecursively(visible);
		}
	}

	public virtual void HideGameOverPause()
	{
		ShowGameOverPanel(false);
		ShowGamePausePanel(false);
	}

	public virtual void EnableCoinSounds(bool enable)
	{
		AudioSource audioSource = null;
		for (int i = 0; i < coinClones.length; i++)
		{
			CoinElement coinElement = coinClones[i] as CoinElement;
			if (coinElement.enabled)
			{
				audioSource = coinElement.gameObject.audio;
				// Playing coin sounds are paused. When sound is re-enabled, only sources whose
				// play position is past zero are played again.
				if (!enable && audioSource.isPlaying)
				{
					audioSource.Pause();
				}
				if (enable && audioSource.time > 0f)
				{
					audioSource.Play();
				}
			}
		}
	}

	private void PlayExplosionAnim()
	{
		if (ui_explosionAmin)
		{
			ActiveAnimation.Play(ui_explosionAmin, AnimationOrTween.Direction.Forward);
		}
	}

	private void UpdateExplosionCounter(int factor)
	{
		if (ui_explosionCounter)
		{
			ui_explosionCounter.text = factor.ToString();
			ui_explosionCounter.enabled = true;
			// Showing the counter also shows its background icon.
			EnableExplosionIcon(true);
		}
	}

	private void EnableExplosionIcon(bool enable)
	{
		if (ui_explosionBG)
		{
			ui_explosionBG.enabled = enable;
		}
	}

	public virtual void StartExplosionCT(object callbackMethod)
	{
		// Timestamp in hundredths of a second on the HUD clock, in the same units as time_secs and
		// millsecs_part.
		ui_exploCTSec = time_secs * 100 + (int)millsecs_part;
		ui_exploCT = ui_exploCTDefault;
		ui_exploCTStarted = true;
		UpdateExplosionCounter(ui_exploCT);
		PlayExplosionAnim();
		// The callback arrives as an object. An Action is used as it is; anything else is
		// converted by the Boo runtime.
		ui_exploCTCallback = (callbackMethod as Action) ?? ((Action)RuntimeServices.Coerce(callbackMethod, typeof(Action)));
	}

	public virtual void UpdateExplosionCT()
	{
		// Once the count reaches 0, the next call hides the counter and icon, ends the countdown
		// and runs the callback once.
		if (ui_exploCT <= 0)
		{
			ui_exploCTStarted = false;
			ui_explosionCounter.enabled = false;
			EnableExplosionIcon(false);
			if (ui_exploCTCallback != null)
			{
				ui_exploCTCallback();
			}
		}
		else
		{
			float curTime = time_secs * 100 + millsecs_part;
			// Each full second of clock time lowers the count and replays the animation. Example:
			// a start at 12.40 s (1240) ticks at 1340, 1440 and 1540, showing 2, 1 and 0, and the
			// callback runs on the following frame. The clock only runs in RUNNING, so the
			// countdown pauses with it.
			if (!(curTime - ui_exploCTSec < 100f))
			{
				ui_exploCTSec = (int)curTime;
				ui_exploCT--;
				UpdateExplosionCounter(ui_exploCT);
				PlayExplosionAnim();
			}
		}
	}

	public virtual void StopExplosionCT()
	{
		ui_exploCTStarted = false;
		// A stopped countdown drops its callback, so a later finish cannot call it.
		ui_exploCTCallback = delegate
		{
		};
		ui_explosionCounter.enabled = false;
		EnableExplosionIcon(false);
	}

	public virtual bool IsExploCTStarted()
	{
		return ui_exploCTStarted;
	}

	public virtual void Main()
	{
	}
}
