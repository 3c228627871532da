/*
 * Builds the game scene in code, as Unity would load it. Command-line flags switch platform
 * support on; the application root gets an audio module with one master bus, one sfx bus, three
 * channels and a database of placeholder sound items; the game root gets the player with two
 * attacks, four enemy prefabs, the HUD and a post-processing camera. The small helpers below make
 * plain, animated or prefab objects and named ScriptableObject assets. The kinds table ties it
 * together: it decides the enemy prefabs, the per-kind sound ids and each attack's sound
 * relations, so those ids always match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenvaTra.Applications;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableResource;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.Modules.AudioManagers;
using RenvaTra.Modules.KungFurys;
using Object = UnityEngine.Object;

/// <summary>
/// What the game scene and its assets hold: the application root with the audio manager, the game
/// root with the player, HUD and enemy prefabs, the attacks and the post-processing camera.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Drives the enemy prefabs, the hit and death sound items and both attacks' sound relations,
	/// so adding a kind adds one prefab, two items and two relations per attack.
	/// </summary>
	static readonly Enemy.EnemyType[] kinds = { Enemy.EnemyType.Grunt, Enemy.EnemyType.Officer, Enemy.EnemyType.Ninja, Enemy.EnemyType.Robot };

	public static void Build (string[] flags) {
		// Flags match whole and case-sensitively. Unknown flags are ignored, and no flags leave
		// every platform switched off.
		var f = new List<string> (flags);
		PlatformSupport.UnibillSupported = f.Contains ("unibill");
		PlatformSupport.FacebookSupported = f.Contains ("facebook");
		PlatformSupport.SteamSupported = f.Contains ("steam");
		PlatformSupport.UnityAnalyticsSupported = f.Contains ("analytics");

		// The application root comes first, then the audio manager's scene root.
		var app = Obj ("ApplicationRoot").AddComponent<ApplicationRoot> ();
		var audioRoot = Obj ("AudioManagerRoot").AddComponent<AudioManagerRoot> ();
		// The lines below dereference this, so an AudioMixer is expected on the same object once
		// AudioManagerRoot is added.
		var mixer = audioRoot.GetComponent<AudioMixer> ();
		mixer.emptyPrefab = new GameObject ("Empty");
		EngineLoop.Prefab (mixer.emptyPrefab);
		mixer.channelPrefab = Prefab<AudioChannel> ("AudioChannel");
		mixer.busPrefab = Prefab<AudioBus> ("AudioBus");
		mixer.masterPrefab = Prefab<AudioMasterBus> ("AudioMasterBus");

		// In AudioChannel a sound's volume is the channel volume times its bus's OutputVolume, so
		// sfxUI at 0.5 plays at half the level of the other two channels on sfx.
		var master = Asset<AudioMasterBusDefinition> ("master");
		master.volume = 1.0f;
		var sfx = Asset<AudioBusDefinition> ("sfx");
		sfx.volume = 0.8f;
		sfx.output = master;
		var game = Channel ("sfxGame", 1.0f, sfx);
		var player = Channel ("sfxPlayer", 1.0f, sfx);
		var ui = Channel ("sfxUI", 0.5f, sfx);
		mixer.mixer = Asset<AudioMixerDefinition> ("Mixer");
		mixer.mixer.master = master;
		mixer.mixer.buses = new List<AudioBusDefinition> { sfx };
		mixer.mixer.channels = new List<AudioChannelDefinition> { game, player, ui };

		// 1 UI item, 3 player items and 2 per kind (4 kinds): 12 items in all.
		var items = new List<Object> { Item ("sfxCoinInsert", ui) };
		foreach (string id in new[] { "sfxPunch", "sfxKick", "sfxPlayerMiss" }) items.Add (Item (id, player));
		// Enum names form the ids, e.g. "sfxHitGrunt" and "sfxDeathGrunt"; Attack builds the same
		// strings.
		foreach (var k in kinds) { items.Add (Item ("sfxHit" + k, game)); items.Add (Item ("sfxDeath" + k, game)); }

		var audio = Asset<AudioManager> ("AudioManager");
		// ApplicationModule validation fails unless there is at least one non-null scene root.
		audio.sceneRoots = new List<SceneRoot> { audioRoot };
		// Being non-null, the database is validated along with the module.
		audio.database = Asset<PRDatabase> ("AudioDatabase");
		audio.database.resources = items;
		// ApplicationRoot's Start validates every listed module, then calls OnLoadComplete on
		// each.
		app.modules = new List<ApplicationModule> { audio };

		// The game: root, player, attacks and enemies.
		var root = Obj ("KungFuryRoot", null, true).AddComponent<KungFuryRoot> ();
		var p = Obj ("Player", root.transform, true).AddComponent<Player> ();
		var blood = Prefab<EffectPrefab> ("BloodSplat", true);
		// Punch reaches 1.5 with a flash and no physics; Kick reaches 3.0 with a shake and physics
		// and sets the time scale to 0.5 for 0.3 s. Both spawn the same blood prefab.
		p.attacks = new[] {
			Attack ("Punch", 1.5f, "#attack01", "sfxPunch", FullscreenEffectTrigger.TriggerType.FLASH, false, 1.0f, blood),
			Attack ("Kick", 3.0f, "#attack02", "sfxKick", FullscreenEffectTrigger.TriggerType.SHAKE, true, 0.5f, blood)
		};
		var prefabs = new List<Enemy> ();
		foreach (var k in kinds) {
			var e = Prefab<Enemy> (k.ToString (), true);
			foreach (var t in new[] { typeof (AudioTrigger), typeof (FullscreenEffectTrigger), typeof (Rigidbody), typeof (Collider) }) e.gameObject.AddComponent (t);
			Obj ("Particles", e.transform).AddComponent<ParticleSystem> ();
			e.type = k;
			e.trainingTime = 60.0f;
			// Grunt 1, Officer 2, Ninja 2, Robot 3; at 100 points per health point that gives 100,
			// 200, 200 and 300 points.
			e.maxHealth = k == Enemy.EnemyType.Grunt ? 1 : k == Enemy.EnemyType.Robot ? 3 : 2;
			e.points = 100 * e.maxHealth;
			e.glideWhenHit = k == Enemy.EnemyType.Officer;
			e.teleportWhenHit = k == Enemy.EnemyType.Ninja;
			e.teleportOffsets = new[] { 1.0f, 2.0f };
			// Only the Robot skips physics and triggers the BLOOD fullscreen effect on death; the
			// others keep the default effect.
			e.applyPhysics = k != Enemy.EnemyType.Robot;
			if (k == Enemy.EnemyType.Robot) e.fullscreenEffectOnDeath = FullscreenEffectTrigger.TriggerType.BLOOD;
			prefabs.Add (e);
		}
		// The array follows the order of kinds.
		root.enemyPrefabs = prefabs.ToArray ();

		// The HUD.
		var hud = Obj ("HUD", root.transform, true).AddComponent<KungFuryHUD> ().transform;
		Obj ("Score", hud).AddComponent<ScoreLabel> ();
		Obj ("HiScore", hud).AddComponent<ScoreLabel> ();
		Obj ("Loading", hud).AddComponent<Text> ();
		var hearts = Obj ("Health", hud).AddComponent<HealthDisplay> ().transform;
		// HealthDisplay shows or hides these five hearts by index, so at most five points of
		// health can be shown.
		for (int i = 0; i < 5; i++) Obj ("Heart" + i, hearts, true).AddComponent<HealthDisplayHeart> ();
		var view = Obj ("PostGameView", hud).AddComponent<PostGameView> ().transform;
		Obj ("FinalScore", view).AddComponent<ScoreLabel> ();
		for (int i = 0; i < 8; i++) Obj ("Row" + i, view).AddComponent<HighscoreRow> ();
		// RedirectedInputButton requires a Button, so AddComponent adds one to each of these
		// objects.
		foreach (string b in new[] { "ButtonContinue", "ButtonPurchase", "ButtonRestorePurchase", "ButtonFacebook" }) Obj (b, view).AddComponent<RedirectedInputButton> ();
		var modal = Obj ("ModalMessage", hud).AddComponent<ModalMessage> ().transform;
		Obj ("Message", modal).AddComponent<Text> ();
		Obj ("ButtonModalOk", modal).AddComponent<RedirectedInputButton> ();
		Obj ("Quitter", root.transform).AddComponent<Quitter> ();

		// The camera: post-processing, and the fullscreen effects below it.
		var cam = Obj ("Camera");
		cam.AddComponent<Camera> ();
		var pp = cam.AddComponent<KungFuryPP> ();
		pp.kungFuryPPShader = Shader.Find ("Hidden/KungFuryPP");
		// A 320×180 (16:9) target with no depth buffer.
		pp.output = new RenderTexture (320, 180, 0);
		// FullscreenEffectTrigger finds this changer with FindObjectOfType and sends it "#flash",
		// "#shake" or "#blood". The animated FullscreenEffects child below is under it to receive
		// them.
		cam.AddComponent<AnimatorStateChanger> ();
		Obj ("FullscreenEffects", cam.transform, true);
	}

	/// <summary>
	/// An animated object gets both an Animator and an AnimatorStateMachine, the pair the state
	/// machine needs.
	/// </summary>
	static GameObject Obj (string name, Transform parent = null, bool animated = false) {
		var go = new GameObject (name);
		if (parent != null) go.transform.SetParent (parent);
		if (animated) { go.AddComponent<Animator> (); go.AddComponent<AnimatorStateMachine> (); }
		return go;
	}

	/// <summary>
	/// Reuses a T already on the object, otherwise adds one, then hands the object to
	/// EngineLoop.Prefab.
	/// </summary>
	static T Prefab<T> (string name, bool animated = false) where T : Component {
		var go = Obj (name, null, animated);
		var c = go.GetComponent<T> () ?? go.AddComponent<T> ();
		EngineLoop.Prefab (go);
		return c;
	}

	static T Asset<T> (string name) where T : ScriptableObject {
		var a = ScriptableObject.CreateInstance<T> ();
		a.name = name;
		return a;
	}

	static AudioChannelDefinition Channel (string name, float volume, AudioBusDefinition output) {
		var c = Asset<AudioChannelDefinition> (name);
		c.volume = volume;
		c.output = output;
		return c;
	}

	static AudioItem Item (string id, AudioChannelDefinition channel) {
		var item = Asset<AudioItem> (id);
		// 22050 samples in one channel at 44100 Hz: a half-second clip.
		item.clips = new[] { AudioClip.Create (id, 22050, 1, 44100, false) };
		item.defaultChannel = channel;
		return item;
	}

	static AttackInfo Attack (string name, float range, string trigger, string sound, FullscreenEffectTrigger.TriggerType effect, bool physics, float timeScale, EffectPrefab fx) {
		var a = Asset<AttackInfo> (name);
		a.range = range;
		a.attackTrigger = trigger;
		a.attackBeginSoundID = sound;
		// Every attack shares the miss sound added on the player channel.
		a.attackMissSoundID = "sfxPlayerMiss";
		a.fullscreenEffect = effect;
		a.applyPhysics = physics;
		a.timeScale = timeScale;
		a.timeScaleDuration = 0.3f;
		a.effects = new List<AttackInfo.EffectInfo> { new AttackInfo.EffectInfo { position = new Vector3 (0.2f, 0.5f, 0.0f), prefab = fx } };
		a.hitSFXRelations = new SFXRelation ();
		a.deathSFXRelations = new SFXRelation ();
		foreach (var k in kinds) {
			a.hitSFXRelations.relations.Add (new AttackInfo.SFXEnemyTypeRelation (k, "sfxHit" + k));
			a.deathSFXRelations.relations.Add (new AttackInfo.SFXEnemyTypeRelation (k, "sfxDeath" + k));
		}
		return a;
	}
}
