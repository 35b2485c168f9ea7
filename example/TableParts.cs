// The table's mechanics (missions, doors, lights, effects, motion, teleports, roads, designer switches)
// and each table's specials, added to the table as the editor would have placed them.
using System;
using UnityEngine;
using B = Build;

public static partial class TableScene {
	/// <summary>
	/// The number of the next door that Door() will create.
	/// </summary>
	static int doors;

	static void Parts(int index) {
		// The table must already hold BallShadow/Ball, Door0, leftFlipper and rightFlipper. Any
		// missing one makes Find return null and the next access throw.
		GameObject ball = table.transform.Find("BallShadow/Ball").gameObject;
		ball.AddComponent<BumperMission>();
		// Five missions, numbered 0 to 4 as listed below.
		table.GetComponentInChildren<MissionController>().missionNum = 5;
		// Numbering restarts at 1 because Door0 already exists, so door1 and door2 become "Door1"
		// and "Door2".
		doors = 1;
		DoorController door0 = table.transform.Find("Door0").GetComponent<DoorController>(), door1 = Door(), door2 = Door();
		Part<DoorTrigger>("doorTrigger1", 0.5f, 3f, true).door = door1;
		// missions: 0 bumpers, 1 banks, 2 lane, 3 light group, 4 take-in
		foreach (BumperController b in table.GetComponentsInChildren<BumperController>()) b.tag = "Bumper";
		// Two banks are placed at x = 2, one at y = 0 and one at y = 1.
		for (int i = 0; i < 2; i++) Part<OscillationOnCollision>("bank" + i, 2f, i, false).tag = "Bank";
		MissionOnTrigger lane = Part<MissionOnTrigger>("missionLane", -1.5f, 2f, true);
		lane.missionNo = 2;
		lane.isUp = true;
		MissionGuide guide = Light<MissionGuide>("missionGuide", true);
		guide.missionNo = 2;
		guide.gameObject.AddComponent<LightOff>();
		LightGroup lights = Group("lights", "light", 2);
		Flickers("lightsTrigger", 0f, 3.5f, lights);
		LightMission lightMission = B.Add<LightMission>("lightMission", table);
		lightMission.missionNo = 3;
		lightMission.lg = lights;
		// A null light makes TakeIn call Build.Leave, so Fill leaves lightEffect unset.
		TakeInOut takeIn = TakeIn("takeIn", null);
		(takeIn.missionDetect = takeIn.gameObject.AddComponent<MissionDetection>()).missionNo = 4;
		SpecialMissionGuide special = Effect<SpecialMissionGuide>("specialGuide", true);
		special.mission = 2;
		special.door = door1;
		Effect<EffectOnMission>("missionEffect", false);
		// doors and lights
		DoorTriggerByCollisionNum warehouse = Part<DoorTriggerByCollisionNum>("warehouse", 2f, 4f);
		warehouse.door = new[] { door1 };
		warehouse.effect = new[] { Effect<Effect>("box0", false), Effect<Effect>("box1", false), Effect<Effect>("box2", false) };
		B.Add<DoorTriggerByLight>("doorByLight", table).lg = lights;
		table.GetComponentInChildren<DoorTriggerByLight>().door = new[] { door2 };
		LightGroup revive = Group("ReviveDoor", "reviveLight", 2);
		ReviveDoor reviveDoor = revive.gameObject.AddComponent<ReviveDoor>();
		reviveDoor.door = new[] { door0, door1 };
		Flickers("reviveTrigger", 0f, 0f, revive);
		// Light gave "lightSwitch" its own LightColor, and Find fetches that component for the
		// switch.
		Light<LightSwitch>("lightSwitch", true).lightColor = table.transform.Find("lightSwitch").GetComponent<LightColor>();
		LightGroup bumperLights = table.transform.Find("bumpers").GetComponent<LightGroup>();
		// This is a chained assignment: each bumper light's LightOn and the bumpers group's slot i
		// get the same LightColor. The group's array needs at least three slots.
		for (int i = 0; i < 3; i++) bumperLights.lightColor[i] = Light<LightOn>("bumperLight" + i, true).lightColor = table.transform.Find("bumperLight" + i).GetComponent<LightColor>();
		LightInOrder inOrder = B.Add<LightInOrder>("lightsInOrder", table);
		// Light<LightColor> returns the LightColor that Light already added, rather than adding a
		// second one.
		inOrder.lightColor = new[] { Light<LightColor>("inOrder0", false), Light<LightColor>("inOrder1", false), Light<LightColor>("inOrder2", false) };
		// effects and motion
		Effect effect = Effect<Effect>("effect", false);
		Part<EffectOnTrigger>("effectTrigger", 1f, 0f, true).effect = effect;
		Part<EffectSwitch>("effectSwitch", -1f, 0f, true).effect = Effect<Effect>("switchEffect", false);
		Effect<EffectOnCollision>("effectCollision", false).isUp = true;
		// Effect with trigger false adds no collider, so this one is given a solid BoxCollider.
		table.transform.Find("effectCollision").gameObject.AddComponent<BoxCollider>();
		EffectByLight byLight = B.Add<EffectByLight>("effectByLight", table);
		byLight.effect = Effect<Effect>("lightEffect", false);
		byLight.lg = lights;
		B.Add<EffectByPerformance>("effectByPerformance", table);
		EffectInOrder order = B.Add<EffectInOrder>("effectInOrder", table);
		order.effect = new[] { Effect<Effect>("order0", false), Effect<Effect>("order1", false), Effect<Effect>("order2", false) };
		Flame flame = Part<Flame>("flame", -1f, 1f, true);
		B.Put(flame, "flameTransform", flame.gameObject, false);
		B.Add<Flies>("flies", table);
		OscillationPosition osc = B.Add<OscillationPosition>("oscillation", table);
		// bank0 oscillates position and bank1 oscillates scale. The interval oscillation reuses
		// bank0's OscillationPosition together with a new rotation.
		table.transform.Find("bank0").GetComponent<OscillationOnCollision>().osc = osc;
		table.transform.Find("bank1").GetComponent<OscillationOnCollision>().osc = B.Add<OscillationScale>("oscillationScale", table);
		B.Add<IntervalOscillation>("intervalOscillation", table).osc = new Oscillation[] { osc, B.Add<OscillationRotation>("oscillationRotation", table) };
		RandomShake shake = B.Add<RandomShake>("shake", table);
		Part<ShakeOnTrigger>("shakeTrigger", -0.5f, 0f, true).shake = shake;
		IntervalShake interval = B.Add<IntervalShake>("intervalShake", table);
		// The interval shake drives its own RandomShake on the same object, separate from the
		// trigger's shake above.
		interval.shake = interval.gameObject.AddComponent<RandomShake>();
		B.Add<IntervalAnim>("intervalAnim", table).mAnim = Anim("anim", table, 1f);
		Anim("animDelay", table, 1f).gameObject.AddComponent<AnimDelay>();
		BirdController birds = B.Add<BirdController>("birds", table);
		birds.birdAnim = new Animation[4];
		// The bird animations last 2, 3, 4 and 5 seconds.
		for (int i = 0; i < 4; i++) birds.birdAnim[i] = Anim("bird" + i, birds.gameObject, 2f + i);
		Rendered(B.Add<TextureScrollAlways>("textureScroll", table).gameObject);
		// teleports and roads
		Teleport teleport = Part<Teleport>("teleport", -2f, 0f, true);
		teleport.isUp = true;
		Target(teleport, "target", 2f, 5f);
		RoadGroup roads = B.Add<RoadGroup>("roads", table);
		roads.road = new MovingGradually[2];
		for (int i = 0; i < 2; i++) {
			// Road 0 is at x = -1 and road 1 at x = 0, with their triggers half a unit below.
			MovingGradually road = roads.road[i] = Part<MovingGradually>("road" + i, -1f + i, -1f);
			road.mTransform = road.transform;
			road.mCollider = road.collider;
			B.Set(road, road.gameObject, "targetTransform");
			// Each road's target is its own position offset by 0.1 along Vector3.back, so only z
			// changes.
			road.targetTransform.position = road.transform.position + Vector3.back * 0.1f;
			RoadGroupTrigger trigger = Part<RoadGroupTrigger>("roadTrigger" + i, -1f + i, -1.5f);
			trigger.mg = road;
			trigger.isOn = true;
			trigger.effect = Effect<Effect>("roadLight" + i, false);
		}
		RoadEffect roadEffect = B.Add<RoadEffect>("roadEffect", table);
		roadEffect.roadGroup = roads;
		roadEffect.bankEffect = order;
		roadEffect.windowEffect = new[] { Effect<Effect>("window0", false), Effect<Effect>("window1", false) };
		TeleportDynamic dynamic = Part<TeleportDynamic>("teleportDynamic", -2f, 1f, true);
		dynamic.roadGroup = roads;
		Target(dynamic, "defaultTarget", -2f, 5f);
		Target(dynamic, "newTarget", -1f, 5f);
		Part<TeleportDynamicReset>("teleportReset", -2f, 2f, true).td = dynamic;
		TeleportDynamicByLight byLights = Part<TeleportDynamicByLight>("teleportByLight", -2f, 3f, true);
		byLights.lightGroup = lights;
		Target(byLights, "defaultTarget", -2f, 5.5f);
		Target(byLights, "newTarget", -1f, 5.5f);
		Target(Part<PushObject>("push", 1f, 1f, true), "target", 1f, 3f);
		Target(Part<Acceleration>("acceleration", 0f, -2f, true), "target", 0f, 2f);
		// the rest: messages, stuck resets, golden ball
		Part<StuckReset>("stuckReset", 2.5f, -2f);
		Part<StuckResetInBumper>("stuckBumper", 2.5f, -1f);
		// Every flipper under the table gets a StuckResetInFlipper.
		foreach (FlipperController f in table.GetComponentsInChildren<FlipperController>()) f.gameObject.AddComponent<StuckResetInFlipper>();
		Part<GoldenBallOnTrigger>("goldenBallTrigger", 0f, 1f, true);
		Part<Thrilling>("Thrilling", 0f, 2.2f);
		Part<SoundOnTrigger>("soundTrigger", 0.5f, 0f, true).sound = Sound.HIT;
		Part<SoundOnCollision>("soundCollision", 0.5f, -0.5f).gameObject.AddComponent<AudioSource>().clip = B.Clip<AudioClip>("collision", 0.5f);
		MessageOnTrigger message = Part<MessageOnTrigger>("messageTrigger", 0.5f, 1f, true);
		message.point = 1000;
		message.isPlay = true;
		// index picks the table: index 1 gives "SNOW RING" with Sound.SNOW_RING. An index outside
		// 0 to 3 throws IndexOutOfRangeException.
		message.msg = new[] { "TREASURE", "SNOW RING", "MAGIC TREE", "CROSSFIRE" }[index];
		message.sound = new[] { Sound.PIRATE_TREASURE, Sound.SNOW_RING, Sound.MAGIC_TREE, Sound.WEST_CROSSFIRE }[index];
		Switches(door0, door1, lights, inOrder, order, roads, warehouse);
		if (index == 0) Pirate(lights);
		if (index == 1) Tree(TakeIn("snowTree", Effect<Effect>("treeLight", false)));
		if (index == 2) dynamic.gameObject.AddComponent<MessageOnMagicSchool>();
		if (index == 3) Westbar(warehouse);
	}

