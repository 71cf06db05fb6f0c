// Namespaces of parts of the program that are not in this repository (options pages, convert
// profiles, search, licence activation, the extended skinned controls). The files name them in
// using directives only.
namespace AudialsComponents { }
namespace BelsaTra.Options { }
namespace BelsaTra.fastJSON { }
namespace BuyNowActivationAndFaultTolerance { }
namespace OptionsDlg { }
namespace OptionsPageNotifications { }
namespace OptionsPages.General { }
namespace SearchMusic { }
namespace ExecutionCallback { }
namespace IW.IWWFArchDetection { }
namespace NLogger { }
namespace AudialsComponents.Registration { }
namespace AudialsComponents.RestoreList { }
namespace AutoRip.properties { }
namespace boost { }
namespace BelsaTra.RSControls.ExtendedControls { }
