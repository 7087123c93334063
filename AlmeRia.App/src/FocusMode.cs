/*
 * Runs a small borderless, always-on-top window that takes a tester through one scenario's steps
 * for one execution, one step at a time. On Load it moves to the bottom-right corner of the
 * screen's working area and loads the keywords. It then loads the scenario, its steps sorted by
 * Order, the execution's step records and variables, and attaches handlers that save edits when a
 * field loses focus. All navigation goes through manageArrowsButtons, which moves
 * _curentStepIndex, redraws the current step and restarts the step timer. ExecutionId and
 * ScenarioId must be set before the form is shown, because the Load handler reads them.
 */
namespace AlmeRia.App
{
    using Microsoft.EntityFrameworkCore;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using AlmeRia.App.Commands;
    using AlmeRia.Data.Models;
    using AlmeRia.Domain.Entities;

    public partial class FocusMode : Form, IMessagesShow
    {
        private readonly IRepositoryCommand _repositoryCommand;
        private readonly IScenarioCommand _scenarioCommand;
        /// <summary>
        /// Set by loadExecution at Load, and again after a step is added or removed; _steps holds
        /// the steps sorted by Order.
        /// </summary>
        private Scenario _selectedScenario;
        private IList<Step> _steps;
        private IList<ExecutionStep> _executionSteps;
        private IList<KeyWord> _keyWords;
        private IList<ExecutionVariable> _executionVariables;
        private IList<Variable> _variables;

        /// <summary>
        /// Index into _steps, starting at 0. Only manageArrowsButtons changes it.
        /// </summary>
        private int _curentStepIndex;
        /// <summary>
        /// Time the current step was last shown; pass and fail save it as the step's StartTime.
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// Drag state: mouseDown is set while the left side of the drag is held, and lastLocation
        /// is the cursor position inside the form at mouse down.
        /// </summary>
        private bool mouseDown;
        private Point lastLocation;
        public int ExecutionId { get; set; }
        public int ScenarioId { get; set; }   
        /// <summary>
        /// Passed unchanged to every SaveOpenPrint call.
        /// </summary>
        private string FullPathTreeView { get; set; }

        /// <summary>
        /// Only stores the dependencies and builds the controls; no data is read until the Load
        /// event.
        /// </summary>
        public FocusMode(IRepositoryCommand repositoryCommand, IScenarioCommand scenarioCommand, string fullPathTree)
        {
            _repositoryCommand = repositoryCommand;
            _scenarioCommand = scenarioCommand;
            FullPathTreeView = fullPathTree;
            InitializeComponent();
        }

        private void FocusMode_Load(object sender, EventArgs e)
        {
            Rectangle workingArea = Screen.GetWorkingArea(this);
            // The window's bottom-right corner meets the working area's bottom-right corner, e.g.
            // a working area ending at 1920,1040 and a 559×215 form give a top-left of 1361,825.
            Location = new Point(workingArea.Right - Size.Width, workingArea.Bottom - Size.Height);
            // Keywords come first because loadStepsInfo, reached from loadExecution, looks up step
            // keywords in _keyWords.
            loadDefaultVariables();
            loadExecution();
            saveEvent();
        }

        private void loadDefaultVariables() 
        {
            _keyWords = _scenarioCommand.GetKeyWords();
            loadKeyWords();
        }

        /// <summary>
        /// Rereads every list from _scenarioCommand, so it also serves as a full refresh after
        /// steps change.
        /// </summary>
        private void loadExecution()
        {
            _selectedScenario = _scenarioCommand.GetScenarioById(ScenarioId);
            _steps = _scenarioCommand.GetSteps(ScenarioId).OrderBy(s => s.Order).ToList();
            _executionSteps = _scenarioCommand.GetExecutionSteps(ExecutionId);
            _executionVariables = _scenarioCommand.GetExecutionVariablesByExecution(ExecutionId);
            _variables = _scenarioCommand.GetVariables(ScenarioId); 

            lblCenario.Text = _selectedScenario.Name;
            // A movement of 0 keeps the current index but refreshes the buttons, the fields and
            // startTime.
            manageArrowsButtons(0);
        }

        /// <summary>
        /// Moves the index by movement (-1, 0 or +1), but refuses a move outside 0..Count-1. A
        /// refused move changes nothing, not even startTime. With 5 steps at index 4, +1 gives 5 ≥
        /// 5 and returns. At index 3, +1 gives 4, and Next is disabled because 4 == Count - 1.
        /// </summary>
        private void manageArrowsButtons(int movement)
        {
            if(_curentStepIndex + movement < 0)
            {
                return;
            }

            if(_curentStepIndex + movement >= _steps?.Count) 
            { 
                return; 
            }

            _curentStepIndex += movement;
            if (_curentStepIndex > 0)
            {
                changeAppearance(true, btnAnterior);
            }
            else 
            {
                changeAppearance(false, btnAnterior);
            }

            // With a single step, index 0 disables both Previous and Next.
            if(_curentStepIndex == (_steps.Count - 1))
            {
                changeAppearance(false, btnProximo);
            }
            else
            {
                changeAppearance(true, btnProximo);
            }

            loadStepsInfo();
            startTime = DateTime.Now;
        }