	/// <summary>The designer switches, off; the helpers of Testing/ each on an inactive object.</summary>
	static void Switches(DoorController door0, DoorController door1, LightGroup lights, LightInOrder inOrder, EffectInOrder order, RoadGroup roads, DoorTriggerByCollisionNum warehouse) {
		// The Test object is active, and the named test scripts sit under it. The loop below puts
		// each helper on its own inactive child.
		GameObject test = B.Obj("Test", table);
		TestDoor testDoor = B.Add<TestDoor>("testDoor", test);
		testDoor.door = door0;
		B.Add<TestDoorAllBall>("testDoorAllBall", test).door = door1;
		B.Add<TestEffectInOrder>("testEffectInOrder", test).effect = order;
		B.Add<TestLight>("testLight", test).lg = lights;
		B.Add<TestLightInOrder>("testLightInOrder", test).lights = inOrder;
		B.Add<TestPointer>("testPointer", test).lg = lights;
		B.Add<TestRoadGroup>("testRoadGroup", test).mgs = roads.road;
		B.Add<TestWarehouse>("testWarehouse", test).door = warehouse;
		TestGoldenBall golden = B.Add<TestGoldenBall>("testGoldenBall", test);
		golden.test = testDoor;
		// Finds the TestLight added at the top of this method.
		golden.tst = test.GetComponentInChildren<TestLight>();
		foreach (Type t in new[] { typeof(TestCollision), typeof(TestCollisionStage), typeof(TagTest), typeof(DisplayVelocity), typeof(AccelerationTest), typeof(AngularVelocityDisplay), typeof(ArcLine), typeof(StartOnEnable), typeof(TestTransform), typeof(reflect_test) }) {
			GameObject go = B.Obj(t.Name, test, false);
			go.AddComponent<BoxCollider>();
			go.AddComponent<Rigidbody>();
			// A BoxCollider, Rigidbody and MeshFilter with an empty mesh are already on the object
			// when the helper script is added.
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			go.AddComponent(t);
		}
	}

