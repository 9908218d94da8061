/*
 * Module contract covering language, logger-based initialization, commands, taskbar icon and text,
 * notifications, settings and shutdown.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using OutfitTool.API1.Dto;
using OutfitTool.API1.Logger;

namespace OutfitTool.API1;

public interface IModuleController
{
    void SetLanguage(string language);
    void Init(ILogger logger);
    void Shutdown();
    List<ICommand> GetCommandList();
    BitmapImage GetTaskbarIcon();
    string GetTaskbarIconText();
    Notification PopNotification();
    void OpenSettings();
}
