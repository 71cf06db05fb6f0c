// named by ToggleButtonSkinHelper.cs in a using directive; the extended controls live outside this repository
namespace BelsaTra.RSControls.ExtendedControls { }
