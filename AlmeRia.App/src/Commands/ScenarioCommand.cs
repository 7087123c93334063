/*
 * Serves callers working with scenarios and their ordered steps and step variables, with
 * executions and their per-step records and variable values, and with screenshots, mostly by
 * forwarding to IAlmeRiaApplication. Each public method wraps its work in a try block that logs
 * any exception and rethrows it, except ExportEvidences, which rethrows without logging. New steps
 * get an Order one past the order passed in, and RemoveStep renumbers the rest so orders stay
 * 1..n. Screenshots of the primary screen are stored as Base64 JPEG in Print records and linked to
 * execution steps through PrintId. SaveOpenPrint later writes them out as PNG files under the
 * configured screenshot folder.
 */
namespace AlmeRia.App.Commands
{
    using Microsoft.Extensions.Logging;
    using AlmeRia.Data.Application;
    using AlmeRia.Data.Infrastructure.Configuration;
    using AlmeRia.Domain.Entities;
    using AlmeRia.App.Extensions;
    using AlmeRia.Data.Infrastructure;
    using System.IO;
    using System.Diagnostics;

    public class ScenarioCommand : IScenarioCommand
    {
        /// <summary>
        /// All data access goes through this application object; the report application serves only
        /// ExportEvidences, and the configuration only supplies the screenshot root folder.
        /// </summary>
        private readonly IAlmeRiaApplication _applicationCommand;
        private readonly IReportApplication _reportApplication;
        private readonly IAlmeRiaConfiguration _configuration;
        /// <summary>
        /// The logger uses the AlmeRiaApplication category, so entries from this class are filed
        /// under that type's name.
        /// </summary>
        private readonly ILogger<AlmeRiaApplication> _logger;

        public ScenarioCommand(IAlmeRiaApplication applicationCommand, IAlmeRiaConfiguration configuration, IReportApplication reportApplication, ILogger<AlmeRiaApplication> logger)
        {
            _applicationCommand = applicationCommand;
            _reportApplication = reportApplication;
            _configuration = configuration;
            _logger = logger;
        }

        /// <summary>
        /// Returns only the Id of the stored execution, not the stored object.
        /// </summary>
        public int AddExecution(Execution newExecution)
        {
            try
            {
                return _applicationCommand.AddExecution(newExecution).Id;
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }

        }

