// The project's own tag for which version list a finished machine download is recorded in.
namespace SlotNetwork
{
    /// <summary>Graphics bundle, math-model bundle, or mini-game math text (FileDownLoader.AddServerJson).</summary>
    public enum SLOTVERSIONMODE
    {
        ASSETMODE,
        MATHMODE,
        MINIGAMEMODE,
    }
}
