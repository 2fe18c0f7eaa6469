/// <summary>
/// Serializable enum of six car states, Prepare at 0 through TurnRight at 5.
/// </summary>
[System.Serializable]
public enum CarState
{
	Prepare = 0,

	GearNormal,

	GearUp,
	
	Crash,
	
	TurnLeft,
	
	TurnRight
}
