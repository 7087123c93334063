/*
 * Builds an HTML test report with ExtentReports from features, scenarios, executions and steps
 * read through IAlmeRiaApplication. Execute walks each feature id, then its scenarios, then each
 * scenario's executions newest first, and adds one scenario node per execution holding its
 * recorded steps. The static helpers turn stored execution variables into scenario titles and step
 * text. Times flow upward: step times set each scenario's span, and those spans widen the
 * feature's span. After Flush writes the file, the HTML is read back and rewritten with Portuguese
 * keyword labels.
 */
using AventStack.ExtentReports;
using AventStack.ExtentReports.Gherkin;
using AventStack.ExtentReports.Reporter;
using Microsoft.Extensions.Logging;
using System.Text;
using AlmeRia.Domain.Entities;

namespace AlmeRia.Data.Application
{
    public class ReportApplication : IReportApplication
    {
        private readonly ILogger<AlmeRiaApplication> _logger;
        /// <summary>
        /// Source of every feature, scenario, execution, step, variable and screenshot read while
        /// building the report.
        /// </summary>
        private readonly IAlmeRiaApplication _applicationCommand;

        public ReportApplication(ILogger<AlmeRiaApplication> logger, IAlmeRiaApplication applicationCommand)
        {
            this._logger = logger;
            this._applicationCommand = applicationCommand;
        }

        /// <summary>
        /// Returns the full path of the written index.html; any status outside the mapped ones
        /// throws before Flush, so no report is written for that call.
        /// </summary>
        public string Execute(List<int> features, string destinationPath, string printsFolderPath)
        {
            var reportFile = Path.Combine(destinationPath, "index.html");

            var sparkReporter = new ExtentSparkReporter(reportFile);
            // The Spark config file is read from the application's base directory, joined with a
            // backslash.
            sparkReporter.LoadConfig(AppDomain.CurrentDomain.BaseDirectory + @"\extent-config.xml");

            var extent = new ExtentReports();
            extent.AttachReporter(sparkReporter);
            // The "pt" dialect lets the Portuguese keywords used below, such as "Funcionalidade"
            // and "Dado", be accepted as Gherkin keywords.
            extent.GherkinDialect = "pt";

            foreach (var id in features)
            {
                // Each feature's span starts here, so it covers only its own executions.
                var globalStartTime = DateTime.Now;
                // Set ten years in the past so the first execution end time found always replaces
                // it.
                var globalEndTime = DateTime.Now.AddYears(-10);
                var feature = _applicationCommand.GetFeature(id);
                var scenarios = _applicationCommand.GetScenarios(id);

                var featureReport = extent.CreateTest(new GherkinKeyword("Funcionalidade"), feature.Name, "");
                featureReport.Model.Description = feature.Description;

                foreach (var scenario in scenarios)
                {
                    var executions = _applicationCommand.GetExecutions(scenario.Id);
                    var variables = _applicationCommand.GetVariablesByScenario(scenario.Id);

                    // Newest executions are added first, so they appear at the top of each
                    // feature.
                    foreach (var execution in executions.OrderByDescending(e => e.ExecutionDate))
                    {
                        var executionsSteps = _applicationCommand.GetExecutionSteps(execution.Id);

                        // An execution with no step records is left out; this also keeps the Min
                        // and Max calls below from running on an empty list, which would throw.
                        if (executionsSteps.Count == 0)
                            continue;

                        var steps = _applicationCommand.GetSteps(scenario.Id).ToList().OrderBy(step => step.Order).ToList();
                        var executionVariables = _applicationCommand.GetExecutionVariablesByExecution(execution.Id).ToList();
                        // The title is the scenario name, " - ", then the execution's variable
                        // values, e.g. "Login - user: "abc";pass: "123"".
                        var scenarioReport = featureReport.CreateNode<Data.Models.Gherkin.Cenario>(scenario.Name + " - " + ConcatVariableValues(variables, executionVariables), "");
                        // A scenario's start is its earliest step start.
                        scenarioReport.Model.StartTime = executionsSteps.Min(E => E.StartTime);

                        if (globalStartTime > scenarioReport.Model.StartTime)
                            globalStartTime = scenarioReport.Model.StartTime;

                        steps.ForEach((Step step) =>
                        {
                            // Steps with no record in this execution are left out of the scenario
                            // node.
                            var executionStep = executionsSteps.Where(e => e.StepId == step.Id).FirstOrDefault();

                            if (executionStep == null)
                                return;

                            var detailStep = _applicationCommand.GetExecutionStepDetailsByExecutionStep(executionStep.Id);
                            // A non-empty detail description becomes the pass or fail text,
                            // prefixed with "Observação: ".
                            var message = String.IsNullOrEmpty(detailStep.Description) ? "" : "Observação: " + detailStep.Description;

                            var stepDescription = step.Description;
                            // Only values bound to this execution step are substituted into its
                            // text.
                            var scenarioVariables = executionVariables.ToList().Where(executionVariable => executionVariable.ExecutionStepId == executionStep.Id).ToList();


                            var print = default(Print);
                            if (executionStep.PrintId != null)
                                print = _applicationCommand.GetPrint((int)executionStep.PrintId);

                            ExtentTest stepReport = null;

                            // Keyword ids map as 1 Dado, 2 E, 3 Quando, 4 Então; any other id
                            // falls back to E.
                            switch (step.KeyWordId)
                            {
                                case 1: stepReport = scenarioReport.CreateNode(new GherkinKeyword("Dado"), ReplaceVariableNameByValue(stepDescription, variables, scenarioVariables), ""); break;
                                case 2: stepReport = scenarioReport.CreateNode(new GherkinKeyword("E"), ReplaceVariableNameByValue(stepDescription, variables, scenarioVariables), ""); break;
                                case 3: stepReport = scenarioReport.CreateNode(new GherkinKeyword("Quando"), ReplaceVariableNameByValue(stepDescription, variables, scenarioVariables), ""); break;
                                case 4: stepReport = scenarioReport.CreateNode(new GherkinKeyword("Então"), ReplaceVariableNameByValue(stepDescription, variables, scenarioVariables), ""); break;
                                default: stepReport = scenarioReport.CreateNode(new GherkinKeyword("E"), ReplaceVariableNameByValue(stepDescription, variables, scenarioVariables), ""); break;
                            }

                            // Undefined and NotExecuted steps are marked skipped; Passed and Fail
                            // steps get the message and, when present, the screenshot captioned
                            // with its generation date as yyyyMMdd.
                            switch (executionStep.ExecutionStepStatus)
                            {
                                case ExecutionStepStatus.Undefined:
                                case ExecutionStepStatus.NotExecuted: stepReport.Skip(""); break;
                                case ExecutionStepStatus.Passed: stepReport.Pass(message);
                                    if (print is not null)
                                        stepReport.AddScreenCaptureFromBase64String(print.Base64, print.GeneratedAt.ToString("yyyyMMdd")); break;
                                case ExecutionStepStatus.Fail: stepReport.Fail(message);
                                    if (print is not null)
                                        stepReport.AddScreenCaptureFromBase64String(print.Base64, print.GeneratedAt.ToString("yyyyMMdd")); break;

                                default: throw new Exception($"Execution step status {executionStep.ExecutionStepStatus} not mapped");
                            }

                            // Skipped steps keep the times the library gave them, since their
                            // recorded times are not copied.
                            if (executionStep.ExecutionStepStatus != ExecutionStepStatus.NotExecuted && executionStep.ExecutionStepStatus != ExecutionStepStatus.Undefined)
                            {
                                stepReport.Model.StartTime = executionStep.StartTime;
                                stepReport.Model.EndTime = executionStep.EndTime;
                            }

                        });

                        // A scenario's end is its latest step end, which can also widen the
                        // feature end.
                        var endTime = executionsSteps.Max(E => E.EndTime);

                        scenarioReport.Model.EndTime = endTime;

                        if (globalEndTime < endTime)
                            globalEndTime = endTime;
                    }
                }

                // The span from the earliest start to the latest end of this feature's executions.
                featureReport.Model.StartTime = globalStartTime;

                featureReport.Model.EndTime = globalEndTime;
            }
            extent.Flush();

            // The text replacement runs after Flush because it edits the written HTML. It matches
            // only a keyword that is the whole text of an element, so words such as "Command" or
            // "Standard" and the user's step text stay as they are.
            string htmlReport = File.ReadAllText(reportFile);
            // Each pattern includes the closing ">" and "</", so only a keyword that is an
            // element's entire text is replaced.
            htmlReport = htmlReport
             .Replace(">Given</", ">Dado</")
             .Replace(">When</", ">Quando</")
             .Replace(">Then</", ">Então</")
             .Replace(">And</", ">E</")
             .Replace(">Scenario</", ">Cenário</");
            File.WriteAllText(reportFile, htmlReport);

            return reportFile;
        }

