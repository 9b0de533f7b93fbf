/*
 * Exercises the game's UI animation components, its PlayerPrefs and save-file persistence and the
 * Cubemapper reflection-probe and file helpers, mostly on bare objects built in code. Each test
 * places components on new GameObjects and sets their fields as a view would. It then advances the
 * engine clock with EngineLoop and checks positions, scales, colours and saved values at chosen
 * instants. Persistence tests change the player, restart the game and read the values back from
 * the new PlayerData instance.
 */
using System;
using System.IO;
using System.Linq;
using Cubemapper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UnityEngine.Rendering;
using RM = Cubemapper.ReflectionProbeSettings.ReflectionMode;

public class EffectsSaveProbeTests : GameTest
{
	// A component on a new object, placed as a view places it.
	static T Place<T>(string name, Component parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	static Vector3 V(float x, float y, float z = 0) { return new Vector3(x, y, z); }

	static void Run(float seconds) { EngineLoop.Run(seconds); }

	[Fact]
	public void MoversAndTweenersSlideToExactPlaces()
	{
		Boot();
		// These are where each mover ends when sent out. Index 0 goes 500 left, 1 goes 500 right,
		// 2 goes 200 up and 3 goes 200 down. Index 4 has orientation 0 but a custom horizontal
		// move of 300, so it goes only 300 left.
		Vector3[] outside = { V(-490, 20), V(510, 20), V(10, 220), V(10, -180), V(-290, 20) };
		UIMover[] movers = new UIMover[5];
		for (int i = 0; i < 5; i++)
		{
			movers[i] = Place<UIMover>("Mover" + i);
			movers[i].transform.localPosition = V(10, 20);
			movers[i].screenOrientation = (ScreenOrientation)(i % 4);
			movers[i].startOutside = true;
		}
		movers[4].hasCustomMovement = true;
		movers[4].customMoveHorizontal = 300;
		Run(0.6f);
		Assert.All(movers, m => Assert.Equal((V(10, 20), MenuItemMoveState.Inside), (m.transform.localPosition, m.state)));
		Assert.All(movers, m => m.isInside = false);
		Run(0.6f);
		Assert.All(movers, (m, i) => Assert.Equal((outside[i], MenuItemMoveState.Outside), (m.transform.localPosition, m.state)));

		UITweener panel = Place<UITweener>("Panel");
		panel.transform.localPosition = V(5, 6);
		panel.screenOrientation = ScreenOrientation.Right;
		panel.startOutside = panel.startDeactive = true;
		EngineLoop.Step();
		Assert.False(panel.gameObject.activeSelf);
		// The 0.2 s argument delays the move: after 0.2 s the panel is active but still 1500 to
		// the right, and 0.3 s later it is in place.
		panel.MoveIn(0.2f);
		Run(0.2f);
		Assert.Equal((V(1505, 6), true), (panel.transform.localPosition, panel.gameObject.activeSelf));
		Run(0.3f);
		Assert.Equal(V(5, 6), panel.transform.localPosition);
		// MoveOut without the second argument leaves the panel active outside; with true it is
		// deactivated at the end.
		panel.MoveOut(0);
		Run(0.3f);
		Assert.Equal((V(1505, 6), true), (panel.transform.localPosition, panel.gameObject.activeSelf));
		panel.MoveIn(0);
		Run(0.3f);
		panel.MoveOut(0.1f, true);
		Run(0.4f);
		Assert.Equal((V(1505, 6), false), (panel.transform.localPosition, panel.gameObject.activeSelf));
	}

	[Fact]
	public void ScalerFadesAndShakesShakerDecaysSpreadGrows()
	{
		Boot();
		UIShaker shaker = Place<UIShaker>("Shaker");
		shaker.transform.localPosition = V(3, 4);
		UIScaler scaler = Place<UIScaler>("NewRecord");
		CanvasGroup group = scaler.gameObject.AddComponent<CanvasGroup>();
		scaler.transform.localPosition = V(1, 2);
		scaler.shaker = shaker;
		// Starting big (scale 3) and outside, the scaler sits at 5000, 5000 after its first frame.
		scaler.startBig = scaler.startOutside = true;
		UISpread spread = Place<UISpread>("Spread");
		spread.transform.localScale = Vector3.zero;
		spread.delay = 0.1f;
		spread.animationDuration = 0.5f;
		EngineLoop.Step();
		Vector3 far = V(5000, 5000);
		Assert.Equal((V(3, 3, 3), far), (scaler.transform.localScale, scaler.transform.localPosition));

		// The 0.1 s delay keeps the scaler far away at 0.08 s, with the spread still at scale
		// zero. At 0.1 s it is in place at alpha near 0, and 0.3 s later it reaches scale 1 and
		// full alpha.
		scaler.ScaleToSmall(0.1f, false, AlphaTweenType.ToOne);
		Run(0.08f);
		Assert.Equal((far, Vector3.zero), (scaler.transform.localPosition, spread.transform.localScale));
		Run(0.02f);
		Assert.Equal(V(1, 2), scaler.transform.localPosition);
		Assert.Equal(0, group.alpha, 2);
		Run(0.3f);
		Assert.Equal((Vector3.one, 1f), (scaler.transform.localScale, group.alpha));
		// the shake starts as the scale ends, then dies away
		EngineLoop.Step();
		Assert.NotEqual(V(3, 4), shaker.transform.position);
		// The allowed distance from 3,4 starts at 1.9 and drops by 0.1 a frame, never under 0.1,
		// so the shake must die away.
		for (float left = 1.9f; left > 0; left -= 0.1f)
		{
			EngineLoop.Step();
			Assert.True(Vector3.Distance(V(3, 4), shaker.transform.position) <= Math.Max(left, 0.1f) + 1e-4f);
		}
		Vector3 rest = shaker.transform.position;
		Run(0.1f);
		Assert.Equal((rest, Vector3.one), (shaker.transform.position, spread.transform.localScale));

		scaler.ScaleToBig(0, true, AlphaTweenType.ToZero);
		Run(0.3f);
		Assert.Equal((V(3, 3, 3), 0f, far), (scaler.transform.localScale, group.alpha, scaler.transform.localPosition));
	}

	[Fact]
	public void ImageFadeBackgroundAndAnimationChangeTheImage()
	{
		Boot();
		// the main menu's view places the fade on commonBackground's own Image
		Image image = MainPanel.instance.commonBackground.GetComponent<Image>();
		// Opening the game mode shows the common background's image, nearly transparent at first
		// and opaque by 0.35 s.
		MainPanel.instance.OpenGameMode();
		EngineLoop.Step();
		Assert.True(image.gameObject.activeSelf);
		Assert.InRange(image.color.a, 0f, 0.1f);
		Run(0.35f);
		Assert.Equal(1, image.color.a);
		MainPanel.instance.BackToMain();
		Run(0.2f);
		Assert.InRange(image.color.a, 0.01f, 0.99f);
		Run(0.1f);
		Assert.Equal((0f, false), (image.color.a, image.gameObject.activeSelf));
		// an image that starts invisible stays active and fades in on Show
		UIImageFade fade = Place<UIImageFade>("Hint");
		// The Image is added after the fade component, on the same object; Show then brings it to
		// full alpha within 0.35 s.
		fade.startInvisible = true;
		fade.gameObject.AddComponent<Image>();
		Run(0.1f);
		fade.Show();
		Run(0.35f);
		Assert.Equal(1, fade.image.color.a);

		image = Place<Image>("BackGround");
		image.color = Color.clear;
		UIBackground background = image.gameObject.AddComponent<UIBackground>();
		background.isActive = true;
		// Starting from clear, the background reaches 0.36 alpha at 0.2 s and settles at 0.8 by
		// 0.6 s.
		Run(0.2f);
		Assert.Equal(0.36f, image.color.a, 3);
		Run(0.4f);
		Assert.Equal(0.8f, image.color.a);
		background.isActive = false;
		Run(0.5f);
		Assert.Equal((0f, false), (image.color.a, image.enabled));
		background.isActive = true;
		EngineLoop.Step();
		Assert.True(image.enabled);

		UIAnimation anim = Place<UIAnimation>("Light");
		anim.image = anim.gameObject.AddComponent<Image>();
		// Each 0.08 s run stays short of the 0.09 s playSpeed and the following frame passes it.
		// Each pass therefore sees the image take the next offset, and the fifth wraps back to the
		// first.
		anim.offset = new[] { 0.1f, 0.2f, 0.3f, 0.4f };
		anim.playSpeed = 0.09f;
		foreach (float y in new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.1f })
		{
			Run(0.08f);
			// The stub Graphic hands every image one shared default material, so this reads the
			// offset set on that material.
			Assert.NotEqual(y, anim.image.material.GetTextureOffset("_MainTex").y);
			EngineLoop.Step();
			Assert.Equal(y, anim.image.material.GetTextureOffset("_MainTex").y);
		}
	}

