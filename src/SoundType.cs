/// <summary>
/// Serializable enum of five sound kinds, numbered 0 to 4 in order.
/// </summary>
[System.Serializable]
public enum SoundType
{
	CAR_TURN = 0,
	
	HURT,
	
	RUN,

	BG,
	
	SOUND321
}
