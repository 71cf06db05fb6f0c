/*
 * Writable login state and the name of the logged-in user.
 */
namespace ManagedInterfaces
{
    public interface ITormeraLoginDataModel
    {
        EnumLoginState LoginState { get; set; }
        string LoginedUsername { get; set; }
    }
}
