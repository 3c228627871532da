/*
 * Runs the player's health, hits and attacks on its AnimatorStateMachine and its scene's enemy
 * list. Spawn and Respawn restore full health and clear states before playing an entry state.
 * GetHit counts health down, raises onHit and then starts either a timed invulnerability or the
 * death state. Attack picks a target and an attack, plays it and hands the hit to the enemy.
 * Update ticks down invulnerability and the slow-motion an attack can start.
 */
using System;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.AnimatorStateMachines;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// The player stands still and attacks left or right. attacks are ordered by range: the shortest
	/// one that reaches the nearest enemy in that direction is used, the last one on a miss.
	/// </summary>
	public class Player : PVMonoBehaviour
	{
		public KungFuryRoot scene;
		public AttackInfo[] attacks = new AttackInfo[0];

		public int maxHealth = 3;
		public int health;
		public bool isDead;
		public bool isInvulnerable;
		public float invulnerabilityDuration = 1.5f;

		public AttackInfo lastAttack;
		public Vector3 lastAttackPosition;
		public float lastAttackDirection;
		public float lastAttackDistance;

		public event PlayerEnemyDelegate onHit;
		public event PlayerDelegate onDeath;

		private AnimatorStateMachine animatorStateMachine;
		private float invulnerableTime;
		private float slowTime;

		protected override void OnValidation (OperationResultHandler pResultHandler) {
			animatorStateMachine = GetElement<AnimatorStateMachine> ();
			AssertTrue (attacks.Length > 0, "attacks");
		}

		public void Spawn (Action onComplete) { Begin ("#spawn", onComplete); }

		public void Respawn (Action onComplete) { Begin ("#respawn", onComplete); }

		void Begin (string state, Action onComplete) {
			health = maxHealth;
			isDead = false;
			isInvulnerable = false;
			slowTime = 0.0f;
			animatorStateMachine.ClearAll ();
			animatorStateMachine.ChangeState (state, onComplete);
		}

		public void GetHit (Enemy enemy) {
			// Hits while dead or invulnerable change nothing, so one enemy touch costs one heart
			// until invulnerableTime runs out.
			if (isDead || isInvulnerable) return;
			health--;
			scene.hud.healthDisplay.SetHealth (health);
			animatorStateMachine.ClearAll ();
			if (onHit != null) onHit (this, enemy);
			if (health <= 0) {
				isDead = true;
				// onDeath waits for the death animation.
				animatorStateMachine.ChangeState ("#death", delegate() { if (onDeath != null) onDeath (this); });
				return;
			}
			isInvulnerable = true;
			invulnerableTime = invulnerabilityDuration;
			animatorStateMachine.ChangeState ("#hit");
		}

		/// <summary>
		/// direction: -1 left, 1 right.
		/// </summary>
		public void Attack (int direction) {
			if (isDead) return;
			Vector3 position = transform.localPosition;
			Enemy target = null;
			float distance = float.MaxValue;
			foreach (Enemy e in scene.enemies) {
				// Signed distance along the attack direction. With the player at x 1 and an enemy
				// at x -2, attacking left (-1) gives (-2-1)*-1 = 3; attacking right gives -3, so
				// that enemy is skipped.
				float d = (e.transform.localPosition.x - position.x) * direction;
				if (e.health > 0 && d >= 0.0f && d < distance) {
					distance = d;
					target = e;
				}
			}
			// With attacks ordered shortest range first, Find gives the shortest one that reaches.
			// With no enemy, distance stays float.MaxValue and the last attack is used. For
			// example, with ranges 1, 2.5 and 4, distance 3 picks range 4; distance 5 also falls
			// back to range 4, and the next line drops the target as a miss.
			AttackInfo attack = Array.Find (attacks, a => a.range >= distance) ?? attacks[attacks.Length - 1];
			if (distance > attack.range) target = null;

			lastAttack = attack;
			lastAttackPosition = position;
			lastAttackDirection = direction;
			lastAttackDistance = target != null ? distance : 0.0f;

			// Mirrors the object to face the attack direction.
			transform.localScale = new Vector3 (direction, 1.0f, 1.0f);
			animatorStateMachine.ClearAll ();
			animatorStateMachine.ChangeState (attack.attackTrigger);
			scene.audioProvider.Play (attack.attackBeginSoundID);
			if (target == null) {
				scene.audioProvider.Play (attack.attackMissSoundID);
				return;
			}

			Vector3 at = target.transform.localPosition;
			foreach (AttackInfo.EffectInfo effect in attack.effects) {
				EffectPrefab fx = Instantiate (effect.prefab);
				fx.transform.SetParent (scene.transform);
				fx.transform.localPosition = at + new Vector3 (effect.position.x * direction, effect.position.y, effect.position.z);
			}
			if (attack.timeScaleDuration > 0.0f && attack.timeScale != 1.0f) {
				Time.timeScale = attack.timeScale;
				slowTime = attack.timeScaleDuration;
			}
			target.Hit (attack);
		}

		void Update () {
			// The countdown runs only while invulnerable and uses scaled game time.
			if (isInvulnerable && (invulnerableTime -= Time.deltaTime) <= 0.0f) isInvulnerable = false;
			// The slow-down lasts its duration in real time.
			if (slowTime > 0.0f && (slowTime -= Time.deltaTime / Mathf.Max (Time.timeScale, 0.01f)) <= 0.0f)
				Time.timeScale = 1.0f;
		}
	}
}
