/*
 * Starts a new game in Level01 and exercises its scripted objects. Contacts, key holds and waits
 * are sent through the GameRun, and the tests then read transforms, rigidbodies, animation states,
 * lights and materials. Each test builds its own run inside a using block. The Player, GPlayer and
 * Script helpers only forward to LevelTests and Game.instance. Most tests end by asserting that
 * Engine.Exceptions is empty, so a script that throws fails the test even when its visible effect
 * passed.
 */
using UnityEngine;
using Xunit;

namespace GameTests {
	public class LevelScriptTests {
		static PlayerController2 Player { get { return LevelTests.Player; } }
		static GamePlayer GPlayer { get { return Game.instance.m_gamePlayer; } }

		static T Script<T>(string _name) where T : Component {
			return LevelTests.Script<T>(_name);
		}

		[Fact]
		public void GatesSpringsSpeedUpSizeGrowAndCollectablesActOnThePlayerTheyMeet() {
			using (GameRun run = LevelTests.NewGameInLevel01()) {
				// The colour-1 gate opens for colour 0 and its own colour, and closes for any other.
				AnimationState open = Engine.Find("ColoredGate").animation["open"];
				// With the player's starting colour, the open clip has played to its end after 1
				// s.
				run.Do("wait 1");
				Assert.True(open.time >= open.length);
				// Wall recolours the player (to 2, as LevelTests checks), so the clip must have
				// run back by more than 0.2 from its end.
				run.Do("contact Wall", "wait 0.3");
				Assert.True(open.time < open.length - 0.2f);
				Assert.Equal(1, Script<ColoredMesh>("PathWalkerPlatform").m_color);
				// The platform has colour 1, the gate's own, so contact with it opens the gate
				// again.
				run.Do("contact PathWalkerPlatform", "wait 0.5");
				Assert.True(open.time >= open.length);

				// The speed-up pushes along the motion when it runs its way.
				run.Do("hold RightArrow", "wait 0.3", "release RightArrow");
				float speed = Player.rigidbody.velocity.magnitude;
				run.Do("contact PlayerSpeedUp", "wait 0.5");
				Assert.True(Player.rigidbody.velocity.magnitude > speed + 3f);

				float vy = Player.rigidbody.velocity.y;
				// No wait follows the spring contact, so the gain of over 10 in vertical speed
				// must show at once, with the spring clip playing.
				run.Do("contact ColoredSpring");
				Assert.True(Player.rigidbody.velocity.y > vy + 10f);
				Assert.True(Engine.Find("ColoredSpring").animation.IsPlaying("spring"));

				int color = GPlayer.CurrentPlayerColor;
				// After 0.2 s the diameter lies between the normal 1 and the full 2, colour
				// changes are locked and the colour differs. After 2 s more the size is 2, and
				// both the colour and the lock are back to how they were.
				run.Do("contact PlayerSizeGrow", "wait 0.2");
				Assert.InRange(Player.GetDiameter(), 1.1f, 1.99f);
				Assert.False(GPlayer.CanChangeColor);
				Assert.NotEqual(color, GPlayer.CurrentPlayerColor);
				run.Do("wait 2");
				Assert.Equal(2f, Player.GetDiameter());
				Assert.Equal(color, GPlayer.CurrentPlayerColor);
				Assert.True(GPlayer.CanChangeColor);

				Transform star = Engine.Find("Collectable").transform;
				// The distance 0.5 s after contact is the reference. A further 0.5 s must bring
				// the star more than 1 closer to the player. After 1 s more the star is gone and
				// its trail is left without a parent.
				run.Do("contact Collectable", "wait 0.5");
				float distance = Vector3.Distance(star.position, Player.transform.position);
				run.Do("wait 0.5");
				Assert.True(Vector3.Distance(star.position, Player.transform.position) < distance - 1f);
				run.Do("wait 1");
				Assert.Null(Engine.Find("Collectable"));
				Assert.Null(Engine.Find("CollectableTrail").transform.parent);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ATetrisBlockFallsAfterItsDelayAndCrushesThePlayerOnlyOnceDown() {
			using (GameRun run = LevelTests.NewGameInLevel01()) {
				TetrisBlock tetris = Script<TetrisBlock>("TetrisBlock");
				Transform block = tetris.m_TestrisBlock.transform;
				// Touching the body before the block has fallen must not kill: the death count
				// stays 0 and the block is still exactly at its start 0.3 s after the trigger.
				run.Do("contact TetrisBlockBody", "contact TetrisBlock", "wait 0.3");
				Assert.Equal(0, Game.instance.GetPlayerDeathCnt());
				Assert.Equal(tetris.m_startPosition, block.position);
				// At 0.8 s the block is at least 0.5 from both ends of its fall. At 1.3 s it is
				// within 0.01 of its end.
				run.Do("wait 0.5");
				Assert.InRange(block.position.y, tetris.m_endPosition.y + 0.5f, tetris.m_startPosition.y - 0.5f);
				run.Do("wait 0.5");
				Assert.True(Vector3.Distance(tetris.m_endPosition, block.position) < 0.01f);
				// Only now, with the block down, does a body contact count a death, and the block
				// is back at its start straight after.
				run.Do("contact TetrisBlockBody");
				Assert.Equal(1, Game.instance.GetPlayerDeathCnt());
				Assert.Equal(tetris.m_startPosition, block.position);
			}
		}

		[Fact]
		public void PathsGearsRopeLightsAndEyesDoTheirPart() {
			using (GameRun run = LevelTests.NewGameInLevel01()) {
				Transform walker = Engine.Find("PathWalker").transform;
				Transform platform = Engine.Find("PathWalkerPlatform").transform;
				Transform gear = Engine.Find("Gear").transform;
				Transform gear2 = Engine.Find("Gear2").transform;
				Quaternion gearStart = gear.rotation;
				Quaternion gear2Start = gear2.rotation;
				float start = Time.time;
				// The light reads 0 just after its trigger is touched, and about 3 s later it
				// reads 2 with its flare at 0.5.
				Light light = Script<Light>("LightTrigger");
				run.Do("contact LightTrigger", "wait 0.3");
				Assert.Equal(0f, light.intensity);
				// The gears turn about z, the one with half the teeth twice as fast.
				float turned = 64f / 32f * (Time.time - start);
				Assert.Equal(turned, Vector3.Angle(gearStart * Vector3.up, gear.rotation * Vector3.up) * Mathf.Deg2Rad, 2);
				Assert.Equal(2f * turned, Vector3.Angle(gear2Start * Vector3.up, gear2.rotation * Vector3.up) * Mathf.Deg2Rad, 2);

				// The platform walks the square's corners (0, 0), (-4, 0), (-4, 4), (0, 4) and takes each corner's colour.
				run.Do("wait 2.7");
				Vector3 local = platform.position - walker.position;
				Assert.InRange(local.x, -4.5f, -3.5f);
				Assert.InRange(local.y, 1f, 3f);
				Assert.Equal(2, Script<ColoredMesh>("PathWalkerPlatform").m_color);
				Mesh tube = Script<MeshFilter>("PathRenderer").sharedMesh;
				// (4 * 8 + 1) * 2 = 66, times PathEdge.kRingVertexCount, must equal the tube
				// mesh's vertex count.
				Assert.Equal((4 * 8 + 1) * 2 * PathEdge.kRingVertexCount, tube.vertexCount);

				// Enabled anew, however often, the walker starts again at its stop element, the corner (-4, 4).
				PathWalker pathWalker = Script<PathWalker>("PathWalker");
				pathWalker.m_stopElement = 2;
				// Two disable and enable cycles must leave m_stopElement at 2. 0.1 s later the
				// platform is at (-4, 4) and not further along.
				for (int i = 0; i < 2; i++) {
					pathWalker.enabled = false;
					pathWalker.enabled = true;
				}
				run.Do("wait 0.1");
				Assert.Equal(2, pathWalker.m_stopElement);
				local = platform.position - walker.position;
				Assert.InRange(local.x, -4.5f, -3.5f);
				Assert.InRange(local.y, 3.5f, 4.5f);

				Assert.Equal(2f, light.intensity);
				Assert.Equal(0.5f, Script<LensFlare>("LightTrigger").brightness);

				Transform rope = Engine.Find("RopeGenerator").transform;
				CharacterJoint[] links = rope.GetComponentsInChildren<CharacterJoint>();
				Assert.Equal(6, links.Length);
				// Link i hangs i + 1 units below the generator. The first link is connected to the
				// HingeJoint's body and each later link to the one before, which forms a chain.
				for (int i = 0; i < links.Length; i++) {
					Assert.Equal(rope.position + Vector3.down * (i + 1), links[i].transform.position);
					Assert.Same(i == 0 ? rope.GetComponentInChildren<HingeJoint>().rigidbody : links[i - 1].rigidbody, links[i].connectedBody);
				}

				Transform eye = Engine.Find("LeftEye").transform;
				// The direction from the eye's parent to the player, flattened to z = 0, must be
				// within 10 degrees of the eye's local offset.
				Vector3 toPlayer = Player.transform.position - eye.parent.position;
				toPlayer.z = 0f;
				Assert.True(Vector3.Angle(toPlayer, eye.localPosition) < 10f);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void SpawnersSpawnTheirSpawnsExpireCamerasMoveAndMaterialsAndStarsAnimate() {
			using (GameRun run = LevelTests.NewGameInLevel01()) {
				Transform sonic = Engine.Find("SonicSpawner").transform;
				Transform bounds = Engine.Find("BoundsSpawner").transform;
				Transform wobble = Engine.Find("WobbleCamera").transform;
				Vector3 wobbleStart = wobble.localPosition;
				run.Do("wait 0.5");
				// After 0.5 s the sonic spawner has one child. The first spawn of each spawner is
				// kept so its removal can be checked later.
				Assert.Equal(1, sonic.childCount);
				Transform firstSonic = sonic.GetChild(0);
				Transform firstBounds = bounds.GetChild(0);
				Assert.True(firstSonic.rigidbody.velocity.y > 4f);
				Assert.NotEqual(wobbleStart, wobble.localPosition);
				Transform lookAt = Engine.Find("LookAtTarget").transform;
				// The look-at target's forward must point at the gate within 1 degree.
				Assert.True(Vector3.Angle(Engine.Find("Gate").transform.position - lookAt.position, lookAt.forward) < 1f);
				Vector2 offset = Script<AnimatedTileMaterial>("AnimatedTileMaterial").m_targetMaterial.GetTextureOffset("_MainTex");
				Assert.True(offset.y > 0.1f && offset.x > 0.04f);
				// The star placed 1 above its object bobs by 0.5 about that place.
				Transform star = Engine.Find("Star").transform;
				Assert.InRange(star.position.y - star.parent.position.y, 0.5f, 1.5f);

				run.Do("wait 3");
				Assert.InRange(sonic.childCount, 1, 3);
				// Unity overloads == so that a destroyed object equals null, which Assert.Null
				// would not see. After 3.5 s both first spawns have expired.
				Assert.True(firstSonic == null);
				Assert.True(firstBounds == null);
				// Spawns come every 1 to 3 s (the delay of 2, half of it either way) and live 3 s, inside the spawner's box.
				Assert.InRange(bounds.childCount, 1, 3);
				// The box is centred on the spawner, 2 wide and 1 high and deep, and every live
				// spawn must lie inside it.
				Bounds box = new Bounds(bounds.position, new Vector3(2f, 1f, 1f));
				for (int i = 0; i < bounds.childCount; i++) {
					Assert.True(box.Contains(bounds.GetChild(i).position));
				}
				// A rock clone is falling faster than 50 downward, and the TimedObjectSpawner
				// object no longer has a live TimedObjectSpawner.
				Transform rock = Engine.Find("FallingRock(Clone)").transform;
				Assert.True(rock.rigidbody.velocity.y < -50f);
				Assert.Null(Script<TimedObjectSpawner>("TimedObjectSpawner"));
				Color pulse = Script<MaterialColorizer>("MaterialColorizer").m_targetMaterial.GetColor("_Color");
				Assert.InRange(pulse.g, 0.55f, 0.9f);
				run.Do("wait 5");
				// 5 s later the rock clone is gone.
				Assert.Null(Engine.Find("FallingRock(Clone)"));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
