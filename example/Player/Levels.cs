/*
 * Builds the intro, the outro and the play levels entirely from code, through the Make, Scenes and
 * Prefabs helpers. Ground lays the floor, leave detector and music that all three kinds of scene
 * share. Intro hands control on to scene _index + 1, both by timer and by hold-to-skip. PlayLevel
 * sets up the following camera, a wall, an NPC and the gate, then lets LevelScripts line up one
 * object per level script along a Row. The Row's fixed Length sizes the floor, the detector bounds
 * and the gate's x, so the Row must exist before Ground is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Player {
	/// <summary>
	/// The intro, the play levels and the outro. Every play level holds the same objects: the game plays along
	/// the world's x axis (the arrow keys push the ball along -x / +x; the right arrow moves it to the screen's
	/// right, world -x), the player starts at the return position (0, 1, 0) on the floor, the level scripts
	/// stand behind the track (z = 3) in a row towards -x, the gate at its end.
	/// </summary>
	static class Levels {
		/// <summary>
		/// Handed to every leave detector as the spot the player is put back to; the class summary
		/// gives the same point as the player's start.
		/// </summary>
		static readonly Vector3 kReturnPosition = new Vector3(0f, 1f, 0f);

		/// <summary>What every scene the player spawns in needs: floor, leave detector, music, camera.</summary>
		static LevelLeaveDetector Ground(string _musicName, float _length) {
			// The floor is centred at 10 - L/2 and is L + 20 wide, so it always runs from x = -L
			// to x = 20. For a play level L = 252, which gives -252 to 20, ending under the gate.
			GameObject floor = Make.Obj("Floor", new Vector3(-_length / 2f + 10f, 0f, 0f));
			Make.Box(floor, new Vector3(_length + 20f, 1f, 10f));
			Make.Mesh(floor);

			LevelLeaveDetector detector = Make.Obj("LevelLeaveDetector", Vector3.zero).AddComponent<LevelLeaveDetector>();
			// The same centre, widened by 40, so the bounds reach 10 units past each floor end (x
			// from -L - 10 to L = 30). In height they run from y -20 to 40, and in depth from z
			// -15 to 15, which covers the objects at z = 3.
			detector.m_bounds = new Bounds(new Vector3(-_length / 2f + 10f, 10f, 0f), new Vector3(_length + 40f, 60f, 30f));
			detector.m_returnPosition = kReturnPosition;

			LevelMusic music = Make.Obj("LevelMusic", Vector3.zero).AddComponent<LevelMusic>();
			music.m_defaultMusic = Make.Sound(_musicName, 120f);
			music.m_npcTalkMusic = Make.Sound("StoryMusic", 60f);
			return detector;
		}

		/// <summary>The first level (scene 4): texts and the splash on timers, hold to skip, then the next scene.</summary>
		public static void Intro(int _index) {
			// The camera stands on the +z side, yawed 180 degrees to face the track and pitched 5
			// degrees down.
			Scenes.MainCamera(new Vector3(0f, 3f, 20f), new Vector3(5f, 180f, 0f));
			// Length 20 gives a floor from x = -20 to 20 and nothing at the play levels' far end.
			Ground("IntroMusic", 20f);
			GUISkin skin = Make.Skin("IntroSkin");

			// The two texts share one skin and style and differ only in when they start: 2 s and
			// 10 s in.
			IntroTextEffect text = Make.Obj("IntroTextEffect", Vector3.zero).AddComponent<IntroTextEffect>();
			text.m_timeOffset = 2f;
			text.m_text = "Long ago, the world lost its colours.";
			text.m_styleName = "introText";
			text.m_skin = skin;
			text = Make.Obj("IntroTextEffect2", Vector3.zero).AddComponent<IntroTextEffect>();
			text.m_timeOffset = 10f;
			text.m_text = "Only one marble still remembers them.";
			text.m_styleName = "introText";
			text.m_skin = skin;

			IntroSplashEffect splash = Make.Obj("IntroSplashEffect", Vector3.zero).AddComponent<IntroSplashEffect>();
			splash.m_splashImage = Make.Tex("IntroSplash", 512, 256);
			// The splash starts at 37 s, three seconds before the timed change at 40 s below.
			splash.m_timeOffset = 37f;

			SkipOnTouch skip = Make.Obj("SkipOnTouch", Vector3.zero).AddComponent<SkipOnTouch>();
			skip.m_holdToSkipSkin = Make.Skin("SkipSkin");
			skip.m_styleName = "holdToSkip";
			// The skip and the timer both target _index + 1, so holding only shortens the wait and
			// never changes where the intro leads.
			skip.m_levelIdx = _index + 1;

			TimedLevelChange change = Make.Obj("TimedLevelChange", Vector3.zero).AddComponent<TimedLevelChange>();
			change.m_timeOffset = 40f;
			change.m_levelIdx = _index + 1;
		}

		/// <summary>The free version's end: its picture; its middle opens the store.</summary>
		public static void Outro() {
			Scenes.MainCamera(new Vector3(0f, 3f, 20f), new Vector3(5f, 180f, 0f));
			Ground("OutroMusic", 20f);
			// The outro has no timer or level change of its own; it only lays the ground and puts
			// up the outro picture.
			Make.Obj("UIGameOutroFree", Vector3.zero).AddComponent<UIGameOutroFree>().m_outroForeground = Make.Tex("OutroFree", 1024, 512);
		}

		/// <summary>A play level: scene index 5 is Level01, its NPC tells story (number - 1) mod 4.</summary>
		public static void PlayLevel(int _index) {
			// number must be at least 1. For number 0 the story index below would be -1, because
			// C#'s % keeps the sign of the left operand. With number 1 the scene's objects use the
			// name Level01, and the music is "Level01Music".
			int number = _index - GameLevels.kFirstPlayableLevelIdx;
			string name = "Level" + number.ToString("00");

			// This camera is nearer the track's front (z = 35) than the intro's. MarbelousCamera
			// then takes over with its own offset, and m_run is set so it follows from the start.
			GameObject cameraObject = Scenes.MainCamera(new Vector3(0f, 3f, 35f), new Vector3(5f, 180f, 0f));
			Camera camera = cameraObject.GetComponent<Camera>();
			camera.fieldOfView = GameCamera.kDefaultFOV;
			camera.nearClipPlane = GameCamera.kDefaultNearClip;
			MarbelousCamera follow = cameraObject.AddComponent<MarbelousCamera>();
			follow.m_run = true;
			follow.m_CameraOffset = new Vector3(0f, 3f, GameCamera.kDefaultCameraDistance);
			follow.m_damping = 3f;
			LevelRenderSettings render = cameraObject.AddComponent<LevelRenderSettings>();
			render.m_backgroundColor = new Color(0.1f, 0.1f, 0.2f, 1f);
			render.m_fogColor = new Color(0.1f, 0.1f, 0.2f, 1f);
			render.m_skyBox = Make.Mat("Sky", Color.black);

			// Length is 6 * (40 + 2) = 252. Ground and the gate both need it, so the Row comes
			// first.
			Row row = new Row();
			LevelLeaveDetector detector = Ground(name + "Music", row.Length);

			// The wall stands at x = +5, on the side opposite the row of scripts, and carries
			// colour 2.
			GameObject wall = Make.Obj("Wall", new Vector3(5f, 2f, 0f));
			wall.tag = "Wall";
			Make.Box(wall, new Vector3(1f, 4f, 4f));
			Make.Mesh(wall);
			wall.AddComponent<ColoredMesh>().m_color = 2;

			// The NPC sits at x = -3, between the start (0) and the first script object (-6). Its
			// story index cycles through 0 to 3: levels 1, 5 and 9 get story 0, and level 2 gets
			// story 1.
			Npc(new Vector3(-3f, 1f, 0f), (number - 1) % 4);

			// At x = -252 the gate is at the floor's left end, past the last slot the row fills.
			GameObject gate = Make.Obj("Gate", new Vector3(-row.Length, 1f, 0f));
			Make.Mesh(gate);
			gate.AddComponent<LevelGate>();

			LevelScripts(row, cameraObject.transform, detector, gate.transform);
		}

		/// <summary>Places the level scripts' objects one after another towards -x.</summary>
		class Row {
			/// <summary>
			/// Length is fixed from kCount, not counted from the Next calls. LevelScripts makes 37
			/// calls, so the last object stands at x = -222. Slot n lies at -6n, so the 42nd slot
			/// would land on the gate at -252.
			/// </summary>
			public const int kCount = 40;
			float m_x = -6f;
			public float Length { get { return 6f * (kCount + 2); } }

			/// <summary>
			/// Each object goes at the current slot, 3 units behind the track, and the cursor moves
			/// 6 units further towards -x. _y sets the height: tall or hanging objects pass more
			/// than the default 1.
			/// </summary>
			public GameObject Next(string _name, float _y = 1f) {
				GameObject g = Make.Obj(_name, new Vector3(m_x, _y, 3f));
				m_x -= 6f;
				return g;
			}
		}

		static void Npc(Vector3 _position, int _storyIdx) {
			GameObject npc = Make.Obj("NPC", _position);
			// The NPC's box is 3 units on each side and rests on the floor next to the track.
			Make.Box(npc, new Vector3(3f, 3f, 3f), true);
			Make.Mesh(npc);
			AnimationClip idle = Make.Clip("idle", 2f);
			AnimationClip idleEvent = Make.Clip("idleEvent", 1.5f);
			AnimationClip talk = Make.Clip("talk", 1f);
			Make.Anim(npc, idle, idleEvent, talk);

			GameObject bubble = Make.Child(npc, "TextBubble", new Vector3(0f, 2f, 0f));
			AnimationClip remove = Make.Clip("bubbleRemove", 0.5f);
			// The event's time equals the 0.5 s length of bubbleRemove, so OnBubbleDoneEnd reaches
			// the bubble just as the removal clip finishes.
			AnimationEvent done = new AnimationEvent();
			done.functionName = "OnBubbleDoneEnd";
			done.time = 0.5f;
			remove.AddEvent(done);
			// Clearing the default clip leaves the bubble's Animation with nothing to play by
			// itself, so bubbleRemove runs only when something asks for it.
			Make.Anim(bubble, remove).clip = null;
			Make.Mesh(bubble);
			TextBubbleControl textBubble = bubble.AddComponent<TextBubbleControl>();
			textBubble.m_removeAnimationClip = remove;

			StoryNPC story = npc.AddComponent<StoryNPC>();
			story.m_idleAnimation = idle;
			story.m_idleEventAnimation = idleEvent;
			story.m_talkAnimation = talk;
			story.m_storyIdx = _storyIdx;
			story.m_hasStory = true;
			story.m_textBubble = textBubble;
		}

		static void LevelScripts(Row _row, Transform _camera, LevelLeaveDetector _detector, Transform _gate) {
			GameObject g;

			g = _row.Next("AnimateOnPlayerCollision");
			Make.Box(g, Vector3.one);
			AnimationClip bump = Make.Clip("bump", 0.5f);
			// The component gets the bump clip, and the clip is also registered on the object's
			// Animation.
			Make.Anim(g, bump);
			g.AddComponent<AnimateOnPlayerCollision>().m_clip = bump;

			g = _row.Next("AnimatedTileMaterial");
			Material lava = Make.Mat("Lava", new Color(1f, 0.4f, 0f, 1f));
			Make.Mesh(g, lava);
			AnimatedTileMaterial tile = g.AddComponent<AnimatedTileMaterial>();
			tile.m_targetMaterial = lava;
			tile.m_property = "_MainTex";
			tile.m_speed = new Vector2(0.1f, 0.25f);

			g = _row.Next("AnimationPlayer");
			AnimationClip spin = Make.Clip("spin", 2f, WrapMode.Loop);
			// As with the bubble, the loop has no default clip; AnimationPlayer is given the clip
			// and a 1 s offset instead.
			Make.Anim(g, spin).clip = null;
			AnimationPlayer player = g.AddComponent<AnimationPlayer>();
			player.m_clip = spin;
			player.m_timeOffset = 1f;

			g = _row.Next("AVelocityRigidbody");
			Make.Box(g, Vector3.one);
			// Gravity is off on this body, so only the velocities set below move it: a spin of 1
			// rad/s about y and no travel.
			Make.Body(g, false).useGravity = false;
			AVelocityRigidbody spinner = g.AddComponent<AVelocityRigidbody>();
			spinner.m_velocity = Vector3.zero;
			spinner.m_angularVelocity = new Vector3(0f, 1f, 0f);

			g = _row.Next("BackWallGenerator");
			BackWallGenerator backWall = g.AddComponent<BackWallGenerator>();
			backWall.m_prefabs = new Transform[] { Prefabs.Thing("BackWallTile").transform };
			backWall.m_camera = _camera;
			backWall.m_elementHeight = 4f;
			backWall.backWallCameraOffset = new Vector3(0f, 0f, -40f);
			// Rows are counted downwards from y 0: the look-ahead point stays below it while the camera is in the level.
			backWall.m_aheadVector = new Vector3(1f, -50f, 0f);

			// The spawner hangs at y = 6; its 2 x 1 x 1 bounds are centred on zero.
			g = _row.Next("BoundsSpawner", 6f);
			BoundsSpawner bounds = g.AddComponent<BoundsSpawner>();
			bounds.m_spawn = Prefabs.Thing("BoundsSpawn", 3f).transform;
			bounds.m_bounds = new Bounds(Vector3.zero, new Vector3(2f, 1f, 1f));
			bounds.m_delay = 2f;

			g = _row.Next("CenterOfMassSetter");
			Make.Box(g, Vector3.one);
			Make.Body(g, true);
			g.AddComponent<CenterOfMassSetter>().m_position = new Vector3(0f, -0.5f, 0f);

			// The Collectable tag is set before the component is added.
			g = _row.Next("Collectable");
			g.tag = "Collectable";
			Collectable collectable = g.AddComponent<Collectable>();
			// Two colliders play different roles: the sphere (radius argument 1) goes on the
			// object itself and is stored as the trigger, while the small box goes on the child
			// holding the mesh.
			collectable.m_triggerCollider = Make.Sphere(g, 1f, true);
			GameObject star = Make.Child(g, "CollectableMesh", Vector3.zero);
			Make.Mesh(star);
			collectable.m_meshCollider = Make.Box(star, new Vector3(0.6f, 0.6f, 0.2f));
			collectable.m_trailRenderer = Make.Child(g, "CollectableTrail", Vector3.zero).AddComponent<TrailRenderer>();

			// At y = 2 the 4-unit-tall box spans y 0 to 4.
			g = _row.Next("ColoredGate", 2f);
			Make.Box(g, new Vector3(1f, 4f, 4f));
			Make.Anim(g, Make.Clip("open", 1f));
			Make.Mesh(Make.Child(g, "ColoredGateDoor", Vector3.zero));
			ColoredGate coloredGate = g.AddComponent<ColoredGate>();
			coloredGate.m_colorIdx = 1;
			coloredGate.m_openClip = "open";
			coloredGate.m_colorizeOnLoad = true;

			// At y = 0.75 the 0.5-unit-thick pad spans y 0.5 to 1.
			g = _row.Next("ColoredSpring", 0.75f);
			Make.Box(g, new Vector3(2f, 0.5f, 2f));
			AnimationClip bounce = Make.Clip("spring", 0.3f);
			ColoredSpring spring = g.AddComponent<ColoredSpring>();
			spring.m_springAnimator = Make.Anim(g, bounce);
			spring.m_springAnimationClip = bounce;
			spring.m_springColor = 3;
			spring.m_springTension = 12f;

			// A moving platform with a colour: touching it recolours the player and carries it.
			g = _row.Next("ConstMover");
			// The Moving tag marks this as a carrying platform, as on the path walker's platform
			// below.
			g.tag = "Moving";
			Make.Box(g, new Vector3(3f, 0.5f, 3f));
			Make.Mesh(g);
			Make.Body(g, true);
			g.AddComponent<ColoredMesh>().m_color = 4;
			ConstMover mover = g.AddComponent<ConstMover>();
			mover.m_direction = Vector3.up;
			mover.m_speed = 0.2f;

			g = _row.Next("GateLights", 4f);
			g.AddComponent<Light>();
			GateLights lights = g.AddComponent<GateLights>();
			lights.m_colors = new Color[] { Color.red, Color.green, Color.blue };
			lights.m_speed = 0.5f;
			lights.m_minIntensity = 0.5f;
			lights.m_maxIntensity = 2f;

			g = _row.Next("GearController", 3f);
			// The controller gives its gears their speed.
			g.AddComponent<GearController>().m_rotationSpeed = 64f;
			// The two gears mesh side by side, 2 units apart along the row: the second has 16
			// teeth and the Right direction, and both turn about z.
			Gear gear = Make.Child(g, "Gear", Vector3.zero).AddComponent<Gear>();
			gear.m_axis = Vector3.forward;
			Gear gear2 = Make.Child(g, "Gear2", new Vector3(-2f, 0f, 0f)).AddComponent<Gear>();
			gear2.m_axis = Vector3.forward;
			gear2.m_teeth = 16;
			gear2.m_direction = Gear.Direction.Right;
			Make.Mesh(gear.gameObject);
			Make.Mesh(gear2.gameObject);

			g = _row.Next("GhostEyes", 3f);
			GhostEyes eyes = g.AddComponent<GhostEyes>();
			eyes.m_leftEyeTransform = Make.Child(Make.Child(g, "LeftEyeSocket", new Vector3(0.5f, 0f, 0f)), "LeftEye", Vector3.zero).transform;
			eyes.m_rightEyeTransform = Make.Child(Make.Child(g, "RightEyeSocket", new Vector3(-0.5f, 0f, 0f)), "RightEye", Vector3.zero).transform;
			eyes.m_eyeSize = new Vector3(0.2f, 0.2f, 0f);
			eyes.m_smooth = true;

			g = _row.Next("LightTrigger", 2f);
			Make.Box(g, new Vector3(3f, 4f, 4f), true);
			LightTrigger lightTrigger = g.AddComponent<LightTrigger>();
			lightTrigger.m_triggerLight = g.AddComponent<Light>();
			lightTrigger.m_triggerLenseFlare = g.AddComponent<LensFlare>();
			lightTrigger.m_triggerRenderer = Make.Mesh(Make.Child(g, "LightTriggerGlow", Vector3.up), Make.Mat("Glow", Color.white));
			lightTrigger.m_initialIntesity = 0f;
			lightTrigger.m_intensity = 2f;
			lightTrigger.m_delay = 0.5f;

			g = _row.Next("LookAtTarget", 3f);
			Make.Mesh(g);
			g.AddComponent<LookAtTarget>().m_target = _gate;

			g = _row.Next("MaterialColorizer");
			Material glow = Make.Mat("Pulse", Color.white);
			Make.Mesh(g, glow);
			MaterialColorizer colorizer = g.AddComponent<MaterialColorizer>();
			colorizer.m_targetMaterial = glow;
			colorizer.m_property = "_Color";
			colorizer.m_color = new Color(1f, 0.5f, 0f, 1f);
			colorizer.m_fade = true;
			colorizer.m_fadeSpeed = 0.5f;

			// The walker carries a coloured platform round its loop; the renderer builds the tube along it.
			g = _row.Next("PathWalker");
			PathWalker walker = g.AddComponent<PathWalker>();
			walker.m_useBezierPath = true;
			walker.m_walk = true;
			walker.m_speed = 2f;
			walker.m_pathElements = new List<PathElement>();
			// The four corners make a 4 x 4 square in the x–y plane, with PathElement colours 1 to
			// 4 in path order.
			Vector3[] corners = { new Vector3(0f, 0f, 0f), new Vector3(-4f, 0f, 0f), new Vector3(-4f, 4f, 0f), new Vector3(0f, 4f, 0f) };
			for (int i = 0; i < corners.Length; i++) {
				PathElement e = new PathElement();
				e.m_position = corners[i];
				e.m_color = i + 1;
				walker.m_pathElements.Add(e);
			}
			GameObject platform = Make.Child(g, "PathWalkerPlatform", Vector3.zero);
			platform.tag = "Moving";
			Make.Box(platform, new Vector3(2f, 0.5f, 2f));
			Make.Mesh(platform);
			Make.Body(platform, true);
			walker.m_coloredMesh = platform.AddComponent<ColoredMesh>();

			// The tube is a separate object made at the walker's position, not a child. It is made
			// through Make rather than the row, so it takes no slot.
			GameObject tube = Make.Obj("PathRenderer", g.transform.position);
			PathRenderer pathRenderer = tube.AddComponent<PathRenderer>();
			pathRenderer.m_pathWalker = walker;
			pathRenderer.m_rendererMaterial = Make.Mat("PathTube", Color.gray);

			g = _row.Next("PlayerColorCycling");
			Make.Box(g, Vector3.one);
			g.AddComponent<PlayerColorCycling>().m_onCollision = true;

			g = _row.Next("PlayerSizeGrow");
			Make.Box(g, Vector3.one);
			g.AddComponent<PlayerSizeGrow>().m_targetSize = 2f;
			g.AddComponent<PlayerColorCycling>();

			g = _row.Next("PlayerSpeedUp");
			Make.Box(g, new Vector3(2f, 2f, 4f));
			PlayerSpeedUp speedUp = g.AddComponent<PlayerSpeedUp>();
			speedUp.m_direction = Vector3.left;
			speedUp.m_acceleration = 10f;

			g = _row.Next("PlayerTrailCreator");
			// The trail object is made as a prefab with a TrailRenderer, not placed in the row.
			// The creator gets its transform and a 5 s delay.
			GameObject trail = Make.Prefab("PlayerTrail");
			trail.AddComponent<TrailRenderer>();
			PlayerTrailCreator trailCreator = g.AddComponent<PlayerTrailCreator>();
			trailCreator.m_trailObject = trail.transform;
			trailCreator.m_delay = 5f;

			g = _row.Next("RandomDomainWalker", 4f);
			RandomDomainWalker domainWalker = g.AddComponent<RandomDomainWalker>();
			domainWalker.m_walker = Make.Child(g, "Walker", Vector3.zero).transform;
			Make.Mesh(domainWalker.m_walker.gameObject);
			// The domain is 4 x 4 x 2 and centred on zero; the walker child starts at its centre.
			domainWalker.m_domain = new Bounds(Vector3.zero, new Vector3(4f, 4f, 2f));

			g = _row.Next("RimSetter");
			Material rim = Make.Mat("Rim", Color.white);
			Make.Mesh(g, rim);
			g.AddComponent<RimSetter>().m_targetMaterial = rim;

			g = _row.Next("RopeGenerator", 8f);
			// Both rope parts are made through Make.Prefab with bodies and joints; the generator
			// receives only their transforms. The start gets a HingeJoint and a 0.3 box, and each
			// element gets a CapsuleCollider 1 unit high and a CharacterJoint.
			GameObject ropeStart = Make.Prefab("RopeStart");
			Make.Body(ropeStart, false);
			ropeStart.AddComponent<HingeJoint>();
			Make.Box(ropeStart, Vector3.one * 0.3f);
			GameObject ropeElement = Make.Prefab("RopeElement");
			Make.Body(ropeElement, false);
			ropeElement.AddComponent<CapsuleCollider>().height = 1f;
			ropeElement.AddComponent<CharacterJoint>();
			RopeGenerator rope = g.AddComponent<RopeGenerator>();
			rope.m_ropeStartPrefab = ropeStart.transform;
			rope.m_ropeElementPrefab = ropeElement.transform;
			rope.m_lineRenderer = g.AddComponent<LineRenderer>();
			rope.elementCount = 6;

			g = _row.Next("ScoreDisplay");
			g.AddComponent<ScoreDisplay>().m_skin = Make.Skin("ScoreSkin");

			g = _row.Next("SmoothCopyRotation", 3f);
			Make.Mesh(g);
			// This object copies the first gear's rotation, so the gear has to be created earlier
			// in this method.
			g.AddComponent<SmoothCopyRotation>().m_copyFrom = gear.transform;

			g = _row.Next("SonicSpawner", 2f);
			GameObject sonic = Prefabs.Thing("SonicSpawn");
			// The spawned thing gets its body here. The spawner launches it upward with tension 5,
			// once per second, lets it live 2 s and spins it at 3 rad/s about z.
			Make.Body(sonic, false);
			SonicSpawner sonicSpawner = g.AddComponent<SonicSpawner>();
			sonicSpawner.m_spawnObject = sonic.transform;
			sonicSpawner.m_spawnDirection = Vector3.up;
			sonicSpawner.m_spawnTension = 5f;
			sonicSpawner.m_spawnFrequency = 1f;
			sonicSpawner.m_spawnTTL = 2f;
			sonicSpawner.m_initialAngularVelocity = new Vector3(0f, 0f, 3f);

			g = _row.Next("SparkCircleLine", 3f);
			g.AddComponent<LineRenderer>();
			g.AddComponent<SparkCircleLine>().m_diameter = 1.5f;

			g = _row.Next("StarAnimation");
			GameObject bobbingStar = Make.Child(g, "Star", Vector3.up);
			Make.Mesh(bobbingStar);
			g.AddComponent<StarAnimation>().m_star = bobbingStar.transform;

			// The block waits above the track; entering its trigger drops it after the delay.
			g = _row.Next("TetrisBlock", 5f);
			// The trigger object sits at y = 5, so its 2 x 10 x 4 box covers the track from y 0 to
			// 10.
			Make.Box(g, new Vector3(2f, 10f, 4f), true);
			// The block body starts at g + (0, 5, -3), which is y 10 and z 0, straight above the
			// track. The end position keeps its x and brings it to y 1.5.
			GameObject block = Make.Obj("TetrisBlockBody", g.transform.position + new Vector3(0f, 5f, -3f));
			Make.Box(block, new Vector3(2f, 2f, 2f));
			Make.Mesh(block);
			TetrisBlock tetris = g.AddComponent<TetrisBlock>();
			tetris.m_TestrisBlock = Make.Body(block, true);
			tetris.m_startPosition = block.transform.position;
			tetris.m_endPosition = new Vector3(block.transform.position.x, 1.5f, 0f);
			tetris.m_delay = 0.5f;
			tetris.m_speed = 2f;
			// The linear curve runs from (0, 0) to (1, 1).
			tetris.m_curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

			g = _row.Next("TetrisLevelLeaveMover", 2f);
			Make.Box(g, new Vector3(2f, 4f, 4f), true);
			TetrisLevelLeaveMover leaveMover = g.AddComponent<TetrisLevelLeaveMover>();
			// This mover is the only script given the level's leave detector.
			leaveMover.m_levelLeaveDetector = _detector;
			leaveMover.m_delay = 1f;
			leaveMover.m_movement = new Vector3(0f, 2f, 0f);

			g = _row.Next("TimedAutoDestroy");
			Make.Mesh(g);
			// The object is set to live 30 s.
			g.AddComponent<TimedAutoDestroy>().m_timeToLive = 30f;

			g = _row.Next("TimedObjectSpawner", 10f);
			TimedObjectSpawner rocks = g.AddComponent<TimedObjectSpawner>();
			rocks.m_objects = new Transform[] { Prefabs.Thing("FallingRock").transform };
			rocks.m_timeOffset = 3f;

			g = _row.Next("TimeDisplay");
			g.AddComponent<TimeDisplay>();

			g = _row.Next("TurnOffColliders");
			Make.Box(g, Vector3.one);
			Make.Sphere(Make.Child(g, "TurnOffCollidersChild", Vector3.up), 0.5f);
			// TurnOffColliders sits on an object with colliders of its own: a box on the parent
			// and a sphere on the child one unit up.
			g.AddComponent<TurnOffColliders>();

			// The wobble sets the local pose, so the camera hangs under a rig.
			g = Make.Child(_row.Next("WobbleCameraRig", 3f), "WobbleCamera", Vector3.zero);
			g.AddComponent<Camera>().enabled = false;
			g.AddComponent<WobbleCamera>();
		}
	}
}
