/*
 * One saved recording in the recordings list, which also drives the recording player popup. It
 * plays its file on the shared media player and checks whether that player still holds its own
 * file. While playing, it refreshes the position and length once a second, and the slider both
 * shows the position and seeks. Deleting asks first, stops playback, removes the file and the
 * database row, then reloads the list and closes the popup.
 */
using System;
using System.IO;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.MediaManager.Abstractions;
using RadioModel.Interfaces;
using RadioModel.Models;
using RadioModel.Services;
using Xamarin.Forms;

namespace RadioModel.ViewModels
{
    /// <summary>
    /// A recording in the list, and its player in the recording popup.
    /// </summary>
    public class RadioRecordItemViewModel : RadioRecorded
    {
        #region Services
        readonly NavigationService navigationService = new NavigationService();
        readonly DialogService dialogService = new DialogService();
        readonly TranslateExtension translate = new TranslateExtension();
        #endregion

        #region Attributes
        /// <summary>
        /// The file this item last handed to the player. It is compared by reference with the
        /// player's current file, so playback started by another item or by a station never counts
        /// as this one's.
        /// </summary>
        MediaFile mediaFile;
        bool isPlaying;
        /// <summary>
        /// True while ShowPosition writes the slider, so its own update isn't taken as a seek by
        /// the user.
        /// </summary>
        bool isShowingPosition;
        /// <summary>
        /// Generation number of the position timer; only the timer started under the current value
        /// keeps running.
        /// </summary>
        int positionTimer;
        string currentTimeString = "00:00";
        string maxTimeString = "00:00";
        double sliderBarValue;
        #endregion

        #region Properties
        static IMediaManager Player => MediaManagerService.MediaManager;

        bool IsThisRecording => mediaFile != null && Player.CurrentFile == mediaFile;

        public bool IsPlaying
        {
            get => isPlaying;
            set => Set(ref isPlaying, value);
        }

        public string CurrentTimeString
        {
            get => currentTimeString;
            set => Set(ref currentTimeString, value);
        }

        public string MaxTimeString
        {
            get => maxTimeString;
            set => Set(ref maxTimeString, value);
        }

        /// <summary>
        /// Position as a share of the length; a value the user sets seeks there.
        /// </summary>
        public double SliderBarValue
        {
            get => sliderBarValue;
            set
            {
                // Seeks only on a real change that doesn't come from ShowPosition, and only while
                // this recording is loaded; for example, 0.5 on a 4:00 file seeks to 2:00.
                if (Set(ref sliderBarValue, value) && !isShowingPosition && IsThisRecording)
                    Player.Seek(TimeSpan.FromTicks((long)(Player.Duration.Ticks * value)));
            }
        }
        #endregion

        #region Commands
        public ICommand CommandOpenRecRadio
        {
            get
            {
                return new RelayCommand(OpenRecRadioAction);
            }
        }

        public ICommand CommandPlayRecRadio
        {
            get
            {
                return new RelayCommand(PlayRecRadioAction);
            }
        }

        public ICommand CommandShareRecRadio
        {
            get
            {
                return new RelayCommand(() => DependencyService.Get<IShareService>().ShareFile(RecName, RecPath));
            }
        }

        public ICommand CommandDeleteRecRadio
        {
            get
            {
                return new RelayCommand(DeleteRecRadioAction);
            }
        }
        #endregion

        #region Methods
        async void OpenRecRadioAction()
        {
            // The popup works on the selected item, so it is set before navigating.
            MainViewModel.GetInstance().RadioRecord.RadioRecordSelected = this;
            await navigationService.Navigate("PlayerRecordPopup");
        }

        async void PlayRecRadioAction()
        {
            // If the same file is loaded and not stopped, this toggles play and pause; otherwise a
            // new media file starts from the beginning, for example after the player has moved on
            // to a station.
            if (IsThisRecording && Player.Status != MediaPlayerStatus.Stopped)
                await Player.PlayPause();
            else
            {
                mediaFile = new MediaFile(RecPath, RecName);
                await Player.Play(mediaFile);
            }
            // Read after the await, so it reflects the state the toggle or the new play left
            // behind.
            IsPlaying = IsThisRecording && Player.Status == MediaPlayerStatus.Playing;
            // One position timer at a time: the one of an earlier play ends at its next tick.
            var timer = ++positionTimer;
            // A pause increments the counter but starts nothing. For example, with timer 3
            // running, a pause makes the counter 4, and at its next tick timer 3 sees 3 ≠ 4 and
            // returns false.
            if (IsPlaying)
                Device.StartTimer(TimeSpan.FromSeconds(1), () => ShowPosition() && timer == positionTimer);
            // Called once straight away, so the labels update without waiting a second, also right
            // after a pause.
            ShowPosition();
        }

        /// <summary>
        /// Shows the player's position and length; the timer that calls it runs while playing.
        /// </summary>
        bool ShowPosition()
        {
            isShowingPosition = true;
            CurrentTimeString = Player.Position.ToString(@"mm\:ss");
            MaxTimeString = Player.Duration.ToString(@"mm\:ss");
            // A zero length gives 0 instead of dividing by zero; for example, 1:00 of 4:00 gives
            // 0.25.
            SliderBarValue = Player.Duration > TimeSpan.Zero ? Player.Position.TotalSeconds / Player.Duration.TotalSeconds : 0;
            isShowingPosition = false;
            // The timer continues only while playing and only while its number is still current.
            return IsPlaying;
        }

        async void DeleteRecRadioAction()
        {
            // Nothing happens unless the user confirms.
            if (!await dialogService.ShowConfirationMessage(translate.TraslateText("Text_Information"), translate.TraslateText("Text_Message_DeleteRecord")))
                return;
            // Playback stops before the file is deleted, so the player isn't left on a removed
            // file.
            CloseRecordingPlayer();
            File.Delete(RecPath);
            new DataService().Delete<RadioRecorded>(RecId);
            // The list is rebuilt from the database, so the deleted item drops out.
            MainViewModel.GetInstance().RadioRecord.LoadRecorded();
            await navigationService.PopPopupAsync();
        }

        /// <summary>
        /// Stops this recording's playback; every way of closing the popup calls it.
        /// </summary>
        public void CloseRecordingPlayer()
        {
            // Leaves the player alone when it has moved on to something else.
            if (IsThisRecording)
                Player.Stop();
            IsPlaying = false;
        }
        #endregion
    }
}
