using UnityEngine;

namespace LevelObjects
{
	// the view that game places under each target of an interactor for the interactor's time
	public class InteractorView : MonoBehaviour
	{
	}
}
