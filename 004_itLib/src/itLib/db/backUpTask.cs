/*
 * A backup job record: its source, copy options, schedule setting, run times, status text and the
 * server it targets.
 */
using itLib.func;
using Microsoft.Diagnostics.Tracing.Parsers.MicrosoftWindowsTCPIP;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using System;
using System.Text.Json.Serialization;

namespace itLib.db
{
    public class backUpTask
    {
        public backUpTask()
        {
            copyToTempFolder = false;
            copyToFTPServer = false;
            settingRunFromStart = false;
            settingTimeToBackUp = 0;
            lastBUServiceVersion = 0;
            totalSpaceUsed = 0;
            // Unless set otherwise, a new task points at the backUpSrv row with Id 1. The counters
            // and options start at zero or false.
            backUpSrvId = 1;
        }

        public long Id { get; set; }
        public virtual string GUID { get; set; }
        public string source { get; set; }
        public bool copyToTempFolder { get; set; }
        public bool copyToFTPServer { get; set; }
        public string name { get; set; }
        public bool settingRunFromStart { get; set; }
        public string tempCopyFolder { get; set; }
        /// <summary>
        /// lastStart and lastFinish stay null until the task has run.
        /// </summary>
        public DateTime? lastStart { get; set; }
        public DateTime? lastFinish { get; set; }
        public string status { get; set; }
        /// <summary>
        /// Kept as an int; the unit is not set anywhere in this class.
        /// </summary>
        public int settingTimeToBackUp { get; set; }

        public int lastBUServiceVersion { get; set; }
        public long totalSpaceUsed { get; set; }
        public long backUpSrvId { get; set; }
    }
}
