/*
 * Shows a small topmost tool window, centered on screen and filled by a progress bar starting at
 * 65; the bar is public so callers can move it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ResourceStrings;

namespace CustomMessageBox
{
	internal partial class ProgressForm : Form
	{
		private Container components = null;

		public ProgressBar progressBar1;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ProgressForm()
		{
			EmbeddedResources.ResourceLoader.EnsureRegistered();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProgressForm()
		{
			Initialization.StartupTrigger.Warmup();
			// Runs before InitializeComponent, so it acts on the form before any control or size
			// is set.
			PrepareForm(this);
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			ResourceManager resourceManager = new ResourceManager(typeof(ProgressForm));
			progressBar1 = new ProgressBar();
			SuspendLayout();
			progressBar1.Dock = DockStyle.Fill;
			progressBar1.Location = new Point(0, 0);
			progressBar1.Name = StringTable.JG2chbRqi(13940);
			progressBar1.Size = new Size(123, 10);
			progressBar1.TabIndex = 0;
			progressBar1.Value = 65;
			AutoScaleBaseSize = new Size(5, 13);
			ClientSize = new Size(123, 10);
			Controls.Add(progressBar1);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Icon = (Icon)resourceManager.GetObject(StringTable.JG2chbRqi(13968));
			this.Name = StringTable.JG2chbRqi(13992);
			StartPosition = FormStartPosition.CenterScreen;
			this.Text = (string)StringTable.JG2chbRqi(14018);
			TopMost = true;
			ResumeLayout(false);
		}
	}
}
