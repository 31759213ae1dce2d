/*
 * Exercises playback from the main page and the player page. Stations have their stream pointed at
 * a StreamServer, are started by a tap, and are waited on with Until because they have not reached
 * playing by the time the tap returns. The tests cover a stream that never answers, stepping
 * between stations, the mini-player swipes, volume through the phone's music stream, and the
 * notification service that lives as long as the app.
 */
using System.Linq;
using Android;
using Plugin.MediaManager;
using RadioModel.Droid;
using RadioModel.Services;
using RadioModel.ViewModels;
using RadioModel.Views;
using Xamarin.Forms;
using Xunit;

namespace RadioModel.Tests
{
    public class PlaybackTests : AppTest
    {
        readonly StreamServer server = new StreamServer();

        /// <summary>
        /// Finds the station by exact name in the full Radios list, not the filtered one. It
        /// redirects that station's stream, taps its on-screen name and blocks until it reports
        /// playing.
        /// </summary>
        RadioViewModel Play(string name)
        {
            var radio = Main.Radios.Single(r => r.RadioName == name);
            radio.RadioStream = server.Url;
            Screen.Tap(name);
            Until(() => radio.IsPlayingRadio);
            return radio;
        }

        [Fact]
        public void Tapping_a_station_selects_and_plays_it_and_the_player_controls_follow_the_player()
        {
            LoadGroup("FM Gold");
            var delhi = Play("AIR FM Gold Delhi");
            Assert.True(Main.IsRadioOpen);
            var mumbai = Play("AIR FM Gold Mumbai");

            Assert.Same(mumbai, Main.SelectedRadio);
            Assert.True(mumbai.RadioSelected);
            // Playing a second station deselects and stops the first, leaving a single selected
            // station.
            Assert.False(delhi.RadioSelected || delhi.IsPlayingRadio);
            // CommandResumeAudio toggles: the first call pauses and the second resumes.
            mumbai.CommandResumeAudio.Execute(null);
            Assert.False(mumbai.IsPlayingRadio);
            mumbai.CommandResumeAudio.Execute(null);
            Assert.True(mumbai.IsPlayingRadio);
            mumbai.CommandStopAudio.Execute(null);
            // Stop clears both the loading and the playing flag.
            Assert.False(mumbai.IsPlayingRadio || mumbai.IsLoadingRadio);
        }

        [Fact]
        public void A_station_that_does_not_answer_is_neither_loading_nor_playing_and_the_user_is_told()
        {
            LoadGroup("FM Gold");
            var radio = Main.FilterRadios[0];
            radio.RadioStream = StreamServer.Unreachable();
            radio.CommandRadioOpen.Execute(null);

            // Waits for the error dialog, then checks that neither flag was left set by the
            // failure.
            Until(() => Phone.Dialogs.Count == 1);
            Assert.Equal("This station can't be played right now.", LastDialog.Message);
            Assert.False(radio.IsLoadingRadio || radio.IsPlayingRadio);
        }

        [Fact]
        public void Player_page_opens_from_the_mini_player_changes_station_with_wrapping_and_swiping_aside_stops()
        {
            LoadGroup("Regional");
            var lucknow = Play("AIR Lucknow");
            // Every station in the group gets a playable stream, so Previous and Next can start
            // whichever one they land on.
            Main.FilterRadios.ForEach(r => r.RadioStream = server.Url);
            lucknow.CommandShowRadio.Execute(null);
            Assert.Same(lucknow, Assert.IsType<StreamPage>(Shown).BindingContext);

            // Previous from Lucknow lands on Patna, and Next from Patna returns to Lucknow.
            lucknow.CommandChangeRadio.Execute("Previous");
            var patna = Main.Radios.Single(r => r.RadioName == "AIR Patna");
            Assert.Same(patna, Assert.IsType<StreamPage>(Shown).BindingContext);
            Until(() => patna.IsPlayingRadio);
            patna.CommandChangeRadio.Execute("Next");
            Assert.Same(lucknow, Shown.BindingContext);
            // Changing station rebinds the player page instead of pushing new pages, so the stack
            // stays at the main page plus one player page.
            Assert.Equal(2, App.TransitionNavigateMainPage.Navigation.NavigationStack.Count);

            lucknow.CommandHideRadio.Execute(null);
            Assert.IsType<MainPage>(Shown);
            // Swiping the mini-player up opens the player page, and Back returns without stopping
            // playback.
            Screen.Swipe("AIR Lucknow", SwipeDirection.Up);
            Assert.IsType<StreamPage>(Shown);
            Phone.Back();
            Until(() => lucknow.IsPlayingRadio);
            // The mini-player is looked up before the right swipe, which closes the station and
            // clears the selection.
            var miniPlayer = (View)Shown.FindByName("miniPlayer");
            Screen.Swipe("AIR Lucknow", SwipeDirection.Right);
            Assert.False(Main.IsRadioOpen || lucknow.RadioSelected || lucknow.IsPlayingRadio);
            Assert.Null(Main.SelectedRadio);
            // A second swipe that reached the bar while it slid out finds no station and does nothing.
            miniPlayer.GestureRecognizers.OfType<SwipeGestureRecognizer>().First().SendSwiped(miniPlayer, SwipeDirection.Right);
            Assert.False(Main.IsRadioOpen);
        }

        [Fact]
        public void Volume_and_mute_go_through_the_phones_music_stream()
        {
            LoadGroup("Regional");
            var radio = Play("AIR Patna");
            // Sets the music stream volume directly on the phone, so the slider must read it when
            // the page opens.
            Phone.Audio.SetStreamVolume(Android.Media.Stream.Music, 9, 0);
            radio.CommandShowRadio.Execute(null);
            var slider = (Slider)Shown.FindByName("SliderVolume");
            Assert.Equal(9, slider.Value);
            Assert.Equal(15, radio.MaxVolume);

            // Moving the slider writes through to the music stream. Mute toggles both the view
            // model flag and the stream's mute state.
            slider.Value = 4;
            Assert.Equal(4, Phone.Audio.GetStreamVolume(Android.Media.Stream.Music));
            radio.CommandMuteAudio.Execute(null);
            Assert.True(radio.IsMuteRadio && Phone.Audio.IsStreamMute(Android.Media.Stream.Music));
            radio.CommandMuteAudio.Execute(null);
            Assert.False(radio.IsMuteRadio);
        }

        [Fact]
        public void The_playing_station_is_notified_until_the_app_is_swiped_away()
        {
            // The app's media manager must be the shared CrossMediaManager instance. Exactly one
            // NotificationServices must run, and it must be the one its binder returns.
            Assert.Same(CrossMediaManager.Current, MediaManagerService.MediaManager);
            var service = Assert.IsType<NotificationServices>(Assert.Single(Phone.Services));
            Assert.Same(service, ((TaskEndServiceBinder)Phone.Bind(typeof(NotificationServices))).GetTaskEndService());
            LoadGroup("Regional");
            Play("AIR Jaipur");
            // The station's notification is the entry at index 1 of the shown notifications.
            Assert.Equal("AIR Jaipur", Phone.Notifications.Shown[1].Title);

            // Swiping the app away must clear every notification.
            Phone.SwipeAway();
            Assert.Empty(Phone.Notifications.Shown);
        }
    }
}
