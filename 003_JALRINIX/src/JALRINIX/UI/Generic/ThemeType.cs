namespace JALRINIX.UI.Generic
{
    /// <summary>
    /// Theme choices; the order fixes each member's underlying int.
    /// </summary>
    public enum ThemeType
    {
        Blue,
        Dark,
        Light
    }
}
