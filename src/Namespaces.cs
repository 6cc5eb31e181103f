// The namespaces that some files import. Their helpers (ColorAux and the other *Aux classes) are global,
// since most callers use them without an import.
namespace Incubator {
}

namespace DorleRel.IGResponse {
}
