/*
 * Drives one falling catchable object (a fruit, the Nikukyuu item or a spider) through a small
 * state machine. Appear loads the item's settings, gives it a starting velocity and picks the
 * first state. Update moves and spins the object by speedMove and speedAngleZ, adds gravity in
 * falling states, then runs per-state logic: fading in from black, bouncing on the ground, pushing
 * against other objects on the result screen, and swinging the spider on its string. Catch reports
 * score, time and combo to GameManager and switches to GetOut or RiseSpider. GetOut, RiseSpider
 * and FallOut end in DelayOut, which destroys the object, and tutorial coroutines set save flags
 * so each tutorial plays once.
 */
using UnityEngine;
using System.Collections;

public class FruitPanelController : MonoBehaviour
{
	/// <summary>
	/// Each value selects entry actions in SetState and per-frame behaviour in Update.
	/// </summary>
	private enum State
	{
		None,
		Appear,
		FallInGame,
		FallInResult,
		Fixed,
		FallOut,
		GetOut,
		FallSpider,
		RiseSpider,
		Max,
	}

	/// <summary>
	/// Until Appear is called, Update moves by zero speed and no state branch runs.
	/// </summary>
	State state = State.None;

	/// <summary>
	/// Spawn position recorded by Appear. The fade-in distance and the spider's string length are
	/// measured from it, and RiseSpider tweens back to it.
	/// </summary>
	Vector3 posBegin;
	/// <summary>
	/// Position at the end of the previous Update, used to find this frame's direction of motion
	/// for the spider swing.
	/// </summary>
	Vector3 posBefore;

	/// <summary>
	/// Seconds since the last SetState, which resets it on every change.
	/// </summary>
	float countState;

	/// <summary>
	/// Seconds the speed has stayed below the fix threshold in FallInResult. It is reset on
	/// entering that state and whenever the speed rises again.
	/// </summary>
	float secFixCount;

	[SerializeField]
	UISprite spriteString;
	[SerializeField]
	UISprite spriteFruit;
	GameSettings.FruitData fruitData;
	/// <summary>
	/// Velocity in local units per second, added to localPosition every frame.
	/// </summary>
	Vector3 speedMove;
	/// <summary>
	/// Spin in degrees per second, added to the z angle every frame.
	/// </summary>
	float speedAngleZ;
	/// <summary>
	/// Only set for the spider: the farthest it may hang from posBegin.
	/// </summary>
	float lengthString;

	[SerializeField]
	BonusPanelController bonusPanelPrefab;

	[SerializeField]
	float scaleGetOut;
	[SerializeField]
	float secGetOut;

	/// <summary>
	/// Set once the spider reaches the end of its string, which allows a level-up to start the
	/// rise.
	/// </summary>
	bool isBounded;
	float numOfBounds;
	/// <summary>
	/// Drop distance over which the colour fades from black to white in Appear.
	/// </summary>
	float vecYFromBeginInAppear;
	float reflectionCoefficient;
	float reflectionCoefficientSpeedAngleZ;
	GameManager gameManager;

	/// <summary>
	/// Bounces so far (ground, string or other objects). Other objects read it to decide whether
	/// this one can be pushed against in the result screen.
	/// </summary>
	int numCountBounds;
	[SerializeField]
	float secFallOut;

	/// <summary>
	/// Minimum centre distance kept between two objects in the result screen.
	/// </summary>
	[SerializeField]
	float distOfBounding;

	[SerializeField]
	float angleSpiderSwingMax;
	[SerializeField]
	float rateSpiderSwingLerp;
	[SerializeField]
	float rateSpiderRiseLerp;

	[SerializeField]
	float secRiseSpider;
	[SerializeField]
	UITweener.Method methodRiseSpider;

