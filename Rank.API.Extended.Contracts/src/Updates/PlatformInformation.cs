/*
 * Update details for one platform: version, platform name, critical flag, content text, update URL
 * and last-published value, all strings except IsCritical.
 */
using System;

namespace Rank.API.Extended.Contracts.Updates
{
    public class PlatformInformation
    {
        public PlatformInformation()
        {
        }

        public string Version { get; set; }
        public string Platform { get; set; }
        public bool IsCritical { get; set; }
        public string Content { get; set; }
        public string AppUpdateUrl { get; set; }
        public string LastPublished { get; set; }
    }
}
