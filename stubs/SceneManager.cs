// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager.LoadScene, the active Scene).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string m_name;

		internal Scene( string name )
		{
			m_name = name;
		}

		public string name
		{
			get { return m_name ?? ""; }
		}
	}

	public static class SceneManager
	{
		// At the end of the current frame when called during one, at once otherwise: the current scene's
		// objects are destroyed and Host.SceneLoader builds the new one.
		public static void LoadScene( string sceneName )
		{
			Host.LoadScene( sceneName );
		}

		public static Scene GetActiveScene()
		{
			return new Scene( Host.s_sceneName );
		}
	}
}
