/*
 * Immutable message with a title, body text and a link string.
 */
namespace OutfitTool.API1.Dto;

public class Notification
{
    public readonly string Message;
    public readonly string Title;
    public readonly string Href;

    public Notification(string title, string message, string href)
    {
        Message = message;
        Title = title;
        Href = href;
    }
}
