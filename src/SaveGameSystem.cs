using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class SaveGameSystem : MonoBehaviour
{
    static SavedData savedData;
    static SaveGameSystem instance;

    static string FILENAME = "Main";

    static float lastStamp;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this);
        savedData = LoadGame();
        //Si savedData es nulo se crea de nuevo y se le da todos los valores por default
        if (savedData == null)
        {
            savedData = new SavedData();

            PlayerPrefs.SetFloat("SecondsPlayed", 0);
            lastStamp = Time.time;

            SaveGame();
        }
    }

    void Start()
    {
        SaveGame();
    }

    public static void cloudLoad()
    {
        Debug.Log("=========== Attempting cloud load...");
#if UNITY_ANDROID
        AndroidSaveSystem.instance.OpenSavedGame();
#endif
    }

    public static void cloudSave()
    {
        byte[] saveBinary = GetSaveBinary();
#if UNITY_ANDROID

        AndroidSaveSystem.instance.SaveGame(saveBinary, new System.TimeSpan((long)PlayerPrefs.GetFloat("SecondsPlayed") * 1000 * 10000));
#endif
        PlayerPrefs.SetFloat("LastCloudSave", PlayerPrefs.GetFloat("SecondsPlayed"));
    }

    public static bool SaveGame()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = new FileStream(GetSavePath(), FileMode.Create))
        {
            try
            {
                bf.Serialize(file, savedData);
            }
            catch (Exception ex)
            {
                Debug.Log("Exception2: " + ex);
                return false;
            }
        }

        PlayerPrefs.SetFloat("SecondsPlayed", PlayerPrefs.GetFloat("SecondsPlayed", 0) + (Time.time - lastStamp));
        lastStamp = Time.time;

        return true;
    }

    public static SavedData LoadGame()
    {
        if (!DoesSaveGameExist())
            return null;

        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = new FileStream(GetSavePath(), FileMode.Open))
        {
            try
            {
                SavedData data = bf.Deserialize(file) as SavedData;
                lastStamp = Time.time;

                return data;
            }
            catch (Exception ex)
            {
                Debug.Log("Exception: " + ex);
                return null;
            }
        }
    }

    public static bool DeleteSaveGame()
    {
        try
        {
            File.Delete(GetSavePath());
            savedData = new SavedData();
        }
        catch (Exception ex)
        {
            Debug.Log("Exception1: " + ex);
            return false;
        }

        return true;
    }

    public static bool DoesSaveGameExist()
    {

        return File.Exists(GetSavePath());
    }

    static string GetSavePath()
    {

        return Path.Combine(Application.persistentDataPath, FILENAME + ".artiks");
    }

    public static byte[] GetSaveBinary()
    {
        Debug.Log("============ GetSaveBinary()");
        SaveGame();
        return File.ReadAllBytes(GetSavePath());
    }

    public static void SetSaveBinary(byte[] data)
    {
        Debug.Log("============ SetSaveBinary(" + data.Length + ")");
        if (data.Length == 0)
        {
            Debug.Log("============ New cloud save file, skipping.");
            return;
        }
        File.WriteAllBytes(GetSavePath(), data);
        // Unos datos que no se pueden leer no reemplazan la partida local: se vuelve a guardar
        savedData = LoadGame() ?? savedData;
        SaveGame();
    }

    public static string getUnlockedCatsRaw()
    {
        return savedData.nogaNets;
    }

    public static int getHighscore()
    {
        return savedData.WiFi;
    }

    public static int getTotalScore()
    {
        return savedData.totalWi;
    }


    public static int getCoins()
    {
        return savedData.plata;
    }

    public static DateTime getNextDaily()
    {
        return savedData.nextDaily;
    }

    public static int getDailysConsumed()
    {
        return savedData.corrPrice;
    }

    public static int getTimesPlayed()
    {
        return savedData.timesPlayed;
    }

    public static float getGameVer()
    {
        return savedData.gameVer;
    }

    public static bool getNoAds()
    {
        return savedData.noAds;
    }

    public static bool getNoMoreRent()
    {
        return savedData.noMoreRent;
    }

    // Setters 
    public static void setHighscore(int value)
    {
        savedData.WiFi = value;
        SaveGame();
    }

    public static void setTotalScore(int value)
    {
        savedData.totalWi = value;
        SaveGame();
    }

    public static void setCoins(int value)
    {
        savedData.plata = value;
        SaveGame();
    }

    public static void setNextDaily(DateTime value)
    {
        savedData.nextDaily = value;
        SaveGame();
    }

    public static void setDailysConsumed(int value)
    {
        savedData.corrPrice = value;
        SaveGame();
    }

    public static void setTimesPlayed(int value)
    {
        savedData.timesPlayed = value;
        SaveGame();
    }

    public static void setGameVer(float value)
    {
        savedData.gameVer = value;
        SaveGame();
    }

    public static void setNoAds(bool value)
    {
        savedData.noAds = value;
        SaveGame();
    }

    public static void setNoMoreRent(bool value)
    {
        savedData.noMoreRent = value;
        SaveGame();
    }
    // Methodes

    public static int[] getUnlockedCats()
    {
        string[] arr = savedData.nogaNets.Split('*');
        int[] unlockedCats = new int[arr.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            unlockedCats[i] = int.Parse(arr[i]);
        }

        return unlockedCats;
    }

    public static bool hasCat(int catNumber)
    {
        return Array.IndexOf(getUnlockedCats(), catNumber) > -1;
    }

    public static void unlockCat(int catNumber)
    {
        if (hasCat(catNumber))
            return;

        savedData.nogaNets += "*" + catNumber;

        SaveGame();
    }

    public static void overwriteUnlockedCats(string value)
    {
        savedData.nogaNets = value;
        SaveGame();
    }
}
