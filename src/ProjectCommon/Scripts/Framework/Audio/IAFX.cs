/*
 * A sound effect that can be played with a loop argument, paused and stopped.
 */
namespace VeldaTix.Framework.Audio
{
    public interface IAFX
    {
        void Play(int loop);

        void Pause();

        void Stop();
    }
}
