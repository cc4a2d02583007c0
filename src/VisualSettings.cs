/// <summary>
/// Plain value holder pairing the current viewer with whether node names and the display frame are
/// visible.
/// </summary>
public class VisualSettings
{
    public Enums.Viewer currentViewer;
    public bool isNodeNameVisible;
    public bool isDisplayFrameVisible;

    public VisualSettings(Enums.Viewer currentViewer, bool isNodeNameVisible, bool isDisplayFrameVisible)
    {
        this.currentViewer = currentViewer;
        this.isNodeNameVisible = isNodeNameVisible;
        this.isDisplayFrameVisible = isDisplayFrameVisible;
    }
}
