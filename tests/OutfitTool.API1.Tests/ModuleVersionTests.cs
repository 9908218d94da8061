/*
 * Checks ModuleVersion parsing and comparison. The label passed to FromString appears only in
 * FullVersion, and ordering compares each number part as an integer. Equality ignores the label
 * and copes with null, and malformed strings throw.
 */
using System;
using OutfitTool.API1.Dto;
using Xunit;

namespace OutfitTool.API1.Tests;

public class ModuleVersionTests
{
    [Fact]
    public void FromStringKeepsLabelInFullVersionOnly()
    {
        var version = ModuleVersion.FromString("1.10", "beta");
        Assert.Equal("1.10 beta", version.FullVersion);
        Assert.Equal("1.10", version.ToString());
    }

    [Fact]
    public void OrderingIsNumeric()
    {
        // As text "1.10" sorts before "1.9", but the minor part 10 beats 9; 2.0 beats 1.99 because
        // the major part decides first.
        Assert.True(ModuleVersion.FromString("1.10") > ModuleVersion.FromString("1.9"));
        Assert.True(ModuleVersion.FromString("2.0") > ModuleVersion.FromString("1.99"));
        Assert.True(ModuleVersion.FromString("1.2") <= ModuleVersion.FromString("1.2"));
        Assert.True(ModuleVersion.FromString("1.2") >= ModuleVersion.FromString("1.2"));
    }

    [Fact]
    public void EqualityIgnoresLabel()
    {
        var release = ModuleVersion.FromString("1.2");
        var beta = ModuleVersion.FromString("1.2", "beta");
        Assert.True(release == beta);
        Assert.True(release.Equals(beta));
        Assert.NotEqual(release, ModuleVersion.FromString("1.3"));
        ModuleVersion none = null;
        // Comparing with a null reference must report inequality without throwing, and none ==
        // null exercises the operator with null on both sides.
        Assert.True(release != none && !(release == none) && none == null);
    }

    [Fact]
    public void FromStringRejectsBadInput()
    {
        // An empty string fails as an argument, while a single part or non-numeric parts fail as a
        // format error.
        Assert.Throws<ArgumentException>(() => ModuleVersion.FromString(""));
        Assert.Throws<FormatException>(() => ModuleVersion.FromString("1"));
        Assert.Throws<FormatException>(() => ModuleVersion.FromString("a.b"));
    }
}
