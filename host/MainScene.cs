// The main scene as its scene file would hold it: objects, names, tags, components and the inspector
// values the scripts read. The art is missing: materials, textures, sounds, animation clips and models
// are blank placeholders with names.
using System.Collections.Generic;
using System.Reflection;
using pumpkin.display;
using UnityEngine;

static class MainScene
{
	// The trophy room's clip names, in the order of the trophies (TROPHY1..9) and of the monument types.
	static readonly string[] Monuments = { "bigbeng", "colosseo", "japtemple", "kremlin", "libertystatue", "pyramid", "tajmahal", "temple", "toureiffel" };

	static readonly string[] Lights = { "BackRays", "FrontRays", "LightHoles01", "pink_neon_1", "pink_neon_2", "pink_neon_3",
		"pink_neon_4", "pink_neon_5", "palace_win_lights", "palace_neon_lights", "walls_winlights", "walls_neonlights", "neonline019",
		"bulb_light1", "bulb_light2", "bulb_light3", "bulb_light4", "bulb_light5", "bulb_light6" };

	// The bridge blocks over the three holes, left to right; the hole game hides one to open its hole.
	internal static readonly GameObject[] Bridges = new GameObject[3];
	const float HOLES_Z = -1.446428f;
	// The trophy room's icon holders, made in the order of the trophies (three a row).
	static int trophyIcons;

	internal static void Load()
	{
		// Left behind, awake, by the loader scene.
		new GameObject("Preloader").AddComponent<Preloader>();
		DisplayObject.placeholderMade = TrophyClip;
		DisplayObject.placeholderMade += SlotArt;

		Engine.BeginScene();
		Obj("LoadData", "LoadDataComponentTag", null).AddComponent<LoadDataComponent>();
		Obj("SaveData", "SaveComponentTag", null).AddComponent<SaveComponent>();
		Obj("Localizations", "Localizations", null).AddComponent<LocalizationUtils>();
		Obj("Main Camera", "MainCamera", null).AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
		GameObject level = Level();
		Gameplay(level);
		Sounds(Obj("SoundManager", null, null).AddComponent<SlotDozerSoundManager>());
		Obj("SpecialEffectsManager", null, null).AddComponent<SpecialEffectsManager>();
		Obj("FlyierManager", null, null).AddComponent<FlyierManager>();
		Particles(level);
		GameObject ui = Obj("UICamera", null, null);
		ui.AddComponent<Camera>();
		ui.AddComponent<MovieClipOverlayCameraBehaviour>();
		ui.AddComponent<UICameraBehaviour>();
		Engine.EndScene();
	}

	// The art of a trophy icon holder shows, on frame n, the clip of trophy n named after its monument.
	static void TrophyClip(DisplayObject o)
	{
		if (o.name != null && o.name.StartsWith("mcTrophiesIcon"))
			((MovieClip)o).addChild(DisplayObject.MakePlaceholder(Monuments[trophyIcons++ % Monuments.Length], false));
	}

	// The paytable button's art holds the button itself, btPaytableTemp (the page takes it as child 0); a skill's
	// progress bar has a frame a percent, so the upgrade's fill ends on its last frame, 100; the full-screen button
	// that a popup puts over the stage is a screen-sized box, so a touch anywhere over the popup finds it.
	static void SlotArt(DisplayObject o)
	{
		if (o.name == "btPaytable")
			((MovieClip)o).addChild(DisplayObject.MakePlaceholder("btPaytableTemp", false));
		else if (o.name == "mcShopBar")
			((MovieClip)o).frameCount = 100;
		else if (o is MovieClip && ((MovieClip)o).symbol == "mcButtonAllScreenClass")
			o.SetSize(640f, 960f);
	}

