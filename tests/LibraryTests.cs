/*
 * Drives favourites, recording, name shortening and the recordings page through the view models'
 * commands. Each result is checked on the model side, as rows read back through DataService, and
 * on what the stubbed phone shows or was sent: screen texts, dialogs, intents and the popup stack.
 * The recording tests stream from a local StreamServer and compare its frame byte for byte with
 * the saved file. Recording and stopping finish asynchronously, so those tests poll with Until.
 */
using System;
using System.IO;
using System.Linq;
using Android;
using Android.Content;
using Plugin.MediaManager;
using RadioModel.Models;
using RadioModel.Services;
using RadioModel.Views;
using RadioModel.Views.Popups;
using Rg.Plugins.Popup.Services;
using Xunit;

namespace RadioModel.Tests
{
    public class LibraryTests : AppTest
    {
        [Fact]
        public async System.Threading.Tasks.Task Favourites_are_saved_and_listed_on_the_favourites_page()
        {
            LoadGroup("Regional");
            await new NavigationService().Navigate("FavoritePage");
            // Before any heart is tapped, the favourites page shows its empty-list hint.
            Assert.False(Main.IsFavoriteRadios);
            Assert.Contains("Tap the heart of a station to keep it here", Screen.Texts());

            Main.Radios.Single(r => r.RadioName == "AIR Jaipur").CommandFavoriteRadio.Execute(null);
            Assert.Equal("AIR Jaipur", Assert.Single(Main.FavoriteRadios).RadioName);
            Assert.Contains("AIR Jaipur", Screen.Texts());

            // The station is fetched again after Start, so the flag is read from the newly loaded
            // list and not from the earlier object.
            Start();
            var jaipur = Main.Radios.Single(r => r.RadioName == "AIR Jaipur");
            Assert.True(jaipur.RadioFavorite);
            // Tapping the heart a second time clears it, and after another Start no station is
            // left a favourite.
            jaipur.CommandFavoriteRadio.Execute(null);
            Start();
            Assert.DoesNotContain(Main.Radios, r => r.RadioFavorite);
        }

        [Fact]
        public void Recording_writes_the_stream_until_pressed_again_and_saves_it_with_its_station()
        {
            using var server = new StreamServer();
            LoadGroup("Regional");
            var radio = Main.FilterRadios[0];
            radio.RadioStream = server.Url;
            radio.CommandRecAudio.Execute(null);
            Assert.True(radio.IsRecordingAudio);
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Recordings");
            // Waits until some file in the Recordings folder has grown past 4000 bytes, which
            // shows stream data is being written before recording is stopped.
            Until(() => Directory.Exists(folder) && Directory.GetFiles(folder).Any(f => new FileInfo(f).Length > 4000));

            radio.CommandRecAudio.Execute(null);
            // Stopping is asynchronous too, so the test waits for the flag to drop and for the
            // single RadioRecorded row to appear.
            Until(() => !radio.IsRecordingAudio && new DataService().GetAll<RadioRecorded>().Count == 1);
            var recorded = new DataService().GetAll<RadioRecorded>().Single();
            Assert.Equal((radio.RadioName, radio.RadioPicture), (recorded.RadioName, recorded.RadioPicture));
            // The recording name starts with the station name and a space; the first filtered
            // station of the Regional group is AIR Lucknow here.
            Assert.StartsWith("AIR Lucknow ", recorded.RecName);
            // The saved file must begin with the exact frame the server sends.
            Assert.Equal(StreamServer.Frame(), File.ReadAllBytes(recorded.RecPath).Take(StreamServer.Frame().Length));
        }

        [Fact]
        public void Station_names_over_the_limit_are_cut_to_it_with_an_ellipsis()
        {
            // "Radio Mirchi FM" has 15 characters, over the limit of 10, so it becomes 7
            // characters plus three dots, exactly 10; "AIR Patna" has 9 and stays unchanged.
            Assert.Equal("Radio M...", RadioService.ShortNameRadio("Radio Mirchi FM", 10));
            Assert.Equal("AIR Patna", RadioService.ShortNameRadio("AIR Patna", 10));
        }

