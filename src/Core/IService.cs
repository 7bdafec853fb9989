/*
 * Declares a three-method contract for components that can be initialised, started and stopped.
 */
namespace TTManager.Core
{
    public interface IService
    {
        void Init();
        void Start();
        void Stop();
    }
}
