// Stand-in for the maker's library Telravio.Common.Abstractions: RegistryAccessor hands on to the machine's registry,
// Microsoft.Win32.Registry (Mono keeps a working one on Linux).
using Microsoft.Win32;

namespace Telravio.Common.Abstractions
{
    public static class RegistryAccessor
    {
        public static RegistryKey LocalMachine => Registry.LocalMachine;
    }
}
