namespace ManagedInterfaces
{
    public interface IAmazonPurchase
    {
    }
}
