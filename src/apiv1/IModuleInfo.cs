using OutfitTool.API1.Dto;

namespace OutfitTool.API1;

/// <summary>
/// Module metadata. Version's label is only for display: ModuleVersion equality and ordering
/// compare major and minor alone.
/// </summary>
public interface IModuleInfo {
    string Name { get; } // Get library name and make sure it's corresponding to generated .dll file name
    string DisplayName { get; } // get library name to display in menu
    string AssemblyName { get; }
    string Description { get; } // Get description of library to display in a bubble 
    ModuleVersion Version { get ; } // get library version
    /**
     * <summary>
     * Required tool API version for this module
     * </summary>
     */
    int RequireApiVersion { get; }
    /**
     * Module changes that had to be shown in git-log format
     */
    string Changes { get; }
    /**
     * Module author
     */
    string Author { get; }
    /**
     * Module author contact's (email, discord, telegram, etc)
     */
    string AuthorContacts { get; }
}
