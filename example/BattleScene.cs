// The battle scene "dungeonNN" as its scene file would hold it: camera, game, Factory, a walled Map,
// the player, bot spawn points, bonuses, destructible environment and the battle UI (controls panels
// with joysticks "move" / "attack" and the tap panel "tap", HP bar, weapon slots, battle menu, options, final dialog,
// minimap). Art is left blank. The map is 6 x 6 cells of 10: walls round its border, the player in the middle.
using UnityEngine;
using UnityEngine.UI;
using dorveno;
using LevelObjects;
using UI;
using UI.Battle;
using UI.MiniMap;
using Utils.Joystick;

public static class BattleScene
{
	public const int MapSize = 6;

	static enemy s_enemy;
	static GameFinalDlg s_finalDlg;
	static MapAsset s_mapAsset;
	static RectTransform[] s_miniMapTiles;

	/// <summary>
	/// Builds one battle scene; the map asset, enemy prefab, final dialog and minimap tiles are
	/// kept in statics and reused by every later Build.
	/// </summary>
	public static void Build(string strSceneName)
	{
		Camera cam = MenuScenes.BuildCamera();
		cam.transform.position = new Vector3(45, 25, 30);
		cam.transform.rotation = Quaternion.Euler(59, -90, 0);

		Prefabs.MakeFactory();
		game g = Kit.Go("game", null).AddComponent<game>();
		g.m_enemyPrefab = EnemyPrefab();

		Map map = BuildMap(strSceneName);
		// the controls write the sticks' values that player.Update reads: built first, their scripts run first
		// (the project's script execution order in Unity)
		BuildUi();
		// (30, 0, 30) is the middle of the 60 x 60 area the map covers, 6 cells of 10.
		BuildPlayer(new Vector3(30, 0, 30));

		Transform points = Kit.Go("BotSpawnPoints", null).transform;
		// Each spawn lies in an inner cell, clear of the wall ring: with cells 10 wide from 0, 15
		// and 45 fall in cells 1 and 4 of 0..5.
		Vector3[] spawns = { new Vector3(15, 0, 15), new Vector3(45, 0, 45), new Vector3(15, 0, 45) };
		for (int i = 0; i < spawns.Length; i++)
		{
			GameObject p = Kit.Go("BotSpawnPoint" + (i + 1), points);
			p.transform.position = spawns[i];
			p.AddComponent<BotSpawnPoint>();
		}

		Transform bonuses = Kit.Go("Bonuses", null).transform;
		BuildBonus("bonus1", bonuses, new Vector3(20, 0, 30));
		BuildBonus("bonus2", bonuses, new Vector3(40, 0, 30));

		BuildEnv(map, "walker", MoveMode.RANDOM_WALK, new Vector3(25, 0, 20));
		BuildEnv(map, "tree", MoveMode.TREE, new Vector3(35, 0, 20));
		BuildEnv(map, "trash", MoveMode.TRASH, new Vector3(25, 0, 40));
		// the tower stands on legs: its box reaches down to the ground
		BoxCollider tower = BuildEnv(map, "watertower", MoveMode.WATER_TOWER, new Vector3(35, 5, 40)).GetComponent<BoxCollider>();
		// Placed at y 5, the box centred 1.5 lower and 7 tall spans y 0 to 7.
		tower.center = new Vector3(0, -1.5f, 0);
		tower.size = new Vector3(2, 7, 2);
	}

	// ---- the world ----

