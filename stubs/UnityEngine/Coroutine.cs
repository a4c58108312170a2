// Stand-in for the UnityEngine API (engine stand-in): Coroutine, a routine the engine steps once a frame.
using System.Collections;

namespace UnityEngine {
	public sealed class Coroutine {
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal int m_waitFrame;
		internal bool m_done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_routine = routine; }
	}
}
