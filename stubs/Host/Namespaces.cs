// Stand-in for host namespaces that the add-ins import (with "using") but take no type from. A
// namespace exists for the compiler only while it holds a type, so each gets one internal marker.
namespace LanveTec.ENFramework.BusinessObjects { internal static class NamespaceMarker { } }
namespace LanveTec.ENFramework.BusinessObjects.RestEntities { internal static class NamespaceMarker { } }
namespace LanveTec.ENMeasure { internal static class NamespaceMarker { } }
namespace LanveTec.CynoVel.Biology { internal static class NamespaceMarker { } }
namespace LanveTec.ENStandard.Client { internal static class NamespaceMarker { } }
namespace LanveTec.CynoVel.Data { internal static class NamespaceMarker { } }
namespace LanveTec.CynoVel.Data.Forms { internal static class NamespaceMarker { } }
namespace EnhancedControls { internal static class NamespaceMarker { } }
namespace LanveTec.ENStandardForms { internal static class NamespaceMarker { } }
namespace LanveTec.ENStandard.Chemistry { internal static class NamespaceMarker { } }
