/*
 * Requests a worker can get: continue, or stop under three names.
 */
using SyveNor;

namespace SyveNor
{
    public enum ThreadStatusChageRequest
    {
        /// <summary>
        /// StopWork and Cancel share Terminate's value, so they compare equal.
        /// </summary>
        Continue, Terminate, StopWork = Terminate, Cancel = Terminate
    }
}
