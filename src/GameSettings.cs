/*
 * Holds the game's tuning values, sound clips and per-fruit and per-level tables as inspector-set
 * fields, and hands them out through read-only getters. Get returns the shared instance. Awake
 * sets that instance to the component in the scene. If no instance has woken yet, Get clones the
 * default settings object from GameManager, keeps the clone across scene loads and prefixes its
 * name with "(Debug)". FruitData describes one fruit type's scoring, when it may appear, how it
 * falls and which sounds it plays. LevelData gives one level's qualifying score, fruit count and
 * timer speed.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
	/// <summary>
	/// Set by Awake or by Get's fallback. The most recent Awake overwrites whatever was stored
	/// before, including a debug clone.
	/// </summary>
	static GameSettings instance;
	
	[System.Serializable]
	public class FruitData
	{
		public enum Type {
			Apple		= 0,
			Banana	= 1,
			Clock		= 2,
			Grape		= 3,
			Melon		= 4,
			Nikukyuu	= 5,
			Orange	= 6,
			Pine		= 7,
			Spider	= 8,
			StrawBerry	= 9,
			WaterMelon	= 10,
			Passion		= 11,
			Dragon	= 12,
			Peach 	= 13,
			Cherry	= 14,
			BlueApple	= 15,
			
			/// <summary>
			/// Max is one past the last real type (BlueApple = 15), so it equals the number of real
			/// types. No FruitData entry should use it.
			/// </summary>
			Max = 16,
		}
		public Type type;
		public string name;
		public int bonusScore;
		public float bonusTime;
		public int scoreForAppear;
		public int timeForAppear;
		
		public int levelNecessityAppear;
		public int levelLimitAppear;

		public float secAppearSpan;
		public int scoreAppearSpan;
		public float secAppearWait;
		
		public float speedYFall;
		public float speedXFall;
		public float speedAngleZFallFruit;
		public int rarity;
		
		public AudioClip seAppear;
		public AudioClip seGet;
		
		/// <summary>
		/// True when the entry gives any bonus score or time. Nikukyuu is always positive, whatever
		/// its bonuses are. For example, an entry with bonusScore -50 and bonusTime 0 returns false
		/// unless its type is Nikukyuu.
		/// </summary>
		public bool IsPositiveFruit()
		{
			return (bonusScore > 0) || (bonusTime > 0f) || (type == Type.Nikukyuu);
		}
		
		/// <summary>
		/// Only Spider, Clock and Nikukyuu are excluded, so every other type counts as a fruit.
		/// </summary>
		public bool IsFruit()
		{
			return (type != Type.Spider) && (type != Type.Clock) && (type != Type.Nikukyuu);
		}
	}
	
	[System.Serializable]
	public class LevelData
	{
		public int scoreQualifyNext;
		public int numOfFallFruits;
		
		public float secTimerSpeed;
	}
	
	[SerializeField] bool isFallClockAtLevelUp;
	[SerializeField] float secFinishTime;
	[SerializeField] float secFallFruitSpan;
	[SerializeField] float secFallFruitInterval;
	[SerializeField] int numOfComboForShake;
	[SerializeField] float secDealyFallFruitsInShake;
	[SerializeField] int scoreForFallClockMin;
	[SerializeField] int scoreForFallClockMax;
	[SerializeField] float rateScoreOfFallClockNext;
	
	[SerializeField] float secWaitForSlowMotion;
	[SerializeField] float secSlowMotion;
	[SerializeField] float timeScaleSlowMotion;
	
	[SerializeField] float heightGround;
	[SerializeField] float heightResultCollision;
	[SerializeField] float heightFallOut;
	
	[SerializeField] float reflectionCoefficient;
	[SerializeField] float reflectionCoefficientSpeedAngleZ;
	[SerializeField] float speedGravity;
	[SerializeField] int numOfFruitBounds;
	[SerializeField] bool isFadeOutInLastBound;
	
	[SerializeField] int numOfSpiderBounds;
	
	[SerializeField] float deviationOfFallSpan;
	
	[SerializeField] float secWaitForFallFruitMin;
	[SerializeField] float secWaitForFallFruitMax;
	
	[SerializeField] float hightLimitFallSpider;
	
	[SerializeField] float vecYFromBeginInAppear;
	[SerializeField] float secForRiseSpider;
	
	[SerializeField] float rateAngleZFallFruit;
	[SerializeField] float rateSecAppearFruitSpan;
	
	[SerializeField] float timePenaltyFallOut;
	[SerializeField] float pitchUpOfCombo;
	
	[SerializeField] float heightAppearFruitInResult;
	[SerializeField] float speedForFixFruit;
	[SerializeField] float speedAngleZForFixFruit;
	[SerializeField] float secWaitForFixFruit;
	
	[SerializeField] AudioClip  seFallOut;
	[SerializeField] AudioClip  seShakeWood;
	
	[SerializeField] AudioClip seFinish;
	[SerializeField] AudioClip seBestRecord;
	[SerializeField] AudioClip  seScoreCount;
	[SerializeField] AudioClip  seRankCount;
	[SerializeField] AudioClip  seRankIn;
	[SerializeField] AudioClip  seButton;
	[SerializeField] AudioClip  seGotoGame;
	[SerializeField] AudioClip  seLevelUp;
	
	[SerializeField] AudioClip  seSwingLeaf;
	[SerializeField] AudioClip  seGetFruit;
	[SerializeField] AudioClip  seGameStart;
	
	
	[SerializeField] AudioClip  bgmTitle;
	[SerializeField] AudioClip  bgmInGame;
	[SerializeField] AudioClip  bgmResultNormal;
	[SerializeField] AudioClip  bgmResultRecord;
	
	[SerializeField] FruitData[]	fruitDatas;
	
	[SerializeField] LevelData[]	levelDatas;
	
	[SerializeField] FruitData.Type[]	fruitTypesInFever;
#region Static Func
		
	/// <summary>
	/// The fallback clone is made only when no instance exists. It requires GameManager.Get() to be
	/// available at that moment, and it survives later scene loads.
	/// </summary>
	public static GameSettings Get()
	{
		if (instance == null) {
			instance = Instantiate(GameManager.Get().GetSettingsDefault()) as GameSettings;
			DontDestroyOnLoad(instance.gameObject);
			instance.name = "(Debug)" + instance.name;
		}
		return instance;
	}

	public bool IsFallClockAtLevelUp()
	{
		return isFallClockAtLevelUp;
	}

	public float GetSecFinishTime()
	{
		return secFinishTime;
	}

	public float GetSecFallFruitSpan()
	{
		return secFallFruitSpan;
	}

	public float GetSecFallFruitInterval()
	{
		return secFallFruitInterval;
	}

	public int GetNumOfComboForShake()
	{
		return numOfComboForShake;
	}
	
	public float GetSecDelayFallFruitsInShake()
	{
		return secDealyFallFruitsInShake;
	}

	public int GetScoreForFallClockMin()
	{
		return scoreForFallClockMin;
	}
	
	public int GetScoreForFallClockMax()
	{
		return scoreForFallClockMax;
	}

	public float GetRateScoreOfFallClockNext()
	{
		return rateScoreOfFallClockNext;
	}

	public float GetSecWaitForSlowMotion()
	{
		return secWaitForSlowMotion;
	}
	
	public float GetSecSlowMotion()
	{
		return secSlowMotion;
	}
	
	public float GetTimeScaleSlowMotion()
	{
		return timeScaleSlowMotion;
	}
	
	public float GetHeightGround()
	{
		return heightGround;
	}
	
	public float GetResultCollisionHeight()
	{
		return heightResultCollision;
	}
	
	public float GetHeightFallOut()
	{
		return heightFallOut;
	}
	
	public float GetReflectionCoefficient()
	{
		return reflectionCoefficient;
	}
	
	public float GetReflectionCoefficientSpeedAngleZ()
	{
		return reflectionCoefficientSpeedAngleZ;
	}
	
	public float GetSpeedGravity()
	{
		return speedGravity;
	}
	
	/// <summary>
	/// The int count is converted to float on return, so callers receive a float.
	/// </summary>
	public float GetNumOfFruitBounds()
	{
		return numOfFruitBounds;
	}
	
	public bool IsFadeOutInLastBound()
	{
		return isFadeOutInLastBound;
	}

	/// <summary>
	/// Same int-to-float conversion as GetNumOfFruitBounds.
	/// </summary>
	public float GetNumOfSpiderBounds()
	{
		return numOfSpiderBounds;
	}

	public float GetDeviationOfFallSpan()
	{
		return deviationOfFallSpan;
	}

	public float GetSecWaitForFallFruitMin()
	{
		return secWaitForFallFruitMin;
	}

	public float GetSecWaitForFallFruitMax()
	{
		return secWaitForFallFruitMax;
	}

	public float GetHightLimitFallSpider()
	{
		return hightLimitFallSpider;
	}

	public float GetVecYFromBeginInAppear()
	{
		return vecYFromBeginInAppear;
	}

	public float GetSecForRiseSpider()
	{
		return secForRiseSpider;
	}

	public float GetRateAngleZFallFruit()
	{
		return rateAngleZFallFruit;
	}
	
	public float GetRateSecAppearFruitSpan()
	{
		return rateSecAppearFruitSpan;
	}
	
	public float GetTimePenaltyFallOut()
	{
		return timePenaltyFallOut;
	}
	
	public float GetPitchUpOfCombo()
	{
		return pitchUpOfCombo;
	}
	
	public float GetHeightAppearFruitInResult()
	{
		return heightAppearFruitInResult;
	}
	
	public float GetSpeedForFixFruit()
	{
		return speedForFixFruit;
	}
	
	public float GetSpeedAngleZForFixFruit()
	{
		return speedAngleZForFixFruit;
	}
	
	public float GetSecWaitForFixFruit()
	{
		return secWaitForFixFruit;
	}
	
	public AudioClip GetSEFallOut()
	{
		return seFallOut;
	}
	
	public AudioClip GetSEShakeWood()
	{
		return seShakeWood;
	}
	
	public AudioClip GetSEFinish()
	{
		return seFinish;
	}
	
	public AudioClip GetSEBestRecord()
	{
		return seBestRecord;
	}
	
	public AudioClip GetSEScoreCount()
	{
		return seScoreCount;
	}
	
	public AudioClip GetSERankCount()
	{
		return seRankCount;
	}
	
	public AudioClip GetSERankIn()
	{
		return seRankIn;
	}
	
	public AudioClip GetSEButton()
	{
		return seButton;
	}
	
	public AudioClip GetSEGotoGame()
	{
		return seGotoGame;
	}
	
	public AudioClip GetSELevelUp()
	{
		return seLevelUp;
	}
	
	public AudioClip GetSESwingLeaf()
	{
		return seSwingLeaf;
	}
	
	public AudioClip GetSEGetFruit()
	{
		return seGetFruit;
	}
	
	public AudioClip GetSEGameStart()
	{
		return seGameStart;
	}
	
	
	public AudioClip GetBGMTitle()
	{
		return bgmTitle;
	}
	
	public AudioClip GetBGMInGame()
	{
		return bgmInGame;
	}
	
	public AudioClip GetBGMResultNormal()
	{
		return bgmResultNormal;
	}
	
	public AudioClip GetBGMResultRecord()
	{
		return bgmResultRecord;
	}
	
	public FruitData[]	GetFruitDatas()
	{
		return fruitDatas;
	}
	
	public int NumOfLevelDatas()
	{
		return levelDatas.Length;
	}
	
	/// <summary>
	/// Indexes the array directly, so level is zero-based and must be below NumOfLevelDatas(). An
	/// out-of-range level throws IndexOutOfRangeException.
	/// </summary>
	public LevelData GetLevelData(int level)
	{
		return levelDatas[level];
	}
	
	public FruitData.Type[]  GetFruitTypesInFever()
	{
		return fruitTypesInFever;
	}
	
	/// <summary>
	/// Linear scan in array order; if two entries share a type, the first one wins. Returns null
	/// when no entry matches, for example for Type.Max. LeafPanelController.FallFruit reads
	/// secAppearWait from the result directly, so every type that gets swung needs an entry.
	/// </summary>
	public FruitData GetTypeFruit(FruitData.Type type)
	{
		foreach(FruitData fruits in fruitDatas) {
			if(fruits.type == type) {
				return fruits;
			}
		}
		return null;
	}
	
#endregion Static Func	
	
#region UnityMethods
	/// <summary>
	/// The scene's component replaces any earlier instance, including a clone made by Get.
	/// </summary>
	void Awake ()
	{
 		instance = this;
 	}
	
	// Update is called once per frame
	void Update () {
	}
#endregion UnityMethods
}
