/*
 * Takes a health report and returns a report, possibly a transformed one.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;

internal interface IHealthReportProcessor
{
    HealthReport Process(HealthReport report);
}
