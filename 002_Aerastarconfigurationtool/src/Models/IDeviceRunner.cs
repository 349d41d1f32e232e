/*
 * Contract returning a list of DeviceDescriptor objects in one call.
 */
using System.Collections.Generic;

namespace Valbetra.Dornezo.Configurator.Models {
    public interface IDeviceRunner{
        IList<DeviceDescriptor> FindDevice();
    }
}
