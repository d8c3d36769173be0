/*
 * Condenses a WindowsUpdates search result into a count of available items and their combined
 * size, and copies over the check time and error text. With the parameterless constructor, the
 * count and size stay at zero and the check time is the moment of creation.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Telravio.Simulator.Update.Common.Dtos
{
    public class AvailableWindowsUpdatesSummary
    {
        public DateTime date_checked { get; set; } = DateTime.Now;

        public int updates_available = 0;
        public long download_size = 0;

        public string error { get; set; }

        public AvailableWindowsUpdatesSummary()
        {
        }

        public AvailableWindowsUpdatesSummary(WindowsUpdates updates)
        {
            this.date_checked = updates.date_checked;
            this.error = updates.error;
            // Only top-level entries are counted and summed, so sizes inside bundles are not
            // added. For example, items of size 100 and 250 give updates_available 2 and
            // download_size 350. A null list throws.
            foreach (var update in updates.available)
            {
                updates_available++;
                download_size += update.size;
            }
        }

        /// <summary>
        /// Returns true when the item, or any bundle nested at any depth beneath it, lists at least
        /// one download.
        /// </summary>
        private bool GotDownloads(WindowsUpdateItem item)
        {
            bool gotDownloads = false;

            gotDownloads |= item.downloads.Count > 0;

            foreach (WindowsUpdateItem bundle in item.bundles)
            {
                gotDownloads |= GotDownloads(bundle);
            }

            return gotDownloads;
        }
    }
}