	static GameObject Obj(string name, string tag, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (tag != null)
			go.tag = tag;
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	// The table: the pusher, the bridges with the holes, the colliders, the walls and the lights.
	static GameObject Level()
	{
		GameObject level = Obj("MainLevel", "LevelTag", null);
		SlotMachineComponent slot = level.AddComponent<SlotMachineComponent>();
		level.AddComponent<HoleGameplay>();
		slot.reels = new GameObject[] { Obj("reel_1", null, level), Obj("reel_2", null, level), Obj("reel_3", null, level) };

		// The slot camera's clip: AnimationCallback hears its start and its end.
		GameObject slotCamera = Obj("SlotCamera", null, level);
		slotCamera.AddComponent<Camera>();
		slotCamera.AddComponent<SlotCameraBehaviour>();
		slotCamera.AddComponent<AnimationCallback>();
		AnimationClip clip = Named(new AnimationClip(), "slot");
		clip.length = 2f;
		clip.AddEvent(new AnimationEvent { functionName = "AnimationStarted", time = 0f });
		clip.AddEvent(new AnimationEvent { functionName = "AnimationEnded", time = 2f });
		slot.slotAnimation = slotCamera.AddComponent<Animation>();
		slot.slotAnimation.playAutomatically = false;
		slot.slotAnimation.clip = clip;

		GameObject dozer = Obj("dozer", null, level);
		dozer.transform.position = new Vector3(0f, 0f, -8f);
		dozer.AddComponent<Rigidbody>();
		dozer.AddComponent<BoxCollider>();
		dozer.AddComponent<DozerBehaviour>();
		Obj("dozer_frontfx1", null, level);
		for (int i = 0; i < 3; i++)
		{
			GameObject bridge = Bridges[i] = Obj("bridge_" + (i + 2), null, level);
			bridge.transform.position = new Vector3(-1.339295f + 1.339295f * i, 0f, HOLES_Z);
			bridge.AddComponent<BoxCollider>();
			bridge.AddComponent<HoleColliderBehaviour>();
		}
		Obj("fakeCollider", null, level).AddComponent<BoxCollider>();
		Obj("MinigameTrigger", "MinigameTrigger", level).AddComponent<BoxCollider>();
		GameObject lost = Obj("LostCoinCollider", null, level);
		lost.AddComponent<BoxCollider>();
		lost.AddComponent<ColliderBehaviour>();
		foreach (string light in Lights)
			Obj(light, null, level);
		GameObject walls = Obj("LateralWalls", "LateralWallsTag", level);
		walls.AddComponent<LateralWallsBehaviour>();

		DiscoBehaviour disco = Obj("Disco", null, level).AddComponent<DiscoBehaviour>();
		disco.light_sx = Obj("light_sx", null, disco.gameObject);
		disco.light_dx = Obj("light_dx", null, disco.gameObject);
		disco.floor_light_sx = Obj("floor_light_sx", null, disco.gameObject);
		disco.floor_light_dx = Obj("floor_light_dx", null, disco.gameObject);
		disco.smoke_sx = Obj("smoke_sx", null, disco.gameObject);
		disco.smoke_sx.AddComponent<ParticleSystem>();
		disco.smoke_dx = Obj("smoke_dx", null, disco.gameObject);
		disco.smoke_dx.AddComponent<ParticleSystem>();

		GameObject tapHere = Obj("TapHere", "TapHere", level);
		tapHere.AddComponent<Renderer>().materials = new Material[] { Named(new Material(), "tapHere"), Named(new Material(), "tapHereText") };
		return level;
	}

	static void Gameplay(GameObject level)
	{
		GameObject g = Obj("Gameplay", "GameplayTag", null);
		GameplayBehaviour table = g.AddComponent<GameplayBehaviour>();
		table.coinPrefab = Item("coin", ItemBehaviour.ItemType.COIN);
		table.diamondPrefab = Item("diamond", ItemBehaviour.ItemType.DIAMOND);
		table.prizePrefab = Item("prize", ItemBehaviour.ItemType.PRIZE1);
		g.AddComponent<PlayerProfile>();
		TutorialBehaviour tutorial = g.AddComponent<TutorialBehaviour>();
		tutorial.popupsAlreadyShown = new List<string>();
		tutorial.tapActiveAfter = 1.5f;
		tutorial.popupTapHere = Popup("popupTapHere", "Tap here to drop a coin!", 0.5f, 0.3f);
		tutorial.initPopupsSequence = new List<TutorialBehaviour.PopupData> {
			Popup("initPopup1", "Welcome!", 0.5f, 0.5f), Popup("initPopup2", "Diamonds!", 0.5f, 0.5f), Popup("initPopup3", "Holes!", 0.5f, 0.5f) };
		tutorial.popupFirstPrize = Popup("popupFirstPrize", "You won your first prize! Spend it on skills.", 0.5f, 0.5f);
		tutorial.popupFirstSkillPage1 = Popup("popupFirstSkillPage1", "Skills make the table better.", 0.5f, 0.5f);
		tutorial.popupFirstSkillPage2 = Popup("popupFirstSkillPage2", "Upgrade them with diamonds.", 0.5f, 0.5f);
		tutorial.popupMinigame = Popup("popupMinigame", "Drop coins into the holes!", 0.5f, 0.5f);
		tutorial.popupTilt = Popup("popupTilt", "Shake the phone!", 0.5f, 0.5f);
		tutorial.popupFirstMonument = Popup("popupFirstMonument", "You caught a monument! See it in the trophy room.", 0.5f, 0.5f);
		tutorial.popupSecondMonument = Popup("popupSecondMonument", "Open the trophy room.", 0.5f, 0.5f);
		tutorial.popupSpecialPrizePage = Popup("popupSpecialPrizePage", "Trophies pay coins and diamonds.", 0.5f, 0.5f);
		g.AddComponent<AchievementsBehaviour>();

		TrophiesCollectedManager trophies = g.AddComponent<TrophiesCollectedManager>();
		BuildingsBehaviour buildings = g.AddComponent<BuildingsBehaviour>();
		trophies.trophiesData = new List<TrophiesCollectedManager.trophyData>();
		buildings.listOfBuildings = new List<BuildingsBehaviour.BuildingItem>();
		for (int i = 0; i < Monuments.Length; i++)
		{
			TrophiesCollectedManager.trophyData trophy = new TrophiesCollectedManager.trophyData();
			trophy.trophyId = Monuments[i];
			trophy.trophyType = (TrophiesCollectedManager.trophyEnum)i;
			trophies.trophiesData.Add(trophy);
			BuildingsBehaviour.BuildingItem building = new BuildingsBehaviour.BuildingItem();
			building.itemId = Monuments[i];
			building.type = ItemBehaviour.ItemType.BIGBENG + i;
			building.model = Item(Monuments[i], building.type);
			buildings.listOfBuildings.Add(building);
		}

		g.AddComponent<PushPopupsManager>();
		g.AddComponent<CheatBehaviour>();
		g.AddComponent<SpecialFxAnimation>();
		g.AddComponent<InputManager>();
		IngameTextureChanger textures = g.AddComponent<IngameTextureChanger>();
		textures.material1 = Named(new Material(), "bridges");
		textures.material2 = Named(new Material(), "roofs");
		textures.bridgeTextures = new Texture[] { Named(new Texture(), "bridge_red"), Named(new Texture(), "bridge_blue"), Named(new Texture(), "bridge_green") };
		textures.roofsTextures = new Texture[] { Named(new Texture(), "roof_red"), Named(new Texture(), "roof_blue"), Named(new Texture(), "roof_green") };
		textures.discoTexture = Named(new Texture(), "bridge_disco");
		g.AddComponent<SlotTracking>();
		g.AddComponent<SlotRateIt>();
		g.AddComponent<PlayerAbilities>();
	}

	static TutorialBehaviour.PopupData Popup(string id, string text, float x, float y)
	{
		TutorialBehaviour.PopupData popup = new TutorialBehaviour.PopupData();
		popup.id = id;
		popup.text = text;
		popup.popupPosition = new Vector2(x, y);
		return popup;
	}

	// A table item's prefab (a model asset): a body, a collider and its ItemBehaviour.
	static GameObject Item(string name, ItemBehaviour.ItemType type)
	{
		GameObject item = Engine.NewPrefab(name);
		item.AddComponent<Rigidbody>();
		item.AddComponent<BoxCollider>();
		item.AddComponent<ItemBehaviour>().type = type;
		return item;
	}

	// Every clip of the sound manager, a blank one-second sound named after its field; four of each list.
	static void Sounds(SlotDozerSoundManager sounds)
	{
		foreach (FieldInfo f in typeof(SlotDozerSoundManager).GetFields())
		{
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(sounds, Clip(f.Name));
			else if (f.FieldType == typeof(AudioClip[]))
				f.SetValue(sounds, new AudioClip[] { Clip(f.Name + "1"), Clip(f.Name + "2"), Clip(f.Name + "3"), Clip(f.Name + "4") });
		}
	}

	static AudioClip Clip(string name)
	{
		AudioClip clip = Named(new AudioClip(), name);
		clip.length = 1f;
		return clip;
	}

	// The particle root with its three fountains, and the particle animations that set them off.
	static void Particles(GameObject level)
	{
		GameObject root = Obj("ParticleRoot", "ParticleRoot", level);
		ParticleSystem[] fountains = new ParticleSystem[3];
		for (int i = 0; i < 3; i++)
			fountains[i] = Obj("FxSparkFountain" + (i + 1), null, root).AddComponent<ParticleSystem>();
		SlotParticlesManager particles = Obj("SlotParticlesManager", "SlotParticlesManager", null).AddComponent<SlotParticlesManager>();
		particles.winAnim = ParticleAnimation("WinParticles", root, fountains);
		particles.levelUpAnim = ParticleAnimation("LevelUpParticles", root, fountains);
		particles.GoToSlotAnim = ParticleAnimation("GoToSlotParticles", root, fountains);
		particles.RainCoinAnim = ParticleAnimation("RainCoinParticles", root, fountains);
	}

	// A two-second clip whose events set off the fountains (AnimEvents.PlayEmitter).
	static Animation ParticleAnimation(string name, GameObject parent, ParticleSystem[] fountains)
	{
		GameObject go = Obj(name, null, parent);
		AnimEvents events = go.AddComponent<AnimEvents>();
		events.emitters = fountains;
		events.audioSources = new AudioSource[0];
		AnimationClip clip = Named(new AnimationClip(), name);
		clip.length = 2f;
		foreach (ParticleSystem fountain in fountains)
			clip.AddEvent(new AnimationEvent { functionName = "PlayEmitter", time = 0f, stringParameter = fountain.name });
		Animation animation = go.AddComponent<Animation>();
		animation.playAutomatically = false;
		animation.clip = clip;
		return animation;
	}

	static T Named<T>(T asset, string name) where T : Object
	{
		asset.name = name;
		return asset;
	}
}
