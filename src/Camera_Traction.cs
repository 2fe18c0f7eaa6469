/*
 * Four serializable camera traction values; RunCar is the zero default.
 */
using System;

[Serializable]
public enum Camera_Traction
{
	RunCar,
	Auto,
	EngineCar,
	None
}
