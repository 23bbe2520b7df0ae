/*
 * Lets a running action be stopped early and clean up.
 */
namespace Dranera.Unity.Actions
{
    public interface ITerminated
    {
        void Terminate();
    }
}
