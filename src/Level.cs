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
    public Level() {
	    carCount = new int[(int)CarType.Max];
    }

    public Level(int[] counts, float turnProb, float minVel, float maxVel) {
	    carCount = counts;
	    turnProbability = turnProb;
	    minVelocity = (int)minVel;
	    maxVelocity = (int)maxVel;
    }

    /// <summary>
    /// Copies only as many counts as the source holds, so later entries keep their earlier values;
    /// the target array must be at least that long.
    /// </summary>
    public virtual void CopyFrom(Level level) {
	    for(int i = 0; i < level.carCount.Length; i++)
		    carCount[i] = level.carCount[i];
	    turnProbability = level.turnProbability;
	    minVelocity = level.minVelocity;
	    maxVelocity = level.maxVelocity;
    }
}
