// The menu scenes as their scene files would hold them: "selectcharacter" (tank selection) and
// "selectdungeon" (dungeon selection), with the dialogs that both share. Art is left blank.
using UnityEngine;
using UnityEngine.UI;
using dorveno;
using solveria;
using UI;
using wbodungeonlist;

/// <summary>
/// Builds the two menu scenes in code: each Build* entry point makes root objects (camera, game,
/// canvas), then gives the scene component on the canvas the objects and handlers it needs. Dialog
/// builders parent everything first and switch the dialog root off last, so each child keeps its
/// own active flag on and turning the root back on shows the whole dialog.
/// </summary>
public static class MenuScenes
{
	// control modes offered by the controls page (ControlsPanel.m_iId 0 .. ControlModes-1)
	public static readonly string[] ControlModeKeys = { "control_joysticks", "control_tap" };

	/// <summary>
	/// Prefab roots cached across builds: TankItemPrefab and DungeonItemPrefab make them on the
	/// first call only, so every later scene build reuses the same object.
	/// </summary>
	static Transform s_tankItem;
	static Transform s_dungeonItem;

	// ---- shared parts ----

	// "Main Camera": Camera, AudioListener, GameCamera and its (inactive) shadow renderer "Shadows"
	public static Camera BuildCamera()
	{
		GameObject go = Kit.Go("Main Camera", null);
		// Camera.main looks up this tag, so scripts that reach the camera that way find this one.
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<AudioListener>();
		go.AddComponent<GameCamera>();
		GameObject shadows = Kit.Go("Shadows", go.transform);
		shadows.AddComponent<DynamicShadowProjector.ShadowTextureRenderer>();
		// Switched off after the renderer is added: the component stays on "Shadows" but its
		// object is inactive until something turns it on.
		shadows.SetActive(false);
		return cam;
	}

	// "game": dorveno.game without player or map (ControlSelector / ControlsPanel read game.Instance)
	public static game BuildGame()
	{
		return Kit.Go("game", null).AddComponent<game>();
	}

	// "Canvas": Canvas + CanvasScaler
	public static RectTransform BuildCanvas()
	{
		// Centred at half its size: with the default centre pivot, (640, 360) puts a 1280 x 720
		// rect at x 0..1280, y 0..720.
		RectTransform rt = Kit.Ui("Canvas", null, 640, 360, 1280, 720);
		rt.gameObject.AddComponent<Canvas>();
		rt.gameObject.AddComponent<CanvasScaler>();
		return rt;
	}

	// silver coin counter "SilverCoins" (silvercoin_update) with its "AddCoins" / "AddCubes" buttons
	public static void BuildMoney(Transform parent, UnityEngine.Events.UnityAction addCoins, UnityEngine.Events.UnityAction addCubes)
	{
		Kit.Image("iconSilver", parent);
		// Starts as "0"; silvercoin_update sits on the same object as this Text.
		Kit.Text("SilverCoins", parent, "0").gameObject.AddComponent<silvercoin_update>();
		// The "+" labels carry no key, so they are not localized, and the host's click command can
		// also find these buttons by that label text.
		Kit.Button("AddCoins", parent, addCoins, "+");
		Kit.Image("iconGold", parent);
		Kit.Button("AddCubes", parent, addCubes, "+");
	}