	/// <summary>
	/// Runs the entry actions for the new state first and only then stores it, so code started here
	/// still sees the old state. Every call also resets countState.
	/// </summary>
	void SetState(State state)
	{
		switch (state)
		{
		case State.Appear:
			{
				// The collider stays off while fading in. Update turns it back on when Appear
				// ends, if the matching tutorial is already done.
				DisableGet();

				// Starts black so that Update can brighten it as it drops.
				spriteFruit.color = Color.black;

				if (spriteString != null)
				{
					spriteString.color = Color.black;
				}
			}
			break;
		case State.FallInGame:
			{
				// Tutorials only start when a GameManager exists.
				if (gameManager != null)
				{
					if (fruitData.type == GameSettings.FruitData.Type.Nikukyuu)
					{
            //にくきゆーだったらチュートリアル
						if (SaveDataManager.Get().IsOffFlag(GameFlag.Tutorial_Nikukyuu))
						{
							StartCoroutine(CoTutorial_FruitGet(GameFlag.Tutorial_Nikukyuu));
						}
					}
					else
					{
          	//フルーツゲットチュートリアル
						if (SaveDataManager.Get().IsOffFlag(GameFlag.Tutorial_GetFruit))
						{
							StartCoroutine(CoTutorial_FruitGet(GameFlag.Tutorial_GetFruit));
						}
					}
				}
			}
			break;
		case State.FallInResult:
			{
        //リザルトで止める
				speedMove = Vector3.zero;
				// Result-screen objects can't be caught, so the collider goes off.
				spriteFruit.gameObject.collider.enabled = false;
				secFixCount = 0f;
			}
			break;
		case State.Fixed:
			{
        //いちじていし
				if (this.transform.localPosition.y > gameManager.GetResultGroundHeight())
				{
					gameManager.SetResultGroundHeight(this.transform.localPosition.y);
				}
				speedMove = Vector3.zero;
				speedAngleZ = 0;
			}
			break;
		case State.FallOut:
			{
        //落ちた
				if (fruitData.bonusScore > 0 && gameManager != null)
				{
					gameManager.FailedGetFruit();	//諦めにカウント
					gameManager.AddSecBonusTime(GameSettings.Get().GetTimePenaltyFallOut());
				}
				DisableGet();

        //色透明にする
				TweenColor.Begin(spriteFruit.gameObject, secFallOut, Color.clear);
				StartCoroutine(DelayOut(secFallOut));
			}
			break;
		case State.GetOut:
			{
				//とれたよ
        //画像
				spriteFruit.spriteName = "fruit_" + fruitData.name + "_out";
				spriteFruit.MakePixelPerfect();
				DisableGet();

				TweenColor.Begin(spriteFruit.gameObject, secGetOut, Color.clear);
        //でっかくする
				TweenScale.Begin(gameObject, secGetOut, transform.localScale * scaleGetOut);
				speedMove = Vector3.zero;
				speedAngleZ = 0;

				StopCoroutine("DelayOut");
				StartCoroutine(DelayOut(secGetOut));
			}
			break;

		case State.FallSpider:
			{
				if (gameManager != null && SaveDataManager.Get().IsOffFlag(GameFlag.Tutorial_Spider))
				{
					StartCoroutine(CoTutorial_FallSpider());
				}
			}
			break;
		case State.RiseSpider:
			{
				DisableGet();
				speedMove = Vector3.zero;
        //上に上がる
				TweenPosition.Begin(gameObject, secRiseSpider, posBegin).method = methodRiseSpider;
        //だんだん透明になる
				TweenColor.Begin(spriteFruit.gameObject, secRiseSpider, Color.clear);
        //消す
				StartCoroutine(DelayOut(secRiseSpider));
			}
			break;
		}
		countState = 0;
		this.state = state;
	}

	/// <summary>
	/// Fixed, GetOut and RiseSpider get no gravity, so their speed stays as SetState left it.
	/// </summary>
	bool IsGravityState()
	{
		//重力による加速度を発生させるか？
		return (state == State.Appear ||
			state == State.FallInGame ||
			state == State.FallInResult ||
			state == State.FallOut ||
			state == State.FallSpider);
	}

	bool IsFixedState()
	{
		//完全に止まっているか？
		return (state == State.Fixed);
	}

	public UISprite GetFruitSprite()
	{
		return spriteFruit;
	}

