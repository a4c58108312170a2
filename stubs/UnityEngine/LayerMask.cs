// Stand-in for the UnityEngine API (engine stand-in): LayerMask, with a fixed table of layer names
// (the engine's builtin layers and the user layers the game's scripts name).
namespace UnityEngine {
	public struct LayerMask {
		static readonly string[] s_layerNames = new string[] {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"StaticGeometry", "PlayerIgnore"
		};

		int m_mask;

		public int value { get { return m_mask; } set { m_mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_mask; }

		public static implicit operator LayerMask(int intVal) {
			LayerMask mask = new LayerMask();
			mask.m_mask = intVal;
			return mask;
		}

		// The layer index of a layer name, -1 when no layer has that name.
		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) {
				return -1;
			}
			for (int i = 0; i < s_layerNames.Length; i++) {
				if (s_layerNames[i] == layerName) {
					return i;
				}
			}
			return -1;
		}

		public static string LayerToName(int layer) {
			if (layer < 0 || layer >= s_layerNames.Length) {
				return "";
			}
			return s_layerNames[layer];
		}
	}
}
