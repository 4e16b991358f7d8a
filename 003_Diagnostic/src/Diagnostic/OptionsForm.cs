/*
 * Shows a fixed-size dialog that explains what the report collects and offers an opt-in for
 * capturing stack traces of running processes. The Collect and Cancel buttons set the form's
 * dialog result to OK or Cancel. IncludeStackTraces then exposes the checkbox choice.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Diagnostic
{
    internal sealed class OptionsForm : Form
    {
        private readonly CheckBox _stacks;

        public OptionsForm()
        {
            Text = "CyneRex Diagnostic";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(460, 150);
            Font = SystemFonts.MessageBoxFont;

            var info = new Label
            {
                AutoSize = false,
                Location = new Point(12, 12),
                Size = new Size(436, 50),
                Text = "The report collects the environment, logs, recorded execution traces, minidumps and settings of the CyneRex programs into report.zip.",
            };
            // Unchecked by default, so capturing stack traces, which suspends processes, needs an
            // explicit opt-in.
            _stacks = new CheckBox
            {
                AutoSize = false,
                Location = new Point(12, 66),
                Size = new Size(436, 36),
                Checked = false,
                Text = "Also capture stack traces of running CyneRex processes (each process is suspended for a moment)",
            };
            var ok = new Button { Text = "Collect", DialogResult = DialogResult.OK, Location = new Point(272, 112), Size = new Size(85, 27) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(363, 112), Size = new Size(85, 27) };

            Controls.AddRange(new Control[] { info, _stacks, ok, cancel });
            // Enter acts as Collect and Escape acts as Cancel, each giving the matching dialog
            // result.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Reads the checkbox directly rather than a stored copy.
        /// </summary>
        public bool IncludeStackTraces { get { return _stacks.Checked; } }
    }
}
