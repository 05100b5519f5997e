// Namespaces the project's files name in a using line and that hold nothing the build uses
// (their classes were not kept with the project); declared so those using lines resolve.
namespace HNPlat { }
namespace DataCacheSys { }
namespace CoroutinePackage { }
namespace HNPlatInterface { }
namespace Cross { }
namespace HallprotoMsg { }
namespace Protocol { }
namespace DataBase { }
namespace HNMarketUI { }
namespace HNMarketExtendSdk { }