	// the options dialog "OptionsDlg" (inactive): pages "OptionsPage" / "ControlsPage"
	public static OptionsDlg BuildOptionsDlg(Transform parent)
	{
		RectTransform root = Kit.Ui("OptionsDlg", parent, 0, 0, 800, 600);
		Kit.Image("Background", root);
		OptionsDlg dlg = root.gameObject.AddComponent<OptionsDlg>();

		RectTransform page = Kit.Ui("OptionsPage", root);
		Kit.Text("Title", page, null, "options");
		Kit.Text("QualityLabel", page, null, "quality");
		// Options are text keys shown through UI.LocalizedText; their order gives the index stored
		// in value, e.g. index 2 is quality_high.
		dlg.m_renderQualityList = Kit.Dropdown("Quality", page, true, "quality_low", "quality_medium", "quality_high");
		Kit.Text("RegionLabel", page, null, "region");
		dlg.m_regionList = Kit.Dropdown("Region", page, true, "region_europe", "region_russia", "region_america", "region_asia");
		// Shown but not usable by the player; the host's pick command writes value without
		// checking interactable.
		dlg.m_regionList.interactable = false;
		Kit.Text("SoundLabel", page, null, "sound");
		dlg.m_soundList = Kit.Dropdown("Sound", page, true, "sound_off", "sound_on");
		Kit.Text("EnvironmentLabel", page, null, "environment");
		// Here index 0 is on, unlike Sound above where index 0 is off.
		dlg.m_enviromentList = Kit.Dropdown("Environment", page, true, "env_on", "env_off");
		// Starts from the stored "show_fps" preference: 1 means on, and a missing key reads as 0,
		// so off.
		dlg.m_showFps = Kit.Toggle("ShowFps", page, PlayerPrefs.GetInt("show_fps", 0) == 1, "show_fps");
		// Key but no label: Kit.Button's child "Text" starts empty and is filled through
		// localization.
		Kit.Button("Controls", page, dlg.OnOpenControlsDlg, null, "controls");
		Kit.Button("Apply", page, dlg.OnPressApply, null, "apply");
		Kit.Button("Cancel", page, dlg.OnPressCancel, null, "cancel");
		dlg.m_optionsDlg = page;

		RectTransform controls = Kit.Ui("ControlsPage", root);
		Kit.Text("Title", controls, null, "controls");
		ControlSelector selector = controls.gameObject.AddComponent<ControlSelector>();
		selector.m_arButtons = new Button[ControlModeKeys.Length];
		// Buttons sit at x = -200 + 400 * i, so mode 0 is at -200 and mode 1 at 200.
		for (int i = 0; i < ControlModeKeys.Length; i++)
		{
			// A copy per pass: the lambda would otherwise capture the shared loop variable, and
			// every button would call OnSelect with its final value, ControlModeKeys.Length.
			int id = i;
			selector.m_arButtons[i] = Kit.Button("Control" + i, controls, () => selector.OnSelect(id), null, ControlModeKeys[i], -200 + 400 * i, 0);
		}
		// Starts at the page centre, where neither mode button is; the host's screen command names
		// a mode as selected only when its button's world position equals this marker's.
		selector.m_selector = Kit.Image("SelectorMark", controls).transform;
		Kit.Button("ControlsBack", controls, dlg.OnCloseControlsDlg, null, "back");
		dlg.m_controlsDlg = controls;

		// Hidden last, after all children are made and the dialog's fields are set.
		root.gameObject.SetActive(false);
		return dlg;
	}

	// the coins dialog "CoinsDlg" (inactive): "SilverPage" (coins for cubes), "CubesPage" (cubes from the store)
	public static BuyCoinsDlg BuildCoinsDlg(Transform parent)
	{
		RectTransform root = Kit.Ui("CoinsDlg", parent, 0, 0, 800, 600);
		Kit.Image("Background", root);
		BuyCoinsDlg dlg = root.gameObject.AddComponent<BuyCoinsDlg>();

		RectTransform silver = Kit.Ui("SilverPage", root);
		Kit.Text("Title", silver, null, "buy_coins");
		// Labels are plain text, not keys; each button passes its own amount to the handler.
		Kit.Button("Coins2500", silver, () => dlg.OnPressBuyGold(2500), "2500 = 250");
		Kit.Button("Coins7500", silver, () => dlg.OnPressBuyGold(7500), "7500 = 650");
		Kit.Button("Coins25000", silver, () => dlg.OnPressBuyGold(25000), "25000 = 2000");
		dlg.m_buyGoldsDlg = silver;

		RectTransform cubes = Kit.Ui("CubesPage", root);
		Kit.Text("Title", cubes, null, "buy_cubes");
		Button small = Kit.Button("Cubes500", cubes, () => dlg.OnPressBuyMoney(500), "500");
		// A second Text child next to the label "Text" made by Kit.Button; it starts empty and the
		// dialog gets it as a price field.
		dlg.m_smallPrice = Kit.Text("Price", small.transform, "");
		Button medium = Kit.Button("Cubes1200", cubes, () => dlg.OnPressBuyMoney(1200), "1200");
		dlg.m_mediumPrice = Kit.Text("Price", medium.transform, "");
		Button big = Kit.Button("Cubes2500", cubes, () => dlg.OnPressBuyMoney(2500), "2500");
		dlg.m_bigPrice = Kit.Text("Price", big.transform, "");
		Kit.Button("Restore", cubes, dlg.OnPressRestoreAIP, null, "restore_purchases");
		dlg.m_buyMoneyDlg = cubes;

		// Parameterless overloads on the buttons that switch pages; the dialog keeps only their
		// transforms.
		dlg.m_buyMoneyBtn = Kit.Button("ToCubesPage", root, () => dlg.OnPressBuyMoney(), null, "cubes").transform;
		dlg.m_buyGoldsBtn = Kit.Button("ToCoinsPage", root, () => dlg.OnPressBuyGold(), null, "coins").transform;
		Kit.Button("CoinsExit", root, dlg.OnPressExit, null, "exit");

		root.gameObject.SetActive(false);
		return dlg;
	}

