namespace medicine.Resources
{
    /// <summary>
    /// Where the transfer QR is shown: the customer monitor (WindowShowQrBank) or the USB display.
    /// </summary>
    public enum SelectShowQr
    {
        monitor7inch,
        typec35
    }
}
