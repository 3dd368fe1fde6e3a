// The start: does the engine's part for the game, with typed commands as the player's keyboard, mouse and eyes.
using System;
using UnityEngine;

Game.Start(Environment.GetEnvironmentVariable("QUARANTINE_SAVE") ?? "quarantine.save");
Console.WriteLine("Commands: look, click NAME, slide NAME VALUE, key E|Escape, walk X Y SECONDS, touch NAME, leave NAME, wait SECONDS, quit");
string line;
while (!Engine.Quitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
    Console.Write(Game.Do(line));
