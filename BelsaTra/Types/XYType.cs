namespace BelsaTra.Types
{
    // a pair of coordinates or sizes from a skin section ("x,y")
    public class XYType
    {
        public double x;
        public double y;

        public XYType(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
