/*
 * Drives the player's tank. It builds the chosen vehicle from the global selection and static
 * data, then turns joystick input into hull motion, turret aim, firing and camera follow. Start
 * must run first: it spawns the tank model as a child, copies its box collider and registers HP,
 * speed, damage and cooldown in RoleParams. Update reads input each frame into movevec and
 * cannonvec and may fire. FixedUpdate uses movevec to move the rigidbody, scroll the track
 * textures, swap engine sounds, settle cannon recoil and raise the change events. Destruction
 * arrives through OnPropertyChanged once HP reaches zero, after which Update keeps movement at
 * zero.
 */
using System;
using Utils.Joystick;
using UnityEngine;
using LevelObjects;

namespace dorveno
{
	public class player : tankobject
	{
		/// <summary>
		/// Start replaces this with the transform of the object named "Main Camera", so any
		/// inspector value is discarded.
		/// </summary>
		public Transform pcamera;
		private Rigidbody prb;

		private Vector3 movevec;
		private Vector3 cannonvec;
		/// <summary>
		/// Rest local position of the cannon, captured in Start; FixedUpdate eases the cannon back
		/// to it after recoil.
		/// </summary>
		private Vector3 cannon_pos;
		private float cannon_nowdist = 0;
		private float cannon_recoildist = 0;

		private Vector3 campos;
		private Vector3 campos_offset;
		/// <summary>
		/// Look-ahead added to the camera's X and Z; it is eased toward 7 units along the hull or,
		/// shortly after a shot, along the cannon.
		/// </summary>
		private Vector3 campos_corrector;

		private AudioSource paudio;
		public AudioClip audioIdle;
		public AudioClip audioMove;
		
		public Transform explosionEffect;

		public Action<float> onChangeHP;
		public Action<Vector3> onChangePosition;
		public Action<Vector3> onChangeMoveVector;

		private Vector3 vCameraPivotOffset = Vector3.zero;
		private Vector3 vAnimCameraOffset = Vector3.zero;
		private Vector3 vAnimCameraCannonOffset = Vector3.zero;

		public bool invisible { get; set; }

		/// <summary>
		/// Last values passed to onChangeHP, onChangePosition and onChangeMoveVector; FixedUpdate
		/// raises each event only when the current value differs from its cached value.
		/// </summary>
		private float hpprogress = 1.0f;
		private Vector3 pposition = Vector3.zero;
		private Vector3 lastMove = Vector3.zero;
		private int tid = -1;
		private float LastShootTime;
		private float LastAltShootTime;
		private int SELTANKID = 13;

		public StaticData.vehicle record { get; private set; }

		private Quaternion m_qOldCannonRotation;

		/// <summary>
		/// Body position sampled at the previous physics step; the difference from the current
		/// position, divided by fixedDeltaTime, gives m_vSpeed for track scrolling.
		/// </summary>
		private Vector3 m_vStartFrameRbPos;
		private Vector3 m_vSpeed = new Vector3();

		private int m_iPhysFrameId;
		private int m_iCurrPhysFrameId;

		public float getHPProgress()
		{
			// HP is returned as a fraction of m_iReviveValue: 30 of 60 gives 30 * 100 / 60 / 100 =
			// 0.5. The arithmetic is float, so a zero m_iReviveValue yields infinity or NaN rather
			// than an exception.
			Param p = RoleParams.GetParam(EParamType.HP);
			return p.m_iVal * 100f / p.m_iReviveValue / 100.0f;
		}
		private static float Lerp(float fMin, float fMax, float fProgress)
		{
			return fMin + (fMax - fMin) * fProgress;
		}

		static public Vector3 ppositon { get; set; }

		void Awake()
		{
		}

