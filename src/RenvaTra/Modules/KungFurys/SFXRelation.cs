using System;
using System.Collections.Generic;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// Sound IDs per enemy type, for one kind of attack outcome (hit or death).
	/// </summary>
	[Serializable]
	public class SFXRelation
	{
		public List<AttackInfo.SFXEnemyTypeRelation> relations = new List<AttackInfo.SFXEnemyTypeRelation> ();

		public string[] GetSFXFRelationsForEnemyType (Enemy.EnemyType type) {
			return relations.FindAll (r => r.enemyType == type).ConvertAll (r => r.soundID).ToArray ();
		}
	}
}
