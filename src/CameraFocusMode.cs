/*
 * Three serializable camera focus states, with None as zero default.
 */
using System;

[Serializable]
public enum CameraFocusMode
{
	None,
	SelectCar,
	StartGame
}
