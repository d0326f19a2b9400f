using System.Drawing;

namespace nmWinControls
{
    /// <summary>
    /// Which marker of a twin tracker moved.
    /// </summary>
    public enum lornetroTrackerTwainIndex
    {
        Lower,
        Upper
    }

    /// <summary>Asked before a marker is grabbed at pos; false refuses the grab.</summary>
    public delegate bool lornetroTrackerCapturingEventHandler(object sender, Point pos);
    /// <summary>Told when a marker is grabbed or released.</summary>
    public delegate void lornetroTrackerCaptureEventHandler(object sender, bool captured);
    /// <summary>Asked before a marker moves to newPosition; false keeps it where it is.</summary>
    public delegate bool lornetroTrackerMovingEventHandler(object sender, Point newPosition);
    public delegate void lornetroTrackerValueChangedEventHandler(object sender, PointD newValue);
    public delegate void lornetroTrackerTwainValueChangedEventHandler(object sender, lornetroTrackerTwainIndex trackerIndex, PointD newValue);
    public delegate void lornetroTrackerTwainLineValueChangedEventHandler(object sender, lornetroTrackerTwainIndex trackerIndex, double newValue);
}
