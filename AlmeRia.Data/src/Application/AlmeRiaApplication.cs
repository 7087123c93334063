/*
 * Stores and reads the test-management entities through the EF Core context returned by
 * IDataBaseAccess.Context(). The entities are folders, features, scenarios, steps, variables,
 * keywords, prints, and executions with their step records and details. Every Add method saves
 * before it returns, and most Get methods pass their results to DetachContext first. Update and
 * Delete methods first use detachEntity to drop any locally tracked instance with the same Id,
 * then attach the caller's object with Update or Remove and save. A few operations span several
 * tables: adding an execution copies the scenario's steps and variables into execution rows and
 * clears IsCurrentExecution on the scenario's other runs, and adding or deleting a step passes its
 * sibling steps through ReorderSteps and saves them with the change.
 */
using System;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using AlmeRia.Domain.Entities;
using Microsoft.Extensions.Logging;
using System.Linq;
using AlmeRia.Data.Extensions;
using AlmeRia.Data.Infrastructure.Configuration;

namespace AlmeRia.Data.Application
{
    /// <summary>
    /// Holds no state besides the two injected references, so every call works on whatever context
    /// _dataBaseAccess.Context() returns at that moment.
    /// </summary>
    public class AlmeRiaApplication : IAlmeRiaApplication
    {
        
        private readonly ILogger<AlmeRiaApplication> _logger;
        /// <summary>
        /// Source of the context for every operation. Methods call Context() again for each
        /// statement, so an Add made through one call is written only by a SaveChanges made through
        /// a later call. The methods therefore depend on those calls reaching the same context.
        /// </summary>
        private readonly IDataBaseAccess _dataBaseAccess;

        /// <summary>
        /// Both dependencies are stored exactly as given, with no checks here.
        /// </summary>
        public AlmeRiaApplication(ILogger<AlmeRiaApplication> log,IDataBaseAccess dataBaseAccess)
        {
            this._logger = log;
            this._dataBaseAccess = dataBaseAccess;
        }

        #region Add
        /// <summary>
        /// The simple Add methods share one pattern: Add marks the entity Added, SaveChanges
        /// inserts it, and the same instance is returned. Any store-generated values that EF Core
        /// reads back after the insert therefore appear on the returned object.
        /// </summary>
        public Folder AddFolder(Folder folder)
        {
            _dataBaseAccess.Context().Folder.Add(folder);
            _dataBaseAccess.Context().SaveChanges();
            return folder;
        }

        public Scenario AddScenario(Scenario scenario)
        {
            _dataBaseAccess.Context().Scenario.Add(scenario);
            _dataBaseAccess.Context().SaveChanges();
            return scenario;
        }

        public Feature AddFeature(Feature feature)
        {
            _dataBaseAccess.Context().Feature.Add(feature);
            _dataBaseAccess.Context().SaveChanges();
            return feature;
        }
        /// <summary>
        /// Creates a run of a scenario together with one ExecutionStep per scenario step and one
        /// ExecutionVariable per step variable. It then clears IsCurrentExecution on every other
        /// run of the same scenario. Example: a scenario with 3 steps of 2 variables each inserts 1
        /// execution, 3 execution steps and 6 execution variables over 5 SaveChanges calls.
        /// </summary>
        public Execution AddExecution(Execution execution)
        {
            _dataBaseAccess.Context().Execution.Add(execution);
            // Saved first, so the execution holds its stored state before
            // TransformStepsInExecutionStep receives it and before the later query excludes it by
            // Id.
            _dataBaseAccess.Context().SaveChanges();
            //AddStep
            GetSteps(execution.ScenarioId).ToList().ForEach(step =>
            {
                ExecutionStep newExecutionStep = step.TransformStepsInExecutionStep(execution);
                _dataBaseAccess.Context().ExecutionStep.Add(newExecutionStep);
                // Each execution step is saved on its own, before its variables are built from it,
                // so newExecutionStep carries its stored state when passed to
                // TranformInExecutionVariable.
                _dataBaseAccess.Context().SaveChanges();

                GetVariables(step.Id).ToList().ForEach(variable =>
                {
                    ExecutionVariable exeucitonVariable = variable.TranformInExecutionVariable(newExecutionStep);
                    // Variables are only added here. The final SaveChanges writes all of them
                    // together with the IsCurrentExecution changes.
                    _dataBaseAccess.Context().ExecutionVariable.Add(exeucitonVariable);

                });
            });
            //Update previos execution
            _dataBaseAccess.Context().Execution.Where(e => e.Id != execution.Id && e.ScenarioId == execution.ScenarioId).ToList().ForEach(e => { e.IsCurrentExecution = false; });

            // The other runs are loaded tracked, so setting IsCurrentExecution to false is
            // detected and written by this SaveChanges. The new run is excluded by Id, so it keeps
            // whatever IsCurrentExecution value the caller set.
            _dataBaseAccess.Context().SaveChanges();

            return execution;
        }

