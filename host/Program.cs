// The example host: does what Android does to start the app and no more. It turns on the stand-in device, which
// launches the MainLauncher activity of the Android app (004) (SplashScreen, then Bootstrap, which starts the
// shared app) and shows its screen on this console, taking one command a line from standard input.
using System;
using Android.StandIn;

Phone.RunConsole(typeof(Rank.Gardevex.Application.Android.SplashScreen).Assembly, Console.In, Console.Out);
