/*
 * Declares no members, so any class can implement it.
 */
namespace Wishlist
{
    public interface WishlistBusinessLogicInterface
    {
    }
}
