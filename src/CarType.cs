/// <summary>
/// Serializable car-type enum; Max is 4, one past the last named car value.
/// </summary>
[System.Serializable]
public enum CarType
{
	Fort_Sierra = 0,
	
	FordTransit=1,
	
	PajeroIO2000=2,
	
	Mujik_MiniGruz=3,
	
	Max
}
