/*
 * Runs a battle scene. Awake publishes the instance and finds the player, map and minimap in
 * static fields. Start, only when a player exists, collects the selected dungeon's waves ordered
 * by number and spawns the first. Each Update advances the interactors that bullets start through
 * RunInteractor, then UpdateWaves pays for a cleared wave, spawns the next after m_fWaveDelay, or
 * shows the final dialog after the last. In a scene without a player, neither waves nor the
 * environment display start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LevelObjects;
using dorveno.Interactors;
using dorveno.bullets;

namespace dorveno
{
	// the battle: player, map, waves of enemies, running interactors; the menu scenes hold one too
	public class game : MonoBehaviour
	{
		/// <summary>
		/// One started interactor and the views made for its targets, destroyed together when it
		/// ends.
		/// </summary>
		class RunningInteractor
		{
			public Interactor m_interactor;
			public List<InteractorView> m_arViews = new List<InteractorView>();
		}

		public static game Instance { get; private set; }

		/// <summary>
		/// These statics are found in Awake and cleared in OnDestroy only by the current Instance.
		/// </summary>
		public static player mplayer;
		public static Map map;
		public static UI.MiniMap.View miniMap;
		public static float playerHPprogress = 1.0f;

		public enemy m_enemyPrefab;
		public float m_fWaveDelay = 2.0f;	// seconds between a cleared wave and the next

		public Action<int> OnChangeControlsMode;

		public List<DestructibleEnv> DestructibleEnvPool = new List<DestructibleEnv>();
		/// <summary>
		/// Set only in OnDestroy, to true.
		/// </summary>
		public bool DestructibleEnvPoolObjReleased { get; private set; }

		/// <summary>
		/// The bots of the running wave. enemy removes itself when its hp runs out, and UpdateWaves
		/// drops destroyed entries.
		/// </summary>
		public List<enemy> currenemys = new List<enemy>();

		private List<RunningInteractor> m_arInteractors = new List<RunningInteractor>();
		private List<StaticData.waves> m_arWaves = new List<StaticData.waves>();
		private BotSpawnPoint[] m_arSpawnPoints;
		/// <summary>
		/// Index into m_arWaves of the running wave, or of the next one between waves.
		/// </summary>
		private int m_iWave;
		private bool m_bWaveOn;
		private float m_fNextWaveTime;

		void Awake()
		{
			Instance = this;
			mplayer = FindObjectOfType<player>();
			map = FindObjectOfType<Map>();
			miniMap = FindObjectOfType<UI.MiniMap.View>();
			playerHPprogress = 1.0f;

			if (mplayer != null)
			{
				// OnChangePlayerHP copies each HP progress into the static playerHPprogress.
				mplayer.onChangeHP += OnChangePlayerHP;
				// nothing else follows the player's moves: the minimap element tracks itself
				mplayer.onChangePosition += delegate { };
				mplayer.onChangeMoveVector += delegate { };
			}
		}

		void Start()
		{
			if (mplayer == null)
			{
				return;
			}

			// Started only with a player. The coroutine subscribes ShowEnv, which OnDestroy
			// unsubscribes.
			StartCoroutine(ShowEnvWhenPooled());

			int iDungeon = wboglobal.GData.selectedDungeonDBID;
			foreach (var pair in StaticDb.Instance.waves)
			{
				if (pair.Value.dungeonid.Value == iDungeon)
				{
					m_arWaves.Add(pair.Value);
				}
			}
			// Order comes from number, not from record id: a dungeon's waves 1 and 2 become
			// m_arWaves[0] and [1].
			m_arWaves.Sort((a, b) => a.number.Value.CompareTo(b.number.Value));
			m_arSpawnPoints = FindObjectsOfType<BotSpawnPoint>();
			// If nothing spawns here (no waves, prefab or spawn points), m_bWaveOn stays false and
			// m_iWave stays 0, so UpdateWaves never starts a wave.
			SpawnWave();
		}

		void OnDestroy()
		{
			DestructibleEnvPoolObjReleased = true;
			UI.OptionsDlg.onAdditionalEnviromentChanged -= ShowEnv;
			// Only the current Instance clears the statics, so an older game destroyed after a
			// newer one's Awake leaves the newer one's references alone.
			if (ReferenceEquals(Instance, this))
			{
				mplayer = null;
				map = null;
				miniMap = null;
			}
		}

		void Update()
		{
			// Iterating a copy lets the loop remove ended entries from the list.
			foreach (RunningInteractor run in m_arInteractors.ToArray())
			{
				run.m_interactor.Update();
				if (run.m_interactor.IsEnd)
				{
					m_arInteractors.Remove(run);
					// The entry is removed, then ended, then its views destroyed. A view whose
					// target was destroyed is already gone and compares equal to null.
					run.m_interactor.End();
					foreach (InteractorView view in run.m_arViews)
					{
						if (view != null)
						{
							Destroy(view.gameObject);
						}
					}
				}
			}

			UpdateWaves();
		}

		void OnChangePlayerHP(float fProgress)
		{
			playerHPprogress = fProgress;
		}

		// the environment hides itself in its Start: show it a frame later when the option says so
		IEnumerator ShowEnvWhenPooled()
		{
			yield return null;
			ShowEnv(UI.OptionsDlg.AdditionalEnviromentIsOn);
			UI.OptionsDlg.onAdditionalEnviromentChanged += ShowEnv;
		}

		void ShowEnv(bool bShow)
		{
			foreach (DestructibleEnv env in DestructibleEnvPool.ToArray())
			{
				if (env != null)
				{
					env.gameObject.SetActive(bShow);
				}
			}
		}

		// ---- interactors ----

		// runs the interactor of that record on the targets (a class of dorveno.Interactors named as the record, else the base one)
		public void RunInteractor(int iInteractorId, List<sceneobject> arTargets, simple_bullet bullet)
		{
			StaticData.interactor record;
			if (!StaticDb.Instance.interactor.TryGetValue(iInteractorId, out record))
			{
				Debug.LogError("No interactor record " + iInteractorId);
				return;
			}

			// Record 3 looks up dorveno.Interactors.AddSpeed in Interactor's assembly.
			Type type = typeof(Interactor).Assembly.GetType("dorveno.Interactors." + record.name.Value);
			if (type == null || !typeof(Interactor).IsAssignableFrom(type))
			{
				type = typeof(Interactor);
			}

			RunningInteractor run = new RunningInteractor();
			// Activator needs a parameterless constructor. Init comes before Start, and
			// game.Update drives the interactor from then on.
			run.m_interactor = (Interactor)Activator.CreateInstance(type);
			run.m_interactor.Init(iInteractorId, arTargets, bullet);
			run.m_interactor.Start();
			m_arInteractors.Add(run);

			// One view per target, parented at its origin. There is none when Resources has no
			// prefab of the record's name.
			InteractorView prefab = Resources.Load<InteractorView>(record.name.Value);
			if (prefab != null)
			{
				foreach (sceneobject target in arTargets)
				{
					InteractorView view = Instantiate(prefab, target.transform);
					view.transform.localPosition = Vector3.zero;
					run.m_arViews.Add(view);
				}
			}
		}

		// ---- waves ----

		void UpdateWaves()
		{
			// Destroyed bots compare equal to null in Unity, so this drops those that did not
			// remove themselves.
			currenemys.RemoveAll(e => e == null);

			// A wave counts as cleared when no bot is left, so a wave of count 0 clears on the
			// next frame.
			if (m_bWaveOn && currenemys.Count == 0)
			{
				StaticData.waves wave = m_arWaves[m_iWave];
				wboglobal.GData.AddSilverCoins(wave.reward_insilvercoin.Value);
				wboglobal.GData.AddGoldCubes(wave.reward_ingoldcube.Value);
				// a replay keeps the highest wave reached
				wboglobal.GData.setDungeonProgress(wave.dungeonid.Value, Mathf.Max(wave.number.Value, wboglobal.GData.getDungeonProgress(wave.dungeonid.Value)));
				// Saves once per cleared wave, after both rewards and the progress.
				wboglobal.GData.Save();

				m_bWaveOn = false;
				// m_iWave now points at the next wave. Past the end it stays there, and SpawnWave
				// returns at once.
				m_iWave++;
				m_fNextWaveTime = Time.time + m_fWaveDelay;

				// the dungeon's last wave: victory
				if (m_iWave >= m_arWaves.Count)
				{
					FindObjectOfType<UI.Battle.BattleUi>().ShowFinalDlg();
				}
			}

			// m_iWave > 0 leaves the first wave to Start. With m_fWaveDelay 2, a wave cleared at
			// 10 s brings the next at 12 s.
			if (!m_bWaveOn && m_iWave > 0 && Time.time >= m_fNextWaveTime)
			{
				SpawnWave();
			}
		}

		void SpawnWave()
		{
			if (m_iWave >= m_arWaves.Count || m_enemyPrefab == null || m_arSpawnPoints == null || m_arSpawnPoints.Length == 0)
			{
				return;
			}

			StaticData.waves wave = m_arWaves[m_iWave];
			for (int i = 0; i < wave.count.Value; ++i)
			{
				// Bots go round the points. With 2 points and 5 bots, bots 0 to 4 use points 0, 1,
				// 0, 1, 0, and i / 2 shifts them 0, 0, 3, 3, 6 units along +x.
				Transform point = m_arSpawnPoints[i % m_arSpawnPoints.Length].transform;
				// more enemies than points: the next round stands beside
				Vector3 vPos = point.position + Vector3.right * 3.0f * (i / m_arSpawnPoints.Length);
				enemy bot = Instantiate(m_enemyPrefab, vPos, point.rotation);
				bot.name = "enemy" + (i + 1);
				// Must be set before the bot's Start, which reads it to build the tank and its
				// stats.
				bot.Wave = wave;
				currenemys.Add(bot);
			}
			m_bWaveOn = true;
		}

		// ---- helpers ----

		// a copy of the component on that object: its public fields and writable properties
		public static T CopyComponent<T>(T original, GameObject destination) where T : Component
		{
			// A null original returns null and leaves destination untouched.
			if (original == null)
			{
				return null;
			}

			Type type = original.GetType();
			// An existing component of that exact type is reused and overwritten; otherwise one is
			// added.
			Component copy = destination.GetComponent(type);
			if (copy == null)
			{
				copy = destination.AddComponent(type);
			}

			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			// The walk goes from the runtime type up to Component, Behaviour or MonoBehaviour, but
			// not into them. DeclaredOnly copies each level's members once and skips the members
			// those base classes declare. For a BoxCollider it covers BoxCollider and Collider.
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(flags))
				{
					// Readonly fields cannot be set and are skipped.
					if (!field.IsInitOnly)
					{
						field.SetValue(copy, field.GetValue(original));
					}
				}
				foreach (PropertyInfo prop in t.GetProperties(flags))
				{
					// One-way properties and indexers are skipped.
					if (prop.CanRead && prop.CanWrite && prop.GetIndexParameters().Length == 0)
					{
						prop.SetValue(copy, prop.GetValue(original, null), null);
					}
				}
			}
			// The copy has original's runtime type, so the cast to T holds.
			return copy as T;
		}

		public static float Lerp(float fMin, float fMax, float fProgress)
		{
			// Not clamped: a progress outside 0 to 1 extrapolates. Lerp(7, 14, 0.5) = 10.5.
			return fMin + (fMax - fMin) * fProgress;
		}
	}
}
