/*
 * Holds an operating system version split into numeric parts, plus an image name. The property
 * names of PlatformVersion match those of System.Version, and each part defaults to zero.
 */
namespace Telravio.Simulator.Update.Common.Dtos
{
    public class PlatformInfo
    {
        public PlatformVersion OSVersion { get; set; }
        public string Image { get; set; }
    }

    public class PlatformVersion
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }
        public int MajorRevision { get; set; }
        public int MinorRevision { get; set; }
    }
}