	[Fact]
	public void EnergyBarSliderDotsAndUpgradeItemShowBikeData()
	{
		Boot();
		UIEnergyBar bar = Place<UIEnergyBar>("SpeedBar");
		Text value = bar.txtCurVal = Place<Text>("txtCurVal", bar);
		bar.txtDesc = Place<Text>("txtDesc", bar);
		bar.graySlider = Place<Slider>("graySlider", bar);
		bar.greenSlider = Place<Slider>("greenSlider", bar);
		float top = VehicleManager.instance.GetMaxAttributeFromALL(0);
		Color orange = new Color(254 / 255f, 178 / 255f, 1 / 255f);
		// With these arguments the bar shows 30 as the value and 50 as the description, in orange.
		// The gray slider marks 50 and the green one 30, both measured against the highest
		// attribute 0 over all bikes.
		bar.Show(2, 10, 50, 4, 0);
		Assert.Equal(("30", "50", orange), (value.text, bar.txtDesc.text, value.color));
		Assert.Equal(50 / top, bar.graySlider.value, 4);
		Assert.Equal(30 / top, bar.greenSlider.value, 4);
		// Raising the first argument to 3 shows 40. The extra true paints it green and pulses its
		// scale above 1.1, and by 0.3 s it is back to scale 1 and orange.
		bar.Show(3, 10, 50, 4, 0, true);
		Assert.Equal(("40", new Color(0, 1, 0)), (value.text, value.color));
		Run(0.2f);
		Assert.True(value.transform.localScale.x > 1.1f);
		Run(0.1f);
		Assert.Equal((Vector3.one, orange), (value.transform.localScale, value.color));

		Sprite on = new Sprite(), off = new Sprite();
		UISlider[] sliders = new UISlider[2];
		for (int type = 0; type < 2; type++)
		{
			// Each slider gets one inactive template point; after a frame type 0 has 13 dots and
			// type 1 has 6.
			sliders[type] = Place<UISlider>("Dots");
			sliders[type].type = type;
			sliders[type].pointSprites = new[] { on, off };
			Image point = Place<Image>("Point", sliders[type]);
			point.rectTransform.anchoredPosition3D = V(5, 7);
			point.gameObject.SetActive(false);
			sliders[type].imgPoints = new[] { point };
		}
		EngineLoop.Step();
		Image[] dots = sliders[0].imgPoints;
		Assert.Equal((13, 6), (dots.Length, sliders[1].imgPoints.Length));
		// The dots keep the template's y of 7 and spread from x -415 to 425, which is 840 over 12
		// gaps, 70 apart.
		Assert.Equal((V(-415, 7), V(425, 7)), (dots[0].rectTransform.anchoredPosition3D, dots[12].rectTransform.anchoredPosition3D));
		Assert.All(dots, d => Assert.True(d.gameObject.activeSelf && d.transform.parent == sliders[0].transform));
		sliders[0].SetIndex(2);
		Assert.Equal(new[] { 2 }, Enumerable.Range(0, 13).Where(i => dots[i].sprite == on));

		VehicleUpgradeItem item = Place<VehicleUpgradeItem>("Speed");
		item.txtConsume = Place<Text>("txtConsume", item);
		GameObject[] parts = { item.btnLevelUp = new GameObject(), item.upArrow = new GameObject(), item.textMax = new GameObject(), item.levelUpTip = new GameObject() };
		VehicleLevelUpInfo info = VehicleManager.instance.GetLevelUpInfo(1, 3);
		// With gold one short of the level-up price, the price shows and the button and arrow are
		// on while the max text and tip are off. One more gold brings the tip.
		PlayerData.instance.gold = info.consumeGold[1] - 1;
		item.SetLevelUpInfo(info, 1);
		Assert.Equal(info.consumeGold[1].ToString(), item.txtConsume.text);
		Assert.Equal(new[] { true, true, false, false }, parts.Select(p => p.activeSelf));
		PlayerData.instance.gold++;
		item.SetLevelUpInfo(info, 1);
		Assert.True(item.levelUpTip.activeSelf);
		item.SetLevelUpInfo(null, 1);
		Assert.Equal(new[] { false, false, true, false }, parts.Select(p => p.activeSelf));
	}

