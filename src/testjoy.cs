using UnityEngine;
using Utils.Joystick;

public class testjoy : MonoBehaviour {
	
	/// <summary>
	/// -5 makes the first reading count as a change unless the joystick reports exactly -5.
	/// </summary>
	float fHorizontalAxis = -5;
	float fVerticalAxis = -5;
	
	
	 // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    void Update()
    {
		float x = Joystick.GetValue("move").x;
		float z = Joystick.GetValue("move").y;
		
		if (fHorizontalAxis != x || fVerticalAxis != z)
		{
			fVerticalAxis = z;
			fHorizontalAxis = x;
		}			
	}


}
