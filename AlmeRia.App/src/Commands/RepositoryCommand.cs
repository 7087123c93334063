/*
 * Turns tree-node actions into calls on the application layer for a repository of folders,
 * features and scenarios. Each node is identified by a name made of a type prefix and an id. The
 * type is read back from the name's prefix and the id through the GetEntityId extension. Switches
 * on the type then route each request to the matching get, add, update or delete call, and results
 * come back wrapped as RepositoryEntity objects. Creating or deleting scenarios also adjusts a
 * per-machine scenario count held by the license manager, and most public methods log any
 * exception before rethrowing it.
 */
using Microsoft.Extensions.Logging;
using AlmeRia.Data.Licensing.Interfaces;
using AlmeRia.Data.Licensing.Services;
using AlmeRia.App.Extensions;
using AlmeRia.App;
using AlmeRia.Data.Application;
using AlmeRia.Data.Hardware.Services;
using AlmeRia.App.Models;
using AlmeRia.App.Models.Enums;
using AlmeRia.App.Services;
using AlmeRia.Domain.Entities;

namespace AlmeRia.App.Commands;

public class RepositoryCommand : IRepositoryCommand
{
    /// <summary>
    /// Application layer through which every read and write of folders, features and scenarios
    /// passes.
    /// </summary>
    private readonly IAlmeRiaApplication _applicationCommand;
    /// <summary>
    /// Checked before a scenario is created and adjusted when scenarios are created or deleted,
    /// always keyed by the machine id.
    /// </summary>
    private readonly LicenseManager _licenseManager;
    /// <summary>
    /// Shows the license message when the license manager refuses a new scenario.
    /// </summary>
    private readonly ILicenseExpiredHandler _licenseExpiredHandler;
    private readonly ILogger<AlmeRiaApplication> _logger;
    
    private readonly MainScreen _mainScreen;
    
    public RepositoryCommand(IAlmeRiaApplication applicationCommand,
        ILogger<AlmeRiaApplication> logger,
        LicenseManager licenseManager, ILicenseExpiredHandler licenseExpiredHandler)
    {
        _applicationCommand = applicationCommand;
        _logger = logger;
        _licenseManager = licenseManager;
        _licenseExpiredHandler = licenseExpiredHandler;
    }

    /// <summary>
    /// Returns, for a node type, the actions the tree may offer and the entity types each action
    /// applies to. The maps are built fresh on every call, so callers may change them freely.
    /// Scenarios get only Remove, and a type outside the three mapped ones throws.
    /// </summary>
    public IDictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>> GetEntityOptions(RepositoryEntityTypes repositoryEntityType)
    {
        switch (repositoryEntityType)
        {
            case RepositoryEntityTypes.Folder:
                return GetOptionsForFolder();
            case RepositoryEntityTypes.Feature:
                return GetOptionsForFeature();
            case RepositoryEntityTypes.Scenario: 
                return GetOptionsForScenario();
            default:
                throw new Exception($"Entity '{repositoryEntityType}' not mapped");
        }
    }

    /// <summary>
    /// The type comes from the name prefix first, so "feature_4" gets the feature options; a name
    /// with an unknown prefix throws before any options are built.
    /// </summary>
    public IDictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>> GetEntityOptions(string? entityName)
    {
        var entityType = GetRepositoryEntityTypeByName(entityName);
        return GetEntityOptions(entityType);
    }

    /// <summary>
    /// Matching is by case-insensitive prefix, so "Folder_3" and "folder_3" both map to Folder.
    /// None of the three prefixes is a prefix of another, so the order of the checks does not
    /// change the result. Unmatched names throw.
    /// </summary>
    public RepositoryEntityTypes GetRepositoryEntityTypeByName(string entityName)
    {
        if (entityName.StartsWith("folder", StringComparison.CurrentCultureIgnoreCase))
        {
            return RepositoryEntityTypes.Folder;
        }
        if (entityName.StartsWith("scenario", StringComparison.CurrentCultureIgnoreCase))
        {
            return RepositoryEntityTypes.Scenario;
        }

        if (entityName.StartsWith("feature", StringComparison.CurrentCultureIgnoreCase))
        {
            return RepositoryEntityTypes.Feature;
        }

        throw new Exception($"Entity name '{entityName}' not mapped");
    }

