/*
 * Two values telling a standalone build apart from a VR build.
 */
namespace Enums
{
    public enum ProgramVersion
    {
        STANDALONE,
        VR
    }
}