	//取れる状態対応
	public void EnableGet()
	{
		spriteFruit.gameObject.collider.enabled = true;
	}

	public void DisableGet()
	{
		spriteFruit.gameObject.collider.enabled = false;
	}

  //とんでくる
	public void Appear(GameSettings.FruitData.Type type)
	{
		fruitData = GameSettings.Get().GetTypeFruit(type);

		speedMove = Vector3.down * fruitData.speedYFall;
    //左右に角度をつけて動かす
		if (transform.localPosition.x > 0f)
		{
			speedMove += Vector3.left * UnityEngine.Random.value * fruitData.speedXFall;
		}
		else
		{
			speedMove += Vector3.right * UnityEngine.Random.value * fruitData.speedXFall;
		}

    //くもの場合はバウンド回数
		if (type == GameSettings.FruitData.Type.Spider)
		{
			// The spider gets no initial tilt or spin; it swings later in FallSpider.
			numOfBounds = GameSettings.Get().GetNumOfSpiderBounds();
			lengthString = GameSettings.Get().GetHightLimitFallSpider();
		}
		else
		{
			numOfBounds = GameSettings.Get().GetNumOfFruitBounds();
			//向きの変更
			transform.eulerAngles = new Vector3(0f, 0f, -Mathf.Atan2(-speedMove.x, -speedMove.y) * Mathf.Rad2Deg);
			//回転の速さ
			speedAngleZ = Utility.RandomRangePlusMinus(fruitData.speedAngleZFallFruit, GameSettings.Get().GetRateAngleZFallFruit());
		}

		posBegin = transform.localPosition;
    //くだものの画像
		spriteFruit.spriteName = "fruit_" + fruitData.name;
		spriteFruit.MakePixelPerfect();

    //リザルト画面必要？
		if (gameManager != null && gameManager.IsResult())
		{
			SetState(State.FallInResult);
		}
		else
		{
			SetState(State.Appear);
		}
	}

	/// <summary>
	/// Turns the collider off first so the same object can't be caught twice.
	/// </summary>
	void Catch()
	{
		spriteFruit.gameObject.collider.enabled = false;

		if (fruitData.seGet != null)
		{
			audio.clip = fruitData.seGet;
		}
		else
		{
			audio.clip = GameSettings.Get().GetSEGetFruit();
		}
		// Pitch rises with the combo, which is read before GotFruit adds to it. Example: a pitch
		// step of 0.1 with a combo of 3 gives 1.3.
		audio.pitch = 1f + GameSettings.Get().GetPitchUpOfCombo() * gameManager.GetNumOfCombo();
		audio.Play();

		if (fruitData.bonusScore > 0)
		{
			gameManager.GotFruit(fruitData.type);	//コンボ増やす
		}
		else if (fruitData.bonusScore < 0)
		{
			gameManager.FailedGetFruit();	//諦めにカウント
		}
		
    //ボーナスポジション
		WorldPanelController world = RootPanelController.Get().GetWorldPanel();
		// Converts the position inside the world panel to its parent's space, using the x scale
		// for every axis.
		Vector3 posBonus = transform.localPosition * world.transform.localScale.x + world.transform.localPosition;

		// At most one popup is shown: the score if it is nonzero, otherwise the time bonus.
		bool isFirst = true;
		if (fruitData.bonusScore != 0)
		{
			gameManager.AddScore(fruitData.bonusScore);
			if (isFirst)
			{
				BonusPanelController bonus = Instantiate(bonusPanelPrefab) as BonusPanelController;
				bonus.Disp(posBonus, fruitData.bonusScore.ToString());
				isFirst = false;
			}
		}
		if (fruitData.bonusTime != 0)
		{
			gameManager.AddSecBonusTime(fruitData.bonusTime);
			if (isFirst)
			{
				BonusPanelController bonus = Instantiate(bonusPanelPrefab) as BonusPanelController;
				bonus.Disp(posBonus, fruitData.bonusTime.ToString(), true);
				isFirst = false;
			}
		}

    //にくきゅうすぺしゃる
		switch (fruitData.type)
		{
		case GameSettings.FruitData.Type.Nikukyuu:
			{
        //にくきゅうゲットね
				gameManager.DispPush();
			}
			break;
		case GameSettings.FruitData.Type.Spider:
			{
				SetState(State.RiseSpider);
			}
			break;
		}
		// The spider has already switched to RiseSpider, so only other items leave through GetOut.
		if (fruitData.type != GameSettings.FruitData.Type.Spider)
		{
			SetState(State.GetOut);
		}
	}

