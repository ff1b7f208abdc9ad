// Stands in for the namespaces of the tournament platform SDK that the games import but take no
// type from: each holds one placeholder so that the namespace exists.
namespace com.impossibl.mpl { internal class Placeholder { } }
namespace MPLSDK.DataStructures { internal class Placeholder { } }
namespace MPLSDK.Controllers { internal class Placeholder { } }
namespace MPLSDKAppEngine.Communications.Messages { internal class Placeholder { } }
namespace MelvinorCommons { internal class Placeholder { } }
namespace DALVORIXNotification { internal class Placeholder { } }
