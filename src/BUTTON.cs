using UnityEngine;
using UnityEngine.SceneManagement;

public class BUTTON : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Loads the selectcharacter scene, replacing every loaded scene.
	/// </summary>
	public void Prev()
	{
		SceneManager.LoadScene ("selectcharacter");
	}
}
