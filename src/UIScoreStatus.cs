/*
 * Shows the saved score list as a ranked table built from the scoreElem template row. Awake hides
 * the template and the rank icons and registers the template as row 0. Each OnEnable fills rows
 * from RecordData.GetScoreList, cloning the template 60 units further down for every row that does
 * not exist yet. Rows from earlier enables are reused, and rows beyond the current list are
 * hidden.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UIScoreStatus : MonoBehaviour
{
	public UIScoreElem scoreElem;

	public UISprite[] orderIcon;

	/// <summary>
	/// Row components indexed by rank minus one. They are kept across enables, so each row is
	/// created only once.
	/// </summary>
	private UnityScript.Lang.Array listElems;

	public UIScoreStatus()
	{
		listElems = new UnityScript.Lang.Array();
	}

	public virtual void Awake()
	{
		scoreElem.gameObject.SetActiveRecursively(false);
		for (int i = 0; i < orderIcon.Length; i++)
		{
			orderIcon[i].enabled = false;
		}
		listElems.Add(scoreElem);
	}

	public virtual void OnEnable()
	{
		UnityScript.Lang.Array scoreList = RecordData.GetScoreList();
		Vector3 localPosition = this.scoreElem.gameObject.transform.localPosition;
		float firstY = localPosition.y;
		UIScoreElem elem = null;
		int score = 0;
		int row = 0;
		int iconIdx = 0;
		Debug.Log(string.Format("listElems.length = {0}, sl.length = {1}", listElems.length, scoreList.length));
		// Walks the longer of the row list and the score list. Missing rows are cloned, surplus
		// rows are hidden, and matching rows are shown with their score.
		while (row < Mathf.Max(listElems.length, scoreList.length))
		{
			if (row >= listElems.length && row < scoreList.length)
			{
				GameObject rowObj = UnityEngine.Object.Instantiate(scoreElem.gameObject) as GameObject;
				rowObj.transform.parent = scoreElem.gameObject.transform.parent;
				// Example: row 2 sits at firstY - 120.
				localPosition.y = firstY - row * 60;
				rowObj.transform.localPosition = localPosition;
				rowObj.transform.localScale = Vector3.one;
				elem = rowObj.GetComponent("UIScoreElem") as UIScoreElem;
				listElems[row] = elem;
				score = RuntimeServices.UnboxInt32(scoreList[row]);
				elem.SetElemContent(row + 1, score);
			}
			else if (row >= scoreList.length && row < listElems.length)
			{
				elem = listElems[row] as UIScoreElem;
				elem.gameObject.SetActiveRecursively(false);
			}
			else
			{
				elem = listElems[row] as UIScoreElem;
				elem.gameObject.SetActiveRecursively(true);
				score = RuntimeServices.UnboxInt32(scoreList[row]);
				elem.SetElemContent(row + 1, score);
			}
			// Rank icons light up for as many leading rows as have scores; the loop below switches
			// off the rest.
			if (row < orderIcon.Length && row < scoreList.length)
			{
				orderIcon[row].enabled = true;
				Debug.Log(this.orderIcon[row].gameObject.name);
				iconIdx++;
			}
			row++;
		}
		Debug.Log(string.Format("iconIdx = {0}", iconIdx));
		while (iconIdx < orderIcon.Length)
		{
			orderIcon[iconIdx].enabled = false;
			iconIdx++;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
