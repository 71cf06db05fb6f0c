/*
 * An empty class with no fields or methods; instances carry no data.
 */
namespace ManagedInterfaces
{
    public class TabButtonSelectionModel
    {
    }
}
