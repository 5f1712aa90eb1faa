/*
 * Loads and saves high scores, per-fruit counts and a word of bit flags through PlayerPrefs, and
 * reports achievements and a leaderboard score. Start reads up to five score keys, a count for
 * each fruit listed in GameSettings, and the flags. Other code replaces the collections through
 * the setters. Save writes everything back and flushes it. Save relies on Start having created the
 * collections, and Start needs GameSettings already available.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SaveDataManager : MonoBehaviour
{
    private static SaveDataManager instance;

    /// <summary>
    /// Scores by rank. Index 0 is the entry checked against achievement thresholds and sent to the
    /// leaderboard.
    /// </summary>
    private List<int> scoreList;
    /// <summary>
    /// Maps fruit type to collected count. Start adds only counts above zero, so having a key is
    /// what counts as having got that fruit.
    /// </summary>
    private Dictionary<GameSettings.FruitData.Type, int> numOfGotFruits;

    [SerializeField]
    GameSettings.FruitData.Type[] famousFruits;
    [SerializeField]
    GameSettings.FruitData.Type[] rareFruits;

    /// <summary>
    /// One bit per GameFlag value, taken modulo 32.
    /// </summary>
    private int flags;

    [SerializeField]
    string keyFlags = "flags";
    [SerializeField]
    string keyScore = "score_";

    public static SaveDataManager Get()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public List<int> GetScoreList()
    {
        return scoreList;
    }

    public void SetScoreList(List<int> scoreList)
    {
        // Keeps the caller's list reference, so later changes to that list are what Save writes.
        this.scoreList = scoreList;
    }

    public Dictionary<GameSettings.FruitData.Type, int> GetNumOfGotFruits()
    {
        return numOfGotFruits;
    }

    public List<GameSettings.FruitData.Type> GetTypesOfGotFruits()
    {
        List<GameSettings.FruitData.Type> types = new List<GameSettings.FruitData.Type>();
        foreach (var type in numOfGotFruits.Keys) {
            types.Add(type);
        }
        return types;
    }

    public void SetNumOfGotFruits(Dictionary<GameSettings.FruitData.Type, int> numOfGotFruits)
    {
        this.numOfGotFruits = numOfGotFruits;
    }

    public void Save()
    {
        // Evaluated once, so every Social call below is skipped unless the user is signed in on
        // iPhone.
        bool isReportEnabled = Social.localUser.authenticated && Application.platform == RuntimePlatform.IPhonePlayer;

        // score
        for (int i = 0; i < scoreList.Count; ++i)
        {
            // Only scoreList.Count keys are written. Keys for higher ranks from an earlier, longer
            // list remain stored.
            string key = GetKeyScore(i);
            PlayerPrefs.SetInt(key, scoreList[i]);
        }

        if (scoreList.Count > 0 && isReportEnabled) {
            // These are separate ifs rather than else-if, so a score of 60000 reports both the
            // 10000 and the 50000 achievements.
            if (scoreList[0] >= 10000) {
                Social.ReportProgress("achievement.get10000points", 100, null);
            } if (scoreList[0] >= 50000) {
                Social.ReportProgress("achievement.get50000points", 100, null);
            } if (scoreList[0] >= 100000) {
                Social.ReportProgress("achievement.get100000points", 100, null);
            } if (scoreList[0] >= 150000) {
                Social.ReportProgress("achievement.get150000points", 100, null);
            }
            Social.ReportScore(scoreList[0], "score001", null);
        }

        // famous fruits
        int famousAllCount = famousFruits.Length;
        int famousGetCount = 0;
        foreach (var item in famousFruits) {
            if (numOfGotFruits.ContainsKey(item)) {
                famousGetCount++;
            }
        }
        if (isReportEnabled) {
            // Integer division truncates: 2 of 3 famous fruits gives 200 / 3 = 66 percent.
            Social.ReportProgress("achievement.getcommonfruit", 100 * famousGetCount / famousAllCount, null);
        }

        // rare fruits
        int rareFruitAllCount = rareFruits.Length;
        int rareFruitGetCount = 0;
        foreach (var item in rareFruits) {
            if (numOfGotFruits.ContainsKey(item)) {
                rareFruitGetCount++;
            }
        }
        if (isReportEnabled) {
            Social.ReportProgress("achievement.getrareFruits", 100 * rareFruitGetCount / rareFruitAllCount, null);
        }

        // A float here keeps the combined percentage fractional: 3 of 8 fruits gives 300 / 8.0 =
        // 37.5.
        float allFruitsCount = famousAllCount + rareFruitAllCount;
        int allGetCount = famousGetCount + rareFruitGetCount;
        if (isReportEnabled) {
            Social.ReportProgress("achievement.getallfruits", 100 * allGetCount / allFruitsCount, null);
        }

        // num of got fruits
        foreach (var pair in numOfGotFruits)
        {
            // Each count is stored under the fruit's name from GameSettings, the same key that
            // Start reads back.
            PlayerPrefs.SetInt(GameSettings.Get().GetTypeFruit(pair.Key).name, pair.Value);
        }

        // flags
        PlayerPrefs.SetInt(keyFlags, flags);

        PlayerPrefs.Save();
    }

	void Start()
	{
        // score
        scoreList = new List<int>();
        // Ranks 0 to 4 are read. Missing keys are skipped, so later ranks move down and the list
        // can hold fewer than five entries.
        for (int i = 0; i < 5; ++i)
        {
            string key = GetKeyScore(i);
            if (PlayerPrefs.HasKey(key)) {
                scoreList.Add(PlayerPrefs.GetInt(key));
            }
        }

        // num of got fruits
        numOfGotFruits = new Dictionary<GameSettings.FruitData.Type, int>();
        foreach (var fruitData in GameSettings.Get().GetFruitDatas())
        {
            // GetInt returns 0 for a missing key, so fruits never saved stay out of the
            // dictionary.
            int num = PlayerPrefs.GetInt(fruitData.name);
            if (num > 0)
                numOfGotFruits[fruitData.type] = num;
        }

        // flags
        flags = PlayerPrefs.GetInt(keyFlags);
    }

    public string GetKeyScore(int rank)
    {
        // The rank is zero-padded to two digits, so rank 3 gives score_03 with the default prefix.
        return keyScore + rank.ToString("D2");
    }

    public int GetFlags()
    {
        return flags;
    }
    public void SetFlags(int flags)
    {
        this.flags = flags;
    }

    public void OnFlag(GameFlag flag)
    {
        // Masking with 31 keeps the shift within 0..31, so flag value 33 shares bit 1 with value
        // 1.
        flags = flags | (1 << ((int)flag & 31));
    }
    public void OffFlag(GameFlag flag)
    {
        flags = flags & (~(1 << ((int)flag & 31)));
    }
    public bool IsOnFlag(GameFlag flag)
    {
        return (flags & (1 << ((int)flag & 31))) != 0;
    }
    public bool IsOffFlag(GameFlag flag)
    {
        return !IsOnFlag(flag);
    }
}
