/*
 * Receives string messages from the Android side. A coin amount is parsed and added to the stored
 * gold total, and the coin display is refreshed if visible. "1" turns the free-coin view on; any
 * other value turns it off.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityScript;

[Serializable]
public class AndroidNotifier : MonoBehaviour
{

    public virtual void earnedTapPoints(String amount)
    {
        updateTapPoints(amount);
    }
    public virtual void updateTapPoints(String amount)
    {
        RecordData.GoldCount(RecordData.GoldCount(null) + UnityBuiltins.parseInt(amount));
        ExhibirStatus statusView = GameManager.GetSingleton().GetExhibirView();
        if (statusView.gameObject.active)
            statusView.UpdateCoinView();
    }
    public virtual void updateFreeCoinView(String enable)
    {
        GameManager.GetSingleton().UpdateFreeCoinView(enable.Equals("1"));
    }
    public virtual void Main()
    {
    }
}
