namespace DiagnosticTools.DataTypes
{
    /// <summary>Users: List&lt;string&gt;; ZPData: List&lt;ProgramData&gt;.</summary>
    public enum ZPData
    {
        Users,
        ZPData,
    }

    /// <summary>LocalDisks holds a List&lt;LocalDiskData&gt;.</summary>
    public enum OSData
    {
        Os,
        Version,
        X64Bit,
        SystemDirectory,
        LocalDisks,
        Time,
        UtcLocal,
        UtcNTP,
        Calendar,
    }

    /// <summary>Sizes in Mb, the rest counts.</summary>
    public enum MemoryData
    {
        PhysicalTotal,
        PhysicalAvailable,
        CommitLimit,
        CommitTotal,
        ProcessCount,
        ThreadCount,
        HandleCount,
    }

    /// <summary>Lines joined by "\r\n"; RAMTotal in Gb.</summary>
    public enum HardData
    {
        CPU,
        RAM,
        RAMTotal,
        VideoCards,
        HardDrive,
        LogicalDrives,
    }

    /// <summary>VCRedist_*: "true" or "false"; Software: List&lt;string&gt;.</summary>
    public enum SoftData
    {
        DotNet,
        Antivirus,
        VCRedist_2008_x86_,
        VCRedist_2010_x86_,
        VCRedist_2010_x64_,
        VCRedist_2013_x86_,
        VCRedist_2013_x64_,
        VCRedist_2015_x86_,
        VCRedist_2015_x64_,
        VCRedist_2017_x86_,
        VCRedist_2017_x64_,
        VCRedist_2015_2019_x86_,
        VCRedist_2015_2019_x64_,
        Software,
    }

    public enum HashesChecking
    {
        Ok,
        Cancel,
        Warning,
    }
}
