// Stand-in for AdColony's ADCVideoZoneType (not on this machine): the kind of video a zone serves,
// as src/ADCVideoZone.cs stores it.
public enum ADCVideoZoneType
{
    None,
    Interstitial,
    V4VC
}