		void Start()
		{
			LastShootTime = LastAltShootTime = Time.time;
			prb = GetComponent<Rigidbody>();
			paudio = GetComponent<AudioSource>();

			pcamera = GameObject.Find("Main Camera").transform;

			currUpgrade_HP = 0;
			currUpgrade_DAMAGE = 0;

			invisible = false;
			tid = SELTANKID;
			// The selected vehicle id indexes both Factory.Instance.m_tanks and
			// StaticDb.Instance.vehicle below, so it must be valid in both.
			tid = wboglobal.GData.selectedDBID;

			
			tank = Instantiate(Factory.Instance.m_tanks[tid]);
			tank.transform.SetParent(transform);
			tank.transform.position = Vector3.zero;
			tank.transform.localPosition = Vector3.zero;
			cannon_pos = tank.m_cannon.localPosition;

			//rebuild collider
			game.CopyComponent(tank.GetComponent<BoxCollider>(), gameObject);

			movevec = Vector3.zero;
			cannonvec = Vector3.zero;

			campos = pcamera.position;
			campos_offset = new Vector3(15.0f, 0.0f, 0.0f);
			campos_corrector = Vector3.zero;

			ppositon = transform.localPosition;

			print(tid);

			record = StaticDb.Instance.vehicle[tid];

			// The same upgrade level is added to both the base hardness and the base damage.
			int hp = wboglobal.GData.getTankUpgrade(tid) + record.hardness.Value;
			int damage = wboglobal.GData.getTankUpgrade(tid) + record.damage.Value;
			// The 0 to 100 speed rating maps onto 7 to 14 and is truncated: a rating of 50 gives
			// Lerp(7, 14, 0.5) = 10.5, stored as 10.
			int speed = (int)Lerp(7, 14, (record.speed.Value / 100.0f));
			// A higher attackspeed gives a shorter reload: 40 gives rlddelay 0.6 and Lerp(500,
			// 1500, 0.6) = 1100 ms; 0 gives 1500 and 100 gives 500.
			float rlddelay = 1.0f - record.attackspeed.Value / 100.0f;
			int reloaddelay = (int)Lerp(0.5f * 1000, 1.5f * 1000, rlddelay);

			RoleParams.AddRoleParam(EParamType.HP, "hp", hp, hp, hp);

			RoleParams.AddRoleParam(EParamType.MOVE_SPEED, "move_speed", speed, 100, speed);
			tankspeed = speed;

			RoleParams.AddRoleParam(EParamType.DAMAGE_MULT, "damage_mult", 100, 1000, 100);
			RoleParams.AddRoleParam(EParamType.DAMAGE, "damage", damage, 4 * 1000, damage);

			RoleParams.AddRoleParam(EParamType.ATTACK_COOLDOWN, "attack_cd", reloaddelay, 10 * 1000, reloaddelay);

			// A negative specweaponid means the vehicle has no special weapon.
			if (record.specweaponid.Value >= 0)
			{
				print(TryPickUpWeapon(record.specweaponid.Value));
			}
		}

		protected override void OnPropertyChanged(string strName)
		{
			base.OnPropertyChanged(strName);

			// The IsDestroyed check makes the explosion spawn only once, even if HP keeps changing
			// below zero.
			if (strName.Equals("hp") && !IsDestroyed && RoleParams.GetVal(EParamType.HP) <= 0)
			{
				IsDestroyed = true;
				Factory.Instance.SpawnEffect(explosionEffect, new Vector3(transform.position.x, 0.1f, transform.position.z), Quaternion.Euler(90, 0, 0), 7);
			}
		}

		protected override void Update()
		{
			base.Update();

			// a burst tank neither drives nor fires
			if (IsDestroyed)
			{
				// A zero movevec makes FixedUpdate stop driving the body and switch to the idle
				// sound.
				movevec = Vector3.zero;
				return;
			}

			float movex = Joystick.GetValue("move").x;
			float movez = Joystick.GetValue("move").y;
			float cannonx = Joystick.GetValue("attack").x;
			float cannonz = Joystick.GetValue("attack").y;
			float cannonpercent = Joystick.GetValue("attack").z;
			float reload = Joystick.GetValue("attack").w;

			// The axes are swapped and y is negated, so stick (0, 1) drives toward world (-1, 0,
			// 0).
			movevec.Set(-movez, 0.0f, movex);
			cannonvec.Set(-cannonz, 0.0f, cannonx);

			// Only vectors with a squared length above 0.1 (length about 0.32) are normalized, so
			// small deflections keep their reduced length.
			if (movevec.sqrMagnitude > 0.1f)
				movevec.Normalize();
			if (cannonvec.sqrMagnitude > 0.1f)
				cannonvec.Normalize();

			// This makes the aim length 1 once normalized, or at most about 0.32 otherwise. For
			// example, stick (0.2, 0.2) has length 0.28 and cannot reach the 0.7 fire threshold.
			cannonpercent = cannonvec.magnitude;

			// A negative w makes attack x and y a screen point, which is cast onto the ground
			// plane y = 0; the cannon then aims flat from its pivot toward the hit.
			if (reload < 0.0f)
			{
				Vector3 position = new Vector3(cannonx, cannonz,0);
				Plane tankPlane = new Plane(Vector3.up, 0.0f);
				Ray ray = Camera.main.ScreenPointToRay(position);
				float dist = 0.0f;
				if (tankPlane.Raycast(ray, out dist))
				{
					Vector3 dir = ray.GetPoint(dist) - tank.m_cannon.position;

					dir.y = 0;
					cannonvec = dir.normalized;
				}
			}
			
			// Skipping a zero aim vector keeps the turret at its last heading when the attack
			// stick is released.
			if (cannonvec != Vector3.zero)
			{
				tank.m_cannon.rotation = Quaternion.LookRotation(cannonvec.normalized);
			}

			ppositon = transform.localPosition;

			// For 3 seconds after a shot the camera leads toward the cannon's facing at rate 2;
			// after that it drifts back to 7 units ahead of the hull at rate 0.5.
			if ((Time.time - LastShootTime) > 3.0f)
			{
				campos_corrector = Vector3.Lerp(campos_corrector, transform.forward * 7.0f, Time.deltaTime * 0.5f);
			}
			else
			{
				campos_corrector = Vector3.Lerp(campos_corrector, tank.m_cannon.forward * 7.0f, Time.deltaTime * 2.0f);
			}

			// Y keeps the previous camera height plus campos_offset.y, which Start sets to 0, so
			// the starting height holds.
			campos.Set(transform.localPosition.x + campos_offset.x + campos_corrector.x, campos.y + campos_offset.y, transform.localPosition.z + campos_offset.z + campos_corrector.z);
			pcamera.position = campos;

			bool shoot = false;

			// In screen-point mode one touch fires only while the tank stands still, and two or
			// more touches always fire.
			if (reload < 0.0f)
			{
				if (Input.touchCount == 1)
				{
					if (movevec == Vector3.zero)
					{
						shoot = true;
					}
				}
				else if (Input.touchCount > 1)
				{
					shoot = true;
				}
			}
			
			if (reload >= 0.0f && cannonpercent >= 0.7f)
			{
				shoot = true;
			}

			if (shoot)
			{
				// The time is recorded even when TryAttack returns false, which still turns the
				// camera lead toward the cannon.
				LastShootTime = Time.time;

				if (TryAttack(tank.m_bulletSpawn.position, tank.m_cannon.forward.normalized))
				{
					cannon_recoildist = 0.5f;
					tank.m_cannon.position = tank.m_cannon.position - tank.m_cannon.forward * cannon_recoildist;
				}
			}
		}

