using System;
using System.Collections.Generic;
using System.IO;
using Diagnostic.DataCollectors;
using DiagnosticTools;
using DiagnosticTools.DataTypes;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// Handed to every section: the request, the work directory that becomes report.zip, the installed
    /// CyneRex programs and the record of the steps.
    /// </summary>
    public sealed class BundleContext
    {
        public BundleContext(BundleRequest request, string workDirectory)
        {
            Request = request;
            WorkDirectory = workDirectory;
            Directory.CreateDirectory(workDirectory);
        }

        public BundleRequest Request { get; }

        public string WorkDirectory { get; }

        /// <summary>The installed CyneRex programs and their users.</summary>
        public Dictionary<ZPData, object> ZpData { get; set; } = SoftwareInfoCollector.GetZPData();

        /// <summary>The failed steps, in order.</summary>
        public List<string> Errors { get; } = new List<string>();

        /// <summary>Creates WorkDirectory/name and returns it.</summary>
        public string SectionDirectory(string name)
        {
            return Directory.CreateDirectory(Path.Combine(WorkDirectory, name)).FullName;
        }

        public void Progress(string step)
        {
            Logger.Instance.WriteRecord(step);
        }

        public void Error(string what, Exception ex)
        {
            Errors.Add(ex == null ? what : what + ": " + ex.Message);
            Logger.Instance.WriteRecord("Failed: " + what + (ex == null ? "" : "\r\n" + ex));
        }
    }
}
