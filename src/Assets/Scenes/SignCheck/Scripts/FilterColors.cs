using OpenCVForUnity;

namespace Assets.Scenes.SignCheck.Scripts
{
    /// <summary>
    /// One 8-bit channel of a colour space.
    /// </summary>
    public enum Filter
    {
        YCrCb_Cr,
        LAB_B,
        YUV_V,
        RGB_R
    }

    public static class FilterColors
    {
        /// <summary>
        /// The filter's channel of an RGB or RGBA image, lightly blurred (3x3 box). The flag is for debugging
        /// and changes no result.
        /// </summary>
        public static Mat GetFilterMat(Mat mat, Filter filter, bool showDebug)
        {
            int code = filter == Filter.YCrCb_Cr ? Imgproc.COLOR_RGB2YCrCb
                : filter == Filter.LAB_B ? Imgproc.COLOR_RGB2Lab
                : filter == Filter.YUV_V ? Imgproc.COLOR_RGB2YUV
                : -1;
            int channel = filter == Filter.YCrCb_Cr ? 1 : filter == Filter.RGB_R ? 0 : 2;
            Mat converted = mat;
            if (code >= 0)
            {
                converted = new Mat();
                Imgproc.cvtColor(mat, converted, code);
            }
            Mat single = new Mat(mat.rows(), mat.cols(), CvType.CV_8UC1);
            for (int row = 0; row < mat.rows(); row++)
                for (int col = 0; col < mat.cols(); col++)
                    single.put(row, col, converted.get(row, col)[channel]);
            Mat blurMat = new Mat();
            Imgproc.blur(single, blurMat, new Size(3, 3), new Point(-1, -1));
            single.Dispose();
            if (converted != mat)
                converted.Dispose();
            return blurMat;
        }
    }
}
