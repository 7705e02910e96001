/*
 * Respawning pickup that offers one randomly chosen bonus at a time. GenRandomBonus picks an index
 * into m_types, shows only that child, and looks up the matching bonus record by the child's name.
 * A tank touching the trigger, or any caller of TryPickUp, collects the bonus if it is within
 * radius and the tank accepts the bonus weapon. The pickup then hides, and Update generates a new
 * one once cooldown seconds have passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using dorveno.weapon;
using StaticData.Bonuses;

namespace dorveno
{
    public class bonus : sceneobject
    {
        public float cooldown;
        public float radius;

        public Transform m_view;
        public Transform[] m_types;

        public int bonusId = 0;
        /// <summary>
        /// Any value other than -1 forces that index into m_types on every generation instead of a
        /// random pick.
        /// </summary>
        public int fixedBonusId = -1;
        public bool haveBonus = false;
        public bool notmyBonus = false;
        /// <summary>
        /// Record looked up from the chosen child's name; TryPickUp passes its weapon id to the
        /// tank.
        /// </summary>
        private StaticData.Bonuses.Bonus applyBonus;

        /// <summary>
        /// Time of the last pickup; Update waits cooldown seconds from it.
        /// </summary>
        private float m_fGenTime = 0.0f;
        static Dictionary<string, int> WMap = new Dictionary<string, int> {
            { "base", 0 },
            { "gun", 1 },
            { "hp", 2},
            { "shield", 3},
            { "shootgun", 4},
            { "sniper", 5},
            { "speed",  6},
            { "turret",  7},
           { "mine",  8}
        };

        // Use this for initialization
        void Awake()
        {
            // Hidden until a bonus is generated; if haveBonus starts true, one is generated
            // immediately.
            m_view.gameObject.SetActive(false);

            if (haveBonus)
            {
                GenRandomBonus();
            }
        }
        /// <summary>
        /// m_fGenTime is 0 before any pickup, so the first bonus appears once Time.time exceeds
        /// cooldown.
        /// </summary>
        void Update()
        {
            if(!haveBonus)
            {
                // ждём кулдауна после подбора
                if(Time.time - m_fGenTime > cooldown)
                {
                    GenRandomBonus();
                }
            }
        }

        void OnTriggerEnter(Collider col)
        {
            if (!haveBonus) return;
            tankobject cmp = null;


            try
            {
                 // Looks for the tank on the collider, then on its parent. A collider with no
                 // parent throws; the exception is caught and logged, leaving cmp null.
                 cmp = col.GetComponent<tankobject>() ?? col.transform.parent.GetComponent<tankobject>();
            }
            catch (Exception)
            {
                print("TRY CATCH ERROR!!! OnTriggerEnter!");
            }

            if (cmp == null) return;

            // The result is not used here; a refused pickup leaves the bonus in place for the next
            // contact.
            if (!TryPickUp(cmp)) return;
        }

        public bool TryPickUp(sceneobject who)
        {
            if (!haveBonus) return false;

            // Uses the distance between pivots, so a trigger contact is still rejected if the
            // object's position is farther away than radius.
            float dist = (who.transform.position - transform.position).magnitude;
            if (dist > radius)
            {
                return false;
            }


            tankobject tank = who as tankobject;

            if (tank == null)
            {
                return false;
            }

            StaticData.Bonuses.Bonus bonus = applyBonus;
            // The tank decides; if it refuses the weapon, the bonus stays available.
            if (!tank.TryPickUpWeapon(bonus.m_recordWeapon.id.Value))
                return false;

            m_view.gameObject.SetActive(false);

            

            m_fGenTime = Time.time;
            haveBonus = false;
            return true;
        }

        StaticData.Bonuses.Bonus getAppplyedBonusById(int id)
        {           
            if (m_types[id] == null) return null;

            // Names not listed here, such as base or turret, fall through to the base weapon
            // record.
            switch (m_types[id].name)
            {
                case "gun":
                    return StaticData.Bonuses.BonusDb.getByWeaponName("speed_gun");

                case "shootgun":                    
                    return StaticData.Bonuses.BonusDb.getByWeaponName("shootgun");

                case "sniper":
                    return StaticData.Bonuses.BonusDb.getByWeaponName("sniper");

                case "speed":
                    return StaticData.Bonuses.BonusDb.getByWeaponName("alt_add_speed");

                case "hp":
                    return StaticData.Bonuses.BonusDb.getByWeaponName("alt_add_hp");

                case "shield":
                    return StaticData.Bonuses.BonusDb.getByWeaponName("alt_shield");

                case "mine":
                    return StaticData.Bonuses.BonusDb.getByWeaponName("alt_mine");

                case "x2":
                    return StaticData.Bonuses.BonusDb.getByWeaponName("alt_add_damage_mult");

                default:
                    return StaticData.Bonuses.BonusDb.getByWeaponName("base");
            }
        }

        void GenRandomBonus()
        {
            if(fixedBonusId != -1)
            {
                bonusId = fixedBonusId;
            }
            else
            {
                // The integer Range excludes its upper bound, so with four types the index is 0 to
                // 3.
                bonusId = UnityEngine.Random.Range(0, m_types.Length);
            }

            // Every type is hidden first, so only the chosen one is shown.
            foreach (Transform i in m_types)
            {
                i.gameObject.SetActive(false);
            }

            m_types[bonusId].gameObject.SetActive(true);

            applyBonus = getAppplyedBonusById(bonusId);
            m_view.gameObject.SetActive(true);
            haveBonus = true;
            m_fGenTime = 0;
        }
        
    }
}
