/*
 * Loads the action catalog, either the default one or one for a given CatalogTarget.
 */
using CyneRex.AI.MCP.Project.DTOs;
using CyneRex.TemplateManipulator.V4;

namespace CyneRex.AI.MCP.Project.Services.Interfaces;

public interface IActionMetadataService
{
    ActionCatalogDto LoadMetadata();
    ActionCatalogDto LoadMetadata(CatalogTarget target);
}