	[Fact]
	public void FloatNumbersRiseFadeAndReturnToThePool()
	{
		Boot();
		UIFloatNumberManager manager = Place<UIFloatNumberManager>("FloatNumbers");
		EngineLoop.Step();
		for (int i = 0; i < 6; i++)
		{
			manager.ShowDamage(V(10 * i, 20), "+" + i);
		}
		// With false, GetComponentsInChildren skips inactive numbers; with true it counts them
		// too.
		Func<bool, UIFloatNumber[]> numbers = manager.GetComponentsInChildren<UIFloatNumber>;
		UIFloatNumber last = numbers(false)[5];
		Assert.Equal((V(50, 20), "+5", 1f), (last.transform.localPosition, last.txtContent.text, last.txtContent.color.a));
		Run(0.5f);
		Assert.InRange(last.txtContent.color.a, 0.6f, 0.7f);
		Run(0.5f);
		Assert.Empty(numbers(false));
		Assert.Equal((V(50, 120), 0f), (last.transform.localPosition, last.txtContent.color.a));
		// A new number reuses one of the inactive six rather than making a seventh, and is opaque
		// again.
		manager.ShowDamage(V(0, 0), "+9");
		Assert.Equal(6, numbers(true).Length);
		Assert.Equal(1, numbers(false)[0].txtContent.color.a);
	}

