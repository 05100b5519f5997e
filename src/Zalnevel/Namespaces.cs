// Namespaces this game's files name in a using line and that hold nothing the build uses (their
// classes were not kept with the project); declared so those using lines resolve.
namespace Classes { }
namespace TEngine { }
namespace App { }
namespace GameF { }
