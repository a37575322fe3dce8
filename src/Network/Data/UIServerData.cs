/*
 * Holds an empty data class; it declares no fields or methods.
 */
namespace Network.Data
{
    public class UIServerData
    {

    }
}