	static void Pirate(LightGroup lights) {
		// Parts has already used Door1 and Door2, so these become Door3 and Door4.
		DoorController[] tigerDoors = { Door(), Door() };
		TigerController tiger = Part<TigerController>("tiger", 0f, 4.5f, true);
		tiger.tiger = Anim("tigerAnim", tiger.gameObject, 1f);
		tiger.lg = lights;
		tiger.door = tigerDoors;
		tiger.textureScroll = new TextureScroll[3];
		tiger.onScrollEnter = new string[3];
		// Each of the three reels has seven items, and its onScrollEnter name is stored both on
		// the reel and in the tiger's array.
		for (int i = 0; i < 3; i++) tiger.textureScroll[i] = Reel("reel" + i, tiger.onScrollEnter[i] = "reel" + i, 7);
		TigerDoor tigerDoor = B.Add<TigerDoor>("tigerDoor", table);
		tigerDoor.door = tigerDoors;
		tigerDoor.textureScroll = new TextureScroll[4];
		for (int i = 0; i < 4; i++) {
			// Each door reel has a matching trigger with the same name, at x = -1.5, -0.5, 0.5 and
			// 1.5.
			tigerDoor.textureScroll[i] = Reel("doorReel" + i, "doorReel" + i, 2);
			Part<TextureScrollOnTrigger>("reelTrigger" + i, i - 1.5f, 4f, true).onScrollEnter = "doorReel" + i;
		}
		B.Add<TigerInit>("TigerInit", table).onScrollEnter = Array.ConvertAll(tigerDoor.textureScroll, reel => reel.onScrollEnter);
		// Substring(4) drops "Door", so "Door3" gives "doorTrigger3".
		for (int i = 0; i < 2; i++) Part<DoorTrigger>("doorTrigger" + tigerDoors[i].name.Substring(4), i - 0.5f, 3.5f, true).door = tigerDoors[i];
		FireController fire = Part<FireController>("fireCannon", 1f, 4f, true);
		fire.lg = lights;
		B.Set(fire, fire.gameObject, "pointer", "rotateCenter");
		fire.pointer.position = new Vector3(1f, 4.5f, 0f);
		BadMan man = Part<BadMan>("badMan", 1f, 5f, true);
		// This door is the next one in the sequence, Door5.
		man.door = Door();
		man.mAnimation = Anim("manAnim", man.gameObject, 3f);
	}

