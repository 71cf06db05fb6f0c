/*
 * Implements the wishlist interface, which declares no members of its own.
 */
namespace Wishlist
{
    public class NoWishlistBusinessLogic : WishlistBusinessLogicInterface
    {
    }
}
