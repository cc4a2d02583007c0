/// <summary>
/// Names of the UI theme's colours.
/// </summary>
public enum SystemColors
{
    Primary,
    Secondary,
    Background,
    Text
}