	[Fact]
	public void GraphicsDebugTogglesAndSelectGarageShowsTheBikeInUseAfterOneInterstitial()
	{
		Boot();
		UIGraphicsDebug debug = Place<UIGraphicsDebug>("GraphicsDebug");
		debug.mapNode = new GameObject("Map");
		debug.OnDisableMap();
		Assert.False(debug.mapNode.activeSelf);
		debug.OnDisableMap();
		Assert.True(debug.mapNode.activeSelf);

		// Bike 3 in use selects sprite index 2, so sprites are indexed by bike id minus one.
		PlayerData.instance.curUseVehicle = 3;
		Sprite[] sprites = Enumerable.Range(1, 13).Select(i => new Sprite()).ToArray();
		int before = Sdk.Events.Count(e => e == "ShowInterstitial:home");
		for (int i = 0; i < 2; i++)
		{
			UISelectGarage select = Place<UISelectGarage>("SelectGarage");
			select.vehicleSprites = sprites;
			select.selectGarage = Place<Image>("selectGarage", select);
			EngineLoop.Step();
			Assert.Same(sprites[2], select.selectGarage.sprite);
		}
		// Two garage views are made, yet the home interstitial is logged once.
		Assert.Equal(before + 1, Sdk.Events.Count(e => e == "ShowInterstitial:home"));
	}

