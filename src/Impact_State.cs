/// <summary>
/// Serializable enum telling a car impact from a roadside one, 0 and 1.
/// </summary>
[System.Serializable]
public enum Impact_State
{
	With_Car = 0,
	
	With_Road_Side
}
