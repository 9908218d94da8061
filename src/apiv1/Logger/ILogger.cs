namespace OutfitTool.API1.Logger;


public interface ILogger
{
    void Debug(string log);
    void Info(string log);
    void Error(string log);
    void Warning(string log);
    void Critical(string log);
    void Status(string log);

}

/// <summary>
/// Numeric order is not severity order: Error is 2, Warning 3.
/// </summary>
public enum LogLevel
{ 
    Debug = 0, // purely dev logging not showing to users by default release
    Info = 1, // Used to show information about something
    Error = 2,
    Warning = 3,
    Critical = 4,
    Status = 5, // Log messages used for status bar
}
