/// <summary>
/// Serializable enum of three trail fire kinds, FLARE 0 to TRAIL 2.
/// </summary>
[System.Serializable]
public enum Trail_Fire_Type
{
	FLARE = 0,
	
	OUTER_GLOW,
	
	TRAIL
}