	// "Map": MapAsset tiles "ground" (no collider) and "wall" (World.TileBrush with its looks, BoxCollider, minimap element)
	static Map BuildMap(string strSceneName)
	{
		// Built only on the first call; each later call makes just a new Map over the same asset.
		if (s_mapAsset == null)
		{
			Host.BeginAssets();
			s_mapAsset = Kit.Go("MapAsset", null).AddComponent<MapAsset>();
			GameObject ground = Kit.Go("ground", s_mapAsset.transform);
			ground.AddComponent<MeshRenderer>();
			GameObject wall = Kit.Go("wall", s_mapAsset.transform);
			wall.AddComponent<MeshRenderer>();
			BoxCollider box = wall.AddComponent<BoxCollider>();
			box.center = new Vector3(0, 2, 0);
			box.size = new Vector3(10, 4, 10);
			World.TileBrush brush = wall.AddComponent<World.TileBrush>();
			brush.Neighbors = new string[0];
			// its looks "look0".."look15": one per mask of joined sides (1 +z, 2 +x, 4 -z, 8 -x)
			brush.m_arLooks = new Transform[16];
			// For example, a wall joined on +z and +x takes mask 1 + 2 = 3, so it uses look3.
			for (int i = 0; i < 16; i++)
			{
				brush.m_arLooks[i] = Kit.Go("look" + i, wall.transform).transform;
			}
			AddMiniMapElement(wall, ETileType.WALL, 0, false);
			s_mapAsset.m_terrain = new[] { ground.transform };
			s_mapAsset.m_wall = new[] { wall.transform };
			s_mapAsset.m_canyon = new Transform[0];
			s_mapAsset.m_env = new Transform[0];
			Host.EndAssets();
		}

		GameObject go = Kit.Go("Map", null);
		BoxCollider floor = go.AddComponent<BoxCollider>();
		// Centred at 30 and 60 wide, the floor box spans 0..60 in x and z; centred at y -1 and 1
		// tall, its top is at y -0.5.
		floor.center = new Vector3(MapSize * 5, -1, MapSize * 5);
		floor.size = new Vector3(MapSize * 10, 1, MapSize * 10);
		Map map = go.AddComponent<Map>();
		map.m_name = strSceneName;
		map.width = MapSize;
		map.height = MapSize;
		map.asset = s_mapAsset;
		// One slot per cell: 6 x 6 = 36.
		map.m_arCells = new Transform[MapSize * MapSize];
		map.m_arEnv = new System.Collections.Generic.List<Transform>();

		// Every cell gets ground first, and the second pass replaces the border, which leaves 20
		// wall cells round 16 ground cells.
		for (int y = 0; y < MapSize; y++)
		{
			for (int x = 0; x < MapSize; x++)
			{
				map.ReplaceCell(x, y, s_mapAsset.m_terrain[0]);
			}
		}
		for (int y = 0; y < MapSize; y++)
		{
			for (int x = 0; x < MapSize; x++)
			{
				// A cell on any edge: x or y is 0 or 5.
				if (x == 0 || y == 0 || x == MapSize - 1 || y == MapSize - 1)
				{
					map.ReplaceCell(x, y, s_mapAsset.m_wall[0]);
				}
			}
		}
		return map;
	}

	/// <summary>
	/// layer picks one of the minimap View's four layers, so it must be 0..3: wall 0, bonus 1,
	/// enemy 2, player 3 here. moving is true only for the player and the bots.
	/// </summary>
	static SimpleElement AddMiniMapElement(GameObject go, ETileType type, int layer, bool moving)
	{
		SimpleElement e = go.AddComponent<SimpleElement>();
		e.m_eType = type;
		e.m_color = Color.white;
		e.m_iLayerId = layer;
		e.m_updatePos = moving;
		return e;
	}

	// "player" (tag Player): player, Rigidbody, AudioSource, BoxCollider; its TankView comes in its Start
	static player BuildPlayer(Vector3 pos)
	{
		GameObject go = Kit.Go("player", null);
		go.tag = "Player";
		go.transform.position = pos;
		go.AddComponent<Rigidbody>();
		go.AddComponent<AudioSource>();
		go.AddComponent<BoxCollider>();
		player p = go.AddComponent<player>();
		p.objTag = SO_TYPE.PLAYER;
		p.audioIdle = new AudioClip();
		p.audioIdle.name = "idle";
		p.audioMove = new AudioClip();
		p.audioMove.name = "move";
		p.explosionEffect = Prefabs.Explosion;
		AddMiniMapElement(go, ETileType.PLAYER, 3, true);
		return p;
	}

	// the bots' prefab "enemy": enemy, BoxCollider, kinematic Rigidbody, minimap element; its TankView comes in its Start
	static enemy EnemyPrefab()
	{
		if (s_enemy == null)
		{
			Host.BeginAssets();
			GameObject go = Kit.Go("enemy", null);
			go.AddComponent<BoxCollider>();
			Rigidbody rb = go.AddComponent<Rigidbody>();
			// Kinematic, so forces and gravity do not move the bots; only their own code moves
			// them.
			rb.isKinematic = true;
			s_enemy = go.AddComponent<enemy>();
			s_enemy.objTag = SO_TYPE.AI;
			s_enemy.explosionEffect = Prefabs.Explosion;
			AddMiniMapElement(go, ETileType.ENEMY, 2, true);
			Host.EndAssets();
		}
		return s_enemy;
	}

