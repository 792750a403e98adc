// The device's part and no more: the launcher starts the app, then each input line is one thing a
// user or the network does (see README), and the screen is printed after each.
using System;
using Android;

Emulator.Launch(typeof(MobileWrapping.Droid.MainActivity).Assembly);
Screen.Print();
string line;
while (Emulator.Top != null && (line = Console.ReadLine()) != null)
{
    Screen.Input(line);
    Screen.Print();
}
