using System.Collections.Generic;
using OpenCVForUnity;

namespace Assets.Scenes.SignCheck.Scripts.Cascades
{
    /// <summary>
    /// What the detector's last pass found on its frame, in camera pixels: the note and the features
    /// its inside cascades found in it.
    /// </summary>
    public class DetectorResult
    {
        public Rect FoundRect;
        public List<Rect> InsideRects = new List<Rect>();
    }
}
