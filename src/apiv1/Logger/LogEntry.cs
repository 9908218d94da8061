/*
 * Event data for one log message, holding its level, its text and the local time it was created.
 */
namespace OutfitTool.API1.Logger;

using System;

public class LogEntry : EventArgs
{
    public LogLevel Level;
    public string Message;
    public DateTime LogDateTime;

    public LogEntry(LogLevel level, string message)
    {
        Level = level;
        Message = message;
        LogDateTime = DateTime.Now;
    }
}
