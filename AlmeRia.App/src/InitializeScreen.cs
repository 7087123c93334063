/*
 * A form with an Entrar and a Configurar button whose click handlers are both empty, so clicking
 * either has no effect.
 */
using System;
using System.Windows.Forms;


namespace AlmeRia.App
{
    public partial class InitializeScreen : Form
    {
        public InitializeScreen()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        private void buttonGoGaltaRo_Click(object sender, EventArgs e)
        {

        }
    }
}