	// the language button "Language" (flags "LangRU" / "LangEN" / "LangPL") and its dialog "LanguageDlg"
	public static ButtonSelectLanguage BuildLanguage(Transform buttonParent, Transform dialogParent)
	{
		// No click handler and no label: the host's click command can reach this button only by
		// the name "Language".
		Button btn = Kit.Button("Language", buttonParent, null);
		RectTransform dlg = Kit.Ui("LanguageDlg", dialogParent, 0, 0, 400, 300);
		Kit.Image("Background", dlg);
		Kit.Text("Title", dlg, null, "language");
		ButtonSelectLanguage sel = btn.gameObject.AddComponent<ButtonSelectLanguage>();
		string[] names = { "RU", "EN", "PL" };
		sel.m_arLanguages = new LanguageContentView[names.Length];
		// Index i doubles as the language: the cast maps RU to ELanguage 0, EN to 1 and PL to 2,
		// so the order of names must match the enum's numbering.
		for (int i = 0; i < names.Length; i++)
		{
			// Copied per pass so each dialog button calls OnSelectLanguage with its own index.
			int lang = i;
			Kit.Button(names[i], dlg, () => sel.OnSelectLanguage(lang), names[i]);
			LanguageContentView view = new LanguageContentView();
			view.m_eName = (ELanguage)i;
			// The flags are Text children of the language button; none is named "Text", so the
			// screen command lists them as children rather than as the button's label.
			view.m_view = Kit.Text("Lang" + names[i], btn.transform, names[i]).transform;
			sel.m_arLanguages[i] = view;
		}
		sel.m_selectDlg = dlg;
		// Only the dialog starts hidden; the button stays visible in its parent.
		dlg.gameObject.SetActive(false);
		return sel;
	}

	// "btnNotRedy" / "btnRedy" / "Start" / "Buy" (child "Text", icons "iconCoin" / "iconCube")
	static void BuildBuyStart(Transform parent, UnityEngine.Events.UnityAction start, UnityEngine.Events.UnityAction buy,
		out Transform notReady, out Transform ready, out Transform btnStart, out Transform btnBuy, out Transform coin, out Transform cube)
	{
		// Fills six outs in a fixed order that both scenes copy into their scene component;
		// "NotReady" and "Ready" start hidden, and "Ready" and "Start" share the same start
		// handler.
		notReady = Kit.Button("NotReady", parent, null, "...").transform;
		notReady.gameObject.SetActive(false);
		ready = Kit.Button("Ready", parent, start, null, "play").transform;
		ready.gameObject.SetActive(false);
		btnStart = Kit.Button("Start", parent, start, null, "start").transform;
		// The price shows as the label "0" in the child "Text"; a separate localized "Label" child
		// holds the word.
		btnBuy = Kit.Button("Buy", parent, buy, "0").transform;
		Kit.Text("Label", btnBuy, null, "buy");
		coin = Kit.Image("iconCoin", btnBuy).transform;
		cube = Kit.Image("iconCube", btnBuy).transform;
		// The coin icon starts visible and the cube icon hidden.
		cube.gameObject.SetActive(false);
	}

	// ---- "selectcharacter" ----

