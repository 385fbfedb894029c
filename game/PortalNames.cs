/// <summary>
/// The store the build is published on; GooglePlay and CafeBazaar are the names some callers use
/// for Play and Bazaar.
/// </summary>
public enum PortalNames
{
    Apple, Play, Bazaar, PlayBazaar, MyketAz, Amazon,
    GooglePlay = Play,
    CafeBazaar = Bazaar
}
