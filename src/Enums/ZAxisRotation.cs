namespace Enums
{
    /// <summary>
    /// The int value gives RotateZ the sign of the spin.
    /// </summary>
    public enum ZAxisRotation
    {
        CLOCKWISE = -1,
        COUNTERCLOCKWISE = 1
    }
}
