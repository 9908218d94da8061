/*
 * Loads the saved ExampleSettings, counts this run, records the time in History, moves Position
 * and saves everything back. It then parses a module version from the first argument, or "1.10"
 * labelled beta, and compares it with 1.9.
 */
using System;
using System.Collections.Generic;
using OutfitTool.API1;
using OutfitTool.API1.Dto;

// Settings: load what the last run saved, change it, save it back.
var manager = new SettingsManager<ExampleSettings>();
var settings = manager.LoadSettings();
Console.WriteLine($"Loaded: language={settings.Language}, runs={settings.Runs}, sound={settings.Sound}, " +
                  $"history=[{string.Join(", ", settings.History)}], position={settings.Position}");
settings.Runs++;
settings.History.Add(DateTime.Now.ToString("HH:mm:ss"));
// Position is replaced, not changed in place: each run adds (1,2), so from the default 0;0 three
// runs give 3;6.
settings.Position = new Point { X = settings.Position.X + 1, Y = settings.Position.Y + 2 };
manager.SaveSettings(settings);
Console.WriteLine($"Saved runs={settings.Runs}, position={settings.Position}");

// Versions: compare a module's version with the one it requires.
var version = ModuleVersion.FromString(args.Length > 0 ? args[0] : "1.10", "beta");
var required = ModuleVersion.FromString("1.9");
// The comparison is numeric, so the default 1.10 meets 1.9; FullVersion shows the label, while
// required prints without one.
Console.WriteLine($"Module {version.FullVersion} {(version >= required ? "meets" : "is older than")} required {required}");

public class ExampleSettings
{
    public string Language { get; set; } = "en";
    public int Runs { get; set; }
    public bool Sound { get; set; } = true;
    public List<string> History { get; set; } = new();
    public Point Position { get; set; } = new();
}

public class Point : IStringSerializable
{
    public int X;
    public int Y;

    public override string ToString() => X + ";" + Y;

    /// <summary>
    /// Reverses ToString: "3;6" gives a new Point with X=3, Y=6, and the instance it is called on
    /// is left as it was.
    /// </summary>
    public IStringSerializable FromString(string input)
    {
        var parts = input.Split(';');
        return new Point { X = int.Parse(parts[0]), Y = int.Parse(parts[1]) };
    }
}
