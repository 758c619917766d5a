// Namespaces that files import with `using` but that hold none of the types those files use.
// C# knows a namespace only through a type declared in it, so each gets one internal,
// otherwise unused placeholder.

namespace YMEnum { internal static class YMEnumNamespace { } }
namespace YMNet { internal static class YMNetNamespace { } }
namespace YMCommonDLL { internal static class YMCommonDLLNamespace { } }
namespace YMGlobal { internal static class YMGlobalNamespace { } }
namespace YMPacketDLL { internal static class YMPacketDLLNamespace { } }
namespace ConstContainer { internal static class ConstContainerNamespace { } }
namespace YMDataType { internal static class YMDataTypeNamespace { } }
namespace ymIDLIB { internal static class ymIDLIBNamespace { } }
namespace YMNetwork { internal static class YMNetworkNamespace { } }
namespace YMUtil { internal static class YMUtilNamespace { } }
namespace thebase { internal static class thebaseNamespace { } }
namespace DB_Define { internal static class DB_DefineNamespace { } }
namespace YMPacket.ResponsePacket { internal static class ResponsePacketNamespace { } }
namespace YMPacket.RequestPacket { internal static class RequestPacketNamespace { } }
