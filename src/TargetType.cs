/*
 * The kinds of target: the player, an obstacle or an enemy.
 */
namespace Dalvavex
{
    public enum TargetType
    {
        Player, Obstacle, Enemy
    }
}