	public static void BuildSelectCharacter()
	{
		BuildCamera();
		BuildGame();
		// Only this scene builds a Factory with prefabs; BuildSelectDungeon does not call
		// MakeFactory.
		Prefabs.MakeFactory();

		RectTransform canvas = BuildCanvas();
		scene_tankselector scene = canvas.gameObject.AddComponent<scene_tankselector>();

		// Within the 720-high canvas this row spans y 280..360 around the centre, so its top meets
		// the canvas top at 360.
		RectTransform header = Kit.Ui("headerui", canvas, 0, 320, 1280, 80);
		scene.headerui = header;
		BuildMoney(header, scene.OnPressShowBuySilverCoinsDlg, scene.OnPressShowBuyGoldCubesDlg);
		Kit.Button("Options", header, scene.OnShowOptionsDlg, null, "options");
		Kit.Button("Facebook", header, scene.OnPressOpenFb, "f");
		Kit.Button("Store", header, scene.OnPress_PlayOnline, "WarBoxes Online");
		Kit.Button("OurGames", header, scene.OnShowOurgamesDlg, null, "our_games");

		// Spans y -280..280, directly below the header row.
		RectTransform ui = Kit.Ui("selectorui", canvas, 0, 0, 1280, 560);
		scene.selectorui = ui;
		Kit.Text("Title", ui, null, "select_tank");
		RectTransform podium = Kit.Ui("podium", ui, 0, 0, 300, 300);
		// Built before BuildBuyStart because the Buy handler is a delegate bound to this list
		// instance.
		tanklist list = BuildTankList(ui, podium);
		BuildTankParams(ui);
		Transform notReady, ready, start, buy, coin, cube;
		BuildBuyStart(ui, scene.OnPressStart, list.TryBuySelected, out notReady, out ready, out start, out buy, out coin, out cube);
		scene.btnNotRedy = notReady;
		scene.btnRedy = ready;
		scene.btnStart = start;
		scene.btnBuy = buy;
		scene.iconCoin = coin;
		scene.iconCube = cube;
		// Left visible, unlike the dialogs.
		scene.cannotwin = Kit.Text("cannotwin", ui, null, "cannot_win").transform;
		Kit.Button("RandomBox", ui, scene.OnShowBuyTankDlg, null, "random_tank");
		Kit.Button("FreeCoins", ui, scene.OnShowFreeMoneyDlg, null, "free_coins");

		BuildLanguage(header, canvas);
		scene.optionsDlg = BuildOptionsDlg(canvas).transform;
		scene.buymoneyDlg = BuildCoinsDlg(canvas).transform;
		// Takes the scene because the box dialog's play, exit and again buttons call the scene's
		// handlers.
		scene.buytankDlg = BuildRandomBoxDlg(canvas, scene).transform;

		RectTransform kit = Kit.Ui("StarterKitDlg", canvas, 0, 0, 600, 400);
		Kit.Text("Title", kit, null, "starter_kit");
		Kit.Text("Description", kit, null, "starter_kit_desc");
		// Calls the IAP singleton with its starter pack product id directly, not through the
		// scene.
		Kit.Button("StarterKitBuy", kit, () => Utils.IAP.Instance.BuyProductID(Utils.IAP.Instance.GOLDS_STARTTER_PACK), null, "buy");
		Kit.Button("StarterKitClose", kit, scene.OnCloseBuyStsrterKITDlg, null, "exit");
		// Kit.Off hides the finished dialog and returns it for the scene field.
		scene.buystarterkitDlg = Kit.Off(kit);

		RectTransform free = Kit.Ui("FreeCoinsDlg", canvas, 0, 0, 600, 400);
		Kit.Text("Title", free, null, "free_coins");
		Kit.Button("FreeCoinsClose", free, scene.OnCloseFreeMoneyDlg, null, "exit");
		scene.freemoneyDlg = Kit.Off(free);

		RectTransform games = Kit.Ui("OurGamesDlg", canvas, 0, 0, 600, 400);
		Kit.Text("Title", games, null, "our_games");
		Kit.Button("WBOnline", games, scene.OnPressOpenWBOnlinePage, "WarBoxes Online");
		Kit.Button("WBDefend", games, scene.OnPressOpenWBDefendPage, "WarBoxes Defend");
		Kit.Button("OurGamesClose", games, scene.OnCloseOurgamesDlg, null, "exit");
		scene.ourgamesDlg = Kit.Off(games);
	}

	// "tanklist" (ScrollRect, tanklist, AudioSource) > "Viewport" > "Content" (GridLayoutGroup);
	// one cell is visible: content x = -n * 300 shows the n-th tank
	static tanklist BuildTankList(Transform parent, Transform podium)
	{
		RectTransform content;
		// Viewport and content are both 300 x 300, one grid cell, so only one tank shows; e.g.
		// content x = -600 shows the third tank (n = 2), which the host's scroll command sets
		// directly.
		ScrollRect sr = Kit.Scroll("tanklist", parent, 300, 300, out content);
		GridLayoutGroup grid = content.gameObject.AddComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(300, 300);
		// The AudioSource is added first, so it already exists when the tanklist component is
		// attached.
		sr.gameObject.AddComponent<AudioSource>();
		tanklist list = sr.gameObject.AddComponent<tanklist>();
		list.go_content = content;
		list.go_tankpodium = podium;
		// Shared prefab: every build of this scene gets the same TankItem root.
		list.pb_tankitem = TankItemPrefab();
		return list;
	}

