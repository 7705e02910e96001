// The game's static data: the plainest record set that every screen and battle runs on.
// Tables that nothing reads (prices, botNames, bullet_type, weapon_type) stay empty.
// Bullet prefab names (the host registers one pooled prefab per name in Resources):
//   bullet_base, bullet_speed_gun, bullet_shootgun, bullet_sniper, bullet_add_speed, bullet_add_hp,
//   bullet_shield, bullet_mine, bullet_add_damage_mult, bullet_bomb, bullet_freeze, bullet_invisible, bullet_revive
// Interactor ids: 1 ApplyDamage, 2 AddHp, 3 AddSpeed, 4 AddDamageMult, 5 Freeze, 6 Invisible, 7 ReviveObjects, 8 Shield.
namespace StaticData
{
	public partial class Data
	{
		/// <summary>
		/// Fills the tables with fixed records keyed by id. The records point at each other by id:
		/// vehicle specweaponid to weapon, weapon bullet_id to bullet, bullet interactor_id to
		/// interactor, and wave dungeonid and vehicleid to dungeon and vehicle. An id changed in
		/// one call must also change wherever it is referenced.
		/// </summary>
		public void Init()
		{
			// id, name, hardness, speed, attackspeed, damage, price in gold cubes, price in silver coins, can_random_buy, show_in_game, specweaponid
			AddVehicle(2, "Scout", 40, 80, 60, 30, 0, 300, 1, 1, -1);
			// specweaponid 10 points at spec_turret below. Scout's -1 matches no weapon id.
			AddVehicle(3, "Hunter", 55, 60, 50, 45, 0, 400, 1, 1, 10);
			AddVehicle(5, "Bomber", 60, 50, 40, 50, 0, 500, 1, 1, 11);
			AddVehicle(7, "Frost", 50, 65, 55, 40, 0, 600, 1, 1, 12);
			// Titan has a gold price and no silver one, so AddVehicle sets its price to 500.
			// Scout's price falls back to its silver 300. can_random_buy 0 keeps Titan and Ghost
			// apart from the random pick.
			AddVehicle(9, "Titan", 90, 40, 50, 70, 500, 0, 0, 1, 14);
			AddVehicle(13, "Viper", 65, 75, 70, 55, 0, 1500, 1, 1, -1);
			AddVehicle(50, "Ghost", 75, 70, 65, 60, 1000, 0, 0, 1, 13);
			AddVehicle(0, "none", 10, 10, 10, 10, 0, 0, 0, 0, -1);	// GameData.selectedDBID's default, not listed

			// id, name, cooldown (s, times AttackSpeed / 1000), bullets_per_attack, bullets_count (0: unlimited), bullet_id, weapon_type_id (1 gun, 2 turret, 3 bomb), scatter (degrees), is_alt (1 alt, 2 special)
			AddWeapon(1, "base", 1.0f, 1, 0, 1, 1, 0, 0);
			AddWeapon(2, "speed_gun", 0.4f, 1, 40, 2, 1, 0, 0);
			// Five bullets per attack are spread over 20 degrees, drawn from a count of 50.
			AddWeapon(3, "shootgun", 1.2f, 5, 50, 3, 1, 20, 0);
			AddWeapon(4, "sniper", 2.0f, 1, 10, 4, 1, 0, 0);
			AddWeapon(5, "alt_add_speed", 1.0f, 1, 2, 5, 1, 0, 1);
			AddWeapon(6, "alt_add_hp", 1.0f, 1, 2, 6, 1, 0, 1);
			AddWeapon(7, "alt_shield", 1.0f, 1, 2, 7, 1, 0, 1);
			AddWeapon(8, "alt_mine", 1.0f, 1, 3, 8, 1, 0, 1);
			AddWeapon(9, "alt_add_damage_mult", 1.0f, 1, 2, 9, 1, 0, 1);
			// Weapon and bullet ids match for 1 to 9 only: spec_turret reuses bullet 1, and
			// spec_bomb through spec_revive use bullets 10 to 13.
			AddWeapon(10, "spec_turret", 20.0f, 1, 3, 1, 2, 0, 2);
			// Eight bullet_bomb records per attack. Each flies at speed 20 and bursts with radius
			// 4.
			AddWeapon(11, "spec_bomb", 20.0f, 8, 24, 10, 3, 0, 2);
			AddWeapon(12, "spec_freeze", 15.0f, 1, 3, 11, 1, 0, 2);
			AddWeapon(13, "spec_invisible", 20.0f, 1, 3, 12, 1, 0, 2);
			AddWeapon(14, "spec_revive", 30.0f, 1, 2, 13, 1, 0, 2);

			// id, name, bullet_type_id (1 shell, 2 mine), speed, explosion_radius (0: the hit one only), power, life_time, interactor_id
			// Self-casting bullets (speed 0) burst where they are laid, over the caster.
			AddBullet(1, "bullet_base", 1, 30, 0, 2, 1.5f, 1);
			// For a unit-length dir, simple_bullet moves speed × life_time before bursting on its
			// own: 35 × 1.2 = 42 units here, and 60 × 1.5 = 90 for the sniper.
			AddBullet(2, "bullet_speed_gun", 1, 35, 0, 1, 1.2f, 1);
			AddBullet(3, "bullet_shootgun", 1, 25, 0, 1, 0.8f, 1);
			AddBullet(4, "bullet_sniper", 1, 60, 0, 6, 1.5f, 1);
			// Speed 0 with type 1 makes simple_bullet treat this as self-cast. At its burst, at
			// the latest after 0.05 s, interactor 3 runs on its caster alone, and explosion_radius
			// is not used.
			AddBullet(5, "bullet_add_speed", 1, 0, 3, 50, 0.05f, 3);
			AddBullet(6, "bullet_add_hp", 1, 0, 3, 50, 0.05f, 2);
			AddBullet(7, "bullet_shield", 1, 0, 3, 0, 0.05f, 8);
			// Type 2 makes a mine. It never moves and never bursts on walls. It bursts when an
			// enemy tank touches it, or after 60 s, and then reaches every live enemy tank within
			// 3 units on the ground plane.
			AddBullet(8, "bullet_mine", 2, 0, 3, 8, 60, 1);
			AddBullet(9, "bullet_add_damage_mult", 1, 0, 3, 100, 0.05f, 4);
			// A falling bomb bursts when it reaches y 0. Radius 4 then picks enemy tanks by their
			// distance on the ground plane, ignoring height.
			AddBullet(10, "bullet_bomb", 1, 20, 4, 5, 3, 1);
			// A flying shell with radius 6 that starts the Freeze interactor, which lasts at most
			// 3 s.
			AddBullet(11, "bullet_freeze", 1, 30, 6, 0, 1.5f, 5);
			AddBullet(12, "bullet_invisible", 1, 0, 3, 0, 0.05f, 6);
			AddBullet(13, "bullet_revive", 1, 0, 3, 100, 0.05f, 7);

			// id, name (the class in dorveno.Interactors), max_time (s)
			AddInteractor(1, "ApplyDamage", 0.1f);
			// game.RunInteractor looks up the class dorveno.Interactors plus this name, AddHp
			// here, and loads an InteractorView prefab of the same name from Resources. A renamed
			// record needs both under the new name, or the base Interactor runs with no view.
			AddInteractor(2, "AddHp", 0.1f);
			AddInteractor(3, "AddSpeed", 5);
			AddInteractor(4, "AddDamageMult", 10);
			AddInteractor(5, "Freeze", 3);
			AddInteractor(6, "Invisible", 5);
			AddInteractor(7, "ReviveObjects", 0.1f);
			// The self-casting bullet_shield has power 0, so this record's effect rests on the
			// Shield interactor rather than on power.
			AddInteractor(8, "Shield", 5);

			// id, name, price in gold cubes, price in silver coins
			AddDungeon(2, "Desert", 0, 0);
			// The prefab is "dungeon" plus the id in two digits, so Forest's id 3 gives dungeon03.
			AddDungeon(3, "Forest", 0, 1000);
			AddDungeon(4, "Winter", 200, 0);

			// dungeonid, number, vehicleid, hardness, speed, damage, attackspeed, count, reward gold / silver, one enemy's reward gold / silver
			AddWave(2, 1, 2, 20, 30, 15, 30, 2, 0, 50, 0, 10);
			// Wave ids are not passed. AddWave numbers them 1, 2, 3 in call order, so this is wave
			// record 2. game.Start keeps the selected dungeon's waves and orders them by number,
			// so their order here does not matter.
			AddWave(2, 2, 3, 30, 40, 20, 40, 3, 5, 100, 0, 15);
			// The wave's own stats make the bots; vehicleid only picks the tank view. enemy.Start
			// turns speed 40 into (int)Lerp(7, 14, 0.4) = 9, attackspeed 40 into a reload of
			// (int)Lerp(500, 1500, 0.6) = 1100 ms, and hardness 35 into 35 hp.
			AddWave(3, 1, 5, 35, 40, 25, 40, 2, 0, 100, 0, 20);
			// Clearing this wave pays 10 gold and 200 silver once. Each of its 3 bots pays 1 gold
			// and 25 silver when its hp runs out.
			AddWave(3, 2, 7, 45, 50, 30, 50, 3, 10, 200, 1, 25);
			AddWave(4, 1, 13, 50, 60, 35, 50, 2, 0, 150, 0, 30);
			// Winter's last wave: after it is cleared, game shows the final dialog.
			AddWave(4, 2, 9, 70, 40, 45, 50, 3, 20, 300, 2, 40);

			// key, ru, en, pl
			AddText("start", "Старт", "Start", "Start");
			// Text ids follow call order (start 1, play 2), so inserting a line renumbers every
			// text below it.
			AddText("play", "Играть", "Play", "Graj");
			AddText("buy", "Купить", "Buy", "Kup");
			AddText("back", "Назад", "Back", "Wstecz");
			AddText("ok", "OK", "OK", "OK");
			AddText("apply", "Применить", "Apply", "Zastosuj");
			AddText("cancel", "Отмена", "Cancel", "Anuluj");
			AddText("exit", "Выход", "Exit", "Wyjście");
			AddText("menu", "Меню", "Menu", "Menu");
			AddText("pause", "Пауза", "Pause", "Pauza");
			AddText("resume", "Продолжить", "Resume", "Wznów");
			AddText("options", "Настройки", "Options", "Opcje");
			AddText("language", "Язык", "Language", "Język");
			AddText("quality", "Качество графики", "Graphics quality", "Jakość grafiki");
			AddText("quality_low", "Низкое", "Low", "Niska");
			AddText("quality_medium", "Среднее", "Medium", "Średnia");
			AddText("quality_high", "Высокое", "High", "Wysoka");
			AddText("sound", "Звук", "Sound", "Dźwięk");
			AddText("sound_on", "Вкл.", "On", "Wł.");
			AddText("sound_off", "Выкл.", "Off", "Wył.");
			AddText("environment", "Окружение", "Environment", "Otoczenie");
			AddText("env_on", "Показывать", "Show", "Pokaż");
			AddText("env_off", "Скрыть", "Hide", "Ukryj");
			AddText("show_fps", "Показывать FPS", "Show FPS", "Pokaż FPS");
			AddText("region", "Регион", "Region", "Region");
			AddText("region_europe", "Европа", "Europe", "Europa");
			AddText("region_russia", "Россия", "Russia", "Rosja");
			AddText("region_america", "Америка", "America", "Ameryka");
			AddText("region_asia", "Азия", "Asia", "Azja");
			AddText("controls", "Управление", "Controls", "Sterowanie");
			AddText("control_joysticks", "Два джойстика", "Two joysticks", "Dwa joysticki");
			AddText("control_tap", "Джойстик и касание", "Joystick and tap", "Joystick i dotyk");
			AddText("coins", "Монеты", "Coins", "Monety");
			AddText("cubes", "Кубы", "Cubes", "Kostki");
			AddText("buy_coins", "Купить монеты", "Buy coins", "Kup monety");
			AddText("buy_cubes", "Купить кубы", "Buy cubes", "Kup kostki");
			AddText("restore_purchases", "Восстановить покупки", "Restore purchases", "Przywróć zakupy");
			AddText("not_enough", "Недостаточно средств", "Not enough money", "Za mało środków");
			AddText("select_tank", "Выбор танка", "Select a tank", "Wybierz czołg");
			AddText("select_dungeon", "Выбор карты", "Select a map", "Wybierz mapę");
			AddText("hardness", "Броня", "Armor", "Pancerz");
			AddText("speed", "Скорость", "Speed", "Prędkość");
			AddText("attack_speed", "Скорострельность", "Rate of fire", "Szybkostrzelność");
			AddText("damage", "Урон", "Damage", "Obrażenia");
			AddText("special_weapon", "Спецоружие", "Special weapon", "Broń specjalna");
			AddText("cannot_win", "Нельзя выиграть в ящике", "Can't be won in the box", "Nie do wygrania w skrzynce");
			AddText("random_tank", "Случайный танк", "Random tank", "Losowy czołg");
			// The 100 is literal text in each language and is not taken from any record.
			AddText("random_tank_price", "100 монет", "100 coins", "100 monet");
			AddText("pick_box", "Выбери коробку!", "Pick a box!", "Wybierz pudełko!");
			AddText("upgrade", "Улучшение!", "Upgrade!", "Ulepszenie!");
			AddText("starter_kit", "Стартовый набор", "Starter kit", "Zestaw startowy");
			// The Ghost tank (vehicle 50) and the 500 cubes are written into the strings
			// themselves.
			AddText("starter_kit_desc", "Танк Ghost и 500 кубов", "The Ghost tank and 500 cubes", "Czołg Ghost i 500 kostek");
			AddText("free_coins", "Бесплатные монеты", "Free coins", "Darmowe monety");
			AddText("our_games", "Наши игры", "Our games", "Nasze gry");
			AddText("wave", "Волна", "Wave", "Fala");
			AddText("victory", "Победа!", "Victory!", "Zwycięstwo!");
			AddText("defeat", "Поражение", "Defeat", "Porażka");
		}

