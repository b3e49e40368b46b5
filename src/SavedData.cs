/*
 * Serializable save record holding the defaults of a fresh game; its gameVer default is what
 * HUDScript compares against the stored version.
 */
using System;
 

[Serializable()]
public class SavedData : SaveGame
{
    public int WiFi {get; set;}

    public int plata = 0;
    public int corrPrice = 0;
    public int timesPlayed = 0;
    public int totalWi = 0;
    public string nogaNets = "0*1";

    public bool noAds = false;
    public bool noMoreRent = false;
    public DateTime nextDaily = DateTime.Now;
    
    public float gameVer = 0.01f;

}
