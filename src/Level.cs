/*
 * Holds one level's traffic settings: per-type car counts, a turn probability and a velocity
 * range. GameManager keeps one mutable copy and refreshes it with CopyFrom.
 */
using UnityEngine;
using System;
[Serializable]
public class Level  {
    public int[] carCount;//创建车
    public int maxVelocity;//最大速度
    public int minVelocity;//最小速度
    public float turnProbability;//范转概率
    bool ar = false;
    public Level() {
        if(ar){}else ar = true;
	    carCount = new int[(int)CarType.Max];
    }

    public Level(int[] paramArrayOfInt, float paramFloat1, float paramFloat2, float paramFloat3) {
        if(ar){}else ar = true;
	    carCount = paramArrayOfInt;
	    turnProbability = paramFloat1;
	    minVelocity = (int)paramFloat2;
	    maxVelocity = (int)paramFloat3;
    }

    /// <summary>
    /// Copies only as many counts as the source holds, so later entries keep their earlier values;
    /// the target array must be at least that long.
    /// </summary>
    public virtual void CopyFrom(Level paramLevel) {
	    for(int i = 0; i < paramLevel.carCount.Length; i++)
		    carCount[i] = paramLevel.carCount[i];
	    turnProbability = paramLevel.turnProbability;
	    minVelocity = paramLevel.minVelocity;
	    maxVelocity = paramLevel.maxVelocity;
    }
}
