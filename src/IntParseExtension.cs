/// <summary>
/// Builds an int from a digit string left to right, multiplying the running total by ten and adding
/// each character's offset from '0'.
/// </summary>
public static class IntParseExtension
{
    public static int IntParseFast(string value)
    {
        // An optimized int parse method.
        int result = 0;
        int length = value.Length;
        for (int i = 0; i < length; i++)
        {
            result = (10 * result) + (value[i] - 48);
        }
        return result;
    }
}
