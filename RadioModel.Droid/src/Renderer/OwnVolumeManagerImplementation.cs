/*
 * Backs the media player's volume controls with Android's audio service: every read and write goes
 * straight to the music stream, so the player's controls and the phone's own volume keys change
 * one shared value.
 */
using Android.Content;
using Android.Media;
using Plugin.MediaManager.Abstractions;

namespace RadioModel.Droid.Renderer
{
    /// <summary>
    /// The player's volume is the phone's music stream.
    /// </summary>
    public class OwnVolumeManagerImplementation : IVolumeManager
    {
        /// <summary>
        /// Looked up from the application context on each use, so the class holds no state of its
        /// own.
        /// </summary>
        static AudioManager Audio => (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);

        public int CurrentVolume
        {
            get => Audio.GetStreamVolume(Stream.Music);
            // Flags 0: the level changes without showing the system volume panel.
            set => Audio.SetStreamVolume(Stream.Music, value, 0);
        }

        public int MaxVolume => Audio.GetStreamMaxVolume(Stream.Music);

        public bool Muted
        {
            get => Audio.IsStreamMute(Stream.Music);
            set => Audio.AdjustStreamVolume(Stream.Music, value ? Adjust.Mute : Adjust.Unmute, 0);
        }
    }
}
