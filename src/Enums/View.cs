/*
 * Two values telling the network view apart from the protein view.
 */
namespace Enums
{
    public enum View
    {
        NETWORK_VIEW,
        PROTEIN_VIEW
    }
}
