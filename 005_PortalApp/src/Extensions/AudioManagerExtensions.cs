using Plugin.Maui.Audio;

namespace PortalApp.Extensions
{
    public static class AudioManagerExtensions
    {
        /// <summary>
        /// Plays the packaged chime; the player and its file stream are released when playback ends.
        /// </summary>
        public static async Task PlayChimeAsync(this IAudioManager audioManager)
        {
            var stream = await FileSystem.OpenAppPackageFileAsync("chime.mp3");
            var player = audioManager.CreatePlayer(stream);
            player.PlaybackEnded += (s, args) => { player.Dispose(); stream.Dispose(); };
            player.Play();
        }
    }
}
