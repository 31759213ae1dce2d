/*
 * One station as the pages show it, together with the actions on it. Playback goes through the one
 * shared media player. Each station remembers the media file it last handed over and reacts to
 * player events only while the player still holds that file, so only the current station shows
 * loading or playing. It also toggles its favourite row, records its stream to a file over HTTP,
 * opens a report e-mail, steps through the shown list, and runs stop or start timers, using
 * GetInstance for shared state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading;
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
    /// A station as the pages show it, with its player, favourite, recording, report and timer.
    /// </summary>
    public class RadioViewModel : Radio
    {
        #region Services
        /// <summary>
        /// One client shared by all stations and all recordings.
        /// </summary>
        static readonly HttpClient http = new HttpClient();
        readonly NavigationService navigationService = new NavigationService();
        readonly DialogService dialogService = new DialogService();
        readonly DataService dataService = new DataService();
        readonly TranslateExtension translate = new TranslateExtension();
        #endregion

        #region Attributes
        /// <summary>
        /// A new object for each play, compared by reference with the player's current file, so
        /// only this station's latest play counts.
        /// </summary>
        MediaFile mediaFile;
        /// <summary>
        /// Cancelling it ends the copy, which the recording method treats as a stop, not a failure.
        /// </summary>
        CancellationTokenSource recording;
        /// <summary>
        /// Incremented for each timer set; a waiting timer acts only if its captured number still
        /// matches.
        /// </summary>
        int timerId;
        bool radioSelected;
        bool radioFavorite;
        bool isLoadingRadio;
        bool isPlayingRadio;
        bool isRecordingAudio;
        bool isTimer;
        int typeTimer;
        string alarmSetLabel;
        string radioNameReport;
        string subjectReport;
        string descriptionReport;
        #endregion

        #region Properties
        static IMediaManager Player => MediaManagerService.MediaManager;

        bool IsThisRadio => mediaFile != null && Player.CurrentFile == mediaFile;

        public bool RadioSelected
        {
            get => radioSelected;
            set => Set(ref radioSelected, value);
        }

        public bool RadioFavorite
        {
            get => radioFavorite;
            set => Set(ref radioFavorite, value);
        }

        public bool IsLoadingRadio
        {
            get => isLoadingRadio;
            set => Set(ref isLoadingRadio, value);
        }

        public bool IsPlayingRadio
        {
            get => isPlayingRadio;
            set => Set(ref isPlayingRadio, value);
        }

        public bool IsRecordingAudio
        {
            get => isRecordingAudio;
            set => Set(ref isRecordingAudio, value);
        }

        public bool IsTimer
        {
            get => isTimer;
            set => Set(ref isTimer, value);
        }

        /// <summary>
        /// 1: the timer stops playback; 2: it starts this station.
        /// </summary>
        public int TypeTimer
        {
            get => typeTimer;
            set => Set(ref typeTimer, value);
        }

        public string AlarmSetLabel
        {
            get => alarmSetLabel;
            set => Set(ref alarmSetLabel, value);
        }

        public string RadioNameReport
        {
            get => radioNameReport;
            set => Set(ref radioNameReport, value);
        }

        public string SubjectReport
        {
            get => subjectReport;
            set => Set(ref subjectReport, value);
        }

        public string DescriptionReport
        {
            get => descriptionReport;
            set => Set(ref descriptionReport, value);
        }

        public double Volume
        {
            get => Player.VolumeManager.CurrentVolume;
            set
            {
                // Rounded to the nearest step, so a slider at 7.6 sets 8. The change is raised by
                // hand because the value lives in the volume manager.
                Player.VolumeManager.CurrentVolume = (int)Math.Round(value);
                RaisePropertyChanged();
            }
        }

        public double MaxVolume => Player.VolumeManager.MaxVolume;

        /// <summary>
        /// Read from the system each time; MuteAudioAction raises its change.
        /// </summary>
        public bool IsMuteRadio => Player.VolumeManager.Muted;
        #endregion

        #region Commands
        public ICommand CommandRadioOpen
        {
            get
            {
                return new RelayCommand(RadioOpenAction);
            }
        }

        public ICommand CommandResumeAudio
        {
            get
            {
                return new RelayCommand(ResumeAudioAction);
            }
        }

        public ICommand CommandStopAudio
        {
            get
            {
                return new RelayCommand(StopAudioAction);
            }
        }

        public ICommand CommandShowRadio
        {
            get
            {
                return new RelayCommand(() => navigationService.Navigate("RadioPage"));
            }
        }

        public ICommand CommandHideRadio
        {
            get
            {
                return new RelayCommand(() => navigationService.NavigatorBackPage());
            }
        }

        public ICommand CommandChangeRadio
        {
            get
            {
                return new RelayCommand<string>(ChangeRadioAction);
            }
        }

        public ICommand CommandMuteAudio
        {
            get
            {
                return new RelayCommand(MuteAudioAction);
            }
        }

        public ICommand CommandFavoriteRadio
        {
            get
            {
                return new RelayCommand(FavoriteRadioAction);
            }
        }

        public ICommand CommandRecAudio
        {
            get
            {
                return new RelayCommand(RecAudioAction);
            }
        }

        public ICommand CommandMoreRadio
        {
            get
            {
                return new RelayCommand(MoreRadioAction);
            }
        }

        public ICommand CommandReportRadio
        {
            get
            {
                return new RelayCommand(ReportRadioAction);
            }
        }

        public ICommand CommandSendReport
        {
            get
            {
                return new RelayCommand(SendReportAction);
            }
        }

        public ICommand CommandShareAudio
        {
            get
            {
                return new RelayCommand(() => DependencyService.Get<IShareService>().ShareApp(RadioName, RadioStream));
            }
        }

        public ICommand CommandSetTimer
        {
            get
            {
                return new RelayCommand(SetTimerAction);
            }
        }

        public ICommand CommandCancelAlarm
        {
            get
            {
                return new RelayCommand(CancelAlarmAction);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Makes this the selected station, shows the mini player and plays it.
        /// </summary>
        void RadioOpenAction()
        {
            var mainViewModel = MainViewModel.GetInstance();
            // Only one station stays flagged as selected, because the previous one is cleared
            // first.
            if (mainViewModel.SelectedRadio != null)
                mainViewModel.SelectedRadio.RadioSelected = false;
            RadioSelected = true;
            mainViewModel.SelectedRadio = this;
            mainViewModel.IsRadioOpen = true;
            PlayAudio();
        }

        async void PlayAudio()
        {
            // Removing before adding keeps this station subscribed once however often it plays;
            // removing a handler that isn't attached does nothing.
            Player.StatusChanged -= OnPlayerStatusChanged;
            Player.StatusChanged += OnPlayerStatusChanged;
            mediaFile = new MediaFile(RadioStream, RadioName);
            await Player.Play(mediaFile);
        }

        /// <summary>
        /// Follows the player while it holds this station's stream; once it plays something else,
        /// this station is neither loading nor playing.
        /// </summary>
        async void OnPlayerStatusChanged(object sender, StatusChangedEventArgs e)
        {
            // Every station that has ever played stays subscribed and gets every event; for
            // example, a Playing event while another station holds the player sets both flags here
            // to false.
            IsLoadingRadio = IsThisRadio && e.Status == MediaPlayerStatus.Loading;
            IsPlayingRadio = IsThisRadio && e.Status == MediaPlayerStatus.Playing;
            // Only the station that owns the failed stream shows the error.
            if (IsThisRadio && e.Status == MediaPlayerStatus.Failed)
                await dialogService.ShowMessage(RadioName, translate.TraslateText("Text_Message_PlayError"));
        }

        void ResumeAudioAction()
        {
            // If loaded and playing or paused, this toggles; if stopped, failed, or another stream
            // is loaded, it starts afresh.
            if (IsThisRadio && (Player.Status == MediaPlayerStatus.Playing || Player.Status == MediaPlayerStatus.Paused))
                Player.PlayPause();
            else
                PlayAudio();
        }

        void StopAudioAction()
        {
            // Stops only this station's stream, never other playback.
            if (IsThisRadio)
                Player.Stop();
        }

        /// <summary>
        /// Plays the station before or after this one in the shown list, wrapping at its ends, and
        /// builds the player page anew for it.
        /// </summary>
        async void ChangeRadioAction(string direction)
        {
            var radios = MainViewModel.GetInstance().FilterRadios;
            // With no shown list, or an empty one, nothing changes.
            if (radios == null || radios.Count == 0)
                return;
            // IndexOf gives −1 when this station isn't in the list, so Next then opens the first
            // station.
            var index = radios.IndexOf(this) + (direction == "Next" ? 1 : -1);
            // Adding the count before the modulo wraps backwards; for example, with 5 stations,
            // Previous from index 0 gives (−1+5)%5 = 4, the last one.
            radios[(index + radios.Count) % radios.Count].RadioOpenAction();
            navigationService.NavigatorBackPage(false);
            await navigationService.Navigate("RadioPage");
        }

        void MuteAudioAction()
        {
            // Flips the system mute of the music stream; IsMuteRadio reads the system, so its
            // change is raised by hand.
            Player.VolumeManager.Muted = !Player.VolumeManager.Muted;
            RaisePropertyChanged(nameof(IsMuteRadio));
        }

        void FavoriteRadioAction()
        {
            // The flag flips first. The row is then added with this station's data as a Radio, or
            // removed by RadioId.
            RadioFavorite = !RadioFavorite;
            if (RadioFavorite)
                dataService.Insert<Radio>(this);
            else
                dataService.Delete<Radio>(RadioId);
            // Rebuilds the favourites list, so the favourites page reflects the change straight
            // away.
            MainViewModel.GetInstance().ActionFavoriteRadios();
        }

        /// <summary>
        /// The first press writes the station's stream to a file; the second stops and saves it.
        /// A stream that can't be read is reported and nothing is saved.
        /// </summary>
        async void RecAudioAction()
        {
            // On the second press, cancelling ends the copy below, and the first press's own call
            // finishes the save.
            if (IsRecordingAudio)
            {
                recording.Cancel();
                return;
            }
            IsRecordingAudio = true;
            recording = new CancellationTokenSource();
            var date = DateTime.Now;
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Recordings");
            // The start time names the file: RadioId, then the date as yyyyMMdd and the time as
            // HHmmss, joined by underscores.
            var path = Path.Combine(folder, $"{RadioId}_{date:yyyyMMdd_HHmmss}.mp3");
            try
            {
                // Only the headers are awaited, so the live body is copied as it arrives instead
                // of being buffered; an endless stream copies until cancelled.
                using (var response = await http.GetAsync(RadioStream, HttpCompletionOption.ResponseHeadersRead, recording.Token))
                {
                    // An error status counts as a failure before any file is made.
                    response.EnsureSuccessStatusCode();
                    Directory.CreateDirectory(folder);
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var file = File.Create(path))
                        await stream.CopyToAsync(file, 81920, recording.Token);
                }
            }
            catch (Exception)
            {
                // A cancellation from the second press falls through and keeps whatever was
                // written. Any other error drops the partial file and tells the user.
                if (!recording.IsCancellationRequested)
                {
                    IsRecordingAudio = false;
                    if (File.Exists(path))
                        File.Delete(path);
                    await dialogService.ShowMessage(RadioName, translate.TraslateText("Text_Message_RecordError"));
                    return;
                }
            }
            IsRecordingAudio = false;
            // A cancel before the file was created leaves nothing to save.
            if (!File.Exists(path))
                return;
            // The saved row points at the file; its name is ShortNameRadio's result for the
            // station name with 20, followed by the start time as dd/MM/yyyy HH:mm.
            dataService.Insert(new RadioRecorded
            {
                RecName = RadioService.ShortNameRadio(RadioName, 20) + " " + date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture),
                RecPath = path,
                RecDate = date,
                RadioName = RadioName,
                RadioPicture = RadioPicture,
            });
        }

        async void MoreRadioAction()
        {
            var report = translate.TraslateText("Text_Report");
            var share = translate.TraslateText("Text_Share");
            var timer = translate.TraslateText("Text_Timer");
            // A cancel returns null, which matches none of the three, so nothing runs.
            var choice = await dialogService.ShowOptions(RadioName, report, share, timer);
            if (choice == report)
                CommandReportRadio.Execute(null);
            else if (choice == share)
                CommandShareAudio.Execute(null);
            else if (choice == timer)
                CommandSetTimer.Execute(null);
        }

        async void ReportRadioAction()
        {
            // The form starts with the station's name and empty fields every time it opens.
            RadioNameReport = RadioName;
            SubjectReport = string.Empty;
            DescriptionReport = string.Empty;
            await navigationService.Navigate("ReportPage");
        }

        /// <summary>
        /// Opens an e-mail to the app's report address with the station and the user's text.
        /// </summary>
        async void SendReportAction()
        {
            // All three fields must hold non-blank text.
            if (string.IsNullOrWhiteSpace(RadioNameReport) || string.IsNullOrWhiteSpace(SubjectReport) || string.IsNullOrWhiteSpace(DescriptionReport))
            {
                await dialogService.ShowMessage(translate.TraslateText("TitlePage_ReportPage"), translate.TraslateText("Text_Message_EmptyFields"));
                return;
            }
            // The body holds the station name, its stream link, a blank line, and then the
            // description.
            var body = $"{RadioNameReport}\n{RadioStream}\n\n{DescriptionReport}";
            // Subject and body are percent-escaped, so spaces, line breaks and ampersands survive
            // inside the mailto link.
            Device.OpenUri(new Uri($"mailto:{RadioService.MailReport}?subject={Uri.EscapeDataString(SubjectReport)}&body={Uri.EscapeDataString(body)}"));
            navigationService.NavigatorBackPage();
        }

        async void SetTimerAction()
        {
            var stop = translate.TraslateText("Text_TimerStop");
            var start = translate.TraslateText("Text_TimerStart");
            var kind = await dialogService.ShowOptions(translate.TraslateText("Text_Timer"), stop, start);
            // A cancel at either step sets nothing.
            if (kind == null)
                return;
            var minutes = await dialogService.ShowOptions(translate.TraslateText("Text_Minutes"), "5", "15", "30", "60", "120");
            if (minutes == null)
                return;

            // The options are fixed numbers, so the parse always succeeds.
            var interval = TimeSpan.FromMinutes(int.Parse(minutes));
            // A new id makes any earlier waiting timer of this station inert.
            var id = ++timerId;
            TypeTimer = kind == stop ? 1 : 2;
            // Shows when it will fire; for example, set at 22:50 for 30 minutes, it shows 23:20.
            AlarmSetLabel = DateTime.Now.Add(interval).ToString("HH:mm", CultureInfo.InvariantCulture);
            IsTimer = true;
            Device.StartTimer(interval, () =>
            {
                // A cancelled or replaced timer does nothing when its time comes.
                if (IsTimer && id == timerId)
                {
                    IsTimer = false;
                    // TypeTimer is read when the timer fires, so it is the kind chosen last.
                    if (TypeTimer == 1)
                        StopAudioAction();
                    else
                        RadioOpenAction();
                }
                // Returning false makes the callback run only once.
                return false;
            });
        }

        async void CancelAlarmAction()
        {
            // Cancelling only clears the flag; the waiting timer finds it false and does nothing.
            if (await dialogService.ShowConfirationMessage(translate.TraslateText("Text_Timer"), translate.TraslateText("Text_Message_CancelTimer")))
                IsTimer = false;
        }
        #endregion
    }
}
