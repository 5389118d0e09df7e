// The start: Unity's part as host. Builds the scene "Main" and plays it from typed commands, one a line,
// until the input ends (PlayerPrefs are then saved) or the game quits. See README.md for the commands.
using System;
using UnityEngine;

MainScene.Register();
Engine.LoadScene(MainScene.Name);
Engine.Frames(1);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}
PlayerPrefs.Save();
