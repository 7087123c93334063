/*
 * A borderless dialog for editing an observation: the constructor fills the rich text box and
 * _Description from the given string, loading moves the window to the bottom-right corner of its
 * screen's working area, and Save copies the text into _Description and sets _isSaved before
 * closing. The X button asks for confirmation only when the box holds visible text. The two public
 * fields carry the outcome once the form closes.
 */
namespace AlmeRia.App
{
    public partial class ExecutionObs : Form
    {
        /// <summary>
        /// Stays false unless Save is clicked, so closing through X leaves it false.
        /// </summary>
        public bool _isSaved;
        public string _Description;

        public ExecutionObs(string observation)
        {
            InitializeComponent();
            InitializeForm(observation);
        }

        private void ExecutionObs_Load(object sender, EventArgs e)
        {
            LoadForm();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            CloseForm();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveForm();
            Close();
        }

        private void InitializeConnection_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, System.Drawing.Color.FromArgb(95, 132, 184), ButtonBorderStyle.Solid);
        }

        private void InitializeForm(string obs)
        {
            _isSaved = false;
            // Null becomes an empty string, so neither the box nor _Description starts out null.
            richTBoxObs.Text = (string.IsNullOrEmpty(obs) ? "" : obs);
            _Description = (string.IsNullOrEmpty(obs) ? "" : obs);
        }

        private void LoadForm()
        {
            Rectangle screen = Screen.GetWorkingArea(this);
            // Example: a working area ending at right 1920 and bottom 1040 and a 466x235 form give
            // Location (1454, 805).
            Location = new System.Drawing.Point(screen.Right - Size.Width, screen.Bottom - Size.Height);
        }

        private void CloseForm()
        {
            // Whitespace-only text counts as empty and closes without asking, while answering No
            // keeps the form open.
            if (!string.IsNullOrWhiteSpace(richTBoxObs.Text))
            {
                DialogResult dialogResult = ShowMessageQuestion("Deseja cancelar a inserção de observação?", "Informação");
                if (dialogResult == DialogResult.Yes)
                {
                    Close();
                }
            }
            else
            {
                Close();
            }
        }

        private Task SaveForm()
        {
            _Description = richTBoxObs.Text;
            _isSaved = true;
            return Task.Delay(2000);
        }

        private DialogResult ShowMessageQuestion(string message, string title)
        {
            return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        private void ShowMessage(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