	[Fact]
	public void PrefsValuesAndCountersAreKeptAcrossRuns()
	{
		Boot();
		PlayerData data = PlayerData.instance;
		Assert.Equal((1000, 0, 1), (data.gold, data.diamond, data.curLevel));
		data.gold = 250;
		data.diamond = 7;
		data.curLevel = 4;
		// Each ADD…Count call returns the counter after adding one, kept apart by id and by kind.
		// Two successes for iap 3 give 1 then 2, while iap 4 and each other kind start at 1.
		Assert.Equal(new[] { 1, 2, 1, 1, 1, 1, 1 }, new[] { data.ADDPaySuccessCountWithIapID(3), data.ADDPaySuccessCountWithIapID(3),
			data.ADDPaySuccessCountWithIapID(4), data.ADDPayFailedCountWithIapID(3), data.ADDSystemOpenPackageCountWithID(25),
			data.ADDPlayerOpenPackageCountWithID(25), data.ADDPlayerClosePackageCountWithID(25) });

		Restart();
		data = PlayerData.instance;
		Assert.Equal(("250", "7", 4), (MainPanel.instance.txtCoin.text, MainPanel.instance.txtDiamond.text, data.curLevel));
		Assert.Equal((3, 2), (data.ADDPaySuccessCountWithIapID(3), data.ADDPlayerClosePackageCountWithID(25)));
	}

	[Fact]
	public void SaveFileOfBuildCode2LoadsWithoutMarksAndIsRewrittenWithThem()
	{
		PlayerPrefs.SetInt(PlayerData.SAVE_BUILD_CODE_KEY, 2);
		// This is a save as build code 2 wrote it, made by hand. It holds a count with levels 1
		// and 2, a count with two bikes and a count with gloves 1 and 2, with no block for marks.
		using (BinaryWriter bw = new BinaryWriter(File.Create(Path.Combine(dataPath, "save.dat"))))
		{
			bw.Write(2); bw.Write(1); bw.Write(2);
			bw.Write(2);
			new VehicleInfo { id = 1 }.Save(bw);
			new VehicleInfo { id = 3, attrLevel = new[] { 1, 0, 2 }, attr = new[] { 35, 30, 40 } }.Save(bw);
			bw.Write(2); bw.Write(1); bw.Write(2);
		}
		Boot();
		PlayerData data = PlayerData.instance;
		// Mark 11 comes unlocked although the file holds no marks; mark 12 does not.
		Assert.Equal((2, 40, true, true, false), (data.GetLastUnlockLevel(), data.GetBoughtVehicle(3).attr[2],
			data.GetBoughtGlove(2) != null, data.IsUnlockSpecilMark(11), data.IsUnlockSpecilMark(12)));
		// Unlocking mark 12 rewrites the save under the current BUILD_CODE, and after the restart
		// the bike, glove and both marks are read back from it.
		data.UnlockSpecilMark(12);
		Assert.Equal(PlayerData.BUILD_CODE, data.saveBuildCode);

		Restart();
		data = PlayerData.instance;
		Assert.True(data.IsUnlockSpecilMark(11) && data.IsUnlockSpecilMark(12) && data.GetBoughtGlove(2) != null);
		Assert.Equal(new[] { 1, 0, 2 }, data.GetBoughtVehicle(3).attrLevel);
	}

	// Stored times are instants; their float storage rounds them by up to seven minutes.
	static void Near(double hoursFromNow, DateTime time)
	{
		Assert.InRange((time.ToUniversalTime() - DateTime.UtcNow).TotalHours, hoursFromNow - 0.2, hoursFromNow + 0.2);
	}

	[Fact]
	public void FirstStartSeedsTheTimersOnceAndFreeCoinNeedsDayIntervalAndCount()
	{
		Boot();
		PlayerData data = PlayerData.instance;
		// The package offer is rounded to whole twelve-hour steps and must be 24, 36, 48 or 60
		// hours ahead.
		double offer = Math.Round((data.specailPackageTime.ToUniversalTime() - DateTime.UtcNow).TotalHours / 12) * 12;
		Assert.Contains(offer, new double[] { 24, 36, 48, 60 });
		Near(offer, data.specailPackageTime);
		Near(-24, data.freeCoinTime);
		Assert.All(new[] { data.goldPackageTime, data.freeCoinIntervalTime, data.luckyTaskTime, data.firstStartTime }, t => Near(0, t));
		// The free-coin time stays as set through a restart, so the timers are seeded on the first
		// start only.
		data.freeCoinTime = DateTime.Now.AddHours(-30);
		Restart();
		data = PlayerData.instance;
		Near(-30, data.freeCoinTime);

		// after a coin the next waits an hour; after five, a day
		data.freeCoinIntervalTime = DateTime.Now.AddMinutes(-30);
		data.freeCoinTime = DateTime.Now.AddHours(-25);
		Assert.True(data.CanGetFReeCoin());
		data.freeCoinIntervalTime = DateTime.Now.AddMinutes(30);
		Assert.False(data.CanGetFReeCoin());
		data.freeCoinIntervalTime = DateTime.Now.AddMinutes(-30);
		data.freeCoinTime = DateTime.Now.AddHours(-23);
		Assert.False(data.CanGetFReeCoin());
		data.freeCoinTime = DateTime.Now.AddHours(-25);
		data.totalFreeCoin = 5;
		Assert.False(data.CanGetFReeCoin());
	}

