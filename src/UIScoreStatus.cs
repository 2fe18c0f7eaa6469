using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UIScoreStatus : MonoBehaviour
{
	public UIScoreElem scoreElem;

	public UISprite[] orderIcon;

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
		float num = localPosition.y;
		UIScoreElem uIScoreElem = null;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		Debug.Log(string.Format("listElems.length = {0}, sl.length = {1}", listElems.length, scoreList.length));
		while (num3 < Mathf.Max(listElems.length, scoreList.length))
		{
			if (num3 >= listElems.length && num3 < scoreList.length)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(scoreElem.gameObject) as GameObject;
				gameObject.transform.parent = scoreElem.gameObject.transform.parent;
				localPosition.y = num - num3 * 60;
				gameObject.transform.localPosition = localPosition;
				gameObject.transform.localScale = Vector3.one;
				uIScoreElem = gameObject.GetComponent("UIScoreElem") as UIScoreElem;
				listElems[num3] = uIScoreElem;
				num2 = RuntimeServices.UnboxInt32(scoreList[num3]);
				uIScoreElem.SetElemContent(num3 + 1, num2);
			}
			else if (num3 >= scoreList.length && num3 < listElems.length)
			{
				uIScoreElem = listElems[num3] as UIScoreElem;
				uIScoreElem.gameObject.SetActiveRecursively(false);
			}
			else
			{
				uIScoreElem = listElems[num3] as UIScoreElem;
				uIScoreElem.gameObject.SetActiveRecursively(true);
				num2 = RuntimeServices.UnboxInt32(scoreList[num3]);
				uIScoreElem.SetElemContent(num3 + 1, num2);
			}
			if (num3 < orderIcon.Length && num3 < scoreList.length)
			{
				orderIcon[num3].enabled = true;
				Debug.Log(this.orderIcon[num3].gameObject.name);
				num4++;
			}
			num3++;
		}
		Debug.Log(string.Format("iconIdx = {0}", num4));
		while (num4 < orderIcon.Length)
		{
			orderIcon[num4].enabled = false;
			num4++;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
