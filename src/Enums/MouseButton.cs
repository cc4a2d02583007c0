/*
 * Three values: no mouse button, the left one or the right one.
 */
namespace Enums
{
    public enum MouseButton
    {
        NONE,
        LEFT_BUTTON,
        RIGHT_BUTTON
    }
}
