/*
 * Plain record of an id, a modified time, a sort index and a payload string.
 */
namespace AudialsComponents
{
    public class WeaveBasicObject
    {
        public string id;
        public double modified;
        public int sortindex;
        public string payload;
    }
}
