// Namespaces LanbeLia's files name in a using line that hold nothing the build uses (their classes
// were not kept with the project); declared so those using lines resolve.
namespace LanbeLia.DataDef { }
namespace LinksKernel.Network { }
namespace HNMulLandLordsClass { }
namespace Table { }
