/*
 * Callback signature receiving a cover image's bytes together with its lookup ID.
 */
namespace AutoTag
{
    public delegate void CoverResultDelegate(string amazonID, byte[] cover);
}
