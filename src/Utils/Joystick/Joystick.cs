/*
 * On-screen joystick driven by Unity UI pointer events. A pointer down or enter records which
 * pointer is held. While it is held, Update follows that pointer (the mouse or the matching touch)
 * each frame, moves the stick image and derives Value: x and y give the direction and z is a flag.
 * Update writes Value every frame into a static dictionary under m_name, and GetValue reads it
 * back without a reference to the component; JoystickPanel writes into the same dictionary.
 * m_bReturn selects a stick that scales with distance and recentres on release, instead of one
 * that always reports a unit direction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Utils.Joystick
{
    public class Joystick : UnityEngine.UI.Button
    {
        public Image m_stick;
        public string m_name;
        /// <summary>
        /// Selects return mode: the stick is clamped inside the radius, Value scales with distance,
        /// and the stick recentres on release.
        /// </summary>
        public bool m_bReturn;
        /// <summary>
        /// A fraction of m_fSize. With m_bZBorder on, it is compared with Value's length; with it
        /// off, it sets the radius of the central zone around the joystick centre.
        /// </summary>
        public float m_ZThreshold;
        public bool m_bZBorder;
        public bool IsUsing { get { return m_bDown; } }

        private int m_iPointerId;
        private bool m_bDown;
        private float m_fSize;
        private bool m_bLookUpPointer;
        /// <summary>
        /// Shared by every joystick and panel for the whole run; components using the same name
        /// overwrite each other's entry.
        /// </summary>
        private static Dictionary<string, Vector4> s_Values = new Dictionary<string, Vector4>();

        /// <summary>
        /// An unknown name reads as zero instead of throwing.
        /// </summary>
        public static Vector4 GetValue(string name)
        {
            Vector4 ret;
            if (s_Values.TryGetValue(name, out ret))
            {
                return ret;
            }
            return Vector4.zero;
        }

        public static void SetValue(string name, Vector4 val)
        {
            if (s_Values.ContainsKey(name))
            {
                s_Values[name] = val;
            }
            else
            {
                s_Values.Add(name, val);
            }
        }

        public Vector3 Value
        {
            get;
            private set;
        }

		/// <summary>
		/// With m_bZBorder off, a press closer to the centre than m_ZThreshold times m_fSize lands
		/// in the central zone: the stick is not moved there, and Update then sets z to 1.
		/// </summary>
		public override void OnPointerDown(PointerEventData eventData)
		{
			bool bEscape = false;
			if (m_bZBorder == false)
			{
				if ((transform.position - (Vector3)eventData.position).magnitude / m_fSize < m_ZThreshold)
				{
					bEscape = true;
				}
			}


			m_bDown = true;
			
			if(!bEscape)
			{	
				if (m_bReturn == false)
				{
					m_stick.transform.position = (Vector3)eventData.position;
				}
				else
				{
					m_stick.transform.position = (Vector3)eventData.position;
					// In return mode the first press snaps the stick to the rim, in the direction
					// of the pointer.
					m_stick.transform.localPosition = m_stick.transform.localPosition.normalized * m_fSize;
				}
			}
			// Only this pointer's release ends the interaction (OnPointerUp compares ids). In
			// Unity's event system, -1 is the left mouse button.
			m_iPointerId = eventData.pointerId;
			m_bLookUpPointer = false;
            
            
		}
        /// <summary>
        /// Lets a drag that slides onto a non-returning joystick take control. The flag is set
        /// after OnPointerDown has cleared it, so leaving the area releases the joystick again.
        /// </summary>
        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (m_bReturn) return;
            OnPointerDown(eventData);
            m_bLookUpPointer = true;
        }
        public override void OnPointerExit(PointerEventData eventData)
        {
            if (m_bLookUpPointer)
            {
                OnEndInteract();
            }
        }
		public override void OnPointerUp(PointerEventData eventData)
		{
			if(m_iPointerId == eventData.pointerId )
            {
                OnEndInteract();
            }
            
		}
        

        protected override void Start()
        {
            base.Start();

            RectTransform rt = transform as RectTransform;
            RectTransform rt2 = m_stick.transform as RectTransform;
            // Radius the stick may travel: half the background's diagonal minus a quarter of the
            // stick's diagonal. Example: a 200x200 background and a 50x50 stick give 141.4 - 17.7
            // ≈ 123.7.
            m_fSize = rt.sizeDelta.magnitude * 0.5f - rt2.sizeDelta.magnitude * 0.25f;

            // Seeds the entry with the initial zero Value, so readers see zero before the first
            // drag.
            if (!s_Values.ContainsKey(m_name))
            {
                s_Values.Add(m_name, Value);
            }
        }

        

        
        void OnEndInteract()
        {
            m_bDown = false;
            if (m_bReturn)
            {
                // Recentres only in return mode; otherwise the stick stays where it was released
                // and Update keeps its direction.
                m_stick.transform.localPosition = Vector3.zero;
            }
            m_bLookUpPointer = false;
        }
		// Update is called once per frame
		public void Update()
		{           
			if(m_bDown)
			{
				Vector3 v1 = new Vector3();
				// If no current touch has that finger id, v1 stays at the origin.
				if(m_iPointerId == -1)
				{
					v1 = Input.mousePosition;
				}
				else
				{
					foreach(Touch touch in Input.touches)
					{
						if(touch.fingerId == m_iPointerId)
						{
							v1 = touch.position;
						}
					}
				}

				bool bEscape = false;
				if(m_bZBorder == false)
				{
					if((transform.position - v1).magnitude / m_fSize < m_ZThreshold)
					{
						bEscape = true;
					}
				}

				if(!bEscape)
				{

					m_stick.transform.position = v1;
					
					if(m_bReturn)
					{
						if(m_stick.transform.localPosition.magnitude > m_fSize)
						{
							
							m_stick.transform.localPosition = m_stick.transform.localPosition.normalized * m_fSize;
						}
					
						// Length is distance divided by m_fSize, so it lies in 0..1. Example: a
						// stick 61.85 units out with m_fSize 123.7 gives 0.5.
						Value = (m_stick.transform.localPosition.normalized * (m_stick.transform.localPosition.magnitude / m_fSize));
					}
					else
					{
						// Non-return mode always projects the stick onto the rim and reports a
						// unit direction.
						m_stick.transform.localPosition = m_stick.transform.localPosition.normalized * m_fSize;
						Value = m_stick.transform.localPosition.normalized;
					}
				}

				// z carries a flag. With m_bZBorder on, it is set when Value's length exceeds
				// m_ZThreshold. Otherwise it is set when the pointer is in the central zone, and x
				// and y then keep last frame's direction.
				if(m_bZBorder == true)
				{
					if(Value.magnitude > m_ZThreshold)
					{
						Value = new Vector3(Value.x, Value.y, 1.0f);
					}
					else
					{
						Value = new Vector3(Value.x, Value.y, 0.0f);
					}
				}
				else if(m_bZBorder == false && bEscape == true)
				{
					Value = new Vector3(Value.x, Value.y, 1.0f);
				}
				else
				{
					Value = new Vector3(Value.x, Value.y, 0.0f);
				}
				
			}
			else
			{
				// When released, return mode reports zero; otherwise the last direction is kept
				// and z is cleared.
				if(m_bReturn)
				{
					Value = Vector3.zero;
				}
				else
				{
					Value = new Vector3(Value.x, Value.y, 0.0f);
				}
			}
            s_Values[m_name] = Value;
		}
	}
}
