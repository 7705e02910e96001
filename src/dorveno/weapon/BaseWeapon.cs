/*
 * One weapon instance owned by a tank, built from a static weapon record. It tracks ammo and the
 * time of the last attack. TryAttack refuses while the weapon is in cooldown. Otherwise it spawns
 * a turret, drops a timed bomb barrage, or fires bullets with optional scatter; under the owner's
 * DOUBLEGUN effect it also fires a second bullet backwards. Cooldown depends on the owner's
 * AttackSpeed and effects, so Owner must be set before any timing property is read.
 */
using System;
using LevelObjects;
using UnityEngine;

namespace dorveno.weapon
{
    /// <summary>
    /// Базовое оружие
    /// </summary>
    public class BaseWeapon
    {
        /// <summary>
        /// Static record for this weapon id; every stat below reads it live.
        /// </summary>
        StaticData.weapon m_record;

        float m_fOldAttackTime = 0.0f;   // время последнего удара
        int m_iCurrBulletsCount;     // текущее колличество снарядов
        /// <summary>
        /// Scratch vectors reused across bomb spawns.
        /// </summary>
        Vector2 tmpv2;
        Vector3 tmpv3;

        /// <summary>
        /// A value of 0 or less means unlimited ammo (see IsHaveBullets).
        /// </summary>
        public int MaxBulletsCount
        {
            get
            {
                return m_record.bullets_count.Value;
            }
        }

        /// <summary>
        /// is_alt encodes the kind: 1 is alternate and 2 is special. Any other value is a primary
        /// weapon, the only kind DOUBLEGUN doubles.
        /// </summary>
        public bool IsAlt
        {
            get
            {
                return m_record.is_alt == 1 ? true : false;
            }
        }

        public bool isSpecial
        {
            get
            {
                return m_record.is_alt == 2 ? true : false;
            }
        }

        public int CurrBulletsCount
        {
            get
            {
                return m_iCurrBulletsCount;
            }
        }
        /// <summary>
        /// Record cooldown scaled by AttackSpeed per 1000. Example: 0.5 with AttackSpeed 1000 gives
        /// 0.5 s, and 800 gives 0.4 s; DOUBLESPEEDGUN halves the result.
        /// </summary>
        public float Cooldown
        {
            get         
            {
                    switch (Owner.tankeffect)
                    {
                        case tankobject.Effects.DOUBLESPEEDGUN:
                            {
                                return m_record.cooldown.Value * (Owner.AttackSpeed / 1000f) / 2;
                            }
                        default:
                            {
                                return m_record.cooldown.Value * (Owner.AttackSpeed / 1000f);
                            }
                    }
            }            
        }
        public int Id
        {
            get
            {
                return m_record.id.Value;
            }
        }

        public int TypeId
        {
            get
            {
                return m_record.weapon_type_id.Value;
            }
        }
        
        public int BulletId
        {
            get
            {
                return m_record.bullet_id.Value;
            }
        }

        /// <summary>
        /// Fraction of the cooldown that has elapsed. It reaches 1 when the weapon is ready and
        /// keeps growing past 1, since it is not clamped.
        /// </summary>
        public float CooldownProgress
        {
            get
            {
                return (Time.time - m_fOldAttackTime) / Cooldown;
            }
        }

        // (серверное)ссылка на хозяина
        public tankobject Owner
        {
            get; 
            private set;
        }

        // конструктор
        public BaseWeapon(int iId, tankobject owner)
        {
            // Looks the record up by id. The Owner assignment must come before the Cooldown read
            // below.
            m_record = StaticDb.Instance.weapon[iId];
            Owner = owner;

            m_iCurrBulletsCount = MaxBulletsCount;
            // Backdating the last attack by one cooldown makes the weapon ready at once.
            m_fOldAttackTime = Time.time - Cooldown;
        }

        public virtual bool IsHaveBullets()
        {
            if (MaxBulletsCount <= 0) return true;
            // A full volley is needed. Example: 3 shots per attack with 2 left fails.
            if (m_record.bullets_per_attack.Value > m_iCurrBulletsCount) return false;
            return true;
        }
        
        public bool IsInCooldown()
        {
           return ( Time.time - m_fOldAttackTime) < Cooldown;
        }

