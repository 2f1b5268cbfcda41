// Stand-in for Plugin.Maui.Audio's IAudioManager, AudioManager and player: no sound device here,
// so a player plays nothing.
namespace Plugin.Maui.Audio;

public interface IAudioPlayer
{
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
        public void Play() { }
    }
}
