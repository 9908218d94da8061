/*
 * Types that convert to and from one string; SettingsManager stores them as YAML scalars.
 */
namespace OutfitTool.API1;

public interface IStringSerializable
{
    string ToString();
    IStringSerializable FromString(string input);
}
