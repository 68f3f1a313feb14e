using System;
using UnityEngine;

// The host example: builds the scene, then plays the commands read from standard input; quitting saves PlayerPrefs.
var host = new Host(Console.Out);
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    host.Run(line);
}
Engine.Clear();
