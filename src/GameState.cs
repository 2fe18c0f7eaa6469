/// <summary>
/// Serializable game-state enum; RUNNING is set to 5, so 4 is unnamed.
/// </summary>
[System.Serializable]
public enum GAMESTATE
{
	LOADING = 0,
	
	EMERGE,
	
	PAUSE,
	
	STOP,
	
	RUNNING = 5,
	
	GAMEOVER,
	
	READY,
	
	SHOP,
	
	MORE,
	
	SCORE,
	
	REPLAY
}
