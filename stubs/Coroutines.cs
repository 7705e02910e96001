// Stand-in for Unity's coroutine types (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine).
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// Waits this long in game time (so not at all while Time.timeScale is 0), at least one frame.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds( float seconds )
		{
			m_seconds = seconds;
		}
	}

	// Resumes after LateUpdate, before the frame's pending destroys.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal string m_methodName;
		internal object m_wait;
		internal double m_resumeAt;
		internal int m_lastFrame;
		internal bool m_done;

		internal Coroutine( MonoBehaviour owner, IEnumerator routine )
		{
			m_owner = owner;
			m_routine = routine;
		}
	}
}
