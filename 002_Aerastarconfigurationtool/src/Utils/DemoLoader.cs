/*
 * Simulates reading a log for demo use, without any device. LoadLog starts a job and sets the
 * progress maximum. Each ReadPart call then moves the job one step and reports progress until the
 * job ends. Only one job runs at a time.
 */
using System;
using Valbetra.Dornezo.Configurator.DeviceLogsManager;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.Utils
{
    class DemoLogLoader
    {
        const int MaxParts = 5;

        bool isBusy;
        LogKind lk;
        int currentPart;
        readonly ProgressMaster pm;

        public DemoLogLoader(ProgressMaster prgMst)
        {
            if (prgMst == null)
                throw new ArgumentNullException("prgMst");
            pm = prgMst;
        }


        /// <summary>
        /// A request made while a job is still running is rejected and leaves that job as it is. An
        /// accepted request restarts the part count at 0.
        /// </summary>
        public LogReadRequestResult LoadLog(LogKind logKind)
        {
            if (isBusy)
                return LogReadRequestResult.Rejected;

            lk = logKind;
            currentPart = 0;
            isBusy = true;
            pm.SetMax(MaxParts);
            return LogReadRequestResult.Accepted;
        }

        /// <summary>
        /// Returns true only on the call that ends the job, and false both before LoadLog and while
        /// parts remain.
        /// </summary>
        public bool ReadPart()
        {
            if (!isBusy)
            {
                return false;
            }
            // Progress is reported for parts 0 to 5. The seventh call after LoadLog sees part 6,
            // ends the job and returns true.
            if (currentPart > MaxParts)
            {
                isBusy = false;
                return true;
            }
            pm.RaiseProgressChanged(currentPart);
            currentPart++;
            return false;
        }




        public LogKind LogKind
        {
            get { return lk; }
        }

        
    }
}
