/*
 * Panel button that works alongside a Joystick. In edit mode, a press moves the joystick to the
 * press point unless the joystick is in use. With m_bTapControll on, Update writes the held
 * pointer's screen position into Joystick's shared value table under m_strName, with z set while
 * the pointer is held and w fixed at -1. With m_bTapControll off, the panel writes nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Utils.Joystick
{
    public class JoystickPanel : UnityEngine.UI.Button
    {
        public Joystick m_joystick;
        public string m_strName;
        public bool m_bTapControll = false;
        private bool m_bEdit = false;
        private Vector2 m_value;
        private int m_iPointerId = 0;
        private bool m_bDown = false;

        public void SwitchEditMode()
        {
            m_bEdit = !m_bEdit;
        }




        /// <summary>
        /// Base Button handling is not called. Each press path applies only in its own mode, edit
        /// or tap control.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {

            if (m_bEdit == false)
            {
                if (m_bTapControll)
                {
                    m_value = eventData.position;

                    m_iPointerId = eventData.pointerId;
                    m_bDown = true;
                }
            }
            else
            {
                if (!m_joystick.IsUsing)
                {
                    m_joystick.transform.position = eventData.position;
                }
            }
        }
        /// <summary>
        /// These empty overrides replace Selectable's enter and exit handling, so hovering changes
        /// no button state.
        /// </summary>
        public override void OnPointerEnter(PointerEventData eventData)
        {

        }
        public override void OnPointerExit(PointerEventData eventData)
        {

        }
        /// <summary>
        /// Releases on any pointer's up, without comparing pointer ids.
        /// </summary>
        public override void OnPointerUp(PointerEventData eventData)
        {
            m_bDown = false;
        }

        protected override void Start()
        {
            base.Start();
            m_value = new Vector2();
        }
        // Update is called once per frame
        public void Update()
        {

            
            if (m_bTapControll == false)
                return;

            


            // Starts from the stored value, so after release x and y keep the last held position.
            Vector4 val = Joystick.GetValue(m_strName);
            
            if (m_bDown)
            {
                
                if (m_iPointerId == -1)
                {
                    // Converting the mouse or touch position to Vector4 zeroes the unused
                    // components before z and w are assigned.
                    val = Input.mousePosition;
                    
                      
                }
                else
                {
                    foreach (Touch touch in Input.touches)
                        if (touch.fingerId == m_iPointerId)
                            val = touch.position;
                }
                val.z = 1.0f;
            }
           
            else
            {
                val.z = 0.0f;
            }
            val.w = -1.0f;
            Joystick.SetValue(m_strName,val);
        }
    }
}