	static void Westbar(DoorTriggerByCollisionNum warehouse) {
		MovingBumper bumper = Part<MovingBumper>("movingBumper", -1.2f, 1f);
		bumper.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		bumper.flipperLeft = table.transform.Find("leftFlipper").gameObject.GetComponent<FlipperController>();
		bumper.flipperRight = table.transform.Find("rightFlipper").gameObject.GetComponent<FlipperController>();
		MovingGradually wall = Part<MovingGradually>("crossFireWall", -1.5f, 4f);
		wall.mTransform = wall.transform;
		wall.mCollider = wall.collider;
		B.Set(wall, wall.gameObject, "targetTransform");
		wall.targetTransform.position = wall.transform.position + Vector3.back * 0.1f;
		for (int i = 0; i < 2; i++) {
			// i = 0 makes the enter trigger at y = 3, and i = 1 makes the leave trigger at y = 4.
			CrossFireTrigger t = Part<CrossFireTrigger>(i == 0 ? "crossFireEnter" : "crossFireLeave", -1.5f, 3f + i, true);
			t.isEnter = i == 0;
			t.bumper = bumper;
			t.mg = wall;
		}
		CrossFireBufferOpen open = Part<CrossFireBufferOpen>("bufferOpen", -1f, 4.5f, true);
		open.door = Door();
		CrossFireBufferClose close = Part<CrossFireBufferClose>("bufferClose", -1f, 5f, true);
		close.wall = wall;
		close.crossFire = open;
		CrossFireEffect fire = Part<CrossFireEffect>("crossFireTarget", -1.5f, 5f);
		fire.effect = new[] { B.Obj("gun0", fire.gameObject, false), B.Obj("gun1", fire.gameObject, false), B.Obj("gun2", fire.gameObject, false) };
		Part<CrossFireExit>("crossFireExit", -1.5f, 5.5f, true).crossFire = fire;
		for (int i = 0; i < 2; i++) {
			WarehouseClose w = Part<WarehouseClose>(i == 0 ? "warehouseClose" : "warehouseOpen", 2f, 4.5f + i, true);
			w.doorCollider = warehouse.collider;
			// warehouseClose gets isClose and isUp set to true, and warehouseOpen gets both set to
			// false.
			w.isClose = w.isUp = i == 0;
		}
	}

