using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	/// <summary>
	/// Spawns enemies from both sides, faster and more of them as time goes on, turns the attack keys
	/// into attacks and scores the kills. A chain is the kills between two hits on the player.
	/// </summary>
	public class GamePlayState : KungFuryState
	{
		const float SPAWN_DISTANCE = 7.0f;
		const float FULL_DIFFICULTY_TIME = 90.0f;

		private KungFuryInput input = new KungFuryInput ();
		private float time;
		private float spawnTimer = 1.0f;
		private int chain;
		private List<int> chains = new List<int> ();

		public override void Begin () {
			Debug.Log ("KungFury.GamePlayState.Begin");
			scene.player.onHit += OnPlayerHit;
			scene.player.onDeath += OnPlayerDeath;
		}

		public override void Update () {
			if (scene.player.isDead) return;
			time += Time.deltaTime;
			float difficulty = Mathf.Clamp01 (time / FULL_DIFFICULTY_TIME);

			spawnTimer -= Time.deltaTime;
			if (spawnTimer <= 0.0f && scene.enemies.Count < Mathf.Lerp (2, 6, difficulty)) {
				spawnTimer = Mathf.Lerp (3.0f, 1.0f, difficulty);
				Spawn (difficulty);
			}

			if (input.Left.WasPressed) scene.player.Attack (-1);
			else if (input.Right.WasPressed) scene.player.Attack (1);
		}

		public override void End () {
			scene.player.onHit -= OnPlayerHit;
			scene.player.onDeath -= OnPlayerDeath;
		}

		void Spawn (float difficulty) {
			// One more enemy kind every 20 seconds, in the order of the root's prefabs.
			int kinds = Mathf.Min (scene.enemyPrefabs.Length, 1 + (int)(time / 20.0f));
			Enemy prefab = scene.enemyPrefabs[Random.Range (0, kinds)];
			float side = Random.value < 0.5f ? -1.0f : 1.0f;
			Vector3 position = scene.player.transform.localPosition + new Vector3 (side * SPAWN_DISTANCE, Random.Range (-0.5f, 0.5f), 0.0f);

			Enemy enemy = scene.SpawnEnemy (prefab, position);
			enemy.SetDifficulty (difficulty);
			enemy.SetTimeSinceStart (time);
			enemy.onDeath = OnEnemyDeath;
			enemy.onDeathComplete = scene.DespawnEnemy;
		}

		void OnEnemyDeath (Enemy enemy) {
			userData.score += enemy.points;
			scene.hud.scoreLabel.SetValue (userData.score);
			chain++;
		}

		void OnPlayerHit (Player player, Enemy enemy) {
			EndChain ();
		}

		void OnPlayerDeath (Player player) {
			EndChain ();
			userData.chains = chains.ToArray ();
			userData.highScore = Mathf.Max (userData.highScore, userData.score);
			userData.ApproximateGamesPlayed++;
			userData.Save ();
			ChangeState (new PostGameInitState ());
		}

		void EndChain () {
			if (chain > 0) chains.Add (chain);
			chain = 0;
		}
	}
}
