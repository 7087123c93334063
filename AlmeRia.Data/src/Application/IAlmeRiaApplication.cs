/*
 * Declares one contract for storing and reading the domain entities: folders, features, scenarios,
 * steps, variables, keywords, prints, executions, execution steps, execution variables and
 * execution step details. Members are grouped by region into inserts, updates, deletes and
 * selects. Lookups take integer ids, and list methods take a parent id (folder, feature, scenario,
 * step or execution) and return an IList.
 */
using System.Collections.Generic;
using AlmeRia.Domain.Entities;

namespace AlmeRia.Data.Application;

public interface IAlmeRiaApplication
{
    #region Insert Methods

    /// <summary>
    /// Insert methods return an object of the entity type, unlike the void update and delete
    /// methods.
    /// </summary>
    Execution AddExecution(Execution execution);
    ExecutionStep AddExecutionStep(ExecutionStep executionStep);
    ExecutionVariable AddExecutionVariable(ExecutionVariable executionVariable);
    Feature AddFeature(Feature feature);
    Folder AddFolder(Folder folder);
    KeyWord AddKeyWord(KeyWord keyWord);
    Print AddPrint(Print print);
    Scenario AddScenario(Scenario scenario);
    Step AddStep(Step step);
    Step AddStepAndUpdateExecutions(Step step);
    Variable AddVariable(Variable variable);
    ExecutionStepDetails AddExecutionStepDetails(ExecutionStepDetails executionStepDetails);

    #endregion
    #region Update Methods

    void UpdateExecution(Execution execution);
    void UpdateExecutionStep(ExecutionStep executionStep);
    void UpdateExecutionVariable(ExecutionVariable executionVariable);
    /// <summary>
    /// Overload that names the variable by integer id and passes only the new string value, instead
    /// of a full ExecutionVariable.
    /// </summary>
    void UpdateExecutionVariable(int variableId, string value);
    void UpdateFeature(Feature feature);
    void UpdateFolder(Folder folder);
    void UpdateKeyWord(KeyWord keyWord);
    void UpdatePrint(Print print);
    void UpdateScenario(Scenario scenario);
    void UpdateStep(Step step);
    void UpdateVariable(Variable variable);
    
    #endregion
    #region Delete Methods

    void DeleteExecution(Execution execution);
    void DeleteExecutionStep(ExecutionStep executionStep);
    void DeleteExecutionVariable(ExecutionVariable executionVariable);
    void DeleteFeature(Feature feature);
    void DeleteFolder(Folder folder);
    void DeleteKeyWord(KeyWord keyWord);
    void DeletePrint(Print print);
    void DeleteScenario(Scenario scenario);
    void DeleteStep(Step step);
    void DeleteVariable(Variable variable);
    
    #endregion
    #region Select Methods

    Execution GetExecution(int executionId);
    ExecutionStep GetExecutionStep(int executionStepId);
    /// <summary>
    /// Both parameters are int, step id first and then execution id, so swapped arguments still
    /// compile.
    /// </summary>
    ExecutionStep GetExecutionStep(int stepId, int executionId);
    IList<ExecutionStep> GetExecutionSteps(int executionId);
    ExecutionVariable GetExecutionVariable(int executionVariableId);
    IList<ExecutionVariable> GetExecutionVariablesByExecution(int executionId);
    Feature GetFeature(int featureId);
    Folder GetFolder(int folderId);
    KeyWord GetKeyWord(int keyWordId);
    Print GetPrint(int printId);
    Scenario GetScenario(int scenarioId);
    Step GetStep(int stepId);
    Variable GetVariable(int variableId);
    /// <summary>
    /// Here the int is a step id; a lookup by scenario id cannot share this signature, hence
    /// GetVariablesByScenario.
    /// </summary>
    IList<Variable> GetVariables(int stepId);
    IList<Variable> GetVariablesByScenario(int scenarioId);
    /// <summary>
    /// Overload by arity: the first int here is a scenario id, not a step id, paired with a string
    /// key.
    /// </summary>
    IList<Variable> GetVariables(int scenarioId, string variableKeyId);
    IList<Folder> GetFoldersOfParentFolder(int folderId);
    IList<Feature> GetFeaturesOfParentFolder(int folderId);
    IList<Folder> GetRootFolders();
    IList<Scenario> GetScenarios(int featureId);
    IList<Step> GetSteps(int scenarioId);
    IList<Execution> GetExecutions(int scenarioId);
    IList<KeyWord> GetKeyWords();
    /// <summary>
    /// Details are fetched by execution step id, not by their own id. This and the next three
    /// members sit in the Select region although three of them change data.
    /// </summary>
    ExecutionStepDetails GetExecutionStepDetailsByExecutionStep(int executionStepId);
    void UpdateExecutionStepDetailsByExecutionStep(ExecutionStepDetails executionStepDetails);
    void DeleteExecutionStepDetails(ExecutionStepDetails executionStepDetails);    
    /// <summary>
    /// Takes a step id rather than an ExecutionStep entity, unlike DeleteExecutionStep.
    /// </summary>
    void DeleteExecutionStepByStep(int stepId);
    #endregion
}
