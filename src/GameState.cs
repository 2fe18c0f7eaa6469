[System.Serializable]
public enum GameState
{
	LOADING_TEXTURE = 0,
	
	READY_PLAY,
	
	PAUSE,
	
	STOP,
	
	PLAYING = 5,
	
	GAME_OVER,
	
	GAME_MENU,
	
	SELECT_CAR,
	
	MORE_GAME,
	
	SCORE,
	
	REPLAY_PAUSE
}
