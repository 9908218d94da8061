/*
 * Named, runnable module action with a description and a context menu entry.
 */
namespace OutfitTool.API1;

using OutfitTool.API1.Dto;

public interface ICommand
{
  string Name { get; }
  string Description { get; }
  
  CommandContextMenu ContextMenu { get; }
  void Run();
}
