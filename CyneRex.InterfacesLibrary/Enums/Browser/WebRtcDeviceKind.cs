namespace CyneRex.InterfacesLibrary.Enums.Browser
{
    /// <summary>
    /// The kind of a WebRTC media device, named as MediaDeviceInfo.kind names it
    /// </summary>
    public enum WebRtcDeviceKind
    {
        audioinput,
        audiooutput,
        videoinput
    }
}
