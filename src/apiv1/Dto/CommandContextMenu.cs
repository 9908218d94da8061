/*
 * Holds the label text and image for a command's menu entry.
 */
namespace OutfitTool.API1.Dto;

using System.Windows.Media.Imaging;

public class CommandContextMenu(string text, BitmapImage image)
{
  public string Text { get; set; } = text;
  public BitmapImage Image { get; set; } = image;
}