        /// <summary>
        /// For variables with KeyId "user" and "pass" and values "abc" and "123", the result is
        /// user: "abc";pass: "123", with no space after the semicolon.
        /// </summary>
        private static string ConcatVariableValues(IList<Variable> variables, List<ExecutionVariable> variableValues)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (ExecutionVariable variableValue in variableValues)
            {
                var variableName = GetVariableName(variables, variableValue.VariableId);
                stringBuilder.Append(variableName);
                stringBuilder.Append(": ");
                stringBuilder.Append($"\"{variableValue.Value}\"");
                stringBuilder.Append(";");
            }

            // Drops the final semicolon; with no values the result stays empty, so the scenario
            // title ends in " - ".
            if (stringBuilder.Length > 0)
                stringBuilder.Length -= 1;

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Each placeholder "&lt;name&gt;" is replaced by the quoted value, e.g. "&lt;user&gt;"
        /// becomes "abc" in quotes; a value whose variable id is unknown gets the name "", so it
        /// replaces "&lt;&gt;".
        /// </summary>
        private static string ReplaceVariableNameByValue(string stepDescription, IList<Variable> variables, List<ExecutionVariable> variableValues)
        {
            foreach (var variableValue in variableValues)
            {
                var variableName = GetVariableName(variables, variableValue.VariableId);
                stepDescription = stepDescription.Replace("<" + variableName + ">", "\"" + variableValue.Value + "\"");
            }

            return stepDescription;
        }

        private static string GetVariableName(IList<Variable> variables, int id)
        {
            try
            {
                // First throws when no variable has this id, and the catch turns that into an
                // empty name.
                return variables.Where(_v => _v.Id == id).First()?.KeyId;
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static string ImageToBase64(string filePath)
        {
            byte[] imageBytes = File.ReadAllBytes(filePath);
            return Convert.ToBase64String(imageBytes);
        }
    }
}
