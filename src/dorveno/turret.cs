using UnityEngine;

namespace dorveno{
	/// <summary>
	/// Stationary tank. It turns toward a target and fires through the inherited main weapon, and
	/// is destroyed after lifetime seconds or when hp reaches zero.
	/// </summary>
	public class turret : tankobject {
		public float viewField = 20.0f; //Maximum distance the target can be for the turret to see it
		public float lifetime = 180.0f;
	
		public int hp=95;
		public int damage = 50;
		public int attackspeed = 50;
		
		public Transform explosionEffect;
				
        public Transform m_bulletSpawn;
        private float LastShootTime;
        private Vector3 tmpvector = Vector3.zero;
		
		private float searchtimer;
		
		public Transform turretView;
		private Vector3 cannonvec;
		Vector3 cannon_pos;
		float cannon_recoildist;    //this is the distance the cannon recoils when fired
		
		private Transform target;
		private float starttime;//time turret started
		private Vector3 vEl;
		private Vector3 vAngl;
		private Renderer renderer;
		
		Ray attackray;
		RaycastHit Hit;
		RaycastHit[] Hits;
		
		void Awake()
        {
			//задаем параметры на основе ХП и т.д.
			float percent = (float)hp/100;			
			int hpval = (int)(game.Lerp(25, 200, percent)*1.5f);
			
			percent = (float)damage/100;			
			int dmgval = (int)(game.Lerp(0, 2000, percent));
			
			// Inverted, so a higher attackspeed moves toward 500, the low end of the cooldown
			// range.
			percent = 1.0f - (float)attackspeed/100;						
			int attackspVal = (int)(game.Lerp(500, 1500, percent));
			
			RoleParams.AddRoleParam(EParamType.HP, "hp", hpval, hpval, hpval);
			
			RoleParams.AddRoleParam(EParamType.DAMAGE, "damage", dmgval, 4000, dmgval);
			
			RoleParams.AddRoleParam(EParamType.ATTACK_COOLDOWN, "attack_cd", attackspVal, 10000, attackspVal);
		}//void Awake()
				
		// Use this for initialization
		void Start () {
			cannon_pos = gameObject.transform.localPosition;
			
			starttime = Time.time;//время начала
			LastShootTime = Time.time;
			searchtimer = Time.time;
						
			renderer = GetComponent<Renderer>();
						
			
			vEl = transform.localRotation.eulerAngles;
			
			vAngl = new Vector3(0, 120, 0);
		}

        protected override void OnPropertyChanged(string strName)
        {
            if (strName.Equals("hp"))
            {
                var val = RoleParams.GetParam(EParamType.HP);
                int _val = val.m_iVal;

                // Zero or less hp: the turret is deactivated, an explosion spawns at ground height
                // 0.1, then it is destroyed.
                if (_val <= 0)
                {
                    gameObject.SetActive(false);
					
					//анимация взрыва аттака							
					LevelObjects.Factory.Instance.SpawnEffect(explosionEffect, 
						new Vector3(transform.position.x, 0.1f, transform.position.z), 
						Quaternion.Euler(90, 0, 0), 7);
					
                    Destroy(this.gameObject);
                }
            }

        }//protected override void OnPropertyChanged(string strName)

		// Update is called once per frame
		void Update () {
			base.Update ();
		}
		
		//разворот к точке
		void FixedUpdate()
		{		   
			//если долгое время не обновлять, то удаляется
			if (starttime + lifetime < Time.time)
			{
				//анимация взрыва аттака							
				LevelObjects.Factory.Instance.SpawnEffect(explosionEffect, 
					new Vector3(transform.position.x, 0.1f, transform.position.z), 
					Quaternion.Euler(90, 0, 0), 7);
				
				Destroy(this.gameObject);
				// Destroy takes effect at frame end, so the return keeps the aiming code from
				// running this step.
				return;
			}

			//определяем, есть цели вокруг
			//определить ближайшего аи					
			if (objTag == SO_TYPE.AI)
			{		
				// AI-owned turrets always target the player, with no range check.
				target = game.mplayer.transform;				
			}//if (objTag == SO_TYPE.AI)
			else if (objTag == SO_TYPE.PLAYER)
			{
				//если цель пропала, то убираем её
				if (target != null)
				{
					tmpvector = target.position - transform.position;
					// Player turrets drop a target once it leaves viewField.
					if (tmpvector.magnitude > viewField)
					{
						target = null;
					}
				}
				
				//пытаемся обнаружить цель
				if (target == null && searchtimer+0.5F < Time.time)//если цели нет, и прошло 0.5 сек после прошлого поиска
				{
					// The search runs at most every 0.5 s and takes the first enemy in range, not
					// the nearest. searchtimer advances even when none is found.
					if (game.Instance.currenemys != null)
						foreach (enemy currenemy in game.Instance.currenemys)
						   {						
							if (currenemy == null)//если игрока нет - он в стадии деактивации - пропускаем						  
								continue;						  
								
							tmpvector = currenemy.transform.position - transform.position;

							if(tmpvector.magnitude <= viewField)//если противник в поле зрения путер				        	
							{
							target = currenemy.transform;
							break;			   
							}

						}//foreach (var currenemy in currenemys)
				
					searchtimer = Time.time;			
				}//if (target == null && searchtimer+0.5F < Time.time)//если цели нет, и прошло 0.5 сек после прошлого поиска			
			}//else if (objTag == SO_TYPE.PLAYER)			
			
		    if (target == null)
			{
				// With no target the turret idles, spinning 120 degrees per second around Y.
				if (gameObject.activeSelf)
					turretView.localRotation = 
							Quaternion.Euler(turretView.localRotation.eulerAngles + vAngl*Time.fixedDeltaTime);				
				return;
			}

			tmpvector = target.position - transform.position;
		  	// Each step covers a fixedDeltaTime*5 fraction of the remaining turn, so the turret
		  	// eases toward the target rather than snapping.
		  	turretView.rotation = Quaternion.Lerp(turretView.rotation, Quaternion.LookRotation(tmpvector.normalized), Time.fixedDeltaTime*5);

			//стреляем пушкой
			attackray = new Ray(m_bulletSpawn.position , turretView.forward);
			// The ray reaches 1.5 × viewField. The turret fires only if some hit along it is a
			// tankobject with a different tag, so it holds fire until the barrel lines up.
			Hits = Physics.RaycastAll(attackray, viewField*1.5f);
			if (Hits.Length > 0)//если рейкаст попал хоть куда то
			{
				bool bAim = false;
				foreach(var hit in Hits)//идем по каждому объекту, проверяем нужно ли цеплять
				{                    
					tankobject tank = hit.transform.GetComponent<tankobject>();				
				   
				    if (hit.transform.GetComponent<tankobject>() != null && 
						tank.objTag != objTag)
					{
						bAim = true;
						break;
					}				 
				}

				if (bAim)				
					if (
					TryAttack(m_bulletSpawn.position, turretView.forward)
					)
					{
	  				}
			}//if (Hits.Length > 0)
		}
	
		/// <summary>
		/// Turrets never accept pickups.
		/// </summary>
		public override bool TryPickUpWeapon (int iWeaponId)
		{
			return false;
		}
	}
}//namespace dorveno