        /// <summary>
        /// Active means white and enabled; inactive means gray and disabled.
        /// </summary>
        private void changeAppearance(bool active, Button btn)
        {
            if (active)
            {
                btn.BackColor = Color.White;
            }
            else
            {
                btn.BackColor = Color.Gray;
            }

            btn.Enabled = active;
        }

        /// <summary>
        /// Fills the keyword box, the description, the variables line and the pass/fail colors for
        /// the current step. Any exception is swallowed, so a failure leaves the fields partly
        /// updated with no message.
        /// </summary>
        private void loadStepsInfo()
        {
            try
            {
                if (_steps?.Count == 0)
                {
                    return;
                }

                if (_curentStepIndex >= _steps.Count)
                {
                    return;
                }

                var currentStep = _steps[_curentStepIndex];

                var executionStep = getCurrentExecutionStep();

                // A keyword missing from the list loaded at startup leaves the box empty, and the
                // step's own description is still shown.
                cmbKeywords.Text = _keyWords.Where(k => k.Id == currentStep.KeyWordId).FirstOrDefault()?.Description;
                txtDescription.Text = currentStep.Description;

                // The filter uses the execution id, so every variable of the execution is listed,
                // not only the variables tied to this step.
                var currentExecutionVariable = _executionVariables.Where(e => e.ExecutionId == executionStep.ExecutionId).Distinct().ToList();
                txtVariaveis.Text = "";
                foreach (var v in currentExecutionVariable)
                {
                    try
                    {
                        // Each entry is appended as "KeyId: Value ", e.g. a key x with value 1
                        // adds "x: 1 ". A value whose variable is not in _variables makes First
                        // throw, and the inner catch skips just that entry.
                        txtVariaveis.Text += _variables.Where(_v => _v.Id == v.VariableId).First()?.KeyId + ": " + v.Value + " ";
                    }
                    catch (Exception)
                    {
                    }
                }

                changePrintAppearance(executionStep);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Undefined and NotExecuted both reset to neutral colors. Any other status leaves the colors as
        /// they were.
        /// </summary>
        private void changePrintAppearance(ExecutionStep executionStep)
        {
            switch (executionStep.ExecutionStepStatus) 
            {
                // Passed and Fail highlight their own button and reset the other one to white with
                // black text.
                case ExecutionStepStatus.Passed:
                    btnPassou.BackColor = Color.DarkGreen;
                    btnPassou.ForeColor = Color.White;
                    bntFalhou.BackColor = Color.White;
                    bntFalhou.ForeColor = Color.Black;
                    break;
                case ExecutionStepStatus.Fail:
                    bntFalhou.BackColor = Color.DarkRed;
                    bntFalhou.ForeColor = Color.White;
                    btnPassou.BackColor = Color.White;
                    btnPassou.ForeColor = Color.Black;
                    break;
                case ExecutionStepStatus.Undefined:
                case ExecutionStepStatus.NotExecuted:
                    bntFalhou.BackColor = Color.White;
                    btnPassou.BackColor = Color.White;
                    bntFalhou.ForeColor = Color.Black;
                    btnPassou.ForeColor = Color.Black;
                    break;
            }
        }
        
        /// <summary>
        /// Clearing first keeps the list identical to _keyWords, in the same order.
        /// </summary>
        private void loadKeyWords()
        {
            this.cmbKeywords.Items.Clear();
            this.cmbKeywords.Items.AddRange(_keyWords.Select(keyWord => keyWord.Description).ToArray());
        }

        private void FocusMode_Paint(object sender, PaintEventArgs e)
        {
            // The form has no border style, so a one-pixel black frame is drawn around the client
            // area.
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.Black, ButtonBorderStyle.Solid);
        }

        private void FocusMode_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;
            lastLocation = e.Location;
        }

        private void FocusMode_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                // Moves the form by the cursor's offset from the grab point. Grabbed at 10,5 with
                // the form at 100,100, a move to 15,8 puts the form at 105,103, keeping the grab
                // point under the cursor.
                this.Location = new Point((this.Location.X - lastLocation.X) + e.X, (this.Location.Y - lastLocation.Y) + e.Y);

