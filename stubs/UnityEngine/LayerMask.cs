// Stand-in for the UnityEngine API (engine stand-in): LayerMask, with a fixed table of layer names
// (the engine's builtin layers and the user layers the game's scripts name).
namespace UnityEngine {
	public struct LayerMask {
		static readonly string[] s_layerNames = new string[] {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"StaticGeometry", "PlayerIgnore"
		};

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
	}
}
