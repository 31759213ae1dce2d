// Stand-in for Plugin.MediaManager (not served here): the player the app drives. It plays no
// sound; it reports what a player would for what it was asked to play: a stream URL loads, then
// plays if the server answers and fails if not; a local MP3 file plays with the length its first
// frame header gives. Position runs with the clock while playing. The notification and volume
// managers are the ones the app hands in.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.MediaManager.Abstractions;

namespace Plugin.MediaManager.Abstractions
{
    public enum MediaPlayerStatus { Stopped, Paused, Playing, Loading, Failed }

    public class MediaFile
    {
        public MediaFile(string url, string title)
        {
            Url = url;
            Title = title;
        }

        public string Url { get; }
        public string Title { get; }
    }

    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(MediaPlayerStatus status) => Status = status;
        public MediaPlayerStatus Status { get; }
    }

    public interface IMediaNotificationManager
    {
        void StartNotification(MediaFile mediaFile);
        void UpdateNotifications(MediaFile mediaFile, MediaPlayerStatus status);
        void StopNotifications();
    }

    public interface IVolumeManager
    {
        int CurrentVolume { get; set; }
        int MaxVolume { get; }
        bool Muted { get; set; }
    }

    public interface IMediaManager
    {
        event EventHandler<StatusChangedEventArgs> StatusChanged;
        MediaPlayerStatus Status { get; }
        MediaFile CurrentFile { get; }
        TimeSpan Position { get; }
        TimeSpan Duration { get; }
        IMediaNotificationManager MediaNotificationManager { get; set; }
        IVolumeManager VolumeManager { get; set; }
        Task Play(MediaFile mediaFile);
        Task PlayPause();
        Task Stop();
        Task Seek(TimeSpan position);
    }
}

namespace Plugin.MediaManager
{
    public static class CrossMediaManager
    {
        public static IMediaManager Current { get; } = new MediaManagerImplementation();
    }

    class MediaManagerImplementation : IMediaManager
    {
        static readonly HttpClient http = new HttpClient();
        static readonly int[] Mp3Kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
        TimeSpan offset;
        DateTime playingSince;

        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public MediaPlayerStatus Status { get; private set; }
        public MediaFile CurrentFile { get; private set; }
        public TimeSpan Duration { get; private set; }
        public IMediaNotificationManager MediaNotificationManager { get; set; }
        public IVolumeManager VolumeManager { get; set; }

        public TimeSpan Position
        {
            get
            {
                var position = Status == MediaPlayerStatus.Playing ? offset + (DateTime.UtcNow - playingSince) : offset;
                // Past the end of a file the stub stays Playing with Position held at Duration,
                // while a real player reaches the end and leaves the Playing status.
                return Duration > TimeSpan.Zero && position > Duration ? Duration : position;
            }
        }

        public async Task Play(MediaFile mediaFile)
        {
            CurrentFile = mediaFile;
            offset = TimeSpan.Zero;
            Duration = TimeSpan.Zero;
            SetStatus(MediaPlayerStatus.Loading);
            try
            {
                // A path that exists on disk is taken as a local file and anything else is fetched
                // as a URL, where only the response's status is checked and not whether the body
                // holds audio; a real player fails on content it cannot decode.
                if (File.Exists(mediaFile.Url))
                    Duration = Mp3Duration(mediaFile.Url);
                else
                    using (var response = await http.GetAsync(mediaFile.Url, HttpCompletionOption.ResponseHeadersRead))
                        response.EnsureSuccessStatusCode();
            }
            catch (Exception)
            {
                if (CurrentFile == mediaFile)
                    SetStatus(MediaPlayerStatus.Failed);
                return;
            }
            // A file asked for while this one loaded has taken the player over.
            if (CurrentFile == mediaFile)
                Resume();
        }

        public Task PlayPause()
        {
            if (Status == MediaPlayerStatus.Playing)
            {
                offset = Position;
                SetStatus(MediaPlayerStatus.Paused);
            }
            else if (Status == MediaPlayerStatus.Paused)
                Resume();
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            offset = TimeSpan.Zero;
            SetStatus(MediaPlayerStatus.Stopped);
            return Task.CompletedTask;
        }

        public Task Seek(TimeSpan position)
        {
            offset = position;
            playingSince = DateTime.UtcNow;
            return Task.CompletedTask;
        }

        void Resume()
        {
            playingSince = DateTime.UtcNow;
            SetStatus(MediaPlayerStatus.Playing);
        }

        void SetStatus(MediaPlayerStatus status)
        {
            Status = status;
            if (status == MediaPlayerStatus.Playing)
                MediaNotificationManager?.StartNotification(CurrentFile);
            else if (status == MediaPlayerStatus.Paused)
                MediaNotificationManager?.UpdateNotifications(CurrentFile, status);
            else if (status != MediaPlayerStatus.Loading)
                MediaNotificationManager?.StopNotifications();
            StatusChanged?.Invoke(this, new StatusChangedEventArgs(status));
        }

        // Length of a constant-bitrate MPEG-1 Layer III file from its first frame header; zero when
        // the file holds no such header.
        static TimeSpan Mp3Duration(string path)
        {
            var bytes = File.ReadAllBytes(path);
            for (var i = 0; i + 2 < bytes.Length; i++)
            {
                var bitrate = bytes[i + 2] >> 4;
                if (bytes[i] == 0xFF && (bytes[i + 1] & 0xFE) == 0xFA && bitrate > 0 && bitrate < 15)
                    return TimeSpan.FromSeconds((bytes.Length - i) * 8.0 / (Mp3Kbps[bitrate] * 1000));
            }
            return TimeSpan.Zero;
        }
    }
}
