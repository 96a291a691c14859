/*
 * Contract for types that can be given an object of type T through Attach.
 */
namespace Dalvavex
{
    public interface IAttachable<T>
    {
        void Attach(T attached);
    }
}
