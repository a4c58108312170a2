// Stand-in for the UnityEngine API (engine stand-in): Coroutine and the yield instructions a coroutine may wait on.
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction {}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal object m_current;
		internal int m_waitFrame;
		internal int m_waitPhase;
		internal float m_resumeTime;
		internal bool m_done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_routine = routine; }
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {}

	public sealed class WaitForFixedUpdate : YieldInstruction {}
}