		/// <summary>
		/// Each call assigns by id, so a second call with the same id replaces the first.
		/// </summary>
		void AddVehicle(int id, string name, int hardness, int speed, int attackspeed, int damage, int gold, int silver, int rnd, int show, int spec)
		{
			// price keeps the gold price when it is above 0, else the silver one. The prefab name
			// comes from the id: id 13 gives tank_13.
			vehicle[id] = new vehicle { id = id, name = name, prefab = "tank_" + id, price = gold > 0 ? gold : silver, show_in_game = show, can_random_buy = rnd,
				hardness = hardness, speed = speed, attackspeed = attackspeed, damage = damage, price_goldcube = gold, price_silvercoin = silver, specweaponid = spec };
		}

		void AddWeapon(int id, string name, float cooldown, int perAttack, int count, int bulletId, int typeId, float scatter, int alt)
		{
			weapon[id] = new weapon { id = id, name = name, cooldown = cooldown, bullets_per_attack = perAttack, bullets_count = count,
				bullet_id = bulletId, weapon_type_id = typeId, scatter = scatter, is_alt = alt };
		}

		void AddBullet(int id, string name, int typeId, float speed, float radius, int power, float lifeTime, int interactorId)
		{
			bullet[id] = new bullet { id = id, name = name, bullet_type_id = typeId, speed = speed, explosion_radius = radius,
				power = power, life_time = lifeTime, interactor_id = interactorId };
		}

