// Plain stand-in for the Chartboost ad SDK: no ad service is reached.
using System;

public class Chartboost
{
    public static void ShowMoreApps() => Console.WriteLine("Chartboost: the more-apps page was asked for");
}