        /// <summary>
        /// The new step is placed right after currentOrder, so currentOrder 3 gives Order 4. Its
        /// keyword is the first one GetKeyWords returns; First throws when there are none, and that
        /// is logged and rethrown like any other failure. The scenario id is whatever GetEntityId
        /// yields from the name.
        /// </summary>
        public int AddStep(string scenarioName, int currentOrder)
        {
            try
            {
                return _applicationCommand.AddStep(new Step() { Order = currentOrder + 1, KeyWordId = _applicationCommand.GetKeyWords().First().Id, ScenarioId = scenarioName.GetEntityId() }).Id;
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Same placement as AddStep, but the caller chooses the keyword id and the description, so
        /// no keyword lookup is made.
        /// </summary>
        public int AddStepWithDescriptionIntegration(string scenarioName, int currentOrder, string description, int keyWord)
        {
            try
            {
                return _applicationCommand.AddStep(new Step() { Order = currentOrder + 1, KeyWordId = keyWord, ScenarioId = scenarioName.GetEntityId(), Description = description }).Id;
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Same defaults as AddStep, but stored through AddStepAndUpdateExecutions instead of
        /// AddStep.
        /// </summary>
        public int AddStepAndUpdateExecutions(string scenarioName, int currentOrder)
        {
            try
            {
                return _applicationCommand.AddStepAndUpdateExecutions(new Step() { Order = currentOrder + 1, KeyWordId = _applicationCommand.GetKeyWords().First().Id, ScenarioId = scenarioName.GetEntityId() }).Id;
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Overload for callers that already hold the scenario id, so GetEntityId is not used.
        /// </summary>
        public int AddStepAndUpdateExecutions(int scenarioId, int currentOrder)
        {
            try
            {
                return _applicationCommand.AddStepAndUpdateExecutions(new Step() { Order = currentOrder + 1, KeyWordId = _applicationCommand.GetKeyWords().First().Id, ScenarioId = scenarioId }).Id;
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public IList<Execution> GetExecutions(int scenarioId)
        {
            try
            {
                return _applicationCommand.GetExecutions(scenarioId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public Execution GetExecution(int executionId)
        {
            try
            {
                return _applicationCommand.GetExecution(executionId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public IList<ExecutionVariable> GetExecutionVariablesByExecution(int executionId)
        {
            try
            {
                return _applicationCommand.GetExecutionVariablesByExecution(executionId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public ExecutionStep GetExecutionStep(int executionStepId)
        {
            try
            {
                return _applicationCommand.GetExecutionStep(executionStepId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public IList<ExecutionStep> GetExecutionSteps(int executionId)
        {
            try
            {
                return _applicationCommand.GetExecutionSteps(executionId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Only step.KeyWordId is read; a null step throws NullReferenceException, which is logged
        /// and rethrown.
        /// </summary>
        public KeyWord GetKeyWord(Step step)
        {
            try
            {
                return _applicationCommand.GetKeyWord(step.KeyWordId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public IList<KeyWord> GetKeyWords()
        {
            try
            {
                return _applicationCommand.GetKeyWords();
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// The name is turned into an id with GetEntityId; GetScenarioById below takes the id
        /// directly.
        /// </summary>
        public Scenario GetScenario(string scenarioName)
        {
            try
            {
                return _applicationCommand.GetScenario(scenarioName.GetEntityId());
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public IList<Scenario> GetScenarios(int featureId)
        {
            try
            {
                return _applicationCommand.GetScenarios(featureId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public Scenario GetScenarioById(int scenarioId)
        {
            try
            {
                return _applicationCommand.GetScenario(scenarioId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public IList<Step> GetSteps(int scenarioId)
        {
            try
            {
                return _applicationCommand.GetSteps(scenarioId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Deletion is requested with a new Execution that carries only the Id, so every other
        /// field is at its default.
        /// </summary>
        public void RemoveExecution(int executionId)
        {
            try
            {
                _applicationCommand.DeleteExecution(new Execution() { Id = executionId });
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void RemoveStep(int stepId, int scenarioId)
        {
            try
            {
                // Execution-step records are removed by step id before the step itself is deleted;
                // scenarioId serves only to reload the remaining steps.
                _applicationCommand.DeleteExecutionStepByStep(stepId);
                _applicationCommand.DeleteStep(new Step() { Id = stepId });

                // The remaining steps are renumbered 1..n in their previous Order, which closes
                // the gap left by the removed step.
                var steps = _applicationCommand.GetSteps(scenarioId).OrderBy(p => p.Order).ToList();

                // Example: removing the step at Order 3 from orders 1 to 5 leaves 1, 2, 4, 5,
                // which the loop rewrites as 1, 2, 3, 4; UpdateStep runs for every remaining step,
                // even when its Order does not change.
                int i = 1;

                foreach (var step in steps)
                {
                    step.Order = i;
                    _applicationCommand.UpdateStep(step);
                    i++;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void UpdateExecution(Execution execution)
        {
            try
            {
                _applicationCommand.UpdateExecution(execution);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void UpdateStep(Step step)
        {
            try
            {
                // Stored variables are loaded by step id and compared with the step's current
                // variables by KeyId alone; this block does not change variables whose key exists
                // on both sides.
                var oldVariables = _applicationCommand.GetVariables(step.Id);

                // The sync below runs only when some new key is missing from the store or the two
                // counts differ; equal counts with the same keys skip it.
                var variablesToUpdate = step.GetVariables().ToList();

                //Exclui as variáveis que não tem mais no BD.
                if (variablesToUpdate.Where(vari => !oldVariables.Any(old => old.KeyId == vari.KeyId)).ToList().Count > 0 ||
                   oldVariables.Count != variablesToUpdate.Count)
                {
                    // Example: stored keys a, b and new keys b, c delete a and add c, leaving b
                    // alone. Stored a, b and new a pass the key test but differ in count, so only
                    // b is deleted. Duplicates count toward the totals but match by key, so new a,
                    // a against stored a enters the block yet deletes and adds nothing.
                    oldVariables.Where(old => !variablesToUpdate.Any(newV => newV.KeyId == old.KeyId)).ToList().ForEach(old => _applicationCommand.DeleteVariable(old));

                    //Adiciona as variáveis que não existem.
                    variablesToUpdate.Where(newV => !oldVariables.Any(old => old.KeyId == newV.KeyId)).ToList().ForEach(newV => _applicationCommand.AddVariable(newV));
                }




                // The step itself is saved whether or not any variable changed.
                _applicationCommand.UpdateStep(step);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void UpdateExecutionStep(ExecutionStep executionStep)
        {
            try
            {
                _applicationCommand.UpdateExecutionStep(executionStep);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// The argument is stored as the print's Base64 text exactly as passed, with no file read
        /// or encoding, and GeneratedAt is left unset; only the new Id is returned.
        /// </summary>
        public int AddPrint(string path)
        {
            try
            {
                return _applicationCommand.AddPrint(new Print() { Base64 = path }).Id;
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void UpdatePrint(Print print)
        {
            try
            {
                _applicationCommand.UpdatePrint(print);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Forwards the id and value as given; the four-argument overload below finds the record
        /// from a variable key instead.
        /// </summary>
        public void UpdateExecutionVariable(int variableId, string value)
        {
            try
            {
                _applicationCommand.UpdateExecutionVariable(variableId, value);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public IList<Variable> GetVariables(int scenarioId, string variableKeyId)
        {
            try
            {
                return _applicationCommand.GetVariables(scenarioId, variableKeyId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }

        }

        /// <summary>
        /// Lists all variables of the scenario, unlike the overload above that also filters by key.
        /// </summary>
        public IList<Variable> GetVariables(int scenarioId)
        {
            try
            {
                return _applicationCommand.GetVariablesByScenario(scenarioId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void UpdateExecutionVariable(int executionId, int scenarioId, string variableKeyId, string newValue)
        {
            try
            {
                // If several variables in the scenario share the key, the first one returned wins.
                // If none does, variable is null, variable?.Id is null, and the filter below
                // matches no execution variable.
                var variable = _applicationCommand.GetVariablesByScenario(scenarioId).Where(b => b.KeyId == variableKeyId).FirstOrDefault();

                var execVar = GetExecutionVariablesByExecution(executionId).ToList()
                                .Where(executionVariable => executionVariable.VariableId == variable?.Id)
                                .FirstOrDefault();
                // An existing execution value is overwritten; otherwise one is created, tied to
                // this execution's record of the step that owns the variable. If neither exists,
                // nothing is written.
                if (execVar != null)
                {
                    execVar.Value = newValue;
                    _applicationCommand.UpdateExecutionVariable(execVar);
                }
                else if (variable != null)
                {
                    // The new record's ExecutionStepId is the Id of the record GetExecutionStep
                    // finds for the variable's StepId within this execution, so that record must
                    // already exist.
                    _applicationCommand.AddExecutionVariable(new ExecutionVariable()
                    { ExecutionId = executionId, Value = newValue, VariableId = variable.Id, ExecutionStepId = _applicationCommand.GetExecutionStep(variable.StepId, executionId).Id });
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public IList<string> GetNextVariablesToExecute(int executionID)
        {
            try
            {
                // Picks, among this execution's failed step records, the one with the smallest
                // StepId; status alone decides, not time. Example: failed records for StepId 7 and
                // 3 give 3.
                var ultimoStepExecutado = GetExecutionSteps(executionID)
                .ToList()
                .Where(executionStep => executionStep.ExecutionStepStatus == ExecutionStepStatus.Fail)
                .OrderBy(executionStep => executionStep.StepId)
                .FirstOrDefault();

                // With no failed record the caller gets an empty list, not null.
                if (ultimoStepExecutado == null)
                {
                    return new List<string>();
                }
                // Returns the KeyId of each variable stored on that step, in the order the store
                // returns them.
                return _applicationCommand.GetVariables(ultimoStepExecutado.StepId)
                     .Select(step => step.KeyId)
                     .ToList();

            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void TakeScreenShot(int executionStepId, int executionId)
        {
            try
            {
                // The screen is captured and stored as a new print first, because its Id is needed
                // for the link. The step record is then reloaded, given that PrintId and saved,
                // replacing any earlier link.
                var print = GeneratePrint(DateTime.Now);

                var step = _applicationCommand.GetExecutionStep(executionStepId);

                step.PrintId = print.Id;

                _applicationCommand.UpdateExecutionStep(step);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void TakeScreenShot(int executionStepId, int executionId, int printId)
        {
            try
            {
                // A printId of 0 means no print is linked, so nothing is captured. Otherwise the
                // existing print is overwritten in place with a fresh capture and time, keeping
                // its Id.
                if (printId == 0)
                {
                    return;
                }

                var print = _applicationCommand.GetPrint(printId);

                var now = DateTime.Now;
                var base64 = SavePrintToBase64();

                print.Base64 = base64;
                print.GeneratedAt = now;

                _applicationCommand.UpdatePrint(print);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Captures the screen, then stores it with the time passed in and returns the print as
        /// AddPrint gives it back; callers read its Id.
        /// </summary>
        private Print GeneratePrint(DateTime generateTime)
        {
            var base64 = SavePrintToBase64();

            return _applicationCommand.AddPrint(new Print() { Base64 = base64, GeneratedAt = generateTime });
        }

        /// <summary>
        /// Grabs the primary screen only, so other monitors are not captured.
        /// </summary>
        private string SavePrintToBase64()
        {
            var region = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            // The bitmap has the full bounds of the primary screen, and all of it is copied,
            // taskbar included.
            using System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(region.Width, region.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
            g.CopyFromScreen(region.Left, region.Top, 0, 0, region.Size, System.Drawing.CopyPixelOperation.SourceCopy);
            using var ms = new MemoryStream();
            // The bitmap is encoded as JPEG in memory, and ToArray takes just the written bytes,
            // which become the Base64 string kept in Print records.
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

            return Convert.ToBase64String(ms.ToArray());
        }
        

        public void SaveOpenPrint(ExecutionStep executionStep, string pathTreeView, int scenarioId, bool openPrint = false)
        {
            try
            {
                // A null executionStep is rejected with a plain Exception, which the catch below
                // logs and rethrows.
                if(executionStep == null)
                {
                    throw new Exception($"{nameof(SaveOpenPrint)} com argumento {executionStep} nulo não é aceito.");
                }

                // A null PrintId becomes 0, so steps with no print and steps with print id 0 both
                // return without writing a file.
                var printId = executionStep.PrintId.GetValueOrDefault();

                if (printId == 0)
                {
                    return;
                }
                var print = _applicationCommand.GetPrint(printId);

                // The file is named after the step's Order within the scenario. If no step of
                // scenarioId has executionStep.StepId, Find returns null and reading Order throws,
                // which is logged and rethrown.
                var stepOrder = GetSteps(scenarioId)
                                    .ToList()
                                    .Find(p => p.Id == executionStep.StepId)
                                    .Order;

                // The last backslash segment of the tree path is replaced by an execution folder.
                // Example: Proj\Feat\Scen with ExecutionId 12 becomes Proj\Feat\ExecID 12, and a
                // step at Order 4 is written to ScreenshotPath\Proj\Feat\ExecID 12\Step 4.png. A
                // path with no backslash makes LastIndexOf return -1 and Substring throw.
                pathTreeView = pathTreeView.Substring(0, pathTreeView.LastIndexOf('\\'));
                pathTreeView = pathTreeView + "\\ExecID " + executionStep.ExecutionId.ToString();

                byte[] bytes = Convert.FromBase64String(print.Base64);
                var nameFile = "Step " + stepOrder.ToString() + ".png";
                // Path.Combine drops ScreenshotPath when pathTreeView is rooted; CreateDirectory
                // builds every missing folder and does nothing when the folder already exists.
                var pathFolder = Path.Combine(_configuration.AppSettings.ScreenshotPath, pathTreeView);
                var pathDestination = Path.Combine(_configuration.AppSettings.ScreenshotPath, pathTreeView, nameFile);
                Directory.CreateDirectory(pathFolder);

                // The stored JPEG is written as PNG, the type its file name gives.
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(bytes)))
                {
                   image.Save(pathDestination, System.Drawing.Imaging.ImageFormat.Png);
                }

                if (openPrint)
                {
                    // UseShellExecute makes the system open the image with its default program
                    // instead of trying to run the file; the returned Process, if any, is disposed
                    // at once, which does not close the viewer.
                    Process.Start(new ProcessStartInfo(pathDestination) { UseShellExecute = true })?.Dispose();
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void ExportEvidences(List<int> featuresId, string path)
        {
            try
            {
                // Hands the feature ids, destination path and screenshot root to the report
                // application; unlike every other public method here, a failure is rethrown
                // without being logged.
                _reportApplication.Execute(featuresId, path, _configuration.AppSettings.ScreenshotPath);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        public int AddExecutionStepDetails(ExecutionStepDetails executionStepDetails)
        {
            try
            {
                // Returns only the Id of the stored details record.
                return _applicationCommand.AddExecutionStepDetails(executionStepDetails).Id;
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void UpdateExecutionStepDetails(ExecutionStepDetails executionStepDetails)
        {
            try
            {
                // The update goes through the application's by-execution-step update rather than a
                // plain update by Id.
                _applicationCommand.UpdateExecutionStepDetailsByExecutionStep(executionStepDetails);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public ExecutionStepDetails GetExecutionStepDetailsByExecutionStep(int executionStepId)
        {
            try
            {
                return _applicationCommand.GetExecutionStepDetailsByExecutionStep(executionStepId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }

        public void RemoveStepDetailsByExecutionStep(ExecutionStepDetails executionStepDetails)
        {
            try
            {
                // The given details object is passed straight to the application's delete.
                _applicationCommand.DeleteExecutionStepDetails(executionStepDetails);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw e;
            }
        }
    }
}