        // Attack to direction <x,0,y>
        public virtual bool TryAttack(Vector3 vFrom, Vector3 vTo)
        {
            // Returns false without spending ammo or resetting the timer.
            if ( IsInCooldown())
                return false; // cooldown

            // custom weapon logic
            if (m_record.weapon_type_id.Value == 2) // turret
            {
                // Turrets skip the bullet and ammo checks and copy the owner's tag.
                turret newTur = Factory.Instance.InstanceObject("turret",vFrom).GetComponent<turret>();
                newTur.objTag = Owner.objTag;
            }
            else if (m_record.weapon_type_id.Value == 3) // bomb
            {
                StaticData.bullet record1 = StaticDb.Instance.bullet[m_record.bullet_id.Value];
                if (record1 == null)
                    return false;

                // Ammo is checked only for weapons with limited ammo.
                if (MaxBulletsCount > 0)
                {
                    if (m_record.bullets_per_attack > m_iCurrBulletsCount)
                        return false;
                }

                // Ground effect at vFrom, just above y = 0 and rotated to lie flat.
                Factory.Instance.SpawnEffect(Factory.Instance.firedownexplosion, new Vector3(vFrom.x, 0.1f, vFrom.z), Quaternion.Euler(new Vector3(90, 0, 0)), 7);

                for (int i = 0; i < m_record.bullets_per_attack.Value; ++i)
                {
                    // Each bomb starts 10 units up, at a random point within 10 units of vFrom on
                    // the XZ plane, and falls straight down.
                    tmpv2 = UnityEngine.Random.insideUnitCircle * 10.0f;
                    tmpv3.Set(tmpv2.x + vFrom.x, 10.0f, tmpv2.y + vFrom.z);
                    
                    var Bomb = Factory.Instance.InstanceBullet(m_record.bullet_id.Value, tmpv3).GetComponent<dorveno.bullets.simple_bullet>();
                    if (Bomb != null)
                    {
                        Bomb.bulletID = m_record.bullet_id.Value;
                        Bomb.ownerCaster = Owner;
                        Bomb.dir = Vector3.down;

                        // Delays spread the volley over about 6 seconds. With 3 bombs the start
                        // windows are 0–0.5 s, 2–2.5 s and 4–4.5 s.
                        float currdelay = 0.0f + (6.0f / m_record.bullets_per_attack.Value) * i;
                        Bomb.delay = UnityEngine.Random.RandomRange(currdelay, currdelay + 0.5f);
                    }
                }
               
            }
            else
            {
                StaticData.bullet record = StaticDb.Instance.bullet[m_record.bullet_id.Value];
                if (record == null)
                    return false;

                if (MaxBulletsCount > 0)
                {
                    if (m_record.bullets_per_attack > m_iCurrBulletsCount)
                        return false;
                }

                    // Spawns bullets_per_attack bullets, each with its own scatter roll.
                    for (int i = 0; i < m_record.bullets_per_attack.Value; ++i)
                    {
                        Vector3 finalDirection = vTo;

                        // scatter fire
                        if (m_record.scatter.Value > 0.0f)
                        {
                            // Yaw of the aim, measured from +Z toward +X; once scatter applies,
                            // the y part of vTo is dropped.
                            float angle = Mathf.Atan2(finalDirection.x, finalDirection.z);

                            float coneAngle = m_record.scatter.Value * Mathf.Deg2Rad;
                            // Uniform offset within ±scatter degrees. Example: scatter 10 turns a
                            // +Z aim to anywhere from -10° to +10°.
                            angle += coneAngle * (UnityEngine.Random.value - 0.5f) * 2.0f;

                            finalDirection = new Vector3(Mathf.Sin(angle), 0.0f, Mathf.Cos(angle));
                            finalDirection.Normalize();
                        }

                        //левый дуал деагл
                        var newbullet = Factory.Instance.InstanceBullet(m_record.bullet_id.Value, vFrom).GetComponent<dorveno.bullets.simple_bullet>();

                        if (newbullet != null)
                        {
                            newbullet.bulletID = m_record.bullet_id.Value;
                            newbullet.ownerCaster = Owner;
                            newbullet.dir = finalDirection.normalized;
                        }

                        //дуал деагл
                        if (Owner.tankeffect == tankobject.Effects.DOUBLEGUN)
                            if (IsAlt == false)
                                if (!isSpecial)
                                {
                                    // Second barrel: spawned at the owner's XZ position at vFrom's
                                    // height, firing opposite to the main shot.
                                    Vector3 posright = new Vector3(Owner.transform.position.x, vFrom.y, Owner.transform.position.z);
                                    newbullet = Factory.Instance.InstanceBullet(m_record.bullet_id.Value, posright).GetComponent<dorveno.bullets.simple_bullet>();

                                    if (newbullet != null)
                                    {
                                        newbullet.bulletID = m_record.bullet_id.Value;
                                        newbullet.ownerCaster = Owner;
                                        newbullet.dir = -1f * finalDirection.normalized;
                                    }

                                }
                    }

            }

            // Ammo is deducted on every successful attack, turrets included. Unlimited weapons go
            // negative, but IsHaveBullets ignores the count when MaxBulletsCount is 0 or less.
            m_iCurrBulletsCount -= m_record.bullets_per_attack.Value;
            // Restarts the cooldown from now.
            m_fOldAttackTime = Time.time;

            
            return true;
        }
    }
}
