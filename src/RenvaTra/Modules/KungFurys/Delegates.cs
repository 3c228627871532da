/*
 * Callback signatures for events about an enemy, a player, or a player and an enemy together.
 */
using RenvaTra.Modules.KungFurys;

namespace RenvaTra.Modules.KungFurys
{
    public delegate void EnemyDelegate(Enemy enemy);
    public delegate void PlayerDelegate(Player player);
    public delegate void PlayerEnemyDelegate(Player player, Enemy enemy);
}
