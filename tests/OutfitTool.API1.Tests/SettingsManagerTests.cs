/*
 * Round-trips settings objects through SettingsManager inside a temporary home folder. The types
 * covered are strings, numbers, dates, lists, arrays, dictionaries, enums and a custom
 * IStringSerializable type. Every test gets its own random HOME from the constructor, and Dispose
 * restores the old value and deletes the folder. The file checked is OutfitTools/settings.yaml
 * there, where each settings type has its own group. A missing file, a missing group or a value
 * that does not convert falls back to the type's defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;

namespace OutfitTool.API1.Tests;

/// <summary>
/// Written as "R,G": R=10, G=20 becomes "10,20", which FromString splits back into a new Tint.
/// </summary>
public class Tint : IStringSerializable
{
    public int R;
    public int G;

    public override string ToString() => R + "," + G;

    public IStringSerializable FromString(string input)
    {
        var parts = input.Split(',');
        return new Tint { R = int.Parse(parts[0]), G = int.Parse(parts[1]) };
    }
}

/// <summary>
/// Volume is a field rather than a property, and the non-zero initial values let a test tell a
/// loaded value from a default.
/// </summary>
public class MySettings
{
    public string Language { get; set; } = "en";
    public int Volume = 3;
    public double Ratio { get; set; } = 0.5;
    public bool Enabled { get; set; }
    public DateTime LastRun { get; set; }
    public List<string> Recent { get; set; } = new();
    public string[] Tags { get; set; } = Array.Empty<string>();
    public Dictionary<string, int> Counts { get; set; } = new();
    public Tint Tint { get; set; } = new();
    public DayOfWeek Day { get; set; }
    public Dictionary<DayOfWeek, DayOfWeek> MovedDays { get; set; } = new();
}

public class OtherSettings
{
    public string Name { get; set; } = "none";
}

// HOME is process-wide, so every test that touches it stays in this one class.
public class SettingsManagerTests : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put HOME back; if it was unset this is null, and setting null removes
    /// the variable again.
    /// </summary>
    private readonly string _oldHome = Environment.GetEnvironmentVariable("HOME");
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh random folder and never
    /// sees another's file.
    /// </summary>
    private readonly string _home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public SettingsManagerTests()
    {
        Directory.CreateDirectory(_home);
        Environment.SetEnvironmentVariable("HOME", _home);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("HOME", _oldHome);
        // The recursive delete also removes the OutfitTools folder and settings file the test
        // produced.
        Directory.Delete(_home, true);
    }

    private string SettingsFile => Path.Combine(_home, "OutfitTools", "settings.yaml");

    [Fact]
    public void SavedSettingsLoadBack()
    {
        var saved = new MySettings
        {
            Language = "de", Volume = 7, Ratio = 1.25, Enabled = true, LastRun = new DateTime(2026, 12, 11, 10, 30, 0),
            Recent = new List<string> { "a", "b" }, Tags = new[] { "x" },
            Counts = new Dictionary<string, int> { ["runs"] = 4 }, Tint = new Tint { R = 10, G = 20 }, Day = DayOfWeek.Friday,
            MovedDays = new Dictionary<DayOfWeek, DayOfWeek> { [DayOfWeek.Monday] = DayOfWeek.Tuesday },
        };
        new SettingsManager<MySettings>().SaveSettings(saved);

        // A second manager is used so the values can only come from the file, not from state kept
        // by the first one.
        var loaded = new SettingsManager<MySettings>().LoadSettings();

        Assert.Equal("de", loaded.Language);
        Assert.Equal(7, loaded.Volume);
        Assert.Equal(1.25, loaded.Ratio);
        Assert.True(loaded.Enabled);
        Assert.Equal(saved.LastRun, loaded.LastRun);
        Assert.Equal(saved.Recent, loaded.Recent);
        Assert.Equal(saved.Tags, loaded.Tags);
        Assert.Equal(saved.Counts, loaded.Counts);
        // Tint has no equality of its own, so the loaded object is checked through its string
        // form.
        Assert.Equal("10,20", loaded.Tint.ToString());
        Assert.Equal(DayOfWeek.Friday, loaded.Day);
        Assert.Equal(saved.MovedDays, loaded.MovedDays);
    }

    [Fact]
    public void NumbersAndDatesLoadBackUnderADecimalCommaCulture()
    {
        // Under de-DE, 1.25 formats as "1,25"; the values must still load back unchanged. The
        // finally block restores the culture even when an assert fails.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var saved = new MySettings { Ratio = 1.25, LastRun = new DateTime(2026, 1, 12) };
            new SettingsManager<MySettings>().SaveSettings(saved);

            var loaded = new SettingsManager<MySettings>().LoadSettings();

            Assert.Equal(1.25, loaded.Ratio);
            Assert.Equal(saved.LastRun, loaded.LastRun);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void EachTypeKeepsItsOwnGroup()
    {
        new SettingsManager<MySettings>().SaveSettings(new MySettings { Language = "fr" });
        // Both types share one file, so saving OtherSettings must leave the MySettings group
        // intact.
        new SettingsManager<OtherSettings>().SaveSettings(new OtherSettings { Name = "other" });

        Assert.Equal("fr", new SettingsManager<MySettings>().LoadSettings().Language);
        Assert.Equal("other", new SettingsManager<OtherSettings>().LoadSettings().Name);
    }

    [Fact]
    public void MissingFileOrGroupGivesDefaults()
    {
        Assert.Equal("en", new SettingsManager<MySettings>().LoadSettings().Language);

        // An empty file, and then a file holding only another type's group, must both yield
        // MySettings defaults.
        File.WriteAllText(SettingsFile, "");
        Assert.Equal("en", new SettingsManager<MySettings>().LoadSettings().Language);

        new SettingsManager<OtherSettings>().SaveSettings(new OtherSettings());
        Assert.Equal("en", new SettingsManager<MySettings>().LoadSettings().Language);
    }

    [Fact]
    public void ValueThatDoesNotConvertKeepsItsDefault()
    {
        // The write below needs its folder to exist, and the test builds a manager first for that.
        new SettingsManager<MySettings>();
        // Keys sit under groups, then the type name, in lowercase. "lots" cannot become an int, so
        // Volume keeps 3 while Language still loads as de.
        File.WriteAllText(SettingsFile, "groups:\n  MySettings:\n    language: de\n    volume: lots\n");

        var loaded = new SettingsManager<MySettings>().LoadSettings();

        Assert.Equal("de", loaded.Language);
        Assert.Equal(3, loaded.Volume);
    }
}
