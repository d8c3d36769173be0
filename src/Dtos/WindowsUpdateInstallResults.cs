/*
 * Per-update install outcomes, each with a title, id and success flag. The list starts empty, not
 * null.
 */
using System.Collections.Generic;

namespace Telravio.Simulator.Update.Common.Dtos
{
    public class WindowsUpdateInstallResults
    {
        public List<WindowsUpdateItemInstallResult> items { get; set; } = new List<WindowsUpdateItemInstallResult>();
    }

    public class WindowsUpdateItemInstallResult
    {
        public string title { get; set; }
        public string id { get; set; }
        public bool success { get; set; }
    }
}
