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
namespace LanveTec.ENStandard.Address { internal static class NamespaceMarker { } }
namespace LanveTec.ENClient.SdiEN { internal static class NamespaceMarker { } }
namespace SampleManagement { internal static class NamespaceMarker { } }
namespace LanveTec.CynoVel.SampleManagement { internal static class NamespaceMarker { } }
namespace LanveTec.ENStandard.Grid.Wpf { internal static class NamespaceMarker { } }
namespace LanveTec.ENFramework.ChemDrawControlWrapper { internal static class NamespaceMarker { } }
namespace LanveTec.ENFramework.Search.UI { internal static class NamespaceMarker { } }
namespace LanveTec.ENFramework.Search.Client { internal static class NamespaceMarker { } }
namespace LanveTec.ENFramework.Search.SharedInfo.Search { internal static class NamespaceMarker { } }
namespace LanveTec.CynoVel.ConditionScreening.BusinessLogic { internal static class NamespaceMarker { } }
namespace LanveTec.ENStandard.Helpers { internal static class NamespaceMarker { } }
