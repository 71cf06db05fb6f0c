/*
 * Lets logic code select a row in the GUI list by index.
 */
namespace AutoRip
{
    public interface IRadioItemsGUIListInterface
    {
        void SelectItem(int index);
    }
}
