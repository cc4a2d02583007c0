/*
 * Two values: the default viewer or the first-person viewer.
 */
namespace Enums
{
    public enum Viewer
    {
        DEFAULT_VIEWER,
        FIRST_PERSON_VIEWER
    }
}