	// a bonus point: trigger box, "view" > one child per bonus type
	static bonus BuildBonus(string name, Transform parent, Vector3 pos)
	{
		GameObject go = Kit.Go(name, parent);
		go.transform.position = pos;
		BoxCollider box = go.AddComponent<BoxCollider>();
		// A trigger blocks nothing and only reports overlaps.
		box.isTrigger = true;
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(4, 2, 4);
		bonus b = go.AddComponent<bonus>();
		b.objTag = SO_TYPE.BONUS;
		b.cooldown = 10;
		b.radius = 5;
		b.haveBonus = true;
		b.m_view = Kit.Go("view", go.transform).transform;
		// m_types[i] is the child named types[i], so the array keeps this order.
		string[] types = { "gun", "shootgun", "sniper", "speed", "hp", "shield", "mine", "x2" };
		b.m_types = new Transform[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			b.m_types[i] = Kit.Go(types[i], b.m_view).transform;
		}
		AddMiniMapElement(go, ETileType.BONUS, 1, false);
		return b;
	}

	// a destructible environment object under the map (trigger box, Rigidbody); it hides until game shows it
	static DestructibleEnv BuildEnv(Map map, string name, MoveMode mode, Vector3 pos)
	{
		GameObject go = Kit.Go(name, map.transform);
		go.transform.position = pos;
		go.AddComponent<MeshRenderer>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(2, 2, 2);
		go.AddComponent<Rigidbody>();
		DestructibleEnv env = go.AddComponent<DestructibleEnv>();
		env.m_eMoveMode = mode;
		env.m_fSpeed = 0.05f;
		env.m_fMoveDist = 4;
		env.m_deathEffect = Prefabs.EnvDeath;
		// The map lists every env object in m_arEnv, in build order.
		map.m_arEnv.Add(go.transform);
		return env;
	}

	// ---- the UI ----

	static void BuildUi()
	{
		RectTransform canvas = MenuScenes.BuildCanvas();
		BattleUi ui = canvas.gameObject.AddComponent<BattleUi>();

		// One controls panel per control mode: panel 1 has the tap panel and a move joystick,
		// every other panel a move and an attack joystick.
		for (int id = 0; id < MenuScenes.ControlModeKeys.Length; id++)
		{
			RectTransform panel = Kit.Ui("Controls" + id, canvas, 0, 0, 1280, 720);
			panel.gameObject.AddComponent<ControlsPanel>().m_iId = id;
			if (id == 1)
			{
				// the tap panel covers the screen under the move joystick: a touch aims and fires
				JoystickPanel tap = Kit.Button<JoystickPanel>("tap", panel, null, null, null, 0, 0);
				tap.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
				// Under the name "attack" the tap panel takes the place of the attack joystick of
				// the other panels.
				tap.m_strName = "attack";
				tap.m_bTapControll = true;
				tap.m_joystick = BuildJoystick("move", panel, -440, -200);
			}
			else
			{
				BuildJoystick("move", panel, -440, -200);
				BuildJoystick("attack", panel, 440, -200);
			}
		}

		RectTransform hud = Kit.Ui("Hud", canvas, 0, 0, 1280, 720);
		playerHpBar hp = Kit.Ui("HpBar", hud, -440, 320, 300, 30).gameObject.AddComponent<playerHpBar>();
		hp.progress = Kit.Bar("HpFill", hp.transform, 1);
		BuildSlot("WeaponDefault", hud, EWeaponType.DEFAULT, 300);
		BuildSlot("WeaponAlt", hud, EWeaponType.ALT, 0);
		BuildSlot("WeaponSpec", hud, EWeaponType.SPEC, -100);
		Kit.Button("Menu", hud, ui.OnShowBattleMenu, null, "menu", 580, 320);
		BuildMiniMap(canvas);

		OptionsDlg options = MenuScenes.BuildOptionsDlg(canvas);

		RectTransform menuRoot = Kit.Ui("BattleMenu", canvas, 0, 0, 500, 400);
		Kit.Image("Background", menuRoot);
		BattleMenuDlg menu = menuRoot.gameObject.AddComponent<BattleMenuDlg>();
		menu.m_optionsDlgPref = options.transform;
		menu.m_owner = canvas.GetComponent<Canvas>();
		Kit.Text("Title", menuRoot, null, "pause");
		Kit.Button("Resume", menuRoot, menu.OnPressOk, null, "resume", 0, 80);
		Kit.Button("BattleOptions", menuRoot, menu.OnShowOptionsDlg, null, "options", 0, 0);
		Kit.Button("Exit", menuRoot, menu.OnPressExitGame, null, "exit", 0, -80);
		ui.m_battleMenu = Kit.Off(menu);
		// The final dialog is passed as a prefab and is not placed under this canvas.
		ui.m_finalDlgPref = FinalDlgPrefab();
	}

