/*
 * Holds the identity used for high-score queries. Initial replaces the device id with the first
 * non-empty network hardware address, and GameManager calls queryScore when the score view opens.
 */
using System;
using System.Net.NetworkInformation;
using UnityEngine;

[Serializable]
public class HighScoresRecord  {
	private string _appid;
	private string _deviceId;
	private string url;
	private string scoreText;
	public HighScoresRecord()
	{
		_appid = "YOUR_APP_ID";
		_deviceId = "default";
		url = "http://leaderboard.lorratia.example/games/daily.php";
		scoreText = string.Empty;		
   	}
	public virtual void Initial() {
		_deviceId = GetMacAddress();
	}
	
	/// <summary>
	/// Returns the first interface whose address text is non-empty, in the order the system lists
	/// them, and falls back to "default" when there is none.
	/// </summary>
	private string GetMacAddress()
    {
         NetworkInterface[] Interface = NetworkInterface.GetAllNetworkInterfaces();
         foreach (NetworkInterface NI in Interface)
         {
             PhysicalAddress address = NI.GetPhysicalAddress();
             if (!address.ToString().Equals(string.Empty))
             {
                 string MACAddress = address.ToString();                 
                 return MACAddress;
             }
         }
         return "default";
   }
	public virtual void queryScore(int mode, int offset, int count) {
		
	}
}
