// A CCheck tapped once: Checked before and after the tap.
using System;
using Android.App;
using Android.OS;
using Obnoro.CCheck;
using Xamarin.Forms;

var loop = Looper.MainLooper;
var check = loop.Invoke(() =>
{
    Forms.Init(AndroidHost.Context, null);
    return new CCheck { Checked = false };
});
// Runs the loop until idle, so the check's animation ends.
loop.AdvanceTime(TimeSpan.Zero);
Console.WriteLine("Checked: " + loop.Invoke(() => check.Checked));

var frame = (Frame)check.Content;
loop.Invoke(() => ((TapGestureRecognizer)frame.GestureRecognizers[0]).SendTapped(frame));
loop.AdvanceTime(TimeSpan.Zero);
Console.WriteLine("Checked after a tap: " + loop.Invoke(() => check.Checked));
