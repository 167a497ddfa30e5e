using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

namespace TouchpointAnalyticsClientCommons.Code.TouchpointAnalyticsClient.Commons.Utils
{
    public static class ProcessInfoUtils
    {
        /// <summary>
        /// Runs the display helper beside the program, in the working folder, with the given folder
        /// as its argument. Returns null when it prints nothing.
        /// </summary>
        public static List<DisplayDetailsData> GetDisplayDllResult(string folder)
        {
            var startInfo = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "DisplayInfo"))
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            startInfo.ArgumentList.Add(folder);
            using (var process = Process.Start(startInfo))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return JsonConvert.DeserializeObject<List<DisplayDetailsData>>(output);
            }
        }
    }
}
