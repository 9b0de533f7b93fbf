/*
 * Settles a finished single-player level on the results screen. Show turns the run's distance,
 * overtakes, high-speed time and opposite-lane time into gold using four coefficients read in
 * Start. It then updates the player's records and progress and schedules at most a few delayed
 * popups. Each popup is a coroutine that waits a few seconds, and the showFailedOrWin flag, set as
 * each is scheduled, keeps later optional offers such as the rating prompt and double-reward
 * window from stacking on it. Gold is credited in Show; two seconds later ShowCoinEffect applies
 * the lucky-task or bought double-coin multiplier and credits only the extra amount, unless the
 * double-reward window has taken over payment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ClientCore;

public class UISettlement : MonoBehaviour
{
	public Text txtScore;
	public Text txtDistance;
	public Text txtDisGold;
	public Text txtOvertake;
	public Text txtOverGold;
	public Text txtHighSpeed;
	public Text txtHighGold;
	public Text txtOpposite;
	public Text txtOppoGold;
	public Text txtMission;
	public Text txtMissionGold;
	public Text txtTotalGold;
	public Text txtTotalDiamond;
	public Text txt_reward;
	public Text txtLevelupGold;
	public Text txtLevelupDiamond;
	public Text txtLevelupLevel;
	public Text txtSkipcash;
	public Text txtSkipGold;

	public GameObject multiContent;
	// 引导
	public GameObject guideUpMoveObj;
	public GameObject guideUpObj;
	public GameObject guideTryMoveObj;
	public GameObject guideTryObj;
	public GameObject guideTryMark;
	public GameObject guideBuyMoveObj;
	public GameObject guideBuyObj;

	public GameObject distanceInfoGO;
	public GameObject btnGarage;
	public GameObject winCup;
	public GameObject txtFailTip;
	public GameObject reddot;
	public GameObject btnEffect;
	public GameObject contentPanel;
	public GameObject totaldiamondObj;
	public GameObject doubleCoinObj;
	/// <summary>
	/// Reward multiplier that is only displayed, starting at 1 and multiplied by each bonus that
	/// applies, so a night run followed by a bought double coin shows 1.2 × 2, that is ×2.4.
	/// </summary>
	public float jinbijiacheng = 1f;
	public Transform gameoverImg;
	public Transform nextWin;
	public Transform restartFail;

	public UITweener bottomButtons;
	public UITweener levelupPanel;
	public UITweener guideLuckyPanel;
	public UITweener skipPanel;
	public UITweener disTweener;
	public UITweener overtakeTweener;
	public UITweener hightspeedTweener;
	public UITweener oppositeTweener;
	public UITweener missionTweener;
	public UITweener totalTweener;
	public UIScaler newRecord;
	public UIBackground background;

	private Animation overAnimation;
	private Animation btnAnimation;

	/// <summary>
	/// Gold earned per unit of each stat, filled in Start from entries 0 to 3 of the settlement
	/// list in this order; until Start has run they are 0 and Show would pay no stat gold.
	/// </summary>
	private float distance_coefficient;
	private float overtake_coefficient;
	private float highSpeed_coefficient;
	private float oppositeDirection_coefficient;
	/// <summary>
	/// Final gold after the dusk, night, lucky or double multipliers, while tempGold keeps the
	/// plain sum so the count-up can start there and HaveDoubleCoin can tell whether any multiplier
	/// changed the total.
	/// </summary>
	public int totalGold = 0;
	public int tempGold;
	/// <summary>
	/// Diamonds from a first clear; it is added to, never reset, on this instance.
	/// </summary>
	public int missionDiamond = 0;
	/// <summary>
	/// True once Show or its branches schedule a guide, gift or offer popup; the rating prompt,
	/// double-reward window and garage button animation are skipped while it is set.
	/// </summary>
	private bool showFailedOrWin = false;
	// Set when the double-reward window pays the gold, so the coin effect does not credit it.
	private bool goldWithheld = false;
	// Use this for initialization
	void Start ()
	{
		// The list order fixes the meaning of each index: distance, overtakes, high-speed time,
		// then opposite-lane time.
		distance_coefficient  = GoldSettlementManager.instance._goldSettlementInfoList[0].coefficient;
		overtake_coefficient  = GoldSettlementManager.instance._goldSettlementInfoList[1].coefficient;
		highSpeed_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[2].coefficient;
		oppositeDirection_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[3].coefficient;
		btnAnimation = btnGarage.GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	[ComBind]
	public void GoToNextLevel()
	{
		// Show increments SuccessCount on every mission win, so every second win shows an
		// interstitial here and the count starts over.
		if (PlayerPrefs.GetInt("SuccessCount",0) >= 2)
		{
			Debug.Log("胜利两次弹插屏,点击下一关");
			AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, "success");
			PlayerPrefs.SetInt("SuccessCount",0);
			PlayerPrefs.Save();
		}
		// The level canvas is destroyed before the next level loads.
		TSingleton<UIManagerT>.Singleton.DestroyWindow("LevelCanvas");
		LevelManager.instance.GoToNextLevel();
	}

	[ComBind]
	public void Reset()
	{
		// FailedCount is not cleared here; only a mission win in Show sets it back to 0, so every
		// retry after the third straight loss shows an interstitial.
		if (PlayerPrefs.GetInt("FailedCount",0) >= 3)
		{
			AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, "main");
		}

		LevelManager.instance.ResetLevel();
	}

	/// <summary>
	/// Gold is the mission reward for mission levels and is ignored for Gold, Endless and TimeTrial
	/// levels, whose pay comes only from the four stats.
	/// </summary>
	public void Show(bool win,int gold,float distance = 0f,float time = 0f,int totalOvertake = 0,float totalSpeedtime = 0f ,float totalOppositeTime = 0f,float score = 0f)
	{
		MusicManager.instance.StopLevelMusic();
		BikeControlEx.instance.StopMotoSound();
		btnEffect.SetActive(VehicleManager.instance.canLevelUpCurVehicle);
		// Multiplayer results are handed to MultiSettlement, and the early return skips every
		// stat, record, progress and gold update below.
		if (LevelManager.instance.isMultiplay)
		{
			background.isActive = true;
			multiContent.SetActive(true);
			multiContent.GetComponent<MultiSettlement>().ShowContent(win,gold,distance,time,totalOvertake,totalSpeedtime,totalOppositeTime,score);
			bottomButtons.MoveIn(0f);
			restartFail.gameObject.SetActive(true);
			return;
		}
		// Distance is rounded to two decimals before paying, so 3.456 km becomes 3.46 and, with a
		// coefficient of 100, pays (int)346.0 = 346 gold.
		double dis = Math.Round(distance,2);
		txtScore.text = (int)score + "";
		// Experience is 40% of the score, truncated: a score of 1234.5 gives 493.
		int scoreExp = (int)(score*0.4);
		txtDistance.text = dis + " 千米";
		int disGold = (int)(dis * distance_coefficient);
		txtOvertake.text = totalOvertake + "";
		int overGold = (int)(totalOvertake * overtake_coefficient);
		txtHighSpeed.text = Math.Round(totalSpeedtime,1) + " 秒";
		// Time-based gold uses the unrounded seconds, while the label shows one decimal.
		int highGold = (int)(totalSpeedtime * highSpeed_coefficient);
		txtOpposite.text = Math.Round(totalOppositeTime,1) + " 秒";
		int oppoGold = (int)(totalOppositeTime * oppositeDirection_coefficient);
		//missinon
		int missionGold = 0;
		
		PlayerData.instance.totalGamePlayed++;
		PlayerData.instance.totalDistance += (float)dis;
		PlayerData.instance.totalTime += (int)Mathf.Round(time);

		background.isActive = true;
		gameObject.SetActive(true);
		LevelType type = LevelManager.instance.curLevel.levelType;
		
		bool showsLevelUpPanel = false;

		// 等级升级
		int curLevel = PlayerExpManager.instance.GetPlayerLever();
		// The level is read before and after adding experience to detect a level-up. The panel is
		// suppressed only when the current group is 3 and is also the furthest unlocked level, the
		// case where the lucky-help guide below may open instead.
		PlayerData.instance.playerExp += scoreExp;
		int newLevel = PlayerExpManager.instance.GetPlayerLever();		
		if(newLevel > curLevel)
		{
			if(PlayerData.instance.GetLastUnlockLevel() != LevelManager.instance.curLevel.group 
				|| LevelManager.instance.curLevel.group != 3)
			{
				showsLevelUpPanel = true;		
				StartCoroutine(ShowLevelUPPanel());
			}
		}

		if (type == LevelType.Gold || type == LevelType.Endless || type == LevelType.TimeTrial)
		{
			if (type == LevelType.Endless || type == LevelType.TimeTrial)
			{
				// Endless and TimeTrial pay double for every stat, applied before the amounts are
				// displayed.
				disGold *= 2;
				overGold *= 2;
				highGold *= 2;
				oppoGold *= 2;
			}

			txtMission.text = "-";
			if (type == LevelType.Endless)
			{
				// Endless needs a strictly longer raw distance, while TimeTrial accepts a tie. A
				// record forces win to true so the new-record seal and the win animation play; the
				// stored best is the rounded value.
				if (distance > PlayerData.instance.bestDistance)
				{
					win = true;
					PlayerData.instance.bestDistance = (float)dis;
				}
			} 
			else if (type == LevelType.TimeTrial)
			{
				if (distance >= PlayerData.instance.timetrialBestDistance)
				{
					win = true;
					PlayerData.instance.timetrialBestDistance = (float)dis;
				}
			}
			restartFail.gameObject.SetActive(true);
			// 弹出新纪录
			if(win)
			{
				StartCoroutine(ShowNewRecord());				
			}
		}
		else
		{
			// On mission levels the passed gold is the mission reward, shown in the mission row.
			missionGold = gold;
			if (win)
			{
				// 守擂赢后，重置擂主已经失败的次数
				PlayerData.instance.curFailedLevelGroup = 0;
				PlayerData.instance.totalLevelFailedCount = 0;

				// First-clear bonuses apply only when this level is the furthest unlocked. On a
				// lucky task the prize gold is withheld but the diamonds are still granted.
				if (PlayerData.instance.GetLastUnlockLevel() == LevelManager.instance.curLevel.group)
				{
					if (!PlayerData.instance.onLuckyTask)
					{
						missionGold += LevelManager.instance.curLevel.prizeFirst;
					}
					missionDiamond += LevelManager.instance.curLevel.cashFirst;
					totaldiamondObj.SetActive(true);
					txtTotalDiamond.text = missionDiamond + string.Empty;
					Dictionary<string, string> dict = new Dictionary<string, string>();
					dict["Level"] = LevelManager.instance.curLevel.group + string.Empty;
					dict["PlayerLevel"] = PlayerExpManager.instance.GetPlayerLever() + string.Empty;
					dict["MotorID"] = PlayerData.instance.curUseVehicle + string.Empty;
					dict["Gold"] = PlayerData.instance.gold + string.Empty;
					dict["Cash"] = PlayerData.instance.diamond + string.Empty;
					// Reports the player's level, vehicle and balances as an analytics event on
					// each first clear.
					AdManager.instance.curAd.OnEvent("PlayerInfo", dict);

					// 引导第三关喊大家帮忙过关
					if(LevelManager.instance.curLevel.group == 3)
					{
						showFailedOrWin = true;
						StartCoroutine(ShowGuideLuckyPanel());
					}
				}
				txtMission.text = "√";

				// 新手引导
				if(PlayerData.instance.newBieBuyMotor)
				{
					showFailedOrWin = true;
					btnEffect.SetActive(true);
					// 在引导结束前不提示升级
					StartCoroutine(ShowGuideBuycar());
				}
				else
				{
					// 好友帮忙过关
					if(PlayerData.instance.onLuckyTask)
					{
						missionGold += LevelManager.instance.curLevel.luckyTask;
					}
					else
					{
						// 试用车过关
						if (PlayerData.instance.UseFreeBike)
						{
							PlayerData.instance.UseFreeBike = false;
							showFailedOrWin = true;
							StartCoroutine(ShowBuyFreeBike());							
						}
					}
				}

			}
			else
			{
				// 插叙过关按钮
				if (PlayerData.instance.GetLastUnlockLevel() == LevelManager.instance.curLevel.group && !PlayerData.instance.onLuckyTask)
				{
					skipPanel.MoveIn(1.5f);
					txtSkipcash.text = string.Empty + LevelManager.instance.curLevel.skipCash;
					txtSkipGold.text = string.Empty + LevelManager.instance.curLevel.skipCash * 1250;
				}

				PlayerData.instance.UseFreeBike = false;
				if(PlayerData.instance.newBieBuyMotor)
				{
					showFailedOrWin = true;
					// 引导购买
					StartCoroutine(ShowGuideTryagain());
				}
				else
				{
					btnEffect.SetActive(true);
					// Counts consecutive failures on one group. A failure on a different group
					// switches the tracked group and restarts the count at 1.
					if (PlayerData.instance.curFailedLevelGroup == LevelManager.instance.curLevel.group)
					{
						PlayerData.instance.totalLevelFailedCount += 1;
					}
					else
					{
						PlayerData.instance.curFailedLevelGroup = LevelManager.instance.curLevel.group;
						PlayerData.instance.totalLevelFailedCount = 0;
						PlayerData.instance.totalLevelFailedCount += 1;
					}
					txtMission.text = "×";

					// Failure popups wait for any pending level-up panel: when one is scheduled,
					// none of them are tried.
					if(!showsLevelUpPanel)
					{
						// 失败立即出提示升级
						if(PlayerData.instance.noviceIap && !PlayerData.instance.firstOnLevelFailed)
						{
							showFailedOrWin = true;
							StartCoroutine(ShowFirstOnLevelFailed());
						}
						else
						{
							
							// 弹出可升级提示表面车能变强，过关轻松
							if (!PlayerData.instance.haveUpBikeAttribute && LevelManager.instance.curLevel.group < 10 && PlayerData.instance.totalLevelFailedCount >= 2)
							{
								showFailedOrWin = true;
								StartCoroutine(ShowGuideUP());
							}

							// 弹出赠送车辆
							if(LevelManager.instance.curLevel.group >= 10 && !PlayerData.instance.onLuckyTask)
							{
									VehicleCfgInfo freeInfo = VehicleManager.instance.GetFreeVehicleInfo();
									if(freeInfo != null && PlayerData.instance.totalLevelFailedCount >= 2 && AdManager.instance.curAd.HasVideo("gift"))
									{
										// Range(0,100) returns 0 to 99, so rate < 15 is a 15%
										// chance at exactly two failures and rate < 30 a 30%
										// chance from three failures.
										int rate = UnityEngine.Random.Range(0,100);
										if (PlayerData.instance.totalLevelFailedCount == 2)
										{
											if (rate < 15)
											{
												showFailedOrWin = true;
												StartCoroutine(ShowFreeBike());
											}
										}
										else if(PlayerData.instance.totalLevelFailedCount >= 3)
										{
											if (rate < 30)
											{
												showFailedOrWin = true;
												StartCoroutine(ShowFreeBike());
											}
										}
										else if (rate < 40)
										{
											showFailedOrWin = true;
											StartCoroutine(ShowFreeBike());
										}
									}
								
							}

							// 弹出推荐礼包
							IapInfo iapInfo = IapManager.instance.GetPromotionIapInfo();
							// 从特惠礼包里面随机弹一份
							if (!showFailedOrWin && PlayerData.instance.totalLevelFailedCount >= 2 && iapInfo != null)
							{
								int rate = UnityEngine.Random.Range(0,100);
								if (rate < 50)
								{
									showFailedOrWin = true;
									IapManager.instance.GAPackage(iapInfo.id, "Open");
									StartCoroutine(ShowRecommenIapPanel());
								}
							}
						}						
					}
				}

			}
			if (win)
			{
				nextWin.gameObject.SetActive(true);
				restartFail.gameObject.SetActive(false);
				// Counted for the interstitials of GoToNextLevel and Reset.
				PlayerPrefs.SetInt("SuccessCount",PlayerPrefs.GetInt("SuccessCount",0) + 1);
				PlayerPrefs.SetInt("FailedCount",0);
			}
			else
			{
				nextWin.gameObject.SetActive(false);
				restartFail.gameObject.SetActive(true);
				PlayerPrefs.SetInt("FailedCount",PlayerPrefs.GetInt("FailedCount",0) + 1);
			}

			// While a garage trial car is in use, both the next and retry buttons are hidden.
			if (GaragePanel.IsTryUseCar)
			{
				nextWin.gameObject.SetActive(false);
				restartFail.gameObject.SetActive(false);
			}
			
			// During a lucky task both buttons stay disabled until ShowCoinEffect finishes the
			// payout and enables them again.
			nextWin.GetComponent<MultiImageButton>().interactable = !PlayerData.instance.onLuckyTask;
			restartFail.GetComponent<MultiImageButton>().interactable = !PlayerData.instance.onLuckyTask;

			// Progress moves to the next group only when this win is at or beyond the stored
			// progress, and only while progress is below 60, so 60 is the highest value it can
			// reach here.
			if (win && !PlayerData.instance.onLuckyTask && PlayerData.instance.curLevel <= LevelManager.instance.curLevel.group && PlayerData.instance.curLevel < 60)
			{
				PlayerData.instance.curLevel = LevelManager.instance.curLevel.group + 1;
			}
		}

		txtDisGold.text = disGold + string.Empty;
		txtOverGold.text = overGold + string.Empty;
		txtHighGold.text = highGold + string.Empty;
		txtOppoGold.text = oppoGold + string.Empty;
		txtMissionGold.text = missionGold + string.Empty;

		// Sums all rows, for example 346 + 120 + 50 + 30 + 500 = 1046.
		totalGold = disGold + overGold + highGold + oppoGold + missionGold;
		tempGold = totalGold;
		txtTotalGold.text = totalGold + string.Empty;

		// 夜晚，黄昏奖励
		if (type == LevelType.Endless || type == LevelType.TimeTrial)
		{
			if (LevelManager.instance.curLevel.sceneTime == SceneTime.Dusk)
			{
				totalGold = (int)Math.Ceiling(totalGold * 1.1);
				jinbijiacheng *= 1.1f;
				doubleCoinObj.SetActive(true);
				txt_reward.text = "×" + jinbijiacheng;
			}
			else if(LevelManager.instance.curLevel.sceneTime == SceneTime.Night)
			{
				totalGold = (int)Math.Ceiling(totalGold * 1.2);
				jinbijiacheng *= 1.2f;
				doubleCoinObj.SetActive(true);
				txt_reward.text = "×" + jinbijiacheng;
			}
		}


		SoundManger.instance.PlayCompleteSound(win);
		StartCoroutine(ShowContentPanel(win));
		StartCoroutine(ShowCoinEffect());

		// From group 5 an end-of-level interstitial shows for 2 of 10 draws after a win and 5 of
		// 10 after a loss.
		if(LevelManager.instance.curLevel.group >= 5)
		{
			int randomIndex = UnityEngine.Random.Range(0, 10);
			if((win && randomIndex < 2) || (!win && randomIndex < 5))
			{
				AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, win ? "success" : "failed", 0, AdManager.INTERSECT_CUSTOM_ENDLEVEL);
			}
		}

		bool hasShowRate = false;
		// The rating prompt needs a win from group 4 on and no other popup or level-up panel.
		if(PlayerData.instance.canRate && win && AdManager.instance.curAd.CanShowMarket() 
			&& LevelManager.instance.curLevel.group >= 4
			&& !showsLevelUpPanel
			&& !showFailedOrWin)
		{
			hasShowRate = true;
			StartCoroutine(ShowRate());
		}

		// The win streak only counts mission wins beyond group 10 where no other popup is queued.
		// From the third such win, if a gift video is available and ads are on, payment is left to
		// ShowDoubleRewards and nothing is credited here.
		if(!hasShowRate && win 
			&& type != LevelType.Endless && type != LevelType.TimeTrial 
			&& LevelManager.instance.curLevel.group > 10 
			&& !showsLevelUpPanel
			&& !showFailedOrWin)
		{
			PlayerData.instance.continuousPassLevelCount ++;
			if(PlayerData.instance.continuousPassLevelCount >= 3 && AdManager.instance.curAd.HasVideo("gift") && !PlayerData.instance.noAds)
			{
				// 连续过关　弹双倍领取
				goldWithheld = true;
				StartCoroutine(ShowDoubleRewards());

			}
			else
			{
				// Credits the gold including any dusk or night bonus; ShowCoinEffect later adds
				// only what its multipliers put on top.
				PlayerData.instance.gold += totalGold;
				PlayerData.instance.diamond += missionDiamond;
				PlayerData.instance.totalGold += totalGold;
				PlayerData.instance.totalDiamond += missionDiamond;
				// 双倍领取后关闭Panel不触发购买成功，还是直接领取
				if(!PlayerData.instance.haveBuyDoubleCoin)
				{
					txtTotalGold.text = totalGold + string.Empty;
				}
				txtTotalDiamond.text = LevelManager.instance.curLevel.cashFirst + string.Empty;
			}
		}
		else
		{
			if(!win && type != LevelType.Endless && type != LevelType.TimeTrial && LevelManager.instance.curLevel.group > 10)
			{
				// A mission loss beyond group 10 breaks the streak that leads to the double-reward
				// offer.
				PlayerData.instance.continuousPassLevelCount = 0;
			}

			PlayerData.instance.gold += totalGold;
			PlayerData.instance.diamond += missionDiamond;
			PlayerData.instance.totalGold += totalGold;
			PlayerData.instance.totalDiamond += missionDiamond;
			if(!PlayerData.instance.haveBuyDoubleCoin)
			{
				txtTotalGold.text = totalGold + string.Empty;
			}
			txtTotalDiamond.text = LevelManager.instance.curLevel.cashFirst + string.Empty;			
		}

		// 打点
		int dayNum = (DateTime.UtcNow - PlayerData.instance.firstStartTime).Days;
		if(dayNum >= 1 && dayNum <= 5)
		{
			if(!PlayerData.instance.trackLevelTwice)
			{
				AdManager.instance.curAd.TrackEvent("dtrf9v");
				PlayerData.instance.trackLevelTwice = true;
			}
		}
		else if(dayNum == 0 && !PlayerData.instance.trackLevelFirst && LevelManager.instance.curLevel.group == 3)
		{
			AdManager.instance.curAd.TrackEvent("c8ejdo");
			PlayerData.instance.trackLevelFirst = true;
		}
	}

	public void ShowMultiplay(bool win,int gold,float distance = 0f,float time = 0f,int totalOvertake = 0,float totalSpeedtime = 0f ,float totalOppositeTime = 0f,float score = 0f)
	{
		MusicManager.instance.StopLevelMusic();
		BikeControlEx.instance.StopMotoSound();
		btnEffect.SetActive(VehicleManager.instance.canLevelUpCurVehicle);
	}

	/// <summary>
	/// Leaves the level for the garage scene; enterGarage tells the next scene how it was entered.
	/// </summary>
	public void OpenGarage()
	{
		AdManager.instance.curAd.TrackEventOne("0garage",true);
		AdManager.instance.curAd.HideBanner();
		PlayerData.instance.enterGarage = true;
		SceneManager.LoadScene("StartGarage");
	}

	/// <summary>
	/// Pays the skip with diamonds, unlocks and selects the next group, and goes on. When the
	/// balance is short, it sets skipBuyingDiamond and starts buying the pack that IapManager picks
	/// for that diamond amount.
	/// </summary>
	public void SkipLevel()
	{
		if (PlayerData.instance.diamond >= LevelManager.instance.curLevel.skipCash)
		{
			PlayerData.instance.skipBuyingDiamond = false;
			PlayerData.instance.diamond -= LevelManager.instance.curLevel.skipCash;
			PlayerData.instance.UnlockLevel(LevelManager.instance.curLevel.group + 1);
			PlayerData.instance.curLevel = LevelManager.instance.curLevel.group + 1;
			skipPanel.MoveOut(0);
			GoToNextLevel();
		}
		else
		{
			PlayerData.instance.skipBuyingDiamond = true;
			IapInfo iapInfo = IapManager.instance.GetIapInfoWithNeedDiamond(LevelManager.instance.curLevel.skipCash);
			IapManager.instance.InPurchasing(iapInfo);
		}
	}

	/// <summary>
	/// Gold variant of the skip at 1250 gold per skip diamond, matching the price shown in
	/// txtSkipGold.
	/// </summary>
	public void GoldSkipLevel()
	{
		if (PlayerData.instance.gold >= LevelManager.instance.curLevel.skipCash * 1250)
		{
			PlayerData.instance.skipBuyingGold = false;
			PlayerData.instance.gold -= LevelManager.instance.curLevel.skipCash * 1250;
			PlayerData.instance.UnlockLevel(LevelManager.instance.curLevel.group + 1);
			PlayerData.instance.curLevel = LevelManager.instance.curLevel.group + 1;
			skipPanel.MoveOut(0);
			GoToNextLevel();
		}
		else
		{
			PlayerData.instance.skipBuyingGold = true;
			IapInfo iapInfo = IapManager.instance.GetIapInfoWithNeedGold(LevelManager.instance.curLevel.skipCash * 1250);
			IapManager.instance.InPurchasing(iapInfo);
		}

	}
	/// <summary>
	/// Doubles the total when the double-coin purchase is owned. The count-up runs whenever any
	/// multiplier left the total different from the plain sum: 1046 at night with double coin gives
	/// 1256 × 2 = 2512.
	/// </summary>
	private void HaveDoubleCoin()
	{
		if (PlayerData.instance.haveBuyDoubleCoin)
		{
			totalGold *= 2;
			jinbijiacheng *= 2f;
		}
		if(tempGold != totalGold)
		{
			doubleCoinObj.SetActive(true);
			txt_reward.text = "×"+jinbijiacheng;
			PlayDoubleCoinObjEnd();
		}

	}

	/*
	** 升级面板
	 */
	private IEnumerator ShowLevelUPPanel()
	{
		// Waits so the results animation plays first, then shows and immediately credits the
		// reward for the level just reached.
		yield return new WaitForSeconds(3f);
		PlayerExpInfo expInfo = PlayerExpManager.instance.GetPlayerExpInfoWithLevel(PlayerExpManager.instance.GetPlayerLever());
		if(expInfo != null)
		{
			HUD.instance.ControlBGisActive(true);
			levelupPanel.MoveIn(0.1f);
			txtLevelupGold.text = expInfo.gold + string.Empty;
			txtLevelupDiamond.text = expInfo.diamond + string.Empty;
			txtLevelupLevel.text = Language.instance.GetText((int)LanguageId.UPGRADELog) + "  " + PlayerExpManager.instance.GetPlayerLever() + " !";

			// give reward
			PlayerData.instance.gold += expInfo.gold;
			PlayerData.instance.diamond += expInfo.diamond;
			PlayerData.instance.totalGold += expInfo.gold;
			PlayerData.instance.totalDiamond += expInfo.diamond;
		}
	}
	/*
	** 升级奖励后隐藏升级面板并且显示对应车辆
	 */
	public void HideLevelUPPanel()
	{
		HUD.instance.ControlBGisActive(false);
		levelupPanel.MoveOut(0f);
		// After the level-up panel closes, it shows the vehicle that the new experience unlocks,
		// but only if the player does not own it yet.
		VehicleCfgInfo unlockedVehicle = VehicleManager.instance.GetVehicleInfoWithPlayerExp();
		if(unlockedVehicle != null && PlayerData.instance.GetBoughtVehicle(unlockedVehicle.id) == null)
		{
			WPanelInterface showBikeWnd = TSingleton<UIManagerT>.Singleton.ShowWindow("ShowBike", new UnityEngine.Object[0]);
			showBikeWnd.GetGameObject().GetComponent<UIShowBikeWnd>().ShowCar(unlockedVehicle.id,true);
		}
	}

	/*
	** 守擂成功，第三关后，喊大家来帮忙面板
	 */
	private IEnumerator ShowGuideLuckyPanel()
	{
		yield return new WaitForSeconds(3f);
		// 背景图层逻辑优化
		HUD.instance.ControlBGisActive(true);
		guideLuckyPanel.MoveIn(0.1f);
	}

	public void OnGuideLucky()
	{
		HUD.instance.ControlBGisActive(false);
		// The flag is set before returning to the garage scene.
		PlayerData.instance.guideLuckyToMain = true;
		SceneManager.LoadScene("StartGarage");
	}

	private IEnumerator ShowLuckyTask()
	{
		yield return new WaitForSeconds(3f);
		PlayDoubleCoinObjEnd();
	}

	/// <summary>
	/// Counts the displayed total from tempGold up to totalGold. When the gap exceeds the frame
	/// rate (1 / deltaTime), each frame moves gap × deltaTime so the count takes about a second: a
	/// gap of 1466 at 60 fps moves about 24 per frame. Otherwise it moves 1 per frame. MoveTowards
	/// never overshoots, so the loop ends exactly on totalGold.
	/// </summary>
	private IEnumerator ShowDoubleCoin()
	{
		int shownGold = tempGold;
		while(shownGold != totalGold)
		{
			SoundManger.instance.PlayCoinCount(true);
			if (totalGold - tempGold > (1 / Time.deltaTime))
			{
				shownGold = (int)Mathf.MoveTowards(shownGold, totalGold, (totalGold - tempGold) * Time.deltaTime);
			}
			else
			{
				shownGold = (int)Mathf.MoveTowards(shownGold, totalGold, 1);
			}
			txtTotalGold.text = shownGold + string.Empty;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		SoundManger.instance.PlayCoinCount(false);
	}

	private void PlayDoubleCoinObjEnd()
	{
		StartCoroutine(ShowDoubleCoin());
	}

	private IEnumerator ShowNewRecord()
	{
		// The record badge appears at once and, after 2.5 seconds, plays the seal sound and scales
		// down.
		newRecord.gameObject.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		SoundManger.instance.PlaySealSound();
		newRecord.ScaleToSmall(0);
	}

	private IEnumerator ShowContentPanel(bool win)
	{
		// Waits once before playing, so the results animation starts after Show has finished
		// setting up the panel.
		yield return new WaitForSeconds(0f);
		if(VehicleManager.instance.canLevelUpCurVehicle && !showFailedOrWin)
		{
			btnAnimation.Play();
		}
		overAnimation = contentPanel.GetComponent<Animation>();
		string[] animations = { "UISettlementWin","UISettlementDefault" };
		string animationName = win ? animations[0] : animations[1];
		overAnimation.Play(animationName);	
		reddot.SetActive(VehicleManager.instance.canLevelUpCurVehicle);
		bottomButtons.MoveIn(0f);
	}

	/// <summary>
	/// Starts two seconds after Show and records the already credited amount before any multiplier.
	/// A lucky task multiplies the total, clears the task state, sets luckyTaskTime four hours
	/// ahead and enables the buttons again. Crediting only the difference means 1256 with a lucky
	/// multiple of 3 adds 3768 − 1256 = 2512.
	/// </summary>
	private IEnumerator ShowCoinEffect()
	{
		yield return new WaitForSeconds(2f);	
		int shownGold = totalGold;
		if(PlayerData.instance.onLuckyTask)
		{
			jinbijiacheng *= PlayerData.instance.luckyMultiple;
			doubleCoinObj.SetActive(true);
			txt_reward.text = "×" + jinbijiacheng;
			totalGold *= PlayerData.instance.luckyMultiple;
			PlayerData.instance.onLuckyTask = false;
			PlayerData.instance.luckyTaskTime = DateTime.UtcNow.AddHours(4);
			PlayerData.instance.luckyLevelId = 0;
			PlayerData.instance.luckyMotorId = 0;
			PlayerData.instance.luckyMultiple = 1;
			nextWin.GetComponent<MultiImageButton>().interactable = true;
			restartFail.GetComponent<MultiImageButton>().interactable = true;
			// 好友帮助双倍领取
			PlayDoubleCoinObjEnd();
		}
		else
		{
			HaveDoubleCoin();
		}
		// Show credited the gold before the multipliers; the rest is added here.
		if (!goldWithheld)
		{
			PlayerData.instance.gold += totalGold - shownGold;
			PlayerData.instance.totalGold += totalGold - shownGold;
		}
	}

	private IEnumerator ShowFirstOnLevelFailed()
	{
		yield return new WaitForSeconds(3f);
		// Setting the flag first makes Show offer the novice pack on a failure only once.
		PlayerData.instance.firstOnLevelFailed = true;
		TSingleton<UIManagerT>.Singleton.ShowWindow("NoviceIapPanel", new UnityEngine.Object[0]);
		IapManager.instance.GAPackage(IapManager.noviceID, "Open");
	}

	private IEnumerator ShowSpecialPackage()
	{
		yield return new WaitForSeconds(3f);
		PlayerData.instance.haveSpecailPackage = true;

		PlayerData.instance.showSpecialIapIcon = true;
		PlayerData.instance.totalCancelPayKey = 3;
		PlayerData.instance.totalCancelPayKey = 1;
		PlayerData.instance.specailPackageTime = DateTime.Now.AddDays(1);
		TSingleton<UIManagerT>.Singleton.ShowWindow("SpecialIapPanel", new UnityEngine.Object[0]);
	}

	private IEnumerator ShowFreeBike()
	{
		yield return new WaitForSeconds(3f);
		// Looks up the free vehicle again after the delay and opens the trial window in the
		// give-up state used after failures.
		VehicleCfgInfo freeInfo = VehicleManager.instance.GetFreeVehicleInfo();
		WPanelInterface tryBikeWnd = TSingleton<UIManagerT>.Singleton.ShowWindow("TryBikeFreeWindowPanel", new UnityEngine.Object[0]);
		tryBikeWnd.GetGameObject().GetComponent<UITryBikeFreeWnd>().ShowCar(Language.instance.GetText((int)LanguageId.FIRSTPASSNEWBIKE),
			Language.instance.GetText((int)LanguageId.UNLOCKBRANDNEWBIKENOW),
			Language.instance.GetText((int)LanguageId.YUNBUTRYITOUT),
			freeInfo.id,TryFreeBkeState.GiveUp);
	}

	/*
	** 弹出可支持推荐礼包
	 */
	private IEnumerator ShowRecommenIapPanel()
	{
		yield return new WaitForSeconds(3f);
		TSingleton<UIManagerT>.Singleton.ShowWindow("RecommenIapPanel", new UnityEngine.Object[0]);
		// Clears showRecommendPackage after opening the promotion panel.
		PlayerData.instance.showRecommendPackage = false;
	}
	/*
	** 弹出速度可升级
	 */
	private IEnumerator ShowGuideUP()
	{
		yield return new WaitForSeconds(3f);
		guideUpObj.SetActive(true);
		// iTween slides the pointer to the guide target over one second.
		iTween.MoveTo(guideUpMoveObj,iTween.Hash("position",guideUpObj.transform.position,"time",1f));
	}

	public void GuideToGarage()
	{
		// The flag is set before OpenGarage loads the garage scene.
		PlayerData.instance.guideToUpAttribute = true;
		OpenGarage();
	}

	private IEnumerator ShowGuideTryagain()
	{
		yield return new WaitForSeconds(3f);
		guideTryObj.SetActive(true);
		// The pointer slides to guideTryMark, not to the guide object itself.
		iTween.MoveTo(guideTryMoveObj,iTween.Hash("position",guideTryMark.transform.position,"time",1f));
	}

	private IEnumerator ShowGuideBuycar()
	{
		yield return new WaitForSeconds(3f);
		guideBuyObj.SetActive(true);
		iTween.MoveTo(guideBuyMoveObj,iTween.Hash("position",guideBuyObj.transform.position,"time",1f));
	}

	private IEnumerator ShowBuyFreeBike()
	{
		yield return new WaitForSeconds(3f);
		VehicleCfgInfo freeInfo = VehicleManager.instance.GetFreeVehicleInfo();
		WPanelInterface tryBikeWnd = TSingleton<UIManagerT>.Singleton.ShowWindow("TryBikeFreeWindowPanel", new UnityEngine.Object[0]);
		// Shown after winning with a trial bike, in the buy state with the free-car texts.
		tryBikeWnd.GetGameObject().GetComponent<UITryBikeFreeWnd>().ShowCar(Language.instance.GetText((int)LanguageId.FIRSTPASSNEWBIKE2),
			Language.instance.GetText((int)LanguageId.YUNBUGIVEYOUAFREECAR),
			Language.instance.GetText((int)LanguageId.TAKEIT),
			freeInfo.id,TryFreeBkeState.Buy);
	}

	private IEnumerator ShowRate()
	{
		yield return new WaitForSeconds(3f);
		UIManager.instance.hud.ShowRate(true);
	}

	private IEnumerator ShowDoubleRewards()
	{
		// Offers doubled rewards after the win streak. Watching the video pays twice the gold and
		// diamonds and keeps the streak. A failed video or a declined offer pays the normal amount
		// and resets the streak to 0.
		yield return new WaitForSeconds(3f);
		WPanelInterface doubleAwardWnd = TSingleton<UIManagerT>.Singleton.ShowWindow("DoubleAwardWindowPanel", new UnityEngine.Object[0]);
		doubleAwardWnd.GetGameObject().GetComponent<UICommonWnd>().ShowDoubleRewards(()=>{
			// 打开视频
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add("Temp", "DOUBLEREWARDS");
			AdManager.instance.curAd.OnEvent("PlayVideo",dict);
			AdManager.instance.PlayLorroFenVideo(1,AlneNorAd.PAGE_GIFT,((succ) => {
				PlayerData.instance.gold += totalGold * 2;
				PlayerData.instance.diamond += missionDiamond * 2;
				PlayerData.instance.totalGold += totalGold * 2;
				PlayerData.instance.totalDiamond += missionDiamond * 2;
				
					txtTotalGold.text = (totalGold * 2) + string.Empty;
				
				txtTotalDiamond.text = (LevelManager.instance.curLevel.cashFirst * 2) + string.Empty;
			}),(fail)=>{
				PlayerData.instance.continuousPassLevelCount = 0;
				PlayerData.instance.gold += totalGold;
				PlayerData.instance.diamond += missionDiamond;
				PlayerData.instance.totalGold += totalGold;
				PlayerData.instance.totalDiamond += missionDiamond;
				
					txtTotalGold.text = totalGold + string.Empty;
				
				txtTotalDiamond.text = LevelManager.instance.curLevel.cashFirst + string.Empty;
			});
		},()=>{
			
			PlayerData.instance.continuousPassLevelCount = 0;
			PlayerData.instance.gold += totalGold;
			PlayerData.instance.diamond += missionDiamond;
			PlayerData.instance.totalGold += totalGold;
			PlayerData.instance.totalDiamond += missionDiamond;
			
				txtTotalGold.text = totalGold + string.Empty;
			
			txtTotalDiamond.text = LevelManager.instance.curLevel.cashFirst + string.Empty;
		});
	}
}
