/*
 * Encrypt and Decrypt both return their argument unchanged, whatever its type.
 */
namespace SlotNetwork
{
    public class DataEncryptor
    {
        public static T Encrypt<T>(T data)
        {
            return data;
        }

        public static T Decrypt<T>(T decryptData)
        {
            return decryptData;
        }
    }
}
