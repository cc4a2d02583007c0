/*
 * Lists three element kinds: normal button, pressed button and image.
 */
namespace Enums
{
    public enum ElementType
    {
        NormalButton,
        PressedButton,
        Image
    }
}
