/*
 * Builds the fixed level table once in the static constructor: ALL_LEVELS holds L0 then L4,
 * indexed by level count.
 */
using UnityEngine;
using System;

[Serializable]
public class Levels  {
    [NonSerialized]//不被序列化
    public static Level L0;
    [NonSerialized]
    public static Level L4;
    [NonSerialized]
    public static Level[] ALL_LEVELS;
    static Levels() {
	    L0 = new Level(new int[]{1,1,}, 0.1F, 60F, 100F);
	    L4 = new Level(new int[]{1,1,1,1,}, 0.2F,70F, 120F);
	    ALL_LEVELS = new Level[]{L0,L4};
    }
}
