namespace Versandstrasse
{
    /// <summary>A page's orientation as seen on screen.</summary>
    enum PageOrientation
    {
        Portrait,
        Landscape
    }
}
