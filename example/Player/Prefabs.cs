using UnityEngine;

namespace Player {
	/// <summary>
	/// Prefab templates (outside every scene) that the scripts instantiate.
	/// </summary>
	static class Prefabs {
		/// <summary>The ball: tagged Player, with its body, collider, mesh, hit sound and the gate's beam.</summary>
		public static GameObject Player() {
			GameObject ball = Make.Prefab("Player");
			ball.tag = "Player";
			Rigidbody body = Make.Body(ball, false);
			body.constraints = RigidbodyConstraints.FreezePositionZ;
			Make.Sphere(ball, 0.5f);
			MeshRenderer mesh = Make.Mesh(ball);
			AudioSource hit = Make.Audio(ball, Make.Sound("Hit", 0.3f));

			GameObject beam = Make.Child(ball, "Beam", Vector3.zero);
			beam.AddComponent<ParticleSystem>();
			ParticleController beamFx = beam.AddComponent<ParticleController>();
			beamFx.m_FXEmissionRate = 30;

			PlayerController2 controller = ball.AddComponent<PlayerController2>();
			controller.meshRenderer = mesh;
			controller.m_hitAudio = hit;
			controller.m_beamFX = beamFx;
			controller.force = 15f;
			return ball;
		}

		/// <summary>The save game's bomb: grows in with its create clip, a tap lights the fuse.</summary>
		public static GameObject Bomb() {
			GameObject bomb = Make.Prefab("Bomb");
			Make.Sphere(bomb, 1f);
			Make.Mesh(bomb);
			AnimationClip create = Make.Clip("create", 1f);
			foreach (string axis in new string[] { "x", "y", "z" }) {
				create.SetCurve("", typeof(Transform), "localScale." + axis, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
			}
			Make.Anim(bomb, create);

			RemoveSaveGame remove = bomb.AddComponent<RemoveSaveGame>();
			remove.m_createClip = "create";
			remove.m_skin = Make.Skin("BombSkin");
			remove.m_textStyle = "bombText";
			remove.m_fuseSpawn = Make.Child(bomb, "FuseSpawn", new Vector3(0.5f, 1f, 0f)).transform;
			remove.m_fuseAudioSource = Make.Audio(Make.Child(bomb, "FuseSound", Vector3.zero), Make.Sound("Fuse", 2f), true);
			remove.m_screamAudioSource = Make.Audio(Make.Child(bomb, "ScreamSound", Vector3.zero), Make.Sound("Scream", 3f));
			remove.m_fuseParticles = Particles("FuseParticles");
			remove.m_explosionParticles = Particles("Explosion");
			remove.m_fuseTime = 15f;
			return bomb;
		}

		public static GameObject Particles(string _name) {
			GameObject g = Make.Prefab(_name);
			g.AddComponent<ParticleSystem>();
			return g;
		}

		/// <summary>A plain thing with a mesh and a collider (spawns, tiles, rocks).</summary>
		public static GameObject Thing(string _name, float _timeToLive = 0f) {
			GameObject g = Make.Prefab(_name);
			Make.Mesh(g);
			Make.Sphere(g, 0.5f);
			if (_timeToLive > 0f) {
				g.AddComponent<TimedAutoDestroy>().m_timeToLive = _timeToLive;
			}
			return g;
		}
	}
}
