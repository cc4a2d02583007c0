/*
 * Contract for a layout: Apply takes an iteration number, UpdateGraph takes nothing.
 */
namespace GraphPackage.Layouts
{
    public interface ILayout
    {
        void Apply(int iteration);
        void UpdateGraph();
    }
}