	/// <summary>
	/// After the delay it also waits for any playing sound, so destroying the object doesn't cut
	/// off the catch or fall sound.
	/// </summary>
	IEnumerator DelayOut(float sec)
	{
		yield return new WaitForSeconds(sec);

		while (audio.isPlaying)
		{
			yield return 0;
		}

		Destroy(gameObject);
	}

  //めちゃくちゃ早い起動
	void Awake()
	{
		// GameManager.Get() is treated as possibly null throughout, hence the null checks.
		gameManager = GameManager.Get();
	}

  //かなりはやい初期化
	void Start()
	{
		vecYFromBeginInAppear = GameSettings.Get().GetVecYFromBeginInAppear();
		reflectionCoefficient = GameSettings.Get().GetReflectionCoefficient();
		reflectionCoefficientSpeedAngleZ = GameSettings.Get().GetReflectionCoefficientSpeedAngleZ();
	}

	/// <summary>
	/// Moves first, then measures from the spawn point and the previous position, adds gravity,
	/// runs the state logic, and finally stores posBefore and advances countState.
	/// </summary>
	void Update()
	{
    //スピードを移動させる
		transform.localPosition += speedMove * Time.deltaTime;
    //スピードを回転させる
		transform.eulerAngles += Vector3.forward * speedAngleZ * Time.deltaTime;

    //開始地点への方向
		Vector3 vecFromPosBegin = posBegin - transform.localPosition;
    //前フレームの位置への方向
		Vector3 vecFromPosBefore = posBefore - transform.localPosition;


		if (IsGravityState())
		{
      //くだものが落ちる座標を下に動かして重力をあたえて力をかさねる
			speedMove += Vector3.down * GameSettings.Get().GetSpeedGravity() * Time.deltaTime;
		}

    //状態ごとの動き
		switch (state)
		{
		case State.Appear:
			{
        //近い場合
				if (vecFromPosBegin.y < vecYFromBeginInAppear)
				{
          //開始地点からの距離で比率計算する
					float rate = Mathf.Max(0f, vecFromPosBegin.y / vecYFromBeginInAppear);
          //黒からはじめる色を計算できる
					Color color = Color.black + (Color.white - Color.black) * rate;
          //くだものの画像に色を反映
					spriteFruit.color = color;
          //文字もはじめる
					if (spriteString != null)
					{
						spriteString.color = color;
					}
				}
				else
				{
          //音出す
					if (fruitData.seAppear != null)
					{
						audio.clip = fruitData.seAppear;
						audio.Play();
					}
          //種類ごとにコライダーのオンオフを制御する
					spriteFruit.color = Color.white;
					if (spriteString != null)
					{
						spriteString.color = Color.white;
					}
					switch (fruitData.type)
					{
					case GameSettings.FruitData.Type.Spider:
						{
              // くもなら
							if (gameManager != null && SaveDataManager.Get().IsOnFlag(GameFlag.Tutorial_Spider))
							{
								EnableGet();
							}
							SetState(State.FallSpider);
						}
						break;
					case GameSettings.FruitData.Type.Nikukyuu:
						{
              //にくきゅう
							if (gameManager != null && SaveDataManager.Get().IsOnFlag(GameFlag.Tutorial_Nikukyuu))
							{
								EnableGet();
							}
							SetState(State.FallInGame);
						}
						break;
					default:
						{
              //それ以外
							if (gameManager != null && SaveDataManager.Get().IsOnFlag(GameFlag.Tutorial_GetFruit))
							{
								EnableGet();
							}
							SetState(State.FallInGame);
						}
						break;
					}
				}
			}
			break;
		case State.FallInGame:
			{
        //スロー中は反応方法を切り替える
				if (gameManager != null)
				{
					// During slow motion the object reacts to hovering instead of pressing.
					spriteFruit.GetComponent<UIButtonMessage>().trigger = gameManager.IsSlowMotion() ? UIButtonMessage.Trigger.OnMouseOver : UIButtonMessage.Trigger.OnPress;
				}
				if (numCountBounds < numOfBounds)
				{
					// On hitting the ground, the object is held at ground height. Its x speed is
					// damped and gains a spin term, and its y speed is reversed and damped.
					// Example: coefficient 0.5, vy -200 becomes 100; spin 90 adds 0.5 times
					// reflectionCoefficientSpeedAngleZ to x.
					if (transform.localPosition.y < GameSettings.Get().GetHeightGround())
					{
						Vector3 pos = transform.localPosition;
						pos.y = GameSettings.Get().GetHeightGround();
						transform.localPosition = pos;

            //角度の計算
						float speedAngleZWithin180 = Utility.ClampAngleWithin180(speedAngleZ);
            //補正値をかける
						speedMove.x *= reflectionCoefficient;
            //角度を180で割った値をかけて加算
						speedMove.x += speedAngleZWithin180 / 180f * reflectionCoefficientSpeedAngleZ;
						speedMove.y *= - reflectionCoefficient;
						speedAngleZ *= reflectionCoefficient;

						numCountBounds++;
					}
				}
				else
				{
          //限界値全体到達
					if (transform.localPosition.y < GameSettings.Get().GetHeightFallOut() || GameSettings.Get().IsFadeOutInLastBound())
					{
            //落下チュートリアル
						if (gameManager != null && SaveDataManager.Get().IsOffFlag(GameFlag.Tutorial_FallFruit))
						{
							StartCoroutine(CoTutorial_FallFruit());
						}
            //落ちる
						SetState(State.FallOut);

						if (gameManager != null)
						{
              //効果音
							audio.clip = GameSettings.Get().GetSEFallOut();
							audio.Play();
						}
					}
				}
			}
			break;
		case State.FallInResult:
			{
        //一定時間一定値以下になると止まる
				if (speedMove.magnitude < GameSettings.Get().GetSpeedForFixFruit())
				{
					if (secFixCount > GameSettings.Get().GetSecWaitForFixFruit())
					{
						SetState(State.Fixed);
						break;
					}
					secFixCount += Time.deltaTime;
				}
				else
				{
					secFixCount = 0f;
				}

				if (transform.localPosition.y < GameSettings.Get().GetHeightGround())
				{
					Vector3 pos = transform.localPosition;
					pos.y = GameSettings.Get().GetHeightGround();
					transform.localPosition = pos;

					float speedAngleZWithin180 = Utility.ClampAngleWithin180(speedAngleZ);
					speedMove.x *= reflectionCoefficient;
					speedMove.x += speedAngleZWithin180 / 180f * reflectionCoefficientSpeedAngleZ;
					speedMove.y *= - reflectionCoefficient;
					speedAngleZ *= reflectionCoefficient;

					numCountBounds++;
				}
				else if (Mathf.Abs(transform.localPosition.x) > Utility.GetHalfWorldScale().x)
				{
					Vector3 pos = transform.localPosition;
					pos.x = Mathf.Clamp(pos.x, - Utility.GetHalfWorldScale().x, Utility.GetHalfWorldScale().x);
					transform.localPosition = pos;

					speedMove.x = -speedMove.x;
					speedAngleZ *= reflectionCoefficient;
				}
				else
				{
					// Only pushes against objects that are fixed or have already bounced, and
					// handles just the first one it hits.
					UIPanel panelParent = RootPanelController.Get().GetWorldPanel().GetObjectsPanel();

					foreach(Transform child in panelParent.transform)
					{
						if (child.gameObject != this.gameObject)
						{
							FruitPanelController fruit = child.GetComponent<FruitPanelController>();
							if (fruit.IsFixedState() || fruit.numCountBounds > 0)
							{
								var vector = this.transform.localPosition - child.transform.localPosition;
								vector.z = 0;
								if (vector.magnitude < distOfBounding)
								{
									Vector3 vectorNormarize = vector.normalized;
									// Moves this object to exactly distOfBounding from the other
									// object along their separation.
									transform.localPosition = child.transform.localPosition + vectorNormarize * distOfBounding;

									float speedAngleZWithin180 = Utility.ClampAngleWithin180(speedAngleZ);
									speedMove.x *= reflectionCoefficient;
									speedMove.x += speedAngleZWithin180 / 180f * reflectionCoefficientSpeedAngleZ;

									var speedMagnitude = speedMove.magnitude;
									var speedNormalize = speedMove.normalized;
									// Example: falling straight down at 100 onto a resting object
									// gives n = (0,1) and direction (0,-1). With k = 0.5 the new
									// speed is (0,1)·100·0.5, an upward speed of 50.
									speedMove = (vectorNormarize * 2 + speedNormalize) * speedMagnitude * reflectionCoefficient;

									if (!fruit.IsFixedState())
									{
										// A moving object is pushed the opposite way; a fixed one
										// stays put.
										fruit.speedMove -= vectorNormarize * speedMagnitude * reflectionCoefficient;
									}

									speedAngleZ *= reflectionCoefficient;

									speedAngleZ += vector.x / reflectionCoefficientSpeedAngleZ * 180f;

									numCountBounds++;
									break;
								}
							}
						}
					}
				}

				// When the result screen ends, every piled object falls out.
				if (GameManager.Get() != null && ! GameManager.Get().IsResult())
				{
					SetState(State.FallOut);
				}
			}
			break;
		case State.Fixed:
			{
				if (GameManager.Get() != null && ! GameManager.Get().IsResult())
				{
					SetState(State.FallOut);
				}
			}
			break;
		case State.FallSpider:
			{
				// Points the string from the spider toward its spawn point.
				spriteString.transform.eulerAngles = Vector3.forward * -Mathf.Atan2(vecFromPosBegin.x, vecFromPosBegin.y) * Mathf.Rad2Deg;

				// While bounces remain, a taut string reverses and damps the y speed. After that
				// the spider is pinned to the circle of radius lengthString and its x speed is
				// pulled toward the spawn x, like a pendulum.
				if (vecFromPosBegin.magnitude > lengthString)
				{
					isBounded = true;
					if (numCountBounds < numOfBounds)
					{
						speedMove.y *= -reflectionCoefficient;
						numCountBounds++;
					}
					else
					{
						transform.localPosition = posBegin - vecFromPosBegin.normalized * lengthString;
						speedMove.x += vecFromPosBegin.x * reflectionCoefficient;
					}
				}

				// Eases the sprite toward the reverse of its motion, clamped to
				// ±angleSpiderSwingMax. Lerp here adds diff·rate. Example: from 0 toward 30 at
				// rate 0.2 turns it to 6.
				if (vecFromPosBefore.magnitude > 0f)
				{
					float myAngle = Utility.ClampAngleWithin180(spriteFruit.transform.eulerAngles.z);
					float targetAngle = Utility.ClampAngleWithin180(-Mathf.Atan2(vecFromPosBefore.x, vecFromPosBefore.y) * Mathf.Rad2Deg);
					targetAngle = Mathf.Clamp(targetAngle, -angleSpiderSwingMax, angleSpiderSwingMax);
					float diffAngle = Utility.ClampAngleWithin180(targetAngle - myAngle);
					myAngle = Mathf.Lerp(myAngle, myAngle + diffAngle, rateSpiderSwingLerp);
					spriteFruit.transform.eulerAngles = Vector3.forward * myAngle;
				}

				// The spider rises after the set time, or earlier once a level-up is ready and the
				// string has gone taut.
				if (countState > GameSettings.Get().GetSecForRiseSpider() ||
					(gameManager != null && gameManager.IsReadyForLevelUp() && isBounded))
				{
					SetState(State.RiseSpider);
				}
			}
			break;
		case State.RiseSpider:
			{
				// Keeps pulling toward the spawn x and turns the sprite toward the spawn point as
				// it rises.
				speedMove.x += vecFromPosBegin.x * reflectionCoefficient;
				float myAngle = Utility.ClampAngleWithin180(spriteFruit.transform.eulerAngles.z);
				float targetAngle = Utility.ClampAngleWithin180(-Mathf.Atan2(vecFromPosBegin.x, vecFromPosBegin.y) * Mathf.Rad2Deg);
				float diffAngle = Utility.ClampAngleWithin180(targetAngle - myAngle);
				myAngle = Mathf.Lerp(myAngle, myAngle + diffAngle, rateSpiderRiseLerp);
				spriteFruit.transform.eulerAngles = Vector3.forward * myAngle;
			}
			break;
		}

		posBefore = transform.localPosition;

		countState += Time.deltaTime;
	}

