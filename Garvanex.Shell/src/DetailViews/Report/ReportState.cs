using System.ComponentModel.DataAnnotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Report
{
    /// <summary>
    /// Report run state; None is the zero value, meaning the report has not run.
    /// </summary>
    public enum ReportState
    {
        None,

        //Server is generating the report
        Running,

        //Report execution was cancelled
        Cancelled,

        //Execution is completed
        Completed,

        //CMock has been terminated
        Disconnected,
    }
}