	// the list item prefab "TankItem": tanklist_item, "leftspacer", "rightspacer", "tankview"
	static Transform TankItemPrefab()
	{
		// Built on the first call only, between Host.BeginAssets and Host.EndAssets, with no
		// parent; later calls return the cached root.
		if (s_tankItem == null)
		{
			Host.BeginAssets();
			RectTransform item = Kit.Ui("TankItem", null, 0, 0, 300, 300);
			item.gameObject.AddComponent<tanklist_item>();
			Kit.Ui("leftspacer", item);
			Kit.Ui("rightspacer", item);
			// Only tankview fills the whole 300 x 300 item; the spacers keep Kit.Ui's default 160
			// x 40.
			Kit.Ui("tankview", item, 0, 0, 300, 300);
			Host.EndAssets();
			s_tankItem = item;
		}
		return s_tankItem;
	}

	// the stats panel "TankParams" (tank_params)
	static void BuildTankParams(Transform parent)
	{
		// Placed 400 to the right of the selector's centre.
		RectTransform panel = Kit.Ui("TankParams", parent, 400, 0, 400, 400);
		tank_params p = panel.gameObject.AddComponent<tank_params>();
		RectTransform row = Kit.Ui("Hardness", panel);
		Kit.Text("Label", row, null, "hardness");
		// Hardness and Damage have two bars each, an upgrade bar made before the fill bar; Speed
		// and AttackSpeed have one. All start at 0 and are recorded in Kit.Bars, so the screen
		// command prints their fill even when full.
		p.m_rpHpUpgrade = Kit.Bar("HpUpgrade", row, 0);
		p.m_rpHpFill = Kit.Bar("HpFill", row, 0);
		p.m_rpHpValue = Kit.Text("HpValue", row, "");
		// The same variable is reused for each row; each row's fields are set before it moves on.
		row = Kit.Ui("Speed", panel);
		Kit.Text("Label", row, null, "speed");
		p.m_rpSpeedFill = Kit.Bar("SpeedFill", row, 0);
		p.m_rpSpeedValue = Kit.Text("SpeedValue", row, "");
		row = Kit.Ui("AttackSpeed", panel);
		Kit.Text("Label", row, null, "attack_speed");
		p.m_rpAttackSpeedFill = Kit.Bar("AttackSpeedFill", row, 0);
		p.m_rpAttackSpeedValue = Kit.Text("AttackSpeedValue", row, "");
		row = Kit.Ui("Damage", panel);
		Kit.Text("Label", row, null, "damage");
		p.m_rpDamageUpgrade = Kit.Bar("DamageUpgrade", row, 0);
		p.m_rpDamageFill = Kit.Bar("DamageFill", row, 0);
		p.m_rpDamageValue = Kit.Text("DamageValue", row, "");
		RectTransform spec = Kit.Ui("SpecAbility", panel);
		Kit.Text("Label", spec, null, "special_weapon");
		p.specAbiltyImage = Kit.Image("SpecAbilityIcon", spec);
		// The whole row object, not the icon, goes into specAbilty.
		p.specAbilty = spec.gameObject;
	}