	/// <summary>
	/// After half a second, if the tutorial starts, the object is lifted to the highlight depth and
	/// made catchable. Once it is caught (GetOut), the stored position is restored, the tutorial
	/// stops and the flag is set.
	/// </summary>
	IEnumerator CoTutorial_FruitGet(GameFlag flag)
	{
		yield return new WaitForSeconds(0.5f);

		if (gameManager.PlayTutorial(flag))
		{
			Vector3 pos = transform.localPosition;
			float depth = pos.z;
			pos.z = RootPanelController.Get().GetTutorialHighlightDepth();
			transform.localPosition = pos;

			float sec = 0f;
			while (sec < 0.5f)
			{
				// This counts frames, not time: 16 steps of 0.03333 are needed to pass 0.5.
				sec += 0.03333f;
				yield return 0;
			}
			EnableGet();

			while (state != State.GetOut)
			{
				yield return 0;
			}

			pos.z = depth;
			transform.localPosition = pos;

			gameManager.StopTutorial();
			SaveDataManager.Get().OnFlag(flag);
		}

		yield break;
	}

	IEnumerator CoTutorial_FallSpider()
	{
		yield return new WaitForSeconds(0.5f);

		if (gameManager.PlayTutorial(GameFlag.Tutorial_Spider))
		{
			Vector3 pos = transform.localPosition;
			float depth = pos.z;
			pos.z = RootPanelController.Get().GetTutorialHighlightDepth();
			transform.localPosition = pos;

			float sec = 0f;
			// Loops until at least 16 frames have passed and the tutorial has ended. A screen
			// press stops the tutorial without yielding that frame.
			while (sec < 0.5f || gameManager.IsTutorial())
			{
				sec += 0.03333f;
				if (RootPanelController.Get().GetScreenFade().IsPressNow())
				{
					gameManager.StopTutorial();
				}
				else
				{
					yield return 0;
				}
			}
			EnableGet();

			pos.z = depth;
			transform.localPosition = pos;

			SaveDataManager.Get().OnFlag(GameFlag.Tutorial_Spider);
		}

		yield break;
	}

	IEnumerator CoTutorial_FallFruit()
	{
		// Starts at once, with no delay. The flag is set when the tutorial ends or a screen press
		// stops it.
		if (gameManager.PlayTutorial(GameFlag.Tutorial_FallFruit))
		{
			while (gameManager.IsTutorial())
			{
				if (RootPanelController.Get().GetScreenFade().IsPressNow())
				{
					gameManager.StopTutorial();
				}
				else
				{
					yield return 0;
				}
			}

			SaveDataManager.Get().OnFlag(GameFlag.Tutorial_FallFruit);
		}

		yield break;
	}


	/// <summary>
	/// Nikukyuu counts as active in every state; other items only while appearing, falling in game
	/// or hanging as a spider.
	/// </summary>
	public bool IsFruitActive()
	{
		return ((fruitData.type == GameSettings.FruitData.Type.Nikukyuu) ||
			(state == State.Appear) ||
			(state == State.FallInGame) ||
			(state == State.FallSpider));			
	}
}
