/*
 * Averages the first three channels over one region of a camera frame. It also declares a holder
 * that pairs a border image path with a position checker.
 */
using OpenCVForUnity;
using System.Linq;
using Assets.Scenes.SignCheck.Scripts.Cascades;
using Assets.Scripts;
using Assets.Scenes.SignCheck.Scripts.Vuforia;

namespace Assets.Scenes.SignCheck.Scripts
{
    public class AveredgeColorFinder
    {
        /// <summary>
        /// Builds a submatrix over insideRectInCameraSize and sums channels 0–2 of each pixel. Each
        /// sum is then divided by rows × cols. For a 2×2 region with channel-0 values 10, 20, 30
        /// and 40, R becomes 100 / 4 = 25.
        /// </summary>
        internal static RGB FindAvColor(Mat locRgbaMat, Rect insideRectInCameraSize, HogCascade cascade)
        {
            Mat avColorMatInTarget  = new Mat(locRgbaMat, insideRectInCameraSize);
            RGB rgb = new RGB();
            for (var row = 0; row < avColorMatInTarget.rows(); row++)
            {
                for (var col = 0; col < avColorMatInTarget.cols(); col++)
                {
                    double[] pixelValue = avColorMatInTarget.get(row, col); 
                    if(pixelValue.Count() < 3)
                        continue;

                    rgb.R += pixelValue[0];
                    rgb.G += pixelValue[1];
                    rgb.B += pixelValue[2];
                }
            }
            rgb.R /= avColorMatInTarget.rows() * avColorMatInTarget.cols();
            rgb.G /= avColorMatInTarget.rows() * avColorMatInTarget.cols();
            rgb.B /= avColorMatInTarget.rows() * avColorMatInTarget.cols();
            // The submatrix shares pixel data with locRgbaMat. Disposing it releases only this Mat
            // object, not the frame.
            avColorMatInTarget.Dispose();

            return rgb;
        }
    }
    
    public class BanknotePosition
    {
        public string BorderImagePath;
        public ImageTargetPositionChecker ImageTargetPositionChecker;
    }
}