                this.Update();
            }
        }

        /// <summary>
        /// Same drag logic as the form's own handlers, sharing mouseDown and lastLocation.
        /// </summary>
        private void pictureBox2_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;
            lastLocation = e.Location;
        }

        private void logo_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                this.Location = new Point((this.Location.X - lastLocation.X) + e.X, (this.Location.Y - lastLocation.Y) + e.Y);

                this.Update();
            }
        }

        private void logo_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }

        private void FocusMode_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }

        private void btnProximo_Click(object sender, EventArgs e)
        {
            manageArrowsButtons(1);
        }

        private void btnAnterior_Click(object sender, EventArgs e)
        {
            manageArrowsButtons(-1);
        }

        private void FocusMode_KeyDown(object sender, KeyEventArgs e)
        {
           
        }

        /// <summary>
        /// ProcessCmdKey runs before the focused control sees the key, so Alt+Left and Alt+Right
        /// move between steps from any control. The key still goes on to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            switch (keyData)
            {
                case Keys.Alt | Keys.Left:
                    manageArrowsButtons(-1);
                    break;

                case Keys.Alt | Keys.Right:
                    manageArrowsButtons(1);
                    break;

            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void TakeScreenshot(ExecutionStep executionStep)
        {
            try
            {
                // The window is always on top, so it is hidden while the screenshot is taken to
                // keep it out of the capture, then shown again, also when the capture fails.
                Visible = false;
                _scenarioCommand.TakeScreenShot(executionStep.Id, executionStep.ExecutionId);
            }
            catch (Exception ex)
            {
                // The error is shown but not rethrown, so pass and fail still advance after a
                // failed capture.
                ShowErrorMessage(ex.Message, ex);
            }
            finally
            {
                Visible = true;
            }


        }

        /// <summary>
        /// Shows a fixed message with the exception text, and writes the message and stack trace to
        /// the console.
        /// </summary>
        private void ShowErrorMessage(string message, Exception ex)
        {
            string caption = "Um erro foi lançado";
            MessageBox.Show($"Um erro foi lançado ao realizar ação. Por favor, contate o administrador. Erro: {message}", caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Console.WriteLine(ex.Message);
            Console.WriteLine(ex.StackTrace);
        }

        /// <summary>
        /// Order matters: stamp the times and status, save, capture the screen, advance, recolor.
        /// Returns the saved step, or null after showing the error if any step throws.
        /// </summary>
        private ExecutionStep FailTest()
        {
            try
            {
                ExecutionStep executionStep = getCurrentExecutionStep();
                executionStep.StartTime = startTime;
                // StartTime to EndTime covers the time from when the step was shown until this
                // click.
                executionStep.EndTime = DateTime.Now;
                executionStep.ExecutionStepStatus = ExecutionStepStatus.Fail;
                _scenarioCommand.UpdateExecutionStep(executionStep);
                TakeScreenshot(executionStep);
                // On the last step the move is refused, so the step fetched next is the same one
                // and now shows the Fail color.
                manageArrowsButtons(1);
                var newExecutionStep = getCurrentExecutionStep();
                changePrintAppearance(newExecutionStep);
                return executionStep;
            }
            catch (Exception ex) 
            {
                ShowErrorMessage(ex.Message, ex);
                return null;
            }
           
        }

        /// <summary>
        /// Same sequence as FailTest, with the status Passed.
        /// </summary>
        private ExecutionStep PassTest()
        {
            try 
            {
                ExecutionStep executionStep = getCurrentExecutionStep();
                executionStep.StartTime = startTime;
                executionStep.EndTime = DateTime.Now;
                executionStep.ExecutionStepStatus = ExecutionStepStatus.Passed;
                _scenarioCommand.UpdateExecutionStep(executionStep);
                TakeScreenshot(executionStep);
                manageArrowsButtons(1);
                var newExecutionStep = getCurrentExecutionStep();
                changePrintAppearance(newExecutionStep);
                return executionStep;
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message, ex);
                return null;
            }
          
        }

        /// <summary>
        /// Finds the execution record for the current step. First throws when there is none, and
        /// each caller catches that.
        /// </summary>
        private ExecutionStep getCurrentExecutionStep() 
        {
            return _executionSteps.First(s => s.StepId == _steps[_curentStepIndex].Id);
        }

        private void btnPassou_Click(object sender, EventArgs e)
        {
            ExecutionStep executionStep = PassTest();
            // executionStep is null when PassTest failed, and is passed on as it is;
            // btnPrint_Click sends true for the last argument instead of false.
            _scenarioCommand.SaveOpenPrint(executionStep, FullPathTreeView, ScenarioId, false);
        }

        private void bntFalhou_Click(object sender, EventArgs e)
        {
            ExecutionStep executionStep = FailTest();
            _scenarioCommand.SaveOpenPrint(executionStep, FullPathTreeView, ScenarioId, false);

        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Acts on the current step without changing its status or times.
                ExecutionStep executionStep = getCurrentExecutionStep();
                _scenarioCommand.SaveOpenPrint(executionStep, FullPathTreeView, ScenarioId, true);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message, ex);
            }

        }

        private void btnFechar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnMais_Click(object sender, EventArgs e)
        {
            try
            {
                // The current step's Order is passed along with the scenario. Every list is then
                // reloaded, and the view moves forward one step.
                var step = _steps[_curentStepIndex];
                _scenarioCommand.AddStepAndUpdateExecutions(ScenarioId, step.Order);
                loadExecution();
                manageArrowsButtons(1);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message, ex);
            }
        }

        private void btnMenos_Click(object sender, EventArgs e)
        {
            try
            {
                // After removal and reload the view moves back one step. At index 0 the move is
                // refused, so index 0 shows whichever step is now first.
                var step = _steps[_curentStepIndex];
                _scenarioCommand.RemoveStep(step.Id, ScenarioId);
                loadExecution();
                manageArrowsButtons(-1);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs once at Load. It attaches LostFocus handlers that save the current step's
        /// description or keyword only when it differs from the stored value.
        /// </summary>
        private void saveEvent() 
        {
            txtDescription.LostFocus += (s, e) =>
            {
                try
                {
                    var step = _steps[_curentStepIndex];
                    
                    if(step.Description == txtDescription.Text) 
                    { 
                        return;
                    }

                    step.Description = txtDescription.Text;
                    _scenarioCommand.UpdateStep(step);
                }
                catch (Exception ex)
                {
                    ShowErrorMessage(ex.Message, ex);
                }
            };

            cmbKeywords.LostFocus += (s, e) =>
            {
                try
                {
                    var step = _steps[_curentStepIndex];

                    // The keyword is looked up by its displayed text in a fresh list from
                    // _scenarioCommand. Empty or unknown text makes First throw, and the error is
                    // reported through ShowErrorMessage.
                    var keyWordId = _scenarioCommand.GetKeyWords().Where(keyWord => keyWord.Description == ((ComboBox)s).Text).First().Id;

                    if (step.KeyWordId == keyWordId)
                    {
                        return;
                    }

                    step.KeyWordId = keyWordId;

                    _scenarioCommand.UpdateStep(step);

                }
                catch (Exception ex)
                {
                    ShowErrorMessage(ex.Message, ex);
                }
            };

        }
        private void btnMin_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Displays ex.Message as the error text.
        /// </summary>
        public void ShowMessageException(string message, Exception ex)
        {
            MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowMessage(string message)
        {
            MessageBox.Show(message, "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns whichever of Yes, No or Cancel the user picked.
        /// </summary>
        public DialogResult ShowMessageQuestion(string message, string title)
        {
            return MessageBox.Show(message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        private void btnObs_Click(object sender, EventArgs e)
        {
            try
            {
                ExecutionStep executionStep = getCurrentExecutionStep();
                ExecutionStepDetails currentStep = _scenarioCommand.GetExecutionStepDetailsByExecutionStep(executionStep.Id);
                // using var keeps the dialog alive to the end of the method, so _isSaved and
                // _Description can be read after ShowDialog returns.
                using var executionObs = new ExecutionObs(currentStep.Description);

                // The window is hidden while the modal note dialog is open, so the always-on-top
                // form does not cover it, and shown again whatever happens to the note.
                this.Hide();
                executionObs.ShowDialog();

                // ExecutionStepId 0 means no detail is stored yet. A new non-empty note is added,
                // an existing note with text is updated, and an existing note cleared to empty is
                // removed. A new empty note does nothing. A note of blanks counts as empty.
                if (executionObs._isSaved)
                {
                    currentStep.Description = executionObs._Description.Trim();

                    if (currentStep.ExecutionStepId == 0 && !string.IsNullOrEmpty(currentStep.Description))
                    {
                        currentStep.ExecutionStepId = executionStep.Id;
                        _scenarioCommand.AddExecutionStepDetails(currentStep);
                    }
                    else if (currentStep.ExecutionStepId != 0 && !string.IsNullOrEmpty(currentStep.Description))
                    {
                        _scenarioCommand.UpdateExecutionStepDetails(currentStep);
                    }
                    else if (currentStep.ExecutionStepId != 0 && string.IsNullOrEmpty(currentStep.Description))
                    {
                        _scenarioCommand.RemoveStepDetailsByExecutionStep(currentStep);
                    }

                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message, ex);
            }
            finally
            {
                this.Show();
            }
        }
    }
}
