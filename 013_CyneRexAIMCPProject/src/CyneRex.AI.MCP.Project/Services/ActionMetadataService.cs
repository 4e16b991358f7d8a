/*
 * Builds one action catalog DTO per catalog target the first time that target is asked for, then
 * returns it from a process-wide cache. The parameterless overload asks for the desktop target.
 */
using System.Collections.Generic;
using CyneRex.AI.MCP.Project.DTOs;
using CyneRex.AI.MCP.Project.Services.Interfaces;
using CyneRex.AI.MCP.Project.Projection;
using CyneRex.TemplateManipulator.Schema;
using CyneRex.TemplateManipulator.V4;

namespace CyneRex.AI.MCP.Project.Services;

public class ActionMetadataService : IActionMetadataService
{
    private static readonly Dictionary<CatalogTarget, ActionCatalogDto> _cache = new();
    private static readonly object _lock = new();

    public ActionCatalogDto LoadMetadata()
        => LoadMetadata(CatalogTarget.Desktop);

    public ActionCatalogDto LoadMetadata(CatalogTarget target)
    {
        // The lock covers the lookup, the projection and the store, so concurrent first calls for
        // the same target project only once and all get the same cached instance.
        lock (_lock)
        {
            if (_cache.TryGetValue(target, out var hit)) return hit;
            var dto = CatalogProjector.Project(Catalog.Instance.For(target));
            _cache[target] = dto;
            return dto;
        }
    }
}