	/// <summary>The next door "DoorN", tagged Door, opened by nothing yet.</summary>
	static DoorController Door() {
		// The post-increment names this door with the current count, then advances it.
		GameObject go = B.Obj("Door" + doors++, table);
		go.tag = "Door";
		go.AddComponent<BoxCollider>();
		go.AddComponent<HingeJoint>();
		return go.AddComponent<DoorController>();
	}

	/// <summary>A light (a renderer with a material and LightColor) holding T, a trigger when asked.</summary>
	static T Light<T>(string name, bool trigger) where T : Component {
		GameObject go = Rendered(B.Obj(name, table));
		if (trigger) go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<AudioSource>();
		go.AddComponent<LightColor>();
		// When T is LightColor, the component added just above is returned instead of a second one
		// being added.
		return typeof(T) == typeof(LightColor) ? go.GetComponent<T>() : go.AddComponent<T>();
	}

	static LightGroup Group(string name, string light, int count) {
		LightGroup group = B.Add<LightGroup>(name, table);
		group.lightColor = new Flicker[count];
		// Each light's LightOn and the group's slot i share that light's LightColor, found by the
		// name "light" + i.
		for (int i = 0; i < count; i++) group.lightColor[i] = Light<LightOn>(light + i, true).lightColor = table.transform.Find(light + i).GetComponent<LightColor>();
		return group;
	}

	/// <summary>An effect T (an Effect or a part beside one) whose target is an inactive child.</summary>
	static T Effect<T>(string name, bool trigger) where T : Component {
		GameObject go = B.Obj(name, table);
		if (trigger) go.AddComponent<BoxCollider>().isTrigger = true;
		Effect effect = go.GetComponent<Effect>();
		// When T is an Effect, T itself serves as the Effect. Otherwise a plain Effect is added
		// first and T is added beside it below.
		if (effect == null) effect = typeof(Effect).IsAssignableFrom(typeof(T)) ? (Effect)(Component)go.AddComponent<T>() : go.AddComponent<Effect>();
		// The effect's target is an inactive child named "target".
		effect.target = B.Obj("target", go, false);
		T part = go.GetComponent<T>();
		return part != null ? part : go.AddComponent<T>();
	}

	static void Flickers(string name, float x, float y, LightGroup group) {
		LightGroupOnTrigger trigger = Part<LightGroupOnTrigger>(name, x, y, true);
		trigger.lg = group;
		trigger.isFlickerOn = true;
	}

	static TakeInOut TakeIn(string name, Effect light) {
		// A take-in without a light goes at x = 2, and one with a light at x = 1, both at y = 3.
		GameObject go = Part<FaceToFace>(name, light == null ? 2f : 1f, 3f, true).gameObject;
		TakeInOut take = go.AddComponent<TakeInOut>();
		take.lightEffect = light;
		if (light == null) B.Leave(take, "lightEffect");
		B.Set(take, table, "target");
		// The target is a child of the table, placed one unit above the take-in.
		take.target.position = go.transform.position + Vector3.up;
		return take;
	}

	/// <summary>The snow tree, which shakes now and then and turns when the ball is taken in.</summary>
	static void Tree(TakeInOut take) {
		// Put adds a component of treeShake's field type. The next line's
		// GetComponent<IntervalShake> relies on that type being IntervalShake.
		GameObject tree = B.Put(take, "treeShake", table);
		tree.GetComponent<IntervalShake>().shake = tree.AddComponent<RandomShake>();
		take.treeRotate = tree.AddComponent<OscillationRotation>();
	}

	/// <summary>The point named after owner's field, at x, y.</summary>
	static void Target(Component owner, string field, float x, float y) {
		B.Put(owner, field, table).transform.position = new Vector3(x, y, 0f);
	}

	static TextureScroll Reel(string name, string onScrollEnter, int items) {
		TextureScroll reel = Rendered(B.Obj(name, table)).AddComponent<TextureScroll>();
		reel.onScrollEnter = onScrollEnter;
		reel.numItem = items;
		return reel;
	}

	static Animation Anim(string name, GameObject parent, float length) {
		Animation anim = B.Add<Animation>(name, parent);
		// The placeholder clip is named "Take 001" and lasts the given length.
		anim.clip = B.Clip<AnimationClip>("Take 001", length);
		return anim;
	}

	static GameObject Rendered(GameObject go) {
		// A MeshRenderer with a material built with a null shader.
		go.AddComponent<MeshRenderer>().material = new Material((Shader)null);
		return go;
	}
}
