/*
 * Holds the player's record in static fields and persists it through PlayerPrefs. Each accessor
 * only reads when passed null and otherwise stores the value and raises DataChanged. SaveRecord
 * writes only when that flag is set, then clears it. LoadRecord should run first to fill the
 * fields and apply the sound setting to AudioListener. Scores are kept descending, capped at ten
 * and stored pipe-separated. The unlock list stores only the cars after the first, which is always
 * unlocked on load.
 */
using UnityEngine;
using System;

[Serializable]
public class RecordData {

[NonSerialized] public static bool DataChanged = false;

// normal param
[NonSerialized] private static int _BestScorePoint = 0;
[NonSerialized] private static int _GoldCount = 0;
[NonSerialized] private static int _SelectCarIdx = 0;

[NonSerialized] public static int _EnableSound = 1;

public static int BestScorePoint(object val) {
	if(val != null) {
		DataChanged = true;
		_BestScorePoint = Convert.ToInt32(val);
	}
	return _BestScorePoint;
}

public static int GoldCount(object val) {
	if(val != null) {
		DataChanged = true;
		_GoldCount = Convert.ToInt32(val);
	}
	return _GoldCount;
}

public static int SelectCarIdx(object val) {
	if(val != null) {
		DataChanged = true;
		_SelectCarIdx = Convert.ToInt32(val);
	}
	return _SelectCarIdx;
}

public static bool EnableSound(object val) {
	if(val != null) {
		DataChanged = true;
		// Kept as 1 or 0 so it fits PlayerPrefs.SetInt; passing true stores 1.
		_EnableSound = Convert.ToBoolean(val)?1:0;
	}
	return _EnableSound == 1;
}

// Score list
[NonSerialized] private static UnityScript.Lang.Array _ScoreList = new UnityScript.Lang.Array();
[NonSerialized] private static int _MaxScoreCount = 10;


public static UnityScript.Lang.Array GetScoreList() {
	return _ScoreList;
}

public static void UpdateScoreList(int newScore){
	if(newScore <= 0) return;

	// Below the cap the score is always added; with [50,30] and a new 40, sorting then reversing
	// gives [50,40,30].
	if(_ScoreList.length < _MaxScoreCount) {
		_ScoreList.Add(newScore);
		DeSort(_ScoreList);
		DataChanged = true;
	} else {
		// When full, the descending order puts the lowest score last, and a new score replaces it
		// only if strictly greater, so 25 against a lowest of 25 is dropped.
		int idx = _ScoreList.length - 1;
		int s = Convert.ToInt32(_ScoreList[idx]);
		if(newScore > s) {
			_ScoreList.RemoveAt(idx);
			_ScoreList.Add(newScore);
			DeSort(_ScoreList);
			DataChanged = true;
		}
	}
}

private static void LoadScoreList() {
	_ScoreList.Clear();
	if(PlayerPrefs.HasKey("ScoreList")) {
		string list = PlayerPrefs.GetString("ScoreList");
		// Splits on the same '|' separator that SaveScoreList writes.
		string[] s = list.Split("|"[0]);
		for(int i = 0; i < s.Length; i++) {
			_ScoreList.Add(UnityScript.Lang.UnityBuiltins.parseInt(s[i]));
		}
		DeSort(_ScoreList);
	}
}

private static void DeSort(UnityScript.Lang.Array sl) {
	sl.Sort();
	sl.Reverse();
}

private static void SaveScoreList() {
	// An empty list writes nothing, so any list already stored under the key stays.
	if(_ScoreList.length > 0) {
		string scoreStr = "";
		for(int i = 0; i < _ScoreList.length; i++) {
			if(scoreStr.Length > 0) scoreStr += "|";
			scoreStr += _ScoreList[i].ToString();
		}
		
		if(scoreStr.Length > 0)
			PlayerPrefs.SetString("ScoreList", scoreStr);
	}
}

// Unlock List 
public static int[] GetUnlockList() {
	return _unlockCarList;
}

public static bool IsCarUnlock(int carIdx) {
	return _unlockCarList[carIdx] == 1;
}

[NonSerialized] private static int[] _unlockCarList = new int[] {1,0,0,0};

private static void LoadUnlockList() {
	_unlockCarList = new int[] {1,0,0,0};
	if(PlayerPrefs.HasKey("CarUnlockList")) {
		string list = PlayerPrefs.GetString("CarUnlockList");
		string[] s = list.Split("|"[0]);
		for(int i = 0; i < s.Length; i++) {
			_unlockCarList[i+1] = UnityScript.Lang.UnityBuiltins.parseInt(s[i]);
		}
	}
}

private static void SaveUnlockList() {
	string lastStr = "";
	// Starts at 1 so the first car's flag is never stored; {1,1,0,0} saves as "1|0|0".
	for(int i = 1; i < _unlockCarList.Length; i++) {
		if(lastStr.Length > 0) lastStr += "|";
		lastStr += _unlockCarList[i].ToString();
	}

	PlayerPrefs.SetString("CarUnlockList", lastStr);
}

// load data
public static void LoadRecord() {
	_BestScorePoint = PlayerPrefs.GetInt("BestScorePoint", 0);
	_GoldCount = PlayerPrefs.GetInt("GoldCount", 0);
	_SelectCarIdx = PlayerPrefs.GetInt("SelectCarIdx", 0);
	_EnableSound = PlayerPrefs.GetInt("EnableSound", 1);

	LoadScoreList();
	LoadUnlockList();

	AudioListener.volume = (_EnableSound==1)?100:0;
}

// save data
public static void SaveRecord() {
	if(DataChanged) {
		PlayerPrefs.SetInt("BestScorePoint", _BestScorePoint);
		PlayerPrefs.SetInt("GoldCount", _GoldCount);
		PlayerPrefs.SetInt("SelectCarIdx", _SelectCarIdx);
		PlayerPrefs.SetInt("EnableSound", _EnableSound);
		
		SaveScoreList();
		SaveUnlockList();
		
		DataChanged = false;
	}
}
}
