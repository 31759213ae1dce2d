using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android;
using RadioModel.Droid;
using RadioModel.ViewModels;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RadioModel.Tests
{
    /// <summary>
    /// Each test runs on a phone of its own: a fresh data folder, and the app started the way the
    /// README's start command starts it.
    /// </summary>
    public abstract class AppTest
    {
        protected AppTest()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("radiomodel").FullName);
            Start();
        }

        protected static MainViewModel Main => MainViewModel.GetInstance();

        protected static Page Shown => App.TransitionNavigateMainPage.CurrentPage;

        /// <summary>
        /// Starts the app as a new process would: only what it saved is left of the last run.
        /// </summary>
        protected static void Start()
        {
            new MainViewModel();
            Phone.Launch(typeof(MainActivity).Assembly);
        }

        protected static void LoadGroup(string title)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.PopupStack.Count == 0)
                Phone.Back();
            Screen.Tap(title);
        }

        protected static void Until(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        protected static Phone.Dialog LastDialog => Phone.Dialogs.Last();
    }

    /// <summary>
    /// A live MP3 stream on loopback: each client gets frames until it hangs up or 30 s pass.
    /// </summary>
    sealed class StreamServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public StreamServer()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public string Url => $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/live.mp3";

        /// <summary>
        /// A URL on loopback that nothing answers.
        /// </summary>
        public static string Unreachable()
        {
            using (var server = new StreamServer())
                return server.Url;
        }

        // One MPEG-1 Layer III frame at 128 kbit/s and 44.1 kHz: 417 bytes.
        public static byte[] Frame()
        {
            var frame = new byte[417];
            frame[0] = 0xFF;
            frame[1] = 0xFB;
            frame[2] = 0x90;
            return frame;
        }

        async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(async () =>
                {
                    using (client)
                    using (var stream = client.GetStream())
                        try
                        {
                            await stream.ReadAsync(new byte[4096]);
                            await stream.WriteAsync("HTTP/1.1 200 OK\r\nContent-Type: audio/mpeg\r\n\r\n"u8.ToArray());
                            for (var end = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < end; await Task.Delay(10))
                                await stream.WriteAsync(Frame());
                        }
                        catch (IOException)
                        {
                        }
                });
            }
        }

        public void Dispose() => listener.Stop();
    }
}
