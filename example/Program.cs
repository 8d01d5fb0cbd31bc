using System;

/// <summary>
/// The start: lays out the scene, runs a second of frames, then takes one command a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var scene = Scene.Build();
        scene.Execute("wait 1");
        string line;
        while ((line = Console.ReadLine()) != null && scene.Execute(line))
        {
        }
    }
}
