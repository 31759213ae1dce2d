// The phone's part of a start, as a tap on the app's icon: the Android stand-in launches the app
// and this prints what the first screen shows, the page and then any popup over it.
using System;
using Android;

Phone.Launch(typeof(RadioModel.Droid.MainActivity).Assembly);
Screen.Texts().ForEach(Console.WriteLine);
