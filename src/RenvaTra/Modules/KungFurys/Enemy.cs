/*
 * Runs one enemy's behaviour each LateUpdate. When not in cooldown, it runs toward the player
 * until within the move distances, then idles and counts down to an "#attack" whose completion
 * damages the player if still in range. Hit handles damage, sounds and fullscreen effects, and
 * then either a death (animated or physics-driven) or a non-lethal reaction (teleport, glide or
 * hit animation). The cooldown flag is the shared gate: attacks, hits and glides set it, and
 * animation callbacks or the end of a glide clear it. Expected order: validation caches
 * components, Initialize supplies the player, Reset prepares reuse, and SetTimeSinceStart and
 * SetDifficulty set the timings and speeds.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.AnimatorStateMachines;
using System;
using System.Collections.Generic;

namespace RenvaTra.Modules.KungFurys
{
    public class Enemy : PVMonoBehaviour, IDisposable
    {
        public enum EnemyType
        {
            Grunt,
            Officer,
            Ninja,
            Robot,
            RedNinja // Only for training
        }

        // Components
        private AnimatorStateMachine animatorStateMachine;
        /// <summary>
        /// Assigned in Initialize; until then LateUpdate returns immediately.
        /// </summary>
        private Player player;

        // Definitions
        public EnemyType type;

        // State variables
        private MoveState moveState;
        /// <summary>
        /// While true, LateUpdate skips movement and attacks and only advances a glide or a physics
        /// death.
        /// </summary>
        private bool cooldown;
        /// <summary>
        /// The last attack that landed; its triggers pick the hit and death animations, and
        /// LateUpdate reads its physics-death end trigger later.
        /// </summary>
        private AttackInfo hitBy;
        private bool physicsDeathTriggered;
        private bool physicsDeathComplete;

        // Training override
        public bool teleportWhenHit;
        /// <summary>
        /// Count of teleports since Reset. It indexes teleportOffsets and is matched against
        /// teleportRandomDirectionOnIndexes.
        /// </summary>
        private int teleports;
        public float trainingTime;

        // Timing
        private float attackTime;
        private float currentAttackDelay;
        private float currentAttackCooldown;
        /// <summary>
        /// Zero until SetDifficulty runs, so the enemy cannot advance before then.
        /// </summary>
        private float currentMoveSpeedX;
        private float currentMoveSpeedY;

        // Effects
        public FullscreenEffectTrigger.TriggerType fullscreenEffectOnDeath;
        private AudioTrigger audioTrigger;
        private FullscreenEffectTrigger fullscreenEffectTrigger;
        
        // Glide on hit
        public bool glideWhenHit;
        private float glideDuration;
        private float glideTime;

        // Effects prefab (blood spratters, etc.)
        private ParticleSystem[] particleSystems;

        // Exposed components
        public int health = 1;
        public int maxHealth = 1;
        public int points = 100;
        /// <summary>
        /// Successive teleports use successive entries, and the last entry is reused once they run
        /// out.
        /// </summary>
        public float[] teleportOffsets = new float[0];
        public List<int> teleportRandomDirectionOnIndexes = new List<int>();
        public bool applyPhysics = true;
        public float moveSpeedX = 2.0f;
        public float moveSpeedY = 1.0f;
        /// <summary>
        /// Thresholds used by IsInPosition and MoveTowardsPlayer; an axis within its threshold does
        /// not move.
        /// </summary>
        public float moveToXDistance = 0.5f;
        public float moveToYDistance = 0.1f;
        /// <summary>
        /// Scales attack delay and cooldown at the start of training, fading to the plain values by
        /// trainingTime.
        /// </summary>
        public float trainingAttackModifier = 1.0f;
        public float difficultyMoveSpeedModifier = 1.0f;
        public float attackDelay = 1.0f;
        public float attackCooldown = 1.0f;
        /// <summary>
        /// Checked only on the x axis, when the attack animation finishes.
        /// </summary>
        public float attackRange = 1.0f;
        public float glideDistanceWhenHit = 1.0f;
        public float glideAttackDistanceMultiplier = 0.25f;
        public float glideDurationWhenHit = 0.5f;
        private Vector3 glideStartPosition = Vector3.zero;
        private Vector3 glideEndPosition = Vector3.zero;

        // Delegates
        public EnemyDelegate onDeath;
        public EnemyDelegate onDeathComplete;

        public void Dispose()
        {
            Destroy( gameObject );
        }

        protected override void OnValidation( OperationResultHandler pResultHandler )
        {
            animatorStateMachine = GetElement<AnimatorStateMachine>();
            audioTrigger = GetElement<AudioTrigger>();
            fullscreenEffectTrigger = GetElement<FullscreenEffectTrigger>();
            if ( teleportWhenHit && teleportOffsets.Length < 1 )
            {
                pResultHandler( new OperationResultMessage()
                {
                    source = this,
                    message = "teleportOffsets needs entries when teleportWhenHit == true"
                } );
            }
            particleSystems = GetComponentsInChildren<ParticleSystem>( true );
        } // OnValidation()

        /// <summary>
        /// The audio triggers are refreshed here; GetComponentsInChildren without true skips
        /// inactive children.
        /// </summary>
        public void Initialize( KungFuryRoot scene )
        {
            player = scene.player;
            moveState = MoveState.None;
            attackTime = attackCooldown;

            AudioTrigger[] audioTriggers = transform.GetComponentsInChildren<AudioTrigger>();
            foreach ( var t in audioTriggers )
                t.UpdateWith( scene.audioProvider );
        }

        /// <summary>
        /// Restores a reused enemy to its starting state. Making the rigidbody kinematic again
        /// undoes a previous physics death.
        /// </summary>
        public void Reset()
        {
            teleports = 0;
            health = maxHealth;
            moveState = MoveState.None;
            cooldown = false;
            physicsDeathTriggered = false;
            physicsDeathComplete = false;
            // Uses the plain attackDelay; a later SetTimeSinceStart replaces it with the
            // training-adjusted value.
            attackTime = attackDelay;
            animatorStateMachine.ClearAll();
            animatorStateMachine.SetState( "#reset" );
            rigidbody.isKinematic = true;
            onDeath = null;
            onDeathComplete = null;
            hitBy = null;

            // Clear children effects
            foreach ( var effect in particleSystems )
                effect.Clear();
        }

        public void SetTimeSinceStart( float timeSinceStart )
        {
            // Example: attackDelay 1, modifier 2, trainingTime 10 and 5 seconds in give trainingT
            // 0.5, so the delay is Lerp(2, 1, 0.5) = 1.5. After 10 seconds it equals attackDelay.
            float trainingT = Mathf.Clamp01( timeSinceStart / trainingTime );
            currentAttackDelay = Mathf.Lerp( attackDelay * trainingAttackModifier, attackDelay, trainingT );
            currentAttackCooldown = Mathf.Lerp( attackCooldown * trainingAttackModifier, attackCooldown, trainingT );

            attackTime = currentAttackDelay;
        }

        public void SetDifficulty( float difficulty )
        {
            // Mathf.Lerp clamps difficulty to 0..1. With moveSpeedX 2, a modifier of 1.5 and
            // difficulty 0.5, the speed is Lerp(2, 3, 0.5) = 2.5.
            currentMoveSpeedX = Mathf.Lerp( moveSpeedX, moveSpeedX * difficultyMoveSpeedModifier, difficulty );
            currentMoveSpeedY = Mathf.Lerp( moveSpeedY, moveSpeedY * difficultyMoveSpeedModifier, difficulty );
        }

        public void Hit( AttackInfo incomingAttack )
        {
            hitBy = incomingAttack;
            moveState = MoveState.None;
            // Halts LateUpdate behaviour until the hit reaction releases it; an attack still playing is dropped.
            cooldown = true;
            animatorStateMachine.ClearAll();

            // Play hit sound
            string[] hitSoundEffect = incomingAttack.GetHitSFXIDForEnemyType( type );
            // The hit sound plays even when health is already 0, and the cooldown is set anyway.
            for ( int i = 0; i < hitSoundEffect.Length; i++ )
                audioTrigger.PlayAudio( hitSoundEffect[i] );

            // Check if hit kills the enemy
            if ( health > 0 )
            {
                health--;
                if ( health == 0 )
                {
                    // NONE means use the fullscreen effect of the player's last attack.
                    if ( fullscreenEffectOnDeath == FullscreenEffectTrigger.TriggerType.NONE )
                        fullscreenEffectTrigger.TriggerFullscreenEffect( player.lastAttack.fullscreenEffect );
                    else
                        fullscreenEffectTrigger.TriggerFullscreenEffect( fullscreenEffectOnDeath );

                    // Play death sound
                    string[] deathSoundEffect = incomingAttack.GetDeathSFXIDForEnemyType( type );
                    for ( int i = 0; i < deathSoundEffect.Length; i++ )
                        audioTrigger.PlayAudio( deathSoundEffect[i] );

                    // Fires before the death animation or physics launch starts.
                    onDeath( this );
                    if ( incomingAttack.applyPhysics && applyPhysics )
                    {
                        // Apply physics
                        Vector3 playerPosition = player.transform.localPosition;
                        Vector3 position = transform.localPosition;
                        // Pushes away from the player: a player on the left gives +1, a push to
                        // the right.
                        float directionX = playerPosition.x < position.x ? 1 : -1;
                        Vector3 forceX = Vector3.right * UnityEngine.Random.Range( hitBy.minForce.x, hitBy.maxForce.x ) * directionX;
                        Vector3 forceY = Vector3.up * UnityEngine.Random.Range( hitBy.minForce.y, hitBy.maxForce.y );

                        // The rigidbody turns dynamic, and LateUpdate then waits for it to sleep
                        // before finishing the death.
                        rigidbody.isKinematic = false;
                        rigidbody.collider.enabled = true;
                        rigidbody.AddForce( forceX + forceY, ForceMode.Impulse );

                        physicsDeathTriggered = true;
                        // No completion callback here; onDeathComplete is raised later from
                        // LateUpdate's physics-death branch.
                        animatorStateMachine.ChangeState( hitBy.physicsDeathBeginTrigger );
                    }
                    else
                        animatorStateMachine.ChangeState( hitBy.deathTrigger, delegate () { if ( onDeathComplete != null ) onDeathComplete( this ); } );
                }
                else
                {
                    fullscreenEffectTrigger.TriggerFullscreenEffect( player.lastAttack.fullscreenEffect );

                    // Teleport?
                    if ( teleportWhenHit )
                    {
                        // Min keeps the index in range: with offsets {1, 2}, the third teleport
                        // (teleports 2) uses 2.
                        float teleportOffset = teleportOffsets[Mathf.Min( teleports, teleportOffsets.Length - 1 )];
                        Vector3 position = transform.localPosition;
                        // Lands on the far side of the attack point. An attack at x 0, an enemy at
                        // -1 and an offset of 2 move the enemy to x 2.
                        float direction = ( position.x - player.lastAttackPosition.x ) < 0.0f ? 1.0f : -1.0f;
                        if ( teleportRandomDirectionOnIndexes.Contains( teleports ) )
                            direction = UnityEngine.Random.value > 0.5f ? 1.0f : -1.0f;
                        position.x = player.lastAttackPosition.x + ( direction * teleportOffset );

                        transform.localPosition = position;

                        FacePlayer();

                        // Only this callback ends the cooldown after a teleport; teleports grows
                        // after the state change is requested.
                        animatorStateMachine.ChangeState( "#teleport", delegate () { moveState = MoveState.Idle; cooldown = false; } );
                        teleports++;
                    }
                    else
                    {
                        if ( glideWhenHit )
                        {
                            // The distance grows with the attack's reach. A base of 1 plus an
                            // attack distance of 2 times 0.25 glides 1.5 units in the attack's
                            // direction.
                            Glide( player.lastAttackDirection * ( glideDistanceWhenHit + player.lastAttackDistance * glideAttackDistanceMultiplier ), glideDurationWhenHit );
                        }

                        // When gliding, the callback leaves cooldown set; the glide branch in
                        // LateUpdate clears it when the glide ends.
                        animatorStateMachine.ChangeState( hitBy.hitTrigger, delegate () { if ( !glideWhenHit ) cooldown = false; } );
                    }
                }
            }
        }

        /// <summary>
        /// Moves along x only, over duration seconds, driven frame by frame from LateUpdate.
        /// </summary>
        public void Glide( float distance, float duration )
        {
            // Can't glide while dead
            if ( health <= 0 || physicsDeathTriggered ) return; 

            animatorStateMachine.ClearAll();
            animatorStateMachine.ChangeState( "#glide" );

            cooldown = true;

            moveState = MoveState.Gliding;
            glideStartPosition = transform.localPosition;
            glideEndPosition = glideStartPosition + Vector3.right * distance;
            glideDuration = duration;
            glideTime = 0.0f;
        }

        public float GetXDistanceToPlayer() {
            Vector3 position = transform.localPosition;
            Vector3 playerPosition = player.transform.localPosition;
            return Mathf.Abs( position.x - playerPosition.x );
        }

        public float GetYDistanceToPlayer() {
            Vector3 position = transform.localPosition;
            Vector3 playerPosition = player.transform.localPosition;
            return Mathf.Abs( position.y - playerPosition.y );
        }

        bool IsInPosition()
        {
            // Both axes must be within their move thresholds; a player far above but level in x
            // still counts as out of position.
            return ( GetXDistanceToPlayer() <= moveToXDistance ) && ( GetYDistanceToPlayer() <= moveToYDistance );
        }

        bool IsWithinRange()
        {
            return GetXDistanceToPlayer() <= attackRange;
        }

        void UpdateZPosition()
        {
            Vector3 position = transform.localPosition;
            // z follows y: a y of 2 gives a z of 0.02, so z order tracks vertical position.
            position.z = position.y * 0.01f;
            transform.localPosition = position;
        }

        void MoveTowardsPlayer()
        {
            Vector3 position = transform.localPosition;
            Vector3 playerPosition = player.transform.localPosition;

            // Move X
            float xDistance = Mathf.Abs( position.x - playerPosition.x );
            // Each axis steps independently at its own speed. At speed 2 and 60 fps that is about
            // 0.033 per frame, so the enemy can overshoot by at most one step.
            if ( xDistance > moveToXDistance )
            {
                float direction = playerPosition.x > position.x ? 1.0f : -1.0f;
                position.x += direction * currentMoveSpeedX * Time.deltaTime;
            }

            // Move Y
            float yDistance = Mathf.Abs( position.y - playerPosition.y );
            if ( yDistance > moveToYDistance )
            {
                float direction = playerPosition.y > position.y ? 1.0f : -1.0f;
                position.y += direction * currentMoveSpeedY * Time.deltaTime;
            }

            transform.localPosition = position;
        }

        void FacePlayer() {

            Vector3 position = transform.localPosition;
            Vector3 playerPosition = player.transform.localPosition;
            // Mirrors the sprite through the sign of x scale: +1 when the player is to the right.
            transform.localScale = new Vector3( ( position.x < playerPosition.x ) ? 1 : -1, 1.0f, 1.0f );

        }

        void LateUpdate()
        {
            if ( player == null ) return;
            // Once the player is dead, living enemies switch to idle once and do nothing more.
            if ( player.isDead && health > 0 )
            {
                if ( moveState != MoveState.Idle )
                {
                    moveState = MoveState.Idle;
                    animatorStateMachine.ClearAll();
                    animatorStateMachine.ChangeState( "#idle" );
                }
                return;
            }

            // Runs every frame, even during cooldown, so gliding and launched enemies keep their z
            // in step with y.
            UpdateZPosition();
            if ( !cooldown )
            {
                // Are we in position?
                if ( IsInPosition() )
                {
                    if ( moveState != MoveState.Idle )
                    {
                        moveState = MoveState.Idle;
                        animatorStateMachine.ClearAll();
                        animatorStateMachine.ChangeState( "#idle" );
                    }

                    // Running resets this timer, so the first attack comes currentAttackDelay
                    // after arriving and later attacks come currentAttackCooldown apart.
                    attackTime -= Time.deltaTime;
                    if ( attackTime <= 0.0f )
                    {
                        attackTime = currentAttackCooldown;

                        // Against an invulnerable player the timer still reloads but no attack
                        // starts.
                        if ( !player.isInvulnerable )
                        {
                            cooldown = true;
                            animatorStateMachine.ClearAll();
                            animatorStateMachine.ChangeState( "#attack", delegate ()
                            {
                                // Range and invulnerability are checked again at the end of the
                                // animation, since the player may have moved or become
                                // invulnerable since it started.
                                if ( IsWithinRange() && !player.isInvulnerable )
                                    player.GetHit( this );

                                cooldown = false;
                            } );
                        }
                    }
                }
                else
                {
                    if ( moveState != MoveState.Running )
                    {
                        moveState = MoveState.Running;
                        animatorStateMachine.ClearAll();
                        animatorStateMachine.ChangeState( "#run" );
                    }

                    MoveTowardsPlayer();
                    attackTime = currentAttackDelay;
                }

                FacePlayer();
            }
            else if ( moveState == MoveState.Gliding )
            {
                // glideTime advances after its use, so the first frame sits at the start. Cooldown
                // clears on the frame t reaches 1.
                float t = Mathf.Clamp01( glideTime / glideDuration );
                transform.localPosition = Vector3.Lerp( glideStartPosition, glideEndPosition, t );
                glideTime += Time.deltaTime;
                if ( t == 1.0f ) cooldown = false;
            }
            else if ( physicsDeathTriggered && !physicsDeathComplete )
            {     
                // The death finishes only when the physics engine puts the rigidbody to sleep.
                if ( rigidbody.IsSleeping() )
                    physicsDeathComplete = true;
                // Setting physicsDeathComplete makes this branch false from the next frame, so the
                // end trigger is requested once.
                if ( physicsDeathComplete )
                    animatorStateMachine.ChangeState( hitBy.physicsDeathEndTrigger, delegate () { if ( onDeathComplete != null ) onDeathComplete( this ); } );
            }
        }

        #region Types

        private enum MoveState
        {
            /// <summary>
            /// Hit and Reset set None, so the next idle or run branch always replays its animation.
            /// </summary>
            None,
            Idle,
            Running,
            Gliding
        }

        #endregion
    } // Public class Enemy
}
