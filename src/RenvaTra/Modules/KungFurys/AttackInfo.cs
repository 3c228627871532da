/*
 * Data asset describing one attack: its range, damage and animator trigger names, plus effect
 * prefabs, a fullscreen effect, time-scale settings, a force range for physics deaths and sound
 * ids. Enemy reads the hit and death triggers, the force range and the per-enemy-type sound
 * lookups when it is hit. The sound lookups are delegated to the hitSFXRelations and
 * deathSFXRelations objects.
 */
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.KungFurys
{
	public class AttackInfo : PRScriptableObject
	{
	    public float range = 1.0f;
	    public int damage = 1;

	    /// <summary>
	    ///  ACTION Triggers (i.g. timed with SFX
	    /// </summary>
	    public string attackTrigger = "#attack01";        
	    public string hitTrigger = "#hit01";         
	    public string deathTrigger = "#death01";
	    /// <summary>
	    /// Enemy switches to this trigger when a kill launches it with physics. It switches to
	    /// physicsDeathEndTrigger once its rigidbody sleeps.
	    /// </summary>
	    public string physicsDeathBeginTrigger = "#airborne"; 
	    public string physicsDeathEndTrigger = "#despawn";

	    /// <summary>
	    /// EFFECT Triggers (i.g. bloodSplat, etc.
	    /// </summary>
	    public List<EffectInfo> effects;

	    /// <summary>
	    /// FULLSCREEN Triggers
	    /// </summary>
	    public FullscreenEffectTrigger.TriggerType fullscreenEffect;

	    /// <summary>
	    /// TIMESLOW
	    /// </summary>
	    public float timeScale = 1.0f;
	    public float timeScaleDuration = 1.0f;	    		

	    /// <summary>
	    /// ENEMY PHYSICS
	    /// </summary>
	    public bool applyPhysics = false;
	    /// <summary>
	    /// Enemy picks x uniformly between minForce.x and maxForce.x and y between minForce.y and
	    /// maxForce.y. With the defaults, that is a horizontal impulse of 5 to 8 away from the
	    /// player and an upward impulse of 1 to 3.
	    /// </summary>
	    public Vector2 minForce = new Vector2( 5.0f, 1.0f );
	    public Vector2 maxForce = new Vector2( 8.0f, 3.0f );

	    /// <summary>
	    /// SOUNDS
	    /// </summary>
	    public string attackBeginSoundID = "sfxAtkMiss";
	    public string attackMissSoundID = "sfxPlayerMiss";
	    public SFXRelation hitSFXRelations;
	    public SFXRelation deathSFXRelations;


	    public override void OnValidation( OperationResultHandler pHandler )
	    {
        }

	    public string[] GetHitSFXIDForEnemyType( Enemy.EnemyType enemyType )
	    {
	        // Enemy loops over the returned array, so hitSFXRelations must be set; the same holds
	        // for deathSFXRelations below.
	        return hitSFXRelations.GetSFXFRelationsForEnemyType( enemyType );
	    }

	    public string[] GetDeathSFXIDForEnemyType( Enemy.EnemyType enemyType )
	    {
	        return deathSFXRelations.GetSFXFRelationsForEnemyType( enemyType );
	    }

        #region Struct definitions

        [System.Serializable]
	    public struct EffectInfo {
	        public Vector3 position;
	        public EffectPrefab prefab;
	    }

	    [System.Serializable]
	    public struct SFXEnemyTypeRelation
	    {
	        public Enemy.EnemyType enemyType;
	        public string soundID;

	        public SFXEnemyTypeRelation( Enemy.EnemyType enemyType, string soundID )
	        {
	            this.enemyType = enemyType;
	            this.soundID = soundID;
	        }
	    }

        #endregion
	}
}
