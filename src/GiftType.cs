/// <summary>
/// What a gift to a friend holds. The member name is sent as gift_type to gift_requests.json, so
/// the names must stay the server's words ("freespins", "coins", as in GiftData).
/// </summary>
public enum GiftType
{
    freespins,
    coins,
}
