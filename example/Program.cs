/*
 * Runs stdin commands until input ends or the game quits, then saves PlayerPrefs.
 */
using System;
using UnityEngine;

Host.Build(args.Length > 0 ? int.Parse(args[0]) : 0);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    Host.Run(line);
}
PlayerPrefs.Save();
