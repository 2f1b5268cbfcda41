// Stand-in for Plugin.Maui.Audio's IAudioManager, AudioManager and player: no sound device here,
// so a player plays nothing and its playback ends at once.
namespace Plugin.Maui.Audio;

public interface IAudioPlayer : IDisposable
{
    event EventHandler PlaybackEnded;
    void Play();
}

public interface IAudioManager
{
    IAudioPlayer CreatePlayer(Stream audioStream);
}

public class AudioManager : IAudioManager
{
    public IAudioPlayer CreatePlayer(Stream audioStream) => new AudioPlayer();

    sealed class AudioPlayer : IAudioPlayer
    {
        public event EventHandler PlaybackEnded;
        public void Play() => PlaybackEnded?.Invoke(this, EventArgs.Empty);
        public void Dispose() { }
    }
}