        /// <summary>
        /// Inserts one execution record without the sibling bookkeeping that AddExecution does.
        /// AddStepAndUpdateExecutions calls it once for each existing run.
        /// </summary>
        public ExecutionStep AddExecutionStep(ExecutionStep executionStep)
        {
            _dataBaseAccess.Context().ExecutionStep.Add(executionStep);
            _dataBaseAccess.Context().SaveChanges();
            return executionStep;
        }
        public ExecutionVariable AddExecutionVariable(ExecutionVariable executionVariable)
        {
            _dataBaseAccess.Context().ExecutionVariable.Add(executionVariable);
            _dataBaseAccess.Context().SaveChanges();
            return executionVariable;
        }
        public KeyWord AddKeyWord(KeyWord keyWord)
        {
            _dataBaseAccess.Context().KeyWord.Add(keyWord);
            _dataBaseAccess.Context().SaveChanges();
            return keyWord;
        }

        public Print AddPrint(Print print)
        {
            _dataBaseAccess.Context().Print.Add(print);
            _dataBaseAccess.Context().SaveChanges();
            return print;
        }
        /// <summary>
        /// The scenario's steps are loaded before the new step is added, so the list holds only its
        /// siblings. ReorderSteps receives them along with the new step. UpdateRange then marks
        /// every sibling for update, whether or not ReorderSteps changed it, in the same
        /// SaveChanges as the insert.
        /// </summary>
        public Step AddStep(Step step)
        {
            IList<Step> steps = GetSteps(step.ScenarioId);
            steps.ReorderSteps(step);
            _dataBaseAccess.Context().UpdateRange(steps);
            _dataBaseAccess.Context().Step.Add(step);
            _dataBaseAccess.Context().SaveChanges();
            return step;
        }
        /// <summary>
        /// Adds the step and then gives every existing run of its scenario a matching ExecutionStep
        /// with status Undefined and no screenshot. This keeps earlier runs aligned with the scenario's
        /// step list.
        /// </summary>
        public Step AddStepAndUpdateExecutions(Step step)
        {
            // AddStep has already saved the step, so step.Id is set before the loop copies it into
            // each new ExecutionStep.
            AddStep(step);
            List<Execution> executions = _dataBaseAccess.Context().Execution
                                                                  .Where(execution => execution.ScenarioId == step.ScenarioId).ToList();
            _dataBaseAccess.Context().DetachContext(executions);
            // AddExecutionStep saves once per run, so a scenario with 4 executions costs 4 further
            // SaveChanges after the step's own save.
            executions.ForEach(execution =>
            {
                AddExecutionStep(new ExecutionStep
                {
                    ExecutionId = execution.Id,
                    ExecutionStepStatus = ExecutionStepStatus.Undefined,
                    PrintId = null,
                    StepId = step.Id
                });
            });

            return step;
        }

        public Variable AddVariable(Variable variable)
        {
            _dataBaseAccess.Context().Variable.Add(variable);
            _dataBaseAccess.Context().SaveChanges();
            return variable;
        }

        #endregion

