/*
 * Declares the operations on scenarios and their steps, executions, execution steps and step
 * details, along with keywords, prints and variables. Entities are looked up either by integer id
 * or by scenario name. Every Add member returns an int. GetKeyWord, GetScenario and
 * GetScenarioById return nullable results, so callers must handle null. No implementation is
 * given, so call order and side effects depend on the implementing class.
 */
using System.Collections.Generic;
using AlmeRia.Domain.Entities;

namespace AlmeRia.App.Commands
{
    public interface IScenarioCommand
    {
        IList<Step> GetSteps(int scenarioId);
        int AddStep(string scenarioName, int stepId);
        int AddStepWithDescriptionIntegration(string scenarioName, int stepId, string description, int keyWord);
        int AddStepAndUpdateExecutions(string scenarioName, int stepId);
        void RemoveStep(int stepId, int scenarioId);
        void UpdateStep(Step step);
        IList<Execution> GetExecutions(int scenarioId);
        Execution GetExecution(int executionId);
        ExecutionStep GetExecutionStep(int executionStepId);
        IList<ExecutionStep> GetExecutionSteps(int executionId);
        int AddExecution(Execution newExecution);
        void RemoveExecution(int executionId);
        void UpdateExecution(Execution execution);
        KeyWord? GetKeyWord(Step step);
        IList<KeyWord> GetKeyWords();
        Scenario? GetScenario(string scenarioName);
        void UpdateExecutionStep(ExecutionStep executionStep);
        int AddPrint(string path);
        void UpdatePrint(Print print);
        void UpdateExecutionVariable(int variableId, string value);
        /// <summary>
        /// Overload that finds the variable by execution, scenario and a string key instead of by
        /// its own id.
        /// </summary>
        void UpdateExecutionVariable(int executionId, int scenarioId, string variableKeyId, string newValue);
        IList<Variable> GetVariables(int scenarioId, string variableKeyId);
        IList<Variable> GetVariables(int scenarioId);
        IList<ExecutionVariable> GetExecutionVariablesByExecution(int executionId);
        IList<string> GetNextVariablesToExecute(int executionID);
        void TakeScreenShot(int executionStepId, int executionId);
        void TakeScreenShot(int executionStepId, int executionId, int printId);
        /// <summary>
        /// openPrint defaults to false, so callers that omit it pass false.
        /// </summary>
        void SaveOpenPrint(ExecutionStep executionStep, string pathTree, int scenarioId, bool openPrint = false);
        void ExportEvidences(List<int> featuresId, string path);
        Scenario? GetScenarioById(int scenarioId);
        /// <summary>
        /// Overload of the name-based AddStepAndUpdateExecutions that takes a scenario id and an
        /// order value instead of a step id.
        /// </summary>
        int AddStepAndUpdateExecutions(int scenarioId, int currentOrder);
        IList<Scenario> GetScenarios(int featureId);
        int AddExecutionStepDetails(ExecutionStepDetails executionStepDetails);
        void UpdateExecutionStepDetails(ExecutionStepDetails executionStepDetails);
        ExecutionStepDetails GetExecutionStepDetailsByExecutionStep(int executionStepId);
        void RemoveStepDetailsByExecutionStep(ExecutionStepDetails executionStepDetails);
    }
}
