/*
 * Base class for timed effects a bullet applies to a list of scene objects. Init assigns an
 * increasing instance id, loads the interactor record and stores the bullet, targets and start
 * time. Start comes next and clears the bullet reference, so subclasses must read the bullet
 * before calling base.Start. Update sets IsEnd once max_time seconds have passed since Init, and
 * End is where subclasses undo their changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace dorveno.Interactors
{
    public class Interactor
    {
        protected string m_casterId; //caster id
        protected StaticData.interactor m_record;

        public List<sceneobject> itobjs {
            get { return m_arObjects; }
        }

        protected List<sceneobject> m_arObjects;

        public bool IsEnd { get; private set; }

        public int InstanceId { get; private set; }

        protected bullets.simple_bullet m_bullet;

        /// <summary>
        /// Shared by all interactors; the post-increment in Init hands out 0, 1, 2 and so on.
        /// </summary>
        private static int s_oldInstanceId = 0;

        private float m_fStartTime = 0;

        public Interactor()
        {

        }

        public virtual void Init(int iRecordId, List<sceneobject> arObjects, bullets.simple_bullet bullet)
        {
            InstanceId = s_oldInstanceId++;
            m_record = StaticDb.Instance.interactor[iRecordId];
            m_bullet = bullet;
            // The list is kept by reference, not copied.
            m_arObjects = arObjects;
            m_fStartTime = Time.time;
        }

        public virtual void Start()
        {
            Hashtable ht = new Hashtable();
            foreach (var ob in m_arObjects) {
                if (!ht.ContainsKey(ob)) {
                    ht.Add(ob, 0);
                }
            }
			// From here on subclasses must not touch m_bullet.
			m_bullet = null;
        }

        public virtual void End()
        {

        }

        public virtual void Update()
        {
            if (Time.time - m_fStartTime > m_record.max_time.Value) {
                IsEnd = true;
            }
        }
    } //public class Interactor
}
