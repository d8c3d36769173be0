// Stand-in for the maker's library UnifiedTools_CS: PatchProductInfo is the type of
// InstallationPackageManifest.patchinfo; nothing in src/ reads its members.
namespace UnifiedTools_CS
{
    public class PatchProductInfo
    {
    }
}
