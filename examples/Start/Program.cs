// The start: does the Android system's part and no more. It starts the main loop, creates MainActivity
// and calls OnCreate as the launcher does, then keeps the loop running and prints each screen and popup.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Evbera.Droid;
using Rg.Plugins.Popup.Services;

AndroidHost.ScreenShown += page => Console.WriteLine(page.GetType().Name);
PopupNavigation.Instance.Pushed += (sender, e) => Console.WriteLine("popup " + e.Page.GetType().Name);
AndroidHost.StartActivity(new Intent(AndroidHost.Context, typeof(MainActivity)));
Looper.Loop();