	// the final dialog's prefab "FinalDlg" (an inactive asset): "Victory" / "Defeat" texts, "Exit"
	static GameFinalDlg FinalDlgPrefab()
	{
		if (s_finalDlg == null)
		{
			Host.BeginAssets();
			RectTransform root = Kit.Ui("FinalDlg", null, 0, 0, 600, 400);
			Kit.Image("Background", root);
			s_finalDlg = root.gameObject.AddComponent<GameFinalDlg>();
			s_finalDlg.m_victory = Kit.Text("Victory", root, null, "victory", 0, 100).transform;
			s_finalDlg.m_defeat = Kit.Text("Defeat", root, null, "defeat", 0, 100).transform;
			s_finalDlg.m_exit = Kit.Button("Exit", root, null, null, "exit", 0, -100);
			Kit.Off(s_finalDlg);
			Host.EndAssets();
		}
		return s_finalDlg;
	}

	// a joystick (its value is read by name): a Button with a stick Image "stick"
	static Joystick BuildJoystick(string name, Transform parent, float x, float y)
	{
		Joystick joy = Kit.Button<Joystick>(name, parent, null, null, null, x, y);
		joy.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
		joy.m_name = name;
		joy.m_bReturn = true;
		joy.m_bZBorder = true;
		joy.m_ZThreshold = 0.7f;
		joy.m_stick = Kit.Image("stick", joy.transform);
		joy.m_stick.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
		return joy;
	}

	// a weapon slot: "Icon", "Count", "Cooldown" fill; ALT fires by the slot's button, SPEC by its child button "Activate"
	static LocalPlayerWeaponSlot BuildSlot(string name, Transform parent, EWeaponType type, float x)
	{
		RectTransform rt;
		if (type == EWeaponType.ALT)
		{
			rt = Kit.Button(name, parent, null, null, null, x, -300).GetComponent<RectTransform>();
		}
		else
		{
			rt = Kit.Ui(name, parent, x, -300, 80, 80);
		}
		LocalPlayerWeaponSlot slot = rt.gameObject.AddComponent<LocalPlayerWeaponSlot>();
		slot.m_type = type;
		slot.m_icon = Kit.Image("Icon", rt);
		slot.m_bulletsCount = Kit.Text("Count", rt, "");
		slot.m_cooldown = Kit.Bar("Cooldown", rt, 0);
		if (type == EWeaponType.ALT)
		{
			Kit.Wire(rt.GetComponent<Button>().onClick, slot.OnActivate);
		}
		else if (type == EWeaponType.SPEC)
		{
			Kit.Button("Activate", rt, slot.OnActivate, "!");
		}
		return slot;
	}

	// "MiniMap" (UI.MiniMap.View): layers "Layer0..3", a tile prefab per ETileType
	static View BuildMiniMap(RectTransform canvas)
	{
		// Also rebuilt when the first tile is gone, because a destroyed Unity object compares
		// equal to null.
		if (s_miniMapTiles == null || s_miniMapTiles[0] == null)
		{
			string[] names = System.Enum.GetNames(typeof(ETileType));
			// One tile prefab per ETileType name, in the order Enum.GetNames gives, which is
			// sorted by value.
			s_miniMapTiles = new RectTransform[names.Length];
			Host.BeginAssets();
			for (int i = 0; i < names.Length; i++)
			{
				// Named in lower case, for example "mm_wall" for WALL; at 10 x 10 each tile
				// matches one map cell on the 60 x 60 minimap.
				s_miniMapTiles[i] = Kit.Ui("mm_" + names[i].ToLower(), null, 0, 0, 10, 10);
				s_miniMapTiles[i].gameObject.AddComponent<Image>();
			}
			Host.EndAssets();
		}

		RectTransform root = Kit.Ui("MiniMap", canvas, 520, 200, MapSize * 10, MapSize * 10);
		View view = root.gameObject.AddComponent<View>();
		view.m_arPrefabs = s_miniMapTiles;
		view.m_scaler = canvas.GetComponent<CanvasScaler>();
		// Four layers, one for each layer id 0..3 that AddMiniMapElement is given.
		view.m_layers = new RectTransform[4];
		for (int i = 0; i < 4; i++)
		{
			view.m_layers[i] = Kit.Ui("Layer" + i, root, 0, 0, MapSize * 10, MapSize * 10);
		}
		return view;
	}
}
