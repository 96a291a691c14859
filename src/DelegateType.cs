/*
 * A callback type that takes no arguments and returns nothing.
 */
namespace Dalvavex
{
    public delegate void DelegateType();
}
