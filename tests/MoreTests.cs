/*
 * Drives the per-station More menu, the report form and the sleep timer on a station that is
 * already playing. The constructor picks the second station of the Regional group and points its
 * stream at the StreamServer URL. It then opens the station, waits until it plays and shows its
 * player page, so every test begins on that page with playback running. Dialog choices are queued
 * in Phone.Answers before the command that raises the dialog, one answer per dialog and in the
 * order the dialogs appear.
 */
using System;
using System.Globalization;
using System.Linq;
using Android;
using Android.Content;
using RadioModel.Services;
using RadioModel.ViewModels;
using RadioModel.Views;
using Xunit;

namespace RadioModel.Tests
{
    public class MoreTests : AppTest
    {
        readonly StreamServer server = new StreamServer();
        readonly RadioViewModel radio;

        public MoreTests()
        {
            LoadGroup("Regional");
            // Index 1 of the filtered Regional list is the station named AIR Jaipur, as the share
            // and report assertions expect.
            radio = Main.FilterRadios[1];
            radio.RadioStream = server.Url;
            radio.CommandRadioOpen.Execute(null);
            Until(() => radio.IsPlayingRadio);
            radio.CommandShowRadio.Execute(null);
        }

        [Fact]
        public void More_offers_report_share_and_timer_and_share_sends_the_station()
        {
            Phone.Answers.Enqueue("Cancel");
            radio.CommandMoreRadio.Execute(null);
            Assert.Equal(new[] { "Report a problem", "Share the station", "Timer", "Cancel" }, LastDialog.Buttons);
            // Cancel closes the choice without acting, so no intent has been sent yet.
            Assert.Empty(Phone.SentIntents);

            Phone.Answers.Enqueue("Share the station");
            radio.CommandMoreRadio.Execute(null);
            var share = (Intent)Assert.Single(Phone.SentIntents).Extras[Intent.ExtraIntent];
            // The shared text is the station name, a space, then its stream URL.
            Assert.Equal("AIR Jaipur " + server.Url, share.Extras[Intent.ExtraText]);
        }

        [Fact]
        public void Report_mails_the_station_subject_and_description_and_refuses_an_empty_field()
        {
            Phone.Answers.Enqueue("Report a problem");
            radio.CommandMoreRadio.Execute(null);
            Assert.Same(radio, Assert.IsType<ReportPage>(Shown).BindingContext);
            Assert.Equal("AIR Jaipur", radio.RadioNameReport);
            // Only the subject is set, so sending must show the fill-in message and open no mail
            // link.
            radio.SubjectReport = "No sound";
            radio.CommandSendReport.Execute(null);
            Assert.Equal("Please fill in every field.", LastDialog.Message);
            Assert.Empty(Phone.OpenedUris);

            radio.DescriptionReport = "Silent since 9 pm";
            radio.CommandSendReport.Execute(null);
            var mail = Assert.Single(Phone.OpenedUris);
            // GetLeftPart(Path) drops the query so only the mailto address is compared. The
            // subject's space travels percent-encoded as %20.
            Assert.Equal("mailto:" + RadioService.MailReport, mail.GetLeftPart(UriPartial.Path));
            Assert.Contains("subject=No%20sound", mail.Query);
            Assert.Contains("Silent since 9 pm", Uri.UnescapeDataString(mail.Query));
            // After a successful send the report page is gone and the player page is shown again.
            Assert.IsType<StreamPage>(Shown);
        }

        [Fact]
        public void Timer_stops_or_starts_the_station_when_it_fires_and_a_cancelled_one_does_nothing()
        {
            // Each timer needs two queued answers: the action first, then the minutes.
            Phone.Answers.Enqueue("Stop the radio");
            Phone.Answers.Enqueue("15");
            radio.CommandSetTimer.Execute(null);
            Assert.True(radio.IsTimer);
            // TypeTimer 1 marks a stop timer and 2 a start timer. The label shows the firing time
            // as 24-hour hours and minutes, so setting 15 minutes at 21:50 gives 22:05.
            Assert.Equal(1, radio.TypeTimer);
            Assert.Equal(DateTime.Now.AddMinutes(15).ToString("HH:mm", CultureInfo.InvariantCulture), radio.AlarmSetLabel);
            Phone.FireTimers();
            Assert.False(radio.IsTimer || radio.IsPlayingRadio);

            Phone.Answers.Enqueue("Start the radio");
            Phone.Answers.Enqueue("5");
            radio.CommandSetTimer.Execute(null);
            Assert.Equal(2, radio.TypeTimer);
            Phone.FireTimers();
            Until(() => radio.IsPlayingRadio);

            Phone.Answers.Enqueue("Stop the radio");
            Phone.Answers.Enqueue("5");
            radio.CommandSetTimer.Execute(null);
            // True confirms the cancel dialog. Firing timers afterwards must leave the station
            // playing and no timer set.
            Phone.Answers.Enqueue(true);
            radio.CommandCancelAlarm.Execute(null);
            Phone.FireTimers();
            Assert.False(radio.IsTimer);
            Assert.True(radio.IsPlayingRadio);
        }
    }
}
