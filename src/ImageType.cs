namespace Scrpts
{
    /// <summary>
    /// The four images reloaded from data/, each with its own folder and event.
    /// </summary>
    public enum ImageType
    {
        Fields, MenuBackground, GameBackground, GameGridBackground
    }
}
