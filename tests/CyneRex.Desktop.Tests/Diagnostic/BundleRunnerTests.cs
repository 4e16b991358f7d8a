using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Diagnostic;
using Diagnostic.Bundle;
using Xunit;

namespace CyneRex.Desktop.Tests.Diagnostic
{
    public class BundleRunnerTests
    {
        [Fact]
        public void A_run_writes_report_zip_with_one_folder_per_section()
        {
            Assert.Equal(new[] { "logs", "traces", "environment", "recordings", "dumps", "extras" }, BundleRunner.Sections(new BundleRequest()).Select(s => s.Name));

            using (var folder = new DiagnosticFolder())
            {
                folder.Write("install/Logs/app.txt", "2024-01-15 10:00:00 hello");
                folder.Write("install/Logs/Metrics/tracing-1.txt", "{\"@t\":\"2024-01-15T10:00:01Z\",\"@st\":\"2024-01-15T10:00:00Z\",\"@mt\":\"run\",\"@sp\":\"a\",\"ProcessId\":1}");
                folder.Write("rec/r.zip", "r");
                var ctx = folder.Context(new BundleRequest
                {
                    LogsDirectory = folder.Logs,
                    RecordingsDirectory = Path.Combine(folder.Root, "rec"),
                    EnvironmentMode = EnvironmentMode.Quick,
                    IncludeStackTraces = true,
                });
                string zip = Path.Combine(folder.Root, "report.zip");
                string unpacked = Path.Combine(folder.Root, "unpacked");

                BundleRunner.Run(ctx, zip);
                ZipFile.ExtractToDirectory(zip, unpacked);

                Assert.Equal(new[] { "dumps", "environment", "extras", "logs", "recordings", "stacks", "traces" },
                    Directory.GetDirectories(unpacked).Select(Path.GetFileName).OrderBy(n => n));
                Assert.True(File.Exists(Path.Combine(unpacked, "logs", "app.txt")));
                Assert.True(File.Exists(Path.Combine(unpacked, "traces", "trace.perfetto.json")));
                Assert.False(Directory.Exists(folder.Work));
            }
        }

        /// <summary>Through reflection: the test project has no System.Windows.Forms reference of its own.</summary>
        [Fact]
        public void The_options_form_opens_and_collect_closes_it_with_the_stack_choice()
        {
            var form = new OptionsForm();
            object Get(object target, string name) => target.GetType().GetProperty(name).GetValue(target);
            void Call(object target, string name) => target.GetType().GetMethod(name, Type.EmptyTypes).Invoke(target, null);

            try
            {
                Call(form, "Show");
                Assert.True((bool)Get(form, "Visible"));
                Assert.False(form.IncludeStackTraces);

                object box = ((IEnumerable)Get(form, "Controls")).Cast<object>().Single(c => c.GetType().Name == "CheckBox");
                box.GetType().GetProperty("Checked").SetValue(box, true);
                Call(Get(form, "AcceptButton"), "PerformClick");

                Assert.True(form.IncludeStackTraces);
                Assert.Equal("OK", Get(form, "DialogResult").ToString());
            }
            finally
            {
                Call(form, "Dispose");
            }
        }
    }
}
