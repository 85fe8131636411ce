/*
 * Contract for components that can be started, stopped and asked whether they are running.
 */
namespace Pelronix.Tests.Pult
{
    public interface IStartStop
    {
        bool IsRunning { get; }

        void Start();

        void Stop();
    }
}
