/*
 * Base of every collected record: a version string plus a settable timestamp.
 */
using System;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    public abstract class DataClass
    {
        public abstract string ClassVersion { get; }
        public abstract DateTime DateTime { get; set; }
    }
}