	[Fact]
	public void TryUseBikeIsTheNextAboveTheBestAndThePackageBikeExpires()
	{
		Boot();
		PlayerData data = PlayerData.instance;
		int id;
		Assert.Equal((false, -1), (data.TryGetTryUseVehicleId(out id), id));
		foreach (int[] bought in new[] { new[] { 1, 2 }, new[] { 5, 6 }, new[] { 13, -1 } })
		{
			data.Buy(VehicleManager.instance.GetVehicleInfo(bought[0]));
			Assert.Equal((bought[1] > 0, bought[1]), (data.TryGetTryUseVehicleId(out id), id));
		}

		data.Buy(VehicleManager.instance.GetVehicleInfo(10));
		data.curUseVehicle = 10;
		data.useSpecialPackageBikeKey = true;
		// A package bike in use for 23 hours stays. At 25 hours the refresh removes it, puts bike
		// 1 in use and clears the flag, and after a restart it is still gone while bike 13
		// remains.
		data.useSpecialPackageBikeTimeKey = DateTime.UtcNow.AddHours(-23);
		data.RefreshSpecialPackageBike();
		Assert.Equal((true, 10), (data.GetBoughtVehicle(10) != null, data.curUseVehicle));
		data.useSpecialPackageBikeTimeKey = DateTime.UtcNow.AddHours(-25);
		data.RefreshSpecialPackageBike();
		Assert.Equal((false, 1, false), (data.GetBoughtVehicle(10) != null, data.curUseVehicle, data.useSpecialPackageBikeKey));
		Restart();
		data = PlayerData.instance;
		Assert.Equal((false, true), (data.GetBoughtVehicle(10) != null, data.GetBoughtVehicle(13) != null));
	}