        #region Update
        /// <summary>
        /// Writes the caller's execution and clears IsCurrentExecution on every other execution of
        /// the same scenario in one SaveChanges. This leaves this run as the only one of its
        /// scenario that can still be current.
        /// </summary>
        public void UpdateExecution(Execution execution)
        {
            _dataBaseAccess.Context().Execution.Update(execution);

            // The query excludes the updated run's Id, so it never loads a second copy of the
            // instance that Update has just attached.
            List<Execution> executions = _dataBaseAccess.Context().Execution
                                                                  .Where(e => e.ScenarioId == execution.ScenarioId && e.Id != execution.Id)
                                                                  .ToList();
            _dataBaseAccess.Context().DetachContext(executions);
            executions.ForEach(other => { other.IsCurrentExecution = false; });
            // UpdateRange marks the loaded copies for update, so the same SaveChanges writes the
            // cleared flags. An empty list leaves only the caller's execution to save.
            _dataBaseAccess.Context().Execution.UpdateRange(executions);
            _dataBaseAccess.Context().SaveChanges();
        }

        public void UpdateExecutionStep(ExecutionStep executionStep)
        {
            // Update attaches the caller's instance, and EF Core throws if another instance with
            // the same key is already tracked. Any local copy is therefore detached first. The
            // same pairing comes before every Update and Remove below.
            detachEntity<ExecutionStep>(s => s.Id == executionStep.Id);
            _dataBaseAccess.Context().Update(executionStep);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void UpdateExecutionVariable(ExecutionVariable executionVariable)
        {

            detachEntity<ExecutionVariable>(s => s.Id == executionVariable.Id);
            _dataBaseAccess.Context().Update(executionVariable);

            _dataBaseAccess.Context().SaveChanges();
        }
        /// <summary>
        /// Sets Value on every ExecutionVariable created from the given Variable, across all runs
        /// at once. Example: a variable copied into 4 runs gets all 4 rows set to value. A variable
        /// that has never run matches nothing, and SaveChanges has nothing to write.
        /// </summary>
        public void UpdateExecutionVariable(int variableId, string value)
        {
            List<ExecutionVariable> executionVariables = _dataBaseAccess.Context().ExecutionVariable
                                                                                  .Where(executionVariable => executionVariable.VariableId == variableId)
                                                                                  .ToList();
            _dataBaseAccess.Context().DetachContext(executionVariables);
            // ToList copies only the list, not the items, so the loaded instances themselves get
            // the new value and UpdateRange sees it.
            executionVariables.ToList().ForEach(executionVariable =>
            {
                executionVariable.Value = value;
            });
            _dataBaseAccess.Context().UpdateRange(executionVariables);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void UpdateFeature(Feature feature)
        {
            detachEntity<Feature>(s => s.Id == feature.Id);
            _dataBaseAccess.Context().Update(feature);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void UpdateFolder(Folder folder)
        {
            detachEntity<Folder>( s => s.Id == folder.Id);
            _dataBaseAccess.Context().Folder.Update(folder);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void UpdateKeyWord(KeyWord keyWord)
        {

            detachEntity<KeyWord>(s => s.Id == keyWord.Id);

            _dataBaseAccess.Context().Update(keyWord);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void UpdatePrint(Print print)
        {
            detachEntity<Print>(p => p.Id == print.Id);
            _dataBaseAccess.Context().Update(print);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void UpdateScenario(Scenario scenario)
        {
            detachEntity<Scenario>( s => s.Id == scenario.Id);
            _dataBaseAccess.Context().Update(scenario);
            _dataBaseAccess.Context().SaveChanges();
        }

        /// <summary>
        /// Looks only at Local, the entities this context already tracks, and never queries the
        /// database. The predicate is a Func rather than an expression, so it runs in memory over
        /// that set. Only the first match is detached; when nothing matches, the context is left as
        /// it was.
        /// </summary>
        private void detachEntity<T>(Func<T, bool> predicate) where T : class
        {
            T entityToRemove = _dataBaseAccess.Context().Set<T>().Local.Where(predicate).FirstOrDefault();
            if (entityToRemove != null)
                _dataBaseAccess.Context().Entry(entityToRemove).State = EntityState.Detached;
        }
        public void UpdateStep(Step step)
        {
            detachEntity<Step>(s => s.Id == step.Id);
            _dataBaseAccess.Context().Update(step);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void UpdateVariable(Variable variable)
        {
            detachEntity<Variable>(s => s.Id == variable.Id);
            _dataBaseAccess.Context().Update(variable);
            _dataBaseAccess.Context().SaveChanges();
        }

        #endregion

        #region Delete
        /// <summary>
        /// Remove attaches the caller's object and marks it Deleted, and SaveChanges then issues
        /// the delete. The passed object therefore need not have been loaded through this context.
        /// </summary>
        public void DeleteExecution(Execution execution)
        {
            detachEntity<Execution>(s => s.Id == execution.Id);
            _dataBaseAccess.Context().Remove(execution);
            _dataBaseAccess.Context().SaveChanges();
        }

        public void DeleteExecutionStep(ExecutionStep executionStep)
        {
            detachEntity<ExecutionStep>(s => s.Id == executionStep.Id);
            _dataBaseAccess.Context().Remove(executionStep);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void DeleteExecutionVariable(ExecutionVariable executionVariable)
        {
            detachEntity<ExecutionVariable>(s => s.Id == executionVariable.Id);

            _dataBaseAccess.Context().Remove(executionVariable);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void DeleteFeature(Feature feature)
        {
            detachEntity<Feature>(s => s.Id == feature.Id);

            _dataBaseAccess.Context().Remove(feature);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void DeleteFolder(Folder folder)
        {
            detachEntity<Folder>(s => s.Id == folder.Id);

            _dataBaseAccess.Context().Remove(folder);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void DeleteKeyWord(KeyWord keyWord)
        {
            detachEntity<KeyWord>(s => s.Id == keyWord.Id);

            _dataBaseAccess.Context().Remove(keyWord);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void DeletePrint(Print print)
        {
            detachEntity<Print>(s => s.Id == print.Id);

            _dataBaseAccess.Context().Remove(print);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void DeleteScenario(Scenario scenario)
        {
            detachEntity<Scenario>(s => s.Id == scenario.Id);

            _dataBaseAccess.Context().Remove(scenario);
            _dataBaseAccess.Context().SaveChanges();
        }
        /// <summary>
        /// The other steps are reloaded after the detach. ReorderSteps is called with true so the
        /// remaining positions close the gap left by the removed step, and the reorder and the
        /// delete are saved together.
        /// </summary>
        public void DeleteStep(Step step)
        {
            detachEntity<Step>(s => s.Id == step.Id);
            // GetSteps reads from the database, where the step still exists at this point. It is
            // filtered out by Id so only the siblings go to ReorderSteps and UpdateRange.
            IList<Step> steps = GetSteps(step.ScenarioId).Where(s => s.Id != step.Id).ToList();
            steps.ReorderSteps(step, true);
            _dataBaseAccess.Context().UpdateRange(steps);
            _dataBaseAccess.Context().Remove(step);
            _dataBaseAccess.Context().SaveChanges();
        }
        public void DeleteVariable(Variable variable)
        {
            detachEntity<Variable>(s => s.Id == variable.Id);
            _dataBaseAccess.Context().Remove(variable);
            _dataBaseAccess.Context().SaveChanges();
        }

        #endregion

        #region Get

        /// <summary>
        /// Returns null when no row has that Id. Like the other single-row getters below, the
        /// result goes through DetachContext before it is returned.
        /// </summary>
        public Execution GetExecution(int executionId)
        {
            Execution execution = _dataBaseAccess.Context().Execution.FirstOrDefault(execution => execution.Id == executionId);
            _dataBaseAccess.Context().DetachContext(execution);
            return execution;


        }
        public ExecutionStep GetExecutionStep(int executionStepId)
        {
            ExecutionStep executionStep = _dataBaseAccess.Context().ExecutionStep.FirstOrDefault(executionStep => executionStep.Id == executionStepId);
            _dataBaseAccess.Context().DetachContext(executionStep);
            return executionStep;
        }
        /// <summary>
        /// Looks up the record of one step within one run. If several rows share the pair,
        /// FirstOrDefault returns whichever the database yields first; if none match, it returns
        /// null.
        /// </summary>
        public ExecutionStep GetExecutionStep(int stepId, int executionId)
        {
            ExecutionStep executionStep = _dataBaseAccess.Context().ExecutionStep.FirstOrDefault(executionStep => executionStep.StepId == stepId && executionStep.ExecutionId == executionId);
            _dataBaseAccess.Context().DetachContext(executionStep);
            return executionStep;
        }

        public IList<ExecutionStep> GetExecutionSteps(int executionId)
        {
            List<ExecutionStep> executionSteps = _dataBaseAccess.Context().ExecutionStep.Where(executionStep => executionStep.ExecutionId == executionId).ToList();
            _dataBaseAccess.Context().DetachContext(executionSteps);
            return executionSteps;
        }
        public ExecutionVariable GetExecutionVariable(int executionVariableId)
        {
            ExecutionVariable executionVariable = _dataBaseAccess.Context().ExecutionVariable.FirstOrDefault(executionVariable => executionVariable.Id == executionVariableId);
            _dataBaseAccess.Context().DetachContext(executionVariable);
            return executionVariable;
        }

        public IList<ExecutionVariable> GetExecutionVariablesByExecution(int executionId)
        {
            List<ExecutionVariable> executionVariables = _dataBaseAccess.Context().ExecutionVariable.Where(executionVariable => executionVariable.ExecutionId == executionId).ToList();

            _dataBaseAccess.Context().DetachContext(executionVariables);
            return executionVariables;
        }
        public Feature GetFeature(int featureId)
        {
            Feature feature = _dataBaseAccess.Context().Feature.FirstOrDefault(feature => feature.Id == featureId);

            _dataBaseAccess.Context().DetachContext(feature);
            return feature;
        }
        public Folder GetFolder(int folderId)
        {
            Folder folder = _dataBaseAccess.Context().Folder.FirstOrDefault(f => f.Id == folderId);

            _dataBaseAccess.Context().DetachContext(folder);
            return folder;
        }
        public KeyWord GetKeyWord(int keyWordId)
        {
            KeyWord keyWord = _dataBaseAccess.Context().KeyWord.FirstOrDefault(keyWord => keyWord.Id == keyWordId);
            _dataBaseAccess.Context().DetachContext(keyWord);
            return keyWord;
        }
        public Print GetPrint(int printId)
        {
            Print print = _dataBaseAccess.Context().Print.FirstOrDefault(print => print.Id == printId);
            _dataBaseAccess.Context().DetachContext(print);
            return print;
        }
        public Scenario GetScenario(int scenarioId)
        {
            Scenario scenario = _dataBaseAccess.Context().Scenario.FirstOrDefault(scenario => scenario.Id == scenarioId);
            _dataBaseAccess.Context().DetachContext(scenario);
            return scenario;
        }
        public Step GetStep(int stepId)
        {
            Step step = _dataBaseAccess.Context().Step.FirstOrDefault(step => step.Id == stepId);
            _dataBaseAccess.Context().DetachContext(step);
            return step;
        }
        public Variable GetVariable(int variableId)
        {
            Variable variable = _dataBaseAccess.Context().Variable.FirstOrDefault(variable => variable.Id == variableId);
            _dataBaseAccess.Context().DetachContext(variable);
            return variable;
        }
        /// <summary>
        /// Finds the scenario's steps whose GetVariables() has an entry with KeyId equal to
        /// variableKeyId, then returns every Variable row of those steps, including rows with other
        /// KeyIds. The steps are loaded with ToList first, because EF Core cannot translate the
        /// GetVariables() call, so that filter runs in memory. Example: if step 1's variables carry
        /// keys a and b and step 2's carry only c, asking for a returns the rows for a and b.
        /// </summary>
        public IList<Variable> GetVariables(int scenarioId, string variableKeyId)
        {
            IEnumerable<int> steps = _dataBaseAccess.Context()
                                       .Step
                                       .Where(step => step.ScenarioId == scenarioId)
                                       .ToList()
                                       .Where(step => step.GetVariables().Any(variable => variable.KeyId == variableKeyId))
                                       .Select(step => step.Id);


            // steps is a deferred in-memory sequence of Ids, and EF Core turns Contains on it into
            // an IN list. An empty sequence therefore yields no variables.
            List<Variable> variables = _dataBaseAccess.Context()
                                                        .Variable
                                                        .Where(variable => steps.Contains(variable.StepId))
                                                        .ToList();
            _dataBaseAccess.Context().DetachContext(variables);
            return variables;


        }
        /// <summary>
        /// Same two-query shape as the overload above but without the key filter, so every variable
        /// of every step in the scenario is returned.
        /// </summary>
        public IList<Variable> GetVariablesByScenario(int scenarioId)
        {
            IEnumerable<int> steps = _dataBaseAccess.Context()
                                                          .Step
                                                          .Where(step => step.ScenarioId == scenarioId)
                                                          .ToList()
                                                          .Select(step => step.Id);


            List<Variable> variables = _dataBaseAccess.Context()
                                                        .Variable
                                                        .Where(variable => steps.Contains(variable.StepId))
                                                        .ToList();
            _dataBaseAccess.Context().DetachContext(variables);
            return variables;


        }
        public IList<Scenario> GetScenarios(int featureId)
        {
            List<Scenario> scenarios = _dataBaseAccess.Context().Scenario.Where(scenario => scenario.FeatureId == featureId).ToList();
            _dataBaseAccess.Context().DetachContext(scenarios);

            return scenarios;

        }
        public IList<Step> GetSteps(int scenarioId)
        {
            List<Step> steps = _dataBaseAccess.Context().Step.Where(step => step.ScenarioId == scenarioId).ToList();
            _dataBaseAccess.Context().DetachContext(steps);
            return steps;

        }
        /// <summary>
        /// Builds a summary per run instead of returning stored rows. All runs of the scenario and
        /// all their ExecutionSteps are loaded, then joined and grouped in memory. The results are
        /// new, untracked objects that carry only Id, ScenarioId, IsCurrentExecution,
        /// ExecutionStatus and ExecutionDate; every other Execution property keeps its default.
        /// </summary>
        public IList<Execution> GetExecutions(int scenarioId)
        {
            List<Execution> executions = _dataBaseAccess.Context().Execution.Where(execution => execution.ScenarioId == scenarioId).ToList();
            List<int> idList = executions.Select(e => e.Id).ToList();
            List<ExecutionStep> executionSteps = _dataBaseAccess.Context()
                                                               .ExecutionStep
                                     .Where(e => idList.Contains(e.ExecutionId))
                                     .ToList();
            // The group join with DefaultIfEmpty acts as a left join. A run with no steps still
            // forms one group holding a single null, which is why the accessors below use ?. and
            // ??.
            return (from ex in executions
                    join temp in executionSteps on ex.Id equals temp.ExecutionId into matches
                    from j in matches.DefaultIfEmpty()
                    where ex.ScenarioId == scenarioId
                    group j by new { ex.Id, ex.ScenarioId, ex.IsCurrentExecution, ex.ExecutionStatus, ex.ExecutionDate }
       into completeE
                    select new Execution
                    {
                        // ExecutionDate is replaced by the latest EndTime among the run's steps.
                        // For example, steps ending at 10:00 and 10:05 give 10:05. ExecutionStatus
                        // is the highest ExecutionStepStatus value, so the enum's order decides
                        // which status counts as worst. A run with no steps keeps its own date.
                        ExecutionDate = completeE.Max(e => e?.EndTime ?? completeE.Key.ExecutionDate),
                        Id = completeE.Key.Id,
                        ScenarioId = completeE.Key.ScenarioId,
                        IsCurrentExecution = completeE.Key.IsCurrentExecution,
                        ExecutionStatus = completeE.Max(e => e?.ExecutionStepStatus ?? ExecutionStepStatus.Undefined)
                    }
                  )
                  .ToList();


        }
        public IList<KeyWord> GetKeyWords()
        {
            List<KeyWord> keyWords = _dataBaseAccess.Context().KeyWord.ToList();
            _dataBaseAccess.Context().DetachContext(keyWords);

            return keyWords;
        }
        /// <summary>
        /// Returns direct children only, matched by ParentId. Deeper levels need one more call per
        /// folder.
        /// </summary>
        public IList<Folder> GetFoldersOfParentFolder(int folderId)
        {
            List<Folder> childFolders = _dataBaseAccess.Context().Folder.Where(folder => folder.ParentId == folderId).ToList();
            _dataBaseAccess.Context().DetachContext(childFolders);

            return childFolders;
        }
        /// <summary>
        /// Features are linked to a folder through FolderId; subfolders are read separately with
        /// GetFoldersOfParentFolder.
        /// </summary>
        public IList<Feature> GetFeaturesOfParentFolder(int folderId)
        {
            List<Feature> features = _dataBaseAccess.Context().Feature.Where(feature => feature.FolderId == folderId).ToList();
            _dataBaseAccess.Context().DetachContext(features);

            return features;
        }

        /// <summary>
        /// Roots are chosen by the IsRoot flag alone, whatever their ParentId holds.
        /// </summary>
        public IList<Folder> GetRootFolders()
        {
            List<Folder> rootFolders = _dataBaseAccess.Context().Folder.Where(f => f.IsRoot == true).ToList();
            _dataBaseAccess.Context().DetachContext(rootFolders);
            return rootFolders;
        }

        /// <summary>
        /// Overload by step Id. AddExecution uses it to find the variables copied into each new
        /// ExecutionStep.
        /// </summary>
        public IList<Variable> GetVariables(int stepId)
        {
            List<Variable> variables = _dataBaseAccess.Context().Variable.Where(v => v.StepId == stepId).ToList();
            _dataBaseAccess.Context().DetachContext(variables);
            return variables;
        }

        #endregion

        #region ExecutionStepDetails

        public ExecutionStepDetails AddExecutionStepDetails(ExecutionStepDetails executionStepDetails)
        {
            _dataBaseAccess.Context().ExecutionStepDetails.Add(executionStepDetails);
            _dataBaseAccess.Context().SaveChanges();
            return executionStepDetails;

        }

        /// <summary>
        /// Never returns null. When the step has no details row, a new ExecutionStepDetails with
        /// default values is returned instead, and that object is not stored in the database.
        /// </summary>
        public ExecutionStepDetails GetExecutionStepDetailsByExecutionStep(int executionStepId)
        {
            var executionStepDetails = _dataBaseAccess.Context()
                .ExecutionStepDetails.Where(p => p.ExecutionStepId == executionStepId)
                .FirstOrDefault();
            if (executionStepDetails == null)
            {
                executionStepDetails = new ExecutionStepDetails();
            }
            _dataBaseAccess.Context().DetachContext(executionStepDetails);
            return executionStepDetails;
        }

        /// <summary>
        /// The tracked copy is found by the details' own Id, not by ExecutionStepId, so the row
        /// that gets updated is the one whose Id the passed object carries.
        /// </summary>
        public void UpdateExecutionStepDetailsByExecutionStep(ExecutionStepDetails executionStepDetails)
        {
            detachEntity<ExecutionStepDetails>(s => s.Id == executionStepDetails.Id);
            _dataBaseAccess.Context().Update(executionStepDetails);
            _dataBaseAccess.Context().SaveChanges();
        }

        public void DeleteExecutionStepDetails(ExecutionStepDetails executionStepDetails)
        {
            detachEntity<ExecutionStepDetails>(s => s.Id == executionStepDetails.Id);
            _dataBaseAccess.Context().Remove(executionStepDetails);
            _dataBaseAccess.Context().SaveChanges();
        }

        /// <summary>
        /// Removes every ExecutionStep of this step, one per execution. The rows are loaded
        /// tracked, so Remove needs no detach first.
        /// </summary>
        public void DeleteExecutionStepByStep(int stepId)
        {
            // Any failure in the query, the removal or the save is logged with its message and
            // then thrown again to the caller.
            try
            {
                // A step with no execution rows leaves executionSteps empty, and then nothing is
                // removed or saved.
                var executionSteps = _dataBaseAccess.Context().ExecutionStep.Where(p => p.StepId == stepId).ToList();

                if (executionSteps.Count > 0)
                {

                    _dataBaseAccess.Context().RemoveRange(executionSteps);
                    _dataBaseAccess.Context().SaveChanges();
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }


        #endregion
    }
}
