/*
 * Result of a Windows update search: the check time, the items found and any error text. Items can
 * nest further items in bundles to form a tree, and each lists its download entries and superseded
 * ids. Every list starts empty, so a new object can be iterated without null checks.
 */
using System;
using System.Collections.Generic;

namespace Telravio.Simulator.Update.Common.Dtos
{
    public class WindowsUpdates
    {
        public DateTime date_checked { get; set; } = DateTime.Now;
        public List<WindowsUpdateItem> available { get; set; } = new List<WindowsUpdateItem>();
        public string error { get; set; }

        public WindowsUpdates()
        {
        }
    }

    public class WindowsUpdateItem
    {
        public List<WindowsUpdateItemDownload> downloads { get; set; } = new List<WindowsUpdateItemDownload>();
        public List<WindowsUpdateItem> bundles { get; set; } = new List<WindowsUpdateItem>();
        public List<string> supersedes { get; set; } = new List<string>();

        public WindowsUpdateItem() { }

        public bool is_downloaded { get; set; }
        public string id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        /// <summary>
        /// AvailableWindowsUpdatesSummary sums this value over top-level items only.
        /// </summary>
        public long size { get; set; }
    }

    public class WindowsUpdateItemDownload
    {
        public string url { get; set; }

        public WindowsUpdateItemDownload() { }
    }
}