        [Fact]
        public void Recording_an_unreachable_stream_is_reported_and_nothing_is_saved()
        {
            LoadGroup("Regional");
            var radio = Main.FilterRadios[0];
            radio.RadioStream = StreamServer.Unreachable();
            radio.CommandRecAudio.Execute(null);

            // The failure is reported as exactly one dialog, with no recording flag left on and no
            // row saved.
            Until(() => Phone.Dialogs.Count == 1);
            Assert.False(radio.IsRecordingAudio);
            Assert.Equal("This station's stream can't be recorded right now.", LastDialog.Message);
            Assert.Empty(new DataService().GetAll<RadioRecorded>());
        }

        [Fact]
        public async System.Threading.Tasks.Task Recordings_page_plays_seeks_shares_and_deletes_a_recording()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mp3");
            // 300 frames at 128 kbit/s: 7.8 s.
            File.WriteAllBytes(path, Enumerable.Repeat(StreamServer.Frame(), 300).SelectMany(f => f).ToArray());
            new DataService().Insert(new RadioRecorded { RecName = "Jaipur evening", RecPath = path, RecDate = DateTime.Now, RadioName = "AIR Jaipur" });
            LoadGroup("Regional");
            await new NavigationService().Navigate("RadioRecordedPage");
            Assert.IsType<RadioRecordedPage>(Shown);

            Screen.Tap("Jaipur evening");
            Assert.IsType<PlayerRecordPopup>(PopupNavigation.PopupStack.Single());
            var recording = Main.RadioRecord.RadioRecordSelected;
            recording.CommandPlayRecRadio.Execute(null);
            Assert.True(recording.IsPlaying);
            // The file lasts 7.8 s but is shown as "00:07", so the duration is cut to whole
            // seconds, not rounded.
            Assert.Equal("00:07", recording.MaxTimeString);
            // Half of the slider is about 3.9 s of the 7.8 s file, hence the allowed range of 3.9
            // to 4.5 s.
            recording.SliderBarValue = 0.5;
            Assert.InRange(CrossMediaManager.Current.Position.TotalSeconds, 3.9, 4.5);
            // The same command toggles, so a second press pauses playback.
            recording.CommandPlayRecRadio.Execute(null);
            Assert.False(recording.IsPlaying);
            recording.CommandShareRecRadio.Execute(null);
            // Sharing sends one chooser intent; the actual share intent sits in its ExtraIntent
            // extra, and its stream extra is a file URI of the recording's path.
            var share = (Intent)Phone.SentIntents.Single().Extras[Intent.ExtraIntent];
            Assert.Equal("file://" + path, share.Extras[Intent.ExtraStream].ToString());

            recording.CommandPlayRecRadio.Execute(null);
            // With playback restarted, the back button must close the popup and leave both the
            // recording and the media manager stopped.
            Phone.Back();
            Assert.Empty(PopupNavigation.PopupStack);
            Assert.False(recording.IsPlaying);
            Assert.Equal(Plugin.MediaManager.Abstractions.MediaPlayerStatus.Stopped, CrossMediaManager.Current.Status);

            Screen.Tap("Jaipur evening");
            // Queues a yes for the confirmation dialog that the delete command shows.
            Phone.Answers.Enqueue(true);
            Main.RadioRecord.RadioRecordSelected.CommandDeleteRecRadio.Execute(null);
            Assert.Empty(PopupNavigation.PopupStack);
            // Both the file and the list entry must be gone, after which the page shows its
            // empty-list hint.
            Assert.False(File.Exists(path) || Main.RadioRecord.IsRecordedRadios);
            Assert.Contains("Your recordings will appear here", Screen.Texts());
        }
    }
}
