// The start: one level of the shooter, with the player's moves read from standard input.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>An optional level number, set as the level menu would; without it the saved level
    /// plays. Each input line is a drag of that many pixels, or "pull" for the pull-down button.</summary>
    public static void Main(string[] args)
    {
        ShooterScene scene = ShooterScene.Build();
        if (args.Length > 0) GameManager.Instance.CurrentLevel = int.Parse(args[0]);
        Loop.Frame();
        scene.Print();
        for (string line; !scene.Over && (line = Console.ReadLine()) != null;)
        {
            line = line.Trim();
            if (float.TryParse(line, out float pixels)) scene.Turn(() => scene.Drag(pixels));
            else if (line == "pull") scene.Turn(scene.Pull);
            else
            {
                Console.WriteLine($"Can't read \"{line}\": give a number of pixels to drag, or pull");
                continue;
            }
            scene.Print();
        }
    }
}
