// Namespaces the files import ('using') but that hold no types of their own.
namespace WelleRel.CarSim_Network { }
namespace WelleRel.Common { }
namespace WelleRel.Constants { }
namespace WelleRel.FileHandlers { }
namespace MVP { }
namespace Bratetor.SolriTro.ZXBS { }
