/// <summary>
/// Serializable enum naming three car lights, numbered 0 to 2 in order.
/// </summary>
[System.Serializable]
internal enum CarLight
{
	TaillightL = 0,
	
	TaillightR,
	
	LightRed,
}
