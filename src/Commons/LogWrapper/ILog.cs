/*
 * Info-level logging, optionally with an exception appended to the line.
 */
using System;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    public interface ILog
    {
        void Info(string message);
        void Info(string message, Exception exception);
    }
}
