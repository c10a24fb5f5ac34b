// Namespaces that files of this part import without using a type from them.
namespace MelriNo.Hmg4k.Device.Initialization
{
}

namespace MelriNo.Hmg4k.Device.SensorConf
{
}

namespace MelriNo.Hmg4k.Device.AdcValues
{
}

namespace md
{
}

namespace MelriNo.Hsi.Common
{
}
