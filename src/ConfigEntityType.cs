/*
 * Kinds of value a config entry holds: true or false, or a number.
 */
namespace Dalvavex
{
    public enum ConfigEntityType
    {
        Bool, Float
    }
}
