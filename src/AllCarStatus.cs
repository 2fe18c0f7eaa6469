/*
 * Four fixed car entries, indexed 0 to 3 through ALL_STATUS, with price and ratings rising from S0
 * to S3.
 */
using System;

[Serializable]
public class AllCarStatus
{
	static CarStatus S0 = new CarStatus(1, 140, 6f, 280f, 0, 0.1f, 0.5f, 0, 3, 1, 2, false);
	static CarStatus S1 = new CarStatus(2, 150, 8f, 373.3f, 5000, 0.15f, 0.5f, 0, 3, 2, 2, false);
	static CarStatus S2 = new CarStatus(2, 160, 10f, 466.7f, 35000, 0.2f, 0.5f, 1, 4, 3, 3, true);
	static CarStatus S3 = new CarStatus(3, 180, 12f, 560f, 60000, 0.25f, 0.5f, 1, 5, 4, 5, true);

	/// <summary>
	/// This must stay below S0 to S3, because static fields initialise in textual order and an
	/// earlier placement would store nulls.
	/// </summary>
	public static CarStatus[] ALL_STATUS = new CarStatus[]{S0, S1, S2, S3};
}