	[Fact]
	public void ProbeTakesGroupOrOwnSettingsAndDrawsItsBox()
	{
		Boot();
		CubemapperGroup group = Place<CubemapperGroup>("Group");
		ReflectionProbeSettings shared = new ReflectionProbeSettings
		{
			mode = RM.Realtime, intensity = 2, resolution = 256, boxProjection = true,
			cullingMask = 5, clearFlags = ReflectionProbeClearFlags.SolidColor, backgroundColor = Color.red, farClipPlane = 500,
			refreshMode = (ReflectionProbeRefreshMode)1, timeSlicingMode = (ReflectionProbeTimeSlicingMode)2,
		};
		// MatchSettings copies the values: changing the source afterwards leaves the group's
		// intensity at 2.
		group.MatchSettings(shared);
		shared.intensity = 9;
		Assert.Equal(2, group.customSettings.intensity);

		CubemapperProbe probe = Place<CubemapperProbe>("Probe");
		probe.group = group;
		Cubemap sky = new Cubemap();
		// The probe's own custom settings are not used while it follows its group, the mode it
		// starts in here.
		probe.customSettings = new ReflectionProbeSettings { mode = RM.Custom, customBakedTexture = sky, intensity = 0.5f };
		probe.SyncProbeSettings();
		ReflectionProbe rp = probe.GetComponent<ReflectionProbe>();
		// The group values reach the ReflectionProbe component. The group has no baked texture, so
		// the probe's own sky is not applied.
		Assert.Equal((ReflectionProbeMode.Realtime, 2f, 256, true, 5, shared.clearFlags, Color.red, 500f, (Texture)null),
			(rp.mode, rp.intensity, rp.resolution, rp.boxProjection, rp.cullingMask, rp.clearFlags, rp.backgroundColor, rp.farClipPlane, rp.customBakedTexture));
		Assert.Equal(((ReflectionProbeRefreshMode)1, (ReflectionProbeTimeSlicingMode)2), (rp.refreshMode, rp.timeSlicingMode));
		group.customSettings.intensity = 3;
		probe.SyncProbeSettings();
		Assert.Equal(3, rp.intensity);
		Assert.Single(probe.GetComponents<ReflectionProbe>());
		probe.settingsMode = CubemapperProbe.ProbeSettingsMode.Custom;
		probe.SyncProbeSettings();
		Assert.Equal((ReflectionProbeMode.Custom, sky, 0.5f), (rp.mode, rp.customBakedTexture, rp.intensity));
		// In group mode with no group, the probe falls back to its own custom settings object.
		probe.settingsMode = CubemapperProbe.ProbeSettingsMode.Group;
		probe.group = null;
		probe.SyncProbeSettings();
		Assert.Same(probe.customSettings, probe.settings);

		Gizmos.drawnCubes.Clear();
		probe.transform.position = V(1, 2, 3);
		rp.center = V(0, 1);
		rp.size = V(4, 4, 4);
		// Three draws give a single cube. There is none with showBoundingBoxGizmo off and none
		// with a zero box size. With it on, the cube sits at position plus center, 1,2,3 + 0,1,0 =
		// 1,3,3, with the probe's size.
		probe.SendMessage("OnDrawGizmos");
		probe.showBoundingBoxGizmo = true;
		probe.SendMessage("OnDrawGizmos");
		rp.size = Vector3.zero;
		probe.SendMessage("OnDrawGizmos");
		Assert.Equal((V(1, 3, 3), V(4, 4, 4), new Color(1.0f, 0.8980392f, 0.5803922f, 0.5019608f)), Assert.Single(Gizmos.drawnCubes));
	}

	[Fact]
	public void GeneratorLeavesAfterItsFrameAndFilePathsResolve()
	{
		Boot();
		GameObject generator = Place<CubemapGenerator>("CubemapGenerator").gameObject;
		EngineLoop.Step();
		// One frame is enough for the generator to remove its own object; a destroyed object
		// compares equal to null.
		Assert.True(generator == null);

		// MakeUnityPath turns backslashes into slashes and keeps the path from its Assets folder
		// on. With false it also drops Assets/ and the trailing slash, and a path without an
		// Assets folder gives null.
		Assert.Equal("Assets/Cubes/sky.cubemap", CMFile.MakeUnityPath(@"C:\My Unity Project\Assets\Cubes\sky.cubemap"));
		Assert.Equal("Cubes/sky.cubemap", CMFile.MakeUnityPath("/home/me/Project/Assets/Cubes/sky.cubemap/", false));
		Assert.Null(CMFile.MakeUnityPath("/home/me/Project/Cubes/sky.cubemap"));
		Assert.Equal((true, false, false), (CMFile.VerifyPath("Assets/sky.cubemap"), CMFile.VerifyPath("sky.cubemap"), CMFile.VerifyPath("")));
		Assert.Equal("my file 2 .png", CMFile.RemoveSpecialCharacters("my-file (2).png"));

		string root = Path.Combine(dataPath, "Generated Cubemaps");
		Directory.CreateDirectory(Path.Combine(root, "Night"));
		foreach (string f in new[] { "Sea.cubemap", "Sky.png", "Night/Sky.cubemap" })
		{
			File.WriteAllText(Path.Combine(root, f), "");
		}
		// FindCubemapPath searches subfolders too and filters by pattern, so Sky matches
		// Night/Sky.cubemap and not Sky.png; a name with no match gives null.
		Assert.Equal(Path.Combine(root, "Sea.cubemap"), CMFile.FindCubemapPath(root, "*.cubemap", "Sea"));
		Assert.Equal(Path.Combine(root, "Night", "Sky.cubemap"), CMFile.FindCubemapPath(root, "*.cubemap", "Sky"));
		Assert.Null(CMFile.FindCubemapPath(root, "*.cubemap", "Moon"));
	}
}