		void FixedUpdate()
		{
			// At speed 10 and a 0.02 s step the tank moves 0.2 units, and the target position is
			// pinned to y = 0.
			Vector3 pos = movevec * tankspeed * Time.fixedDeltaTime;
			Vector3 tpos = transform.position + pos;
			tpos.y = 0;

			// The hull turns 20 percent of the way toward movevec per step; with movevec at zero
			// the blend is 0.8 times forward, so the heading holds.
			prb.MoveRotation(Quaternion.LookRotation(Vector3.Lerp(tank.transform.forward, movevec, 0.2f)));
			prb.MovePosition(tpos);
			
			 m_iPhysFrameId++;

			 Vector3 vPos = prb.position;
			 Vector3 vDelta = vPos - m_vStartFrameRbPos;
			 // m_iPhysFrameId advances before this test, so it differs on every call and the speed
			 // sample is refreshed every step.
			 if (m_iPhysFrameId != m_iCurrPhysFrameId)
			 {
				 m_vStartFrameRbPos = vPos;
				 m_vSpeed = vDelta*(1 / Time.fixedDeltaTime);
				 m_iCurrPhysFrameId = m_iPhysFrameId;
			 }

			 
			 float fSpeed = m_vSpeed.magnitude;

			 if (tank.m_bodyRenderer != null && fSpeed > 0.1f)
			 {
				 foreach (Material mat in tank.m_bodyRenderer.materials)
				 {
					 Vector2 vTexOffset = mat.GetTextureOffset("_MainTex");

					 // The texture scrolls by the distance covered this step, one way when moving
					 // along the hull's forward and the other way when reversing.
					 if (Vector3.Dot(m_vSpeed.normalized, tank.transform.forward) > 0)
					 {
						 vTexOffset.y += fSpeed * Time.fixedDeltaTime;
					 }
					 else
					 {
						 vTexOffset.y -= fSpeed * Time.fixedDeltaTime;
					 }
					 mat.SetTextureOffset("_MainTex", vTexOffset);
				 }
			 }

			// The idle clip is stopped first so that the move clip, the tank's own or the default
			// audioMove, starts at once.
			if (movevec.magnitude > 0.1f)
			{
				if (paudio.clip == audioIdle)
				{
					paudio.Stop();
				}

				if (!paudio.isPlaying)
				{
					if (tank.m_audioMove != null)
					{
						paudio.clip = tank.m_audioMove;
					}
					else
					{
						paudio.clip = audioMove;
					}
					paudio.Play();
				}
			}
			else if (movevec.magnitude < 0.1f)
			{
				if (paudio.clip != audioIdle)
				{
					paudio.Stop();
					paudio.clip = audioIdle;
				}

				if (!paudio.isPlaying)
				{
					paudio.Play();
				}
			}

			// The three events are invoked without a null check, so each needs a subscriber by the
			// time its watched value first changes.
			if (hpprogress != getHPProgress())
			{
				hpprogress = getHPProgress();
				onChangeHP(hpprogress);
			}

			if (pposition != transform.localPosition)
			{
				pposition = transform.localPosition;
				onChangePosition(pposition);
			}

			if (lastMove != movevec)
			{
				lastMove = movevec;
				onChangeMoveVector(lastMove);
			}

			if (tank.m_cannon.localPosition != cannon_pos)
			{
				// Each step closes a fraction fixedDeltaTime * 6 of the remaining recoil gap,
				// which is 12 percent at a 0.02 s step.
				tank.m_cannon.localPosition = Vector3.Lerp(tank.m_cannon.localPosition, cannon_pos, Time.fixedDeltaTime * 6.0f);
			}
		}

		/// <summary>
		/// The alternate attack fires from the bullet spawn point and the special attack from the
		/// hull position, both along the cannon's facing.
		/// </summary>
		public void TryAltAttack()
		{
			TryAltAttack(tank.m_bulletSpawn.position, tank.m_cannon.forward);
		}

		public void TrySpecAttack()
		{
			TrySpecAttack(transform.position, tank.m_cannon.forward);
		}
	}
}
