/*
 * Leaderboard row that shows an order number and a score, tinting its background by row parity.
 */
using System;
using UnityEngine;

[Serializable]
public class UIScoreElem : MonoBehaviour
{
	public UILabel ui_order;

	public UILabel ui_name;

	public UILabel ui_score;

	public UISlicedSprite ui_background;

	public UIScoreElem()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void SetElemContent(int order, int score)
	{
		ui_order.text = order.ToString();
		ui_score.text = score.ToString();
		// Even orders get white and odd orders grey, both at alpha 93 of 255; for example, order 2
		// is white and order 3 is grey.
		if (order % 2 == 0)
		{
			ui_background.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 93);
		}
		else
		{
			ui_background.color = new Color32(192, 192, 192, 93);
		}
	}

	public virtual void Main()
	{
	}
}