		void AddInteractor(int id, string name, float maxTime)
		{
			interactor[id] = new interactor { id = id, name = name, max_time = maxTime };
		}

		void AddDungeon(int id, string name, int gold, int silver)
		{
			// Every dungeon added here gets show_in_game 1.
			dungeon[id] = new dungeon { id = id, name = name, prefab = "dungeon" + id.ToString("00"), price_goldcube = gold, price_silvercoin = silver, show_in_game = 1 };
		}

		void AddWave(int dungeonId, int number, int vehicleId, int hardness, int speed, int damage, int attackspeed, int count,
			int gold, int silver, int oneGold, int oneSilver)
		{
			// On an empty table, Count + 1 starts at 1. It gives the next free id only while ids
			// stay contiguous from 1.
			int id = waves.Count + 1;
			waves[id] = new waves { id = id, dungeonid = dungeonId, number = number, vehicleid = vehicleId, hardness = hardness, speed = speed,
				damage = damage, attackspeed = attackspeed, count = count, reward_ingoldcube = gold, reward_insilvercoin = silver,
				oneenemy_reward_ingoldcube = oneGold, oneenemy_reward_insilvercoin = oneSilver };
		}

		void AddText(string key, string ru, string en, string pl)
		{
			// Numbered like waves: the first text gets 1, the 57th gets 57.
			int id = text.Count + 1;
			text[id] = new text { id = id, key = key, ru = ru, en = en, pl = pl };
		}
	}
}
