namespace NorteZa
{
    /// <summary>
    /// Presence shown by the dot of AvatarWithStatus; its Status text is parsed into this, and
    /// unknown text reads as Offline.
    /// </summary>
    public enum AvatarStatus
    {
        Offline
    }
}
