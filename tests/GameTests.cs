/*
 * Plays the game scene frame by frame through the engine stub, holding keys and reading the
 * printed log. In the log, animator triggers show as 'Name: #trigger', and audio and text changes
 * show as their own lines. KungFuryRoot gives the player, the live enemies and the HUD. Helpers
 * step frames until a condition holds, check that log fragments appear in order, and pick a living
 * enemy by its distance from x 0. Timing assertions count frames and imply about 30 frames per
 * second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using RenvaTra.Modules.KungFurys;
using Xunit;

// Issue 5: the game scene played with frames and keys, from start to game over.
public class GameTests
{
	static KungFuryRoot Root => Scene.Find<KungFuryRoot>();
	static Player P => Root.player;
	static float X(Component c) => c.transform.localPosition.x;
	static void Key(KeyCode k) { EngineLoop.Hold(k); EngineLoop.Frames(1); }
	/// <summary>
	/// Checks done before each frame and stops after max frames, so a condition that never holds
	/// fails the final assertion instead of looping forever.
	/// </summary>
	static void Until(Func<bool> done, int max = 3000) { for (int i = 0; i < max && !done(); i++) EngineLoop.Frames(1); Assert.True(done()); }
	static bool Printed(string s, int from = 0) => EngineLoop.lines.Skip(from).Any(l => l.Contains(s));
	static void InOrder(int from, params string[] parts)
	{
		foreach (var p in parts) { int j = EngineLoop.lines.FindIndex(from, l => l.Contains(p)); Assert.True(j >= 0, "not printed in order: " + p); from = j + 1; }
	}
	/// <summary>
	/// Returns the first enemy in Root.enemies with health left whose local x lies between min and
	/// max on either side of 0.
	/// </summary>
	static Enemy Near(float min, float max) => Root.enemies.FirstOrDefault(e => e.health > 0 && Mathf.Abs(X(e)) >= min && Mathf.Abs(X(e)) <= max);
	/// <summary>
	/// Gives right for an enemy at positive x and left otherwise, as arrow keys or as D and A.
	/// </summary>
	static KeyCode Toward(Enemy e, bool letter = false) => X(e) > 0 ? (letter ? KeyCode.D : KeyCode.RightArrow) : (letter ? KeyCode.A : KeyCode.LeftArrow);
	// As Scene.Load, with a hook before the scene wakes.
	static void Load(Action before) { EngineLoop.Reset(); GameScene.Build(new string[0]); before(); EngineLoop.Load(); EngineLoop.Frames(1); }

	[Fact]
	public void Start_ShowsScoresAndFullHeartsPlaysCoinSpawnsThenPlays()
	{
		Load(() => PlayerPrefs.SetInt("highScore", 5000));
		InOrder(0, "KungFury.StartState.Begin", "Audio sfxUI: play sfxCoinInsert volume=0.40 mute=False", "Text Score: 0", "Text HiScore: 5000",
			"Heart0: #on", "Heart1: #on", "Heart2: #on", "Animator Player: #spawn");
		Assert.Equal(3, Root.hud.healthDisplay.GetComponentsInChildren<HealthDisplayHeart>(true).Count(h => h.gameObject.activeSelf));
		Assert.False(Printed("GamePlayState"));
		EngineLoop.Frames(6);
		Assert.True(Printed("KungFury.GamePlayState.Begin"));
		Scene.NoErrors();
	}

	[Fact]
	public void Enemies_SpawnBothSidesCloseInAttackAndHitPlayerUnlessInvulnerable()
	{
		Scene.Load("game");
		P.invulnerabilityDuration = 100f;
		var sides = new HashSet<int>();
		Until(() => { foreach (var e in Root.enemies) sides.Add(Math.Sign(X(e))); return P.health < 3; });
		InOrder(0, "Grunt(Clone): #run", "Grunt(Clone): #idle", "Grunt(Clone): #attack", "Heart2: #off", "Player: #hit");
		Assert.Contains(Root.enemies, e => Mathf.Abs(X(e)) <= e.moveToXDistance);
		int m = Scene.Mark();
		for (int i = 0; i < 600; i++) { EngineLoop.Frames(1); foreach (var e in Root.enemies) sides.Add(Math.Sign(X(e))); }
		Assert.Equal(2, P.health);
		Assert.False(Printed("Clone): #attack", m), "no attack starts while the player is invulnerable");
		// sides collects the sign of every enemy x seen on any frame; an enemy standing exactly at
		// 0 would add 0 and fail this check.
		Assert.Equal(new[] { -1, 1 }, sides.OrderBy(s => s));
	}

	[Fact]
	public void Attacks_KeysHitNearestWithItsSoundsEffectsAndScore_MissPlaysMissSound()
	{
		Scene.Load("game");
		EngineLoop.Frames(6);
		int m = Scene.Mark();
		Key(KeyCode.A);
		InOrder(m, "Player: #attack02", "play sfxKick", "play sfxPlayerMiss");
		// Pressing A with no enemy close gives a missed kick and turns the player left, with scale
		// x -1.
		Assert.Equal(-1f, P.transform.localScale.x);
		Until(() => Near(0, 0.5f) != null);
		var e = Near(0, 0.5f);
		m = Scene.Mark();
		Key(Toward(e, true));
		InOrder(m, "Player: #attack01", "play sfxPunch", "sfxGame: play sfxHitGrunt", "FullscreenEffects: #flash", "play sfxDeathGrunt",
			"Text Score: 100", "Grunt(Clone): #death01");
		Assert.False(Printed("sfxPlayerMiss", m));
		Assert.Equal(Math.Sign(X(e)), P.transform.localScale.x);
		EngineLoop.Frames(8);
		Assert.True(Printed("BloodSplat(Clone): #trigger", m));
		Assert.Null(Scene.Find<EffectPrefab>());
		// An enemy that has been destroyed tests as false, and it must also be gone from the
		// root's list.
		Assert.False(e);
		Assert.DoesNotContain(e, Root.enemies);
	}

	[Fact]
	public void Attacks_KickKillFliesAwayEndsAtRestAndDespawns()
	{
		Scene.Load("game");
		Until(() => Near(1.6f, 2.9f) != null);
		var e = Near(1.6f, 2.9f);
		float x0 = X(e), y0 = e.transform.localPosition.y, top = y0;
		int m = Scene.Mark();
		Key(Toward(e));
		InOrder(m, "Player: #attack02", "play sfxKick", "play sfxHitGrunt", "FullscreenEffects: #shake", "play sfxDeathGrunt", "Text Score: 100", "Grunt(Clone): #airborne");
		// Time runs at half speed while the kicked enemy flies, and is back at 1 once the enemy
		// rests.
		Assert.Equal(0.5f, Time.timeScale);
		Until(() =>
		{
			top = Mathf.Max(top, e.transform.localPosition.y);
			bool rest = e.rigidbody.IsSleeping();
			Assert.True(rest || !Printed("#despawn", m), "despawns only once at rest");
			return rest;
		}, 300);
		// (X - x0) times the sign of x0 is positive when the enemy moved away from 0: going from 2
		// to 3.5 gives 1.5.
		Assert.True(top > y0 && (X(e) - x0) * Math.Sign(x0) > 1f, "flies up and away from the player");
		Assert.Equal(y0, e.transform.localPosition.y, 3);
		Assert.Equal(1f, Time.timeScale);
		EngineLoop.Frames(8);
		Assert.True(Printed("Grunt(Clone): #despawn", m));
		Assert.False(e);
	}

	[Fact]
	public void Attacks_OfficerGlidesAwayAndNinjaTeleportsPastAttackPoint()
	{
		Scene.Load("game");
		EngineLoop.Frames(6);
		Enemy Spawn(Enemy.EnemyType t, float x) => Root.SpawnEnemy(Root.enemyPrefabs.First(p => p.type == t), new Vector3(x, 0, 0));
		var ninja = Spawn(Enemy.EnemyType.Ninja, 1f);
		var officer = Spawn(Enemy.EnemyType.Officer, -1.2f);
		ninja.health = 4;
		Key(KeyCode.LeftArrow); // punch at 1.2: glides 1 + 1.2 * 0.25 further over 0.5 s
		EngineLoop.Frames(5);
		Assert.InRange(X(officer), -2.4f, -1.3f);
		EngineLoop.Frames(15);
		// The officer struck at -1.2 glides a further 1 + 0.3 = 1.3 away from the player, ending
		// at -2.5 once the 0.5 s glide is over.
		Assert.Equal(-2.5f, X(officer), 3);
		var xs = new List<float>();
		foreach (var k in new[] { KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow }) { Key(k); xs.Add(X(ninja)); }
		Assert.Equal(new[] { -1f, 2f, -2f }, xs); // offsets 1, 2, then the last repeats
		// Three hits bring the ninja's health from 4 to 1; after its last teleport to -2, its
		// scale x is 1, the sign that points from it toward x 0.
		Assert.Equal(1f, ninja.transform.localScale.x);
		Assert.Equal(1, ninja.health);
		InOrder(0, "play sfxHitOfficer", "play sfxHitNinja", "Ninja(Clone): #teleport");
	}

	// Fault: Hit queues the hit/death state behind the running "#attack", whose end still hits the player,
	// releases the cooldown and lets LateUpdate clear the death state: the enemy never despawns.
	[Fact]
	public void Attacks_EnemyKilledMidAttackNeitherHitsNorLingers()
	{
		Scene.Load("game");
		Until(() => Printed("Clone): #attack"));
		var e = Near(0, 0.5f);
		// Strikes the nearest close enemy just after an attack has started; within 10 frames the
		// player must still have all three hearts.
		Key(Toward(e));
		EngineLoop.Frames(10);
		Assert.Equal(3, P.health);
		Assert.False(e);
		Assert.DoesNotContain(e, Root.enemies);
	}

	[Fact]
	public void GameOver_KeepsBestSavesAndRecords_ThenContinueRespawnsACleanGame()
	{
		Scene.Load("game");
		Until(() => Near(0, 0.5f) != null);
		Key(Toward(Near(0, 0.5f)));
		Until(() => Printed("PostGameIdleState::Begin"));
		InOrder(0, "Text Score: 100", "Heart0: #off", "Player: #death", "PostGameInitState::Begin");
		Assert.Equal(100, PlayerPrefs.GetInt("highScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("gamesPlayed"));
		Assert.Equal(new[] { 1 }, Root.userData.chains);
		// A sound is left playing and the sfx bus is muted before Return, so the restart is shown
		// to stop that sound and to play the coin with mute=False.
		Root.audioProvider.Play("sfxHitGrunt");
		Root.audioProvider.SetBusMute("sfx", true);
		int m = Scene.Mark();
		Key(KeyCode.Return);
		InOrder(m, "PostGameAdState::Begin", "KungFury.StartState.Begin", "Audio sfxGame: stop sfxHitGrunt",
			"play sfxCoinInsert volume=0.40 mute=False", "Text Score: 0", "Heart0: #on", "Player: #respawn");
		Assert.Empty(Root.enemies);
		Until(() => Printed("PostGameIdleState::Begin", m));
		// The second game ends without a kill: the best score stays 100, the count of games rises
		// to 2, and the chains list is empty.
		Assert.Equal(100, PlayerPrefs.GetInt("highScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("gamesPlayed"));
		Assert.Empty(Root.userData.chains);
		Scene.NoErrors();
	}

	[Theory]
	[InlineData(true, true, "material Hidden/KungFuryPP")]
	[InlineData(false, true, "plain")]
	[InlineData(true, false, "plain")]
	public void KungFuryPP_SetsMaterialEachFrameAndBlitsThroughItOnlyWhereSupported(bool imageEffects, bool shader, string blit)
	{
		var shared = typeof(KungFuryPP).GetField("sharedMaterial", BindingFlags.NonPublic | BindingFlags.Static);
		shared.SetValue(null, null); // one left by an earlier scene
		Load(() => { SystemInfo.supportsImageEffects = imageEffects; if (!shader) Scene.Find<KungFuryPP>().kungFuryPPShader = null; });
		var pp = Scene.Find<KungFuryPP>();
		try
		{
			var mat = (Material)shared.GetValue(null);
			for (int i = 0; i < 2; i++)
			{
				EngineLoop.Frames(1);
				Assert.Equal(blit, EngineLoop.lastBlit);
				if (blit == "plain") continue;
				// The expected fill is recomputed from Time.time after each frame and compared to
				// 5 decimal places, so the material must be updated on every frame.
				Assert.Equal(pp.warmFill + Mathf.Sin(Time.time * 1.33f) * 0.15f, mat.GetFloat("_ColorFill0"), 5);
				Assert.InRange(mat.GetFloat("_Saturation"), 0.85f, 1f);
				Assert.Equal(pp.scanlines, mat.GetFloat("_Scanlines"));
			}
			Scene.NoErrors();
		}
		finally { pp.enabled = false; } // drops the shared material, which outlives the scene here
	}
}
