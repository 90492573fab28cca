// Stand-in for outside namespaces that src names in `using` lines but takes nothing from: one declaration each,
// holding one internal placeholder type because an empty namespace is not written into the assembly.
namespace Lanverix { internal class Placeholder { } }
namespace Common { internal class Placeholder { } }
namespace cn.Code { internal class Placeholder { } }
namespace EntityCtrCore { internal class Placeholder { } }
namespace LoadRes { internal class Placeholder { } }
namespace DT.GoModule { internal class Placeholder { } }
namespace mobileProject { internal class Placeholder { } }
namespace Controler { internal class Placeholder { } }
namespace Helper { internal class Placeholder { } }
namespace ProBuilder2.Common { internal class Placeholder { } }
namespace ProBuilder2.Interface { internal class Placeholder { } }
namespace libx { internal class Placeholder { } }
namespace starkmini { internal class Placeholder { } }
namespace Data.Inner { internal class Placeholder { } }
namespace UnityEngine.Rendering { internal class Placeholder { } }
namespace UnityEngine.Playables { internal class Placeholder { } }
namespace UnityEngine.Animations { internal class Placeholder { } }