    /// <summary>
    /// Builds only the top level of the tree from the root folders; the nodes below them come from
    /// GetChildren.
    /// </summary>
    public IList<RepositoryEntity> InitializeRepository()
    {
        try
        {
            var rootFolders = _applicationCommand.GetRootFolders();
            return rootFolders.Select(folder => folder.TransformInRepositoryEntity()).ToList();
            
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
            throw e;
        }
    }

    public RepositoryEntity? GetEntity(string? entityName)
    {
        try
        {
            // The id is read from the name by GetEntityId and the type from its prefix. A record
            // the application layer does not find comes back as null rather than as an exception.
            var entityId = entityName.GetEntityId();
            var entityType = GetRepositoryEntityTypeByName(entityName);

            switch (entityType)
            {
                case RepositoryEntityTypes.Folder:
                    var folder = _applicationCommand.GetFolder(entityId);
                    return folder?.TransformInRepositoryEntity();
                
                case RepositoryEntityTypes.Feature:
                    var feature = _applicationCommand.GetFeature(entityId);
                    return feature?.TransformInRepositoryEntity();
                
                case RepositoryEntityTypes.Scenario:
                    var scenario = _applicationCommand.GetScenario(entityId);
                    return scenario?.TransformInRepositoryEntity();
                
                default:
                    throw new Exception($"Entity name '{entityName}' is not in a correct format.");
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
            throw e;
        }
    }

    /// <summary>
    /// Returns the domain Feature itself instead of a tree entity. Only the id is taken from the
    /// name; its type prefix is not checked here.
    /// </summary>
    public Feature GetFeature(string entityName)
    {
        try
        {
            var entityId = entityName.GetEntityId();
            var feature = _applicationCommand.GetFeature(entityId);

            return feature;
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
            throw e;
        }
    }

    /// <summary>
    /// Same lookup as GetFeature, but with the numeric id given directly, so no name parsing
    /// happens.
    /// </summary>
    public Feature GetFeatureById(int entityId)
    {
        try
        {
            var feature = _applicationCommand.GetFeature(entityId);
            return feature;
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
            throw e;
        }
    }

    /// <summary>
    /// A folder lists its sub-folders first and then its features, and that order is what callers
    /// receive. A feature lists its scenarios. Scenario names fall to the default branch, which
    /// throws.
    /// </summary>
    public IList<RepositoryEntity> GetChildren(string? entityName)
    {
        try
        {
            var entityId = entityName.GetEntityId();
            var entityType = GetRepositoryEntityTypeByName(entityName);

            switch (entityType)
            {
                case RepositoryEntityTypes.Folder:
                    var result = new List<RepositoryEntity>();
                    result.AddRange(_applicationCommand.GetFoldersOfParentFolder(entityId).Select(entity => entity.TransformInRepositoryEntity()).ToList());
                    result.AddRange(_applicationCommand.GetFeaturesOfParentFolder(entityId).Select(entity => entity.TransformInRepositoryEntity()).ToList());
                    return result;
                
                case RepositoryEntityTypes.Feature:
                    return _applicationCommand.GetScenarios(entityId).Select(scenrio => scenrio.TransformInRepositoryEntity()).ToList();
                default:
                    throw new Exception($"Requested entity '{entityName}' type is no mapped");
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
            throw e;
        }
    }

    /// <summary>
    /// Collects the ids of every feature at or below the named node, recursing depth-first through
    /// sub-folders. A feature name yields its own id, and its scenario children are skipped. A
    /// scenario name throws inside GetChildren. Example: a folder holding feature 5 and a
    /// sub-folder with feature 9 gives [9, 5], because GetChildren returns folders before features.
    /// </summary>
    public List<int> GetFeaturesIdFromEntity(string? entityName)
    {
        var featuresId = new List<int>();
        
        var entityType = GetRepositoryEntityTypeByName(entityName);
        if (entityType == RepositoryEntityTypes.Feature)
        {
            var entityId = entityName!.GetEntityId();
            featuresId.Add(entityId);
        }
        
        var children = GetChildren(entityName);
        foreach (var child in children)
        {
            switch (child.Type)
            {
                case RepositoryEntityTypes.Folder:
                    featuresId.AddRange(GetFeaturesIdFromEntity(child.UniqueName));
                    break;
                case RepositoryEntityTypes.Feature:
                    featuresId.Add(child.Id);
                    break;
                case RepositoryEntityTypes.Scenario:
                    break;
            }
        }

        return featuresId;
    }

    /// <summary>
    /// Creates a node under the named parent and returns its tree entity carrying the id assigned
    /// by the application layer. It returns null when the license refuses a new scenario. The
    /// parent name is parsed only for its id and type, and a null parent name produces a root
    /// folder.
    /// </summary>
    public RepositoryEntity? AddNewEntity(RepositoryEntityTypes entityType, string? description, string parentNodeName, bool isRoot)
    {
        try
        {
            // Only Id and Type are known for the parent; its name and description stay unset.
            var parent = parentNodeName == null ? null : TransformInEntity(parentNodeName!);

            if (entityType == RepositoryEntityTypes.Scenario)
            {
                // Verificar se pode criar cenário antes de criar
                string? message;
                // The license check runs before any write, so a refused scenario leaves both the
                // data and the count unchanged.
                if (!_licenseManager.CanCreateScenario(MachineInfo.GetMachineId(), out message))
                {
                    // Mostrar tela de modal expirado com a mensagem
                    _licenseExpiredHandler.ShowExpiredLicenseMessage(message, false);
                    return null; // Interrompe operação
                }
                // Incrementar contagem antes de criar (assumindo sucesso)
                _licenseManager.IncrementSncearioCountAsync(MachineInfo.GetMachineId());
            }

            // The temporary name, such as "scenario_0", serves only to derive the type again and a
            // placeholder id that the insert below replaces. The description, or a default label
            // when it is null, becomes the node's Name.
            var repositoryEntity = TransformInEntity(TransformEntityTypeInTempNodeName(entityType), 
                description ?? GetTempNodeDescription(entityType), 
                parent);
            
            switch (repositoryEntity.Type)
            {
                case RepositoryEntityTypes.Folder:
                    // A folder saved without a parent becomes a root with ParentId 0.
                    repositoryEntity.Id = _applicationCommand.AddFolder(new Folder
                        {
                            IsRoot = parent == null,
                            Name = repositoryEntity.Name!,
                            ParentId = parent != null ? parent.Id : 0
                        })
                        .Id;
                    break;
                case RepositoryEntityTypes.Feature:
                    // FolderId is the parent's id, or 0 when there is no parent.
                    repositoryEntity.Id = _applicationCommand.AddFeature(new Feature
                            { Name = repositoryEntity.Name!, Description = repositoryEntity.Description, FolderId = repositoryEntity.ParentId })
                        .Id;
                    break;
                case RepositoryEntityTypes.Scenario:
                    // A scenario must be created under a feature name, whose id becomes FeatureId.
                    repositoryEntity.Id = _applicationCommand.AddScenario(new Scenario
                        { Name = repositoryEntity.Name!, FeatureId = parent!.Id }).Id;
                    break;
            }

            return repositoryEntity;
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
            throw e;
        }
    }

    /// <summary>
    /// Applies only the values that are given and that differ from the stored ones, then writes the
    /// entity back. A null argument keeps the current value, and when nothing differs no update
    /// call is made. The saved record is rebuilt from the fetched entity, so Id, parent and root
    /// flag keep the values GetEntity returned.
    /// </summary>
    public void UpdateEntityInformation(string entityName, string? name = null, string? description = null)
    {
        try
        {
            // The entity must exist: a missing one comes back as null, and the first property
            // access below then throws.
            var entity = GetEntity(entityName)!;
            var changed = false;
            
            if (name != null && name != entity.Name)
            {
                entity.Name = name;
                changed = true;
            }
            if (description != null && description != entity.Description)
            {
                entity.Description = description;
                changed = true;
            }

            if (!changed)
            {
                return;
            }
            
            switch (entity.Type)
            {
                case RepositoryEntityTypes.Folder:
                    _applicationCommand.UpdateFolder(new Folder
                    {
                        Id = entity.Id,
                        IsRoot = entity.IsRoot,
                        Name = entity.Name!,
                        ParentId = entity.ParentId
                    });
                    break;
                case RepositoryEntityTypes.Feature:
                    _applicationCommand.UpdateFeature(new Feature
                    {
                        Id = entity.Id,
                        Name = entity.Name!,
                        FolderId = entity.ParentId,
                        Description = entity.Description
                    });
                    break;
                case RepositoryEntityTypes.Scenario:
                    _applicationCommand.UpdateScenario(new Scenario
                    {
                        Id = entity.Id,
                        Name = entity.Name,
                        FeatureId = entity.ParentId
                    });
                    break;
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
            throw e;
        }
    }

    /// <summary>
    /// The public delete always adjusts the license scenario count; recursive deletes inside this
    /// class pass false instead.
    /// </summary>
    public void DeleteEntity(string? entityName)
    {
        DeleteEntity(entityName, true);
    }

    private static IDictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>> GetOptionsForScenario()
    {
        var removeOptions = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Scenario };
        
        return new Dictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>>
        {
            { RepositoryEntityActions.Remove, removeOptions },
        };
    }

    /// <summary>
    /// Features can add scenarios, be removed, and generate evidence or Gherkin; both generate
    /// actions list Folder as their target type.
    /// </summary>
    private static IDictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>> GetOptionsForFeature()
    {
        var addOptions = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Scenario };
        var removeOptions = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Feature };
        var actionEvidence = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Folder };
        var actionGherkin = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Folder };

        return new Dictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>>
        {
            { RepositoryEntityActions.Add, addOptions },
            { RepositoryEntityActions.Remove, removeOptions },
            { RepositoryEntityActions.GenerateEvidence, actionEvidence},
            { RepositoryEntityActions.GenerateGherkin, actionGherkin}
        };
    }

    /// <summary>
    /// Only folders offer Change, and they can add both sub-folders and features.
    /// </summary>
    private static IDictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>> GetOptionsForFolder()
    {
        var addOptions = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Folder, RepositoryEntityTypes.Feature };
        var changeOptions = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Folder };
        var removeOptions = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Folder };
        var actionEvidence = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Folder };
        var actionGherkin = new List<RepositoryEntityTypes> { RepositoryEntityTypes.Folder };

        return new Dictionary<RepositoryEntityActions, IList<RepositoryEntityTypes>>
        {
            { RepositoryEntityActions.Add, addOptions },
            { RepositoryEntityActions.Change, changeOptions },
            { RepositoryEntityActions.Remove, removeOptions },
            { RepositoryEntityActions.GenerateEvidence, actionEvidence},
            { RepositoryEntityActions.GenerateGherkin, actionGherkin}
        };
    }

    /// <summary>
    /// Builds a new-node entity: id and type come from the node name, the parent id comes from the
    /// parent (or 0 without one), and the description becomes its Name.
    /// </summary>
    private RepositoryEntity TransformInEntity(string nodeName, string nodeDescription, RepositoryEntity? parent)
    {
        var id = nodeName.GetEntityId();
        var type = GetRepositoryEntityTypeByName(nodeName);
        return new RepositoryEntity
        {
            Id = id,
            ParentId = parent?.Id ?? 0,
            Name = nodeDescription,
            Type = type
        };
    }

    /// <summary>
    /// Lightweight reference to an existing node that carries only the id and type parsed from its
    /// name.
    /// </summary>
    private RepositoryEntity TransformInEntity(string nodeName)
    {
        var id = nodeName.GetEntityId();
        var type = GetRepositoryEntityTypeByName(nodeName);
        return new RepositoryEntity
        {
            Id = id,
            Type = type
        };
    }

    private string TransformEntityTypeInTempNodeName(RepositoryEntityTypes entityType)
    {
        // Example: Feature gives "feature_0", which matches the lowercase prefix checks and the
        // "feature_{id}" form built by the delete helpers.
        return $"{entityType.ToString()}_0".ToLower();
    }

    /// <summary>
    /// Default names for new nodes created without a description; the fallback is reached only for
    /// types outside the three mapped ones.
    /// </summary>
    private string GetTempNodeDescription(RepositoryEntityTypes entityType)
    {
        switch (entityType)
        {
            case RepositoryEntityTypes.Folder:
                return "Nova pasta";
            case RepositoryEntityTypes.Feature:
                return "Nova feature";
            case RepositoryEntityTypes.Scenario:
                return "Novo cenário";
            default:
                return "Novo";
        }
    }

    /// <summary>
    /// Deletes a node and, for folders and features, everything below it, removing the children
    /// before the node itself. When handleLicense is set, the scenario count is decremented once
    /// per scenario in the whole subtree before anything is removed. Example: a folder holding two
    /// features with three scenarios each gives six decrements, then the scenarios, features and
    /// folder are deleted bottom-up.
    /// </summary>
    private void DeleteEntity(string entityName, bool handleLicense)
    {
        var entity = GetEntity(entityName)!;
        var machineId = MachineInfo.GetMachineId();

        if (handleLicense)
        {
            // Contar cenários recursivamente antes de excluir
            var scenariosToDelete = GetAllScenariosUnder(entity).Count();
            // The license manager is adjusted one call per scenario, so the loop runs once for
            // each scenario counted.
            for (int i = 0; i < scenariosToDelete; i++)
            {
                _licenseManager.DecrementScenarioCount(machineId);
            }
        }
        
        if (entity.Type != RepositoryEntityTypes.Scenario)
        {
            // Children are deleted depth-first before their parent, and each child is resolved
            // again by its own unique name.
            var children = GetChildren(entityName);
            foreach (var child in children)
            {
                DeleteEntity(child.UniqueName, false); // Passa false para evitar dupla contagem
            }
        }
        
        switch (entity.Type)
        {
            case RepositoryEntityTypes.Folder:
                _applicationCommand.DeleteFolder(new Folder { Id = entity.Id });
                break;
            case RepositoryEntityTypes.Feature:
                _applicationCommand.DeleteFeature(new Feature { Id = entity.Id });
                break;
            case RepositoryEntityTypes.Scenario:
                _applicationCommand.DeleteScenario(new Scenario { Id = entity.Id });
                break;
            default:
                throw new Exception($"Entity type {entity.Type} cannot be deleted");
        }
    }

    private void DeleteFeature(int entityId)
    {
        // Deletes a feature through its rebuilt "feature_{id}" name, without adjusting the license
        // count.
        DeleteEntity($"feature_{entityId}", false);
    }

    private void DeleteFolder(int entityId)
    {
        // Deletes a folder through its rebuilt "folder_{id}" name, without adjusting the license
        // count.
        DeleteEntity($"folder_{entityId}", false);
    }

    // Método helper para contar recursivamente todos os cenários sob uma entidade (inclusive a própria se for cenário)
    private IEnumerable<RepositoryEntity> GetAllScenariosUnder(RepositoryEntity root)
    {
        // A scenario root returns only itself. Folders and features recurse into every child, so a
        // folder's result includes the scenarios of all its nested features.
        var scenarios = new List<RepositoryEntity>();
        if (root.Type == RepositoryEntityTypes.Scenario)
        {
            scenarios.Add(root);
            return scenarios;
        }

        var children = GetChildren(root.UniqueName);
        foreach (var child in children)
        {
            scenarios.AddRange(GetAllScenariosUnder(child));
        }
        return scenarios;
    }
}
