/// <summary>
/// Serializable enum of three locate modes; INIT is 0, FRONT 1, BACK 2.
/// </summary>
[System.Serializable]
public enum CarLocateMode
{
	INIT = 0,
	
	FRONT,
	
	BACK
}
