/*
 * Three counters as public integer fields: caught, new and processing items.
 */
namespace MetaWeb
{
    public class ItemsStatesInfo
    {
        public int caughtItems;
        public int newItems;
        public int processingItems;
    }
}
