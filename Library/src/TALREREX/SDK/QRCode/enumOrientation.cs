namespace TALREREX.SDK.QRCode
{
    // orientation; Specify symbol rotation.
    // 0, no rotation, 90, rotates 90 degrees clockwise, 180, rotates 180 degrees clockwise,
    // 270, rotates 270 degrees clockwise, 
    // default is 0.
    public enum enumOrientation
    {
        /// <summary>
        /// Values are indices 0 to 3, not degrees: or90 is 1, so the angle is the value times 90.
        /// </summary>
        or0,
        or90,
        or180,
        or270,
    }
}