	// the random tank box "RandomBoxDlg" (BuyVehicleDlg, inactive): Animator "Box", "Thimble1..3" over "Pivot1..3"
	static BuyVehicleDlg BuildRandomBoxDlg(Transform parent, scene_tankselector scene)
	{
		RectTransform root = Kit.Ui("RandomBoxDlg", parent, 0, 0, 900, 600);
		Kit.Text("Title", root, null, "pick_box");
		BuyVehicleDlg dlg = root.gameObject.AddComponent<BuyVehicleDlg>();
		// A plain GameObject without a RectTransform: the thimbles under it are 3D objects with
		// BoxColliders, placed by localPosition.
		GameObject box = Kit.Go("Box", root);
		dlg.m_boxAnimator = box.AddComponent<Animator>();
		dlg.m_thimble = new Transform[3];
		dlg.m_pivots = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// Ids run 1..3 while array slots run 0..2; e.g. i = 0 gives id 1 and x = -3, i = 2
			// gives id 3 and x = 3.
			int id = i + 1;
			GameObject th = Kit.Go("Thimble" + id, box.transform);
			th.transform.localPosition = new Vector3(-3 + 3 * i, 0, 0);
			th.AddComponent<BoxCollider>();
			Thimble thimble = th.AddComponent<Thimble>();
			// Kit.Wire calls AddListener on the event, which needs an instance, so one is made
			// only when the Thimble has none.
			if (thimble.onClick == null)
			{
				thimble.onClick = new UnityEngine.Events.UnityEvent();
			}
			// The host's click command falls back to Thimble.OnMouseDown when no button matches,
			// e.g. "click Thimble2".
			Kit.Wire(thimble.onClick, () => dlg.OnSelect(id));
			dlg.m_thimble[i] = th.transform;
			GameObject pivot = Kit.Go("Pivot" + id, box.transform);
			// Each pivot sits where its thimble starts.
			pivot.transform.localPosition = th.transform.localPosition;
			dlg.m_pivots[i] = pivot.transform;
		}
		dlg.txtUpgrade = Kit.Text("UpgradeText", root, null, "upgrade").transform;
		// The dialog keeps the buy Button itself, but only transforms for the other three buttons.
		Button buy = Kit.Button("BoxBuy", root, dlg.OnStartBuy, null, "random_tank_price");
		dlg.m_buyBtn = buy;
		// Play, exit and again go to the scene's handlers, not the dialog's.
		dlg.m_playBtn = Kit.Button("BoxPlay", root, scene.OnCloseBuyTankWithSelectDlg, null, "play").transform;
		dlg.exitBtn = Kit.Button("BoxExit", root, scene.OnCloseBuyTankDlg, null, "exit").transform;
		dlg.refreshBtn = Kit.Button("BoxAgain", root, scene.OnRefreshBuyTankDlg, null, "random_tank").transform;
		// Hidden last, after children and fields are set.
		root.gameObject.SetActive(false);
		return dlg;
	}

	// ---- "selectdungeon" ----

	public static void BuildSelectDungeon()
	{
		BuildCamera();
		// No Factory here, unlike the tank scene.
		BuildGame();

		RectTransform canvas = BuildCanvas();
		scene_dungeonselector scene = canvas.gameObject.AddComponent<scene_dungeonselector>();

		RectTransform header = Kit.Ui("headerui", canvas, 0, 320, 1280, 80);
		BuildMoney(header, scene.OnPressShowBuySilverCoinsDlg, scene.OnPressShowBuyGoldCubesDlg);
		Kit.Button("Options", header, scene.OnShowOptionsDlg, null, "options");

		RectTransform ui = Kit.Ui("selectorui", canvas, 0, 0, 1280, 560);
		scene.selectorui = ui;
		Kit.Text("Title", ui, null, "select_dungeon");
		RectTransform content;
		// A 900 x 300 viewport holds three 300 x 300 cells side by side.
		ScrollRect sr = Kit.Scroll("dungeonlist", ui, 900, 300, out content);
		GridLayoutGroup grid = content.gameObject.AddComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(300, 300);
		dungeonlist list = sr.gameObject.AddComponent<dungeonlist>();
		list.go_content = content;
		list.pb_dungeonitem = DungeonItemPrefab();
		Transform notReady, ready, start, buy, coin, cube;
		// Same order of outs as in BuildSelectCharacter; the list must exist first for its
		// TryBuySelected handler.
		BuildBuyStart(ui, scene.OnPressStart, list.TryBuySelected, out notReady, out ready, out start, out buy, out coin, out cube);
		scene.btnNotRedy = notReady;
		scene.btnRedy = ready;
		scene.btnStart = start;
		scene.btnBuy = buy;
		scene.iconCoin = coin;
		scene.iconCube = cube;
		Kit.Button("Back", ui, scene.OnPressBack, null, "back");

		BuildLanguage(header, canvas);
		// Shares the options and coins dialogs with the tank scene; there is no random box or
		// starter kit here.
		scene.optionsDlg = BuildOptionsDlg(canvas).transform;
		scene.buymoneyDlg = BuildCoinsDlg(canvas).transform;
	}

	// the dungeon list's item prefab "DungeonItem": Button with a child "Text" (the dungeon's name)
	static Transform DungeonItemPrefab()
	{
		// Made once like the tank item; the label is "" rather than null, so Kit.Button still adds
		// the child "Text" while leaving it empty.
		if (s_dungeonItem == null)
		{
			Host.BeginAssets();
			s_dungeonItem = Kit.Button("DungeonItem", null, null, "").transform;
			Host.EndAssets();
		}
		return s_dungeonItem;
	}
}
