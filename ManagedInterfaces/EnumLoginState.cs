/*
 * Login states of ITormeraLoginDataModel; LOGIN_OFFLINE is 0, the default.
 */
namespace ManagedInterfaces
{
    public enum EnumLoginState
    {
        LOGIN_OFFLINE,
        logged
    }
}
