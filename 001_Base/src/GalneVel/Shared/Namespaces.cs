// Namespaces the Droid files import beside GalneVel.Shared; the types they use are in GalneVel.Shared.
namespace GalneVel.Shared.Models { }
namespace GalneVel.Shared.Extensions { }
namespace GalneVel.Shared.ExtensionMethods { }
namespace GalneVel.Shared.Managers { }
namespace GalneVel.Shared.ComplexObjects { }
namespace GalneVel.Business { }
