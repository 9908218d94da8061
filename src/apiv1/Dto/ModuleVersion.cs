/*
 * Holds a major.minor module version with an optional label, parses it from text, and compares
 * versions numerically by weighting the major part. The label appears only in FullVersion.
 * ToString, the comparison operators, Equals and GetHashCode use just the two numbers, so 1.2
 * "beta" equals 1.2.
 */
using System;

namespace OutfitTool.API1.Dto;

public class ModuleVersion
{
    public readonly int MajorVersion;
    public readonly int MinorVersion;
    /// <summary>
    /// Empty by default. When it is non-empty, FullVersion appends it after a space, so 1.2 with
    /// "beta" gives "1.2 beta".
    /// </summary>
    private string _versionLabel;
    /// <summary>
    /// Weights the major part in comparisons: 1.5 becomes 1*10000+5 = 10005 and 2.0 becomes 20000,
    /// so 1.5 &lt; 2.0.
    /// </summary>
    private const int VERSION_MULTIPLIER = 10000;

    public ModuleVersion(int majorVersion, int minorVersion, string versionLabel = "")
    {
        this._versionLabel = versionLabel;
        this.MajorVersion = majorVersion;
        this.MinorVersion = minorVersion;
    }

    public string FullVersion
    {
        get
        {
            var version = this.MajorVersion + "." + this.MinorVersion;
            if (this._versionLabel != "")
            {
                version += " " + this._versionLabel;
            }
            return version;
        }
    }

    /// <summary>
    /// Only the first two dot-separated parts are read, so "1.2.3" yields 1.2. A string with one
    /// part such as "1" throws FormatException, and so does a non-numeric part such as "1.x".
    /// </summary>
    public static ModuleVersion FromString(string version, string label = "")
    {
        if (string.IsNullOrEmpty(version))
            throw new ArgumentException("Version string cannot be null or empty", nameof(version));

        var parts = version.Split('.');
        if (parts.Length < 2)
            throw new FormatException("Version string must be in format 'major.minor'");

        if (!int.TryParse(parts[0], out var major) || !int.TryParse(parts[1], out var minor))
            throw new FormatException("Version components must be valid integers");

        return new ModuleVersion(major, minor, label);
    }

    public override string ToString()
    {
        return this.MajorVersion + "." + this.MinorVersion;
    }

    public static bool operator <(ModuleVersion a, ModuleVersion b)
    {
        return a.MajorVersion * VERSION_MULTIPLIER + a.MinorVersion < b.MajorVersion * VERSION_MULTIPLIER + b.MinorVersion;
    }

    public static bool operator >(ModuleVersion a, ModuleVersion b)
    {
        return a.MajorVersion * VERSION_MULTIPLIER + a.MinorVersion > b.MajorVersion * VERSION_MULTIPLIER + b.MinorVersion;
    }

    public static bool operator <=(ModuleVersion a, ModuleVersion b)
    {
        return a.MajorVersion * VERSION_MULTIPLIER + a.MinorVersion <= b.MajorVersion * VERSION_MULTIPLIER + b.MinorVersion;
    }

    public static bool operator >=(ModuleVersion a, ModuleVersion b)
    {
        return a.MajorVersion * VERSION_MULTIPLIER + a.MinorVersion >= b.MajorVersion * VERSION_MULTIPLIER + b.MinorVersion;
    }

    public static bool operator ==(ModuleVersion a, ModuleVersion b)
    {
        // Two nulls are equal, and one null against an instance is not; in those cases no member
        // is read.
        if (a is null || b is null) return a is null && b is null;
        return a.MajorVersion * VERSION_MULTIPLIER + a.MinorVersion == b.MajorVersion * VERSION_MULTIPLIER + b.MinorVersion;
    }

    public static bool operator !=(ModuleVersion a, ModuleVersion b)
    {
        if (a is null || b is null) return !(a is null && b is null);
        return a.MajorVersion * VERSION_MULTIPLIER + a.MinorVersion != b.MajorVersion * VERSION_MULTIPLIER + b.MinorVersion;
    }

    public override bool Equals(object obj)
    {
        if (obj is not ModuleVersion other) return false;
        return MajorVersion == other.MajorVersion && MinorVersion == other.MinorVersion;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(MajorVersion, MinorVersion);
    }
}
