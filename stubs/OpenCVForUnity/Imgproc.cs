// Stand-in for OpenCV for Unity's Imgproc: cvtColor (the RGB codes the app uses, OpenCV's 8-bit
// conventions), bilinear resize and the normalized box filter blur. Plain C#, 8-bit Mats only.
using System;

namespace OpenCVForUnity
{
    public static class Imgproc
    {
        // OpenCV's codes. As in OpenCV, the RGB2* codes also take a 4-channel (RGBA) source and
        // ignore alpha; the results have 3 channels.
        public const int COLOR_RGBA2RGB = 1, COLOR_RGB2YCrCb = 37, COLOR_RGB2HSV = 41, COLOR_RGB2Lab = 45, COLOR_RGB2YUV = 83;

        static readonly double[] linear = new double[256]; // sRGB byte -> linear 0..1
        static Imgproc()
        {
            for (int i = 0; i < 256; i++)
            {
                double c = i / 255.0;
                linear[i] = c <= 0.04045 ? c / 12.92 : Math.Pow((c + 0.055) / 1.055, 2.4);
            }
        }

        public static void cvtColor(Mat src, Mat dst, int code)
        {
            if (src.channels() < 3) throw new ArgumentException("cvtColor: an RGB or RGBA source is needed");
            var r = new Mat(src.rows(), src.cols(), CvType.CV_8UC3);
            var o = new double[3];
            for (int y = 0; y < src.rows(); y++)
                for (int x = 0; x < src.cols(); x++)
                {
                    int p = src.At(y, x), q = r.At(y, x);
                    Convert(code, src.data[p], src.data[p + 1], src.data[p + 2], o);
                    for (int c = 0; c < 3; c++) r.data[q + c] = Mat.Sat(o[c]);
                }
            dst.Assign(r);
        }

        static void Convert(int code, byte R, byte G, byte B, double[] o)
        {
            double Y = 0.299 * R + 0.587 * G + 0.114 * B;
            switch (code)
            {
                case COLOR_RGBA2RGB: o[0] = R; o[1] = G; o[2] = B; break;
                case COLOR_RGB2YCrCb: o[0] = Y; o[1] = (R - Y) * 0.713 + 128; o[2] = (B - Y) * 0.564 + 128; break;
                case COLOR_RGB2YUV: o[0] = Y; o[1] = (B - Y) * 0.492 + 128; o[2] = (R - Y) * 0.877 + 128; break;
                case COLOR_RGB2HSV:
                {
                    int v = Math.Max(R, Math.Max(G, B)), d = v - Math.Min(R, Math.Min(G, B));
                    double h = d == 0 ? 0 : v == R ? 60.0 * (G - B) / d : v == G ? 120 + 60.0 * (B - R) / d : 240 + 60.0 * (R - G) / d;
                    if (h < 0) h += 360;
                    h = Math.Round(h / 2);
                    o[0] = h >= 180 ? h - 180 : h; o[1] = v == 0 ? 0 : 255.0 * d / v; o[2] = v;
                    break;
                }
                case COLOR_RGB2Lab:
                {
                    // sRGB -> linear -> XYZ (D65, white-normalized) -> L*a*b*; L scaled to 0..255, a and b + 128.
                    double r = linear[R], g = linear[G], b = linear[B];
                    double X = (0.412453 * r + 0.357580 * g + 0.180423 * b) / 0.950456;
                    double Yl = 0.212671 * r + 0.715160 * g + 0.072169 * b;
                    double Z = (0.019334 * r + 0.119193 * g + 0.950227 * b) / 1.088754;
                    double L = Yl > 0.008856 ? 116 * Math.Cbrt(Yl) - 16 : 903.3 * Yl;
                    // Computed in doubles and rounded once by Sat; OpenCV's 8-bit Lab path works
                    // with fixed-point tables, so a channel may differ slightly from OpenCV's.
                    o[0] = L * 255 / 100; o[1] = 500 * (F(X) - F(Yl)) + 128; o[2] = 200 * (F(Yl) - F(Z)) + 128;
                    break;
                }
                // Any other code throws here, on the first pixel, whereas OpenCV supports many
                // more conversions; an empty source never reaches this switch and so gives an
                // empty result without an error.
                default: throw new NotSupportedException("cvtColor code " + code);
            }
        }
        static double F(double t) => t > 0.008856 ? Math.Cbrt(t) : 7.787 * t + 16.0 / 116;

        /// <summary>Bilinear resize to dsize (OpenCV's pixel-centre mapping); dst gets that size.</summary>
        public static void resize(Mat src, Mat dst, Size dsize)
        {
            int dw = (int)dsize.width, dh = (int)dsize.height, sw = src.cols(), sh = src.rows(), ch = src.channels();
            var r = new Mat(dh, dw, src.type());
            var x0 = new int[dw]; var x1 = new int[dw]; var wx = new double[dw];
            for (int x = 0; x < dw; x++)
            {
                double fx = Math.Clamp((x + 0.5) * sw / dw - 0.5, 0, sw - 1);
                x0[x] = (int)fx; x1[x] = Math.Min(x0[x] + 1, sw - 1); wx[x] = fx - x0[x];
                x0[x] *= ch; x1[x] *= ch;
            }
            byte[] s = src.data, d = r.data;
            for (int y = 0; y < dh; y++)
            {
                double fy = Math.Clamp((y + 0.5) * sh / dh - 0.5, 0, sh - 1);
                int y0 = (int)fy, y1 = Math.Min(y0 + 1, sh - 1);
                double wy = fy - y0;
                int r0 = src.At(y0, 0), r1 = src.At(y1, 0), q = r.At(y, 0);
                for (int x = 0; x < dw; x++)
                    for (int c = 0; c < ch; c++)
                    {
                        // The weights are doubles and each value is rounded once; OpenCV's 8-bit
                        // linear resize uses fixed-point weights, so results may differ slightly
                        // from OpenCV's.
                        double top = s[r0 + x0[x] + c] + (s[r0 + x1[x] + c] - s[r0 + x0[x] + c]) * wx[x];
                        double bot = s[r1 + x0[x] + c] + (s[r1 + x1[x] + c] - s[r1 + x0[x] + c]) * wx[x];
                        d[q++] = Mat.Sat(top + (bot - top) * wy);
                    }
            }
            dst.Assign(r);
        }

        /// <summary>Normalized box filter of ksize; anchor (-1,-1) is the kernel centre. Borders by
        /// reflection without repeating the edge pixel (BORDER_REFLECT_101: ...cb|abc...).</summary>
        public static void blur(Mat src, Mat dst, Size ksize, Point anchor)
        {
            int kw = (int)ksize.width, kh = (int)ksize.height, w = src.cols(), h = src.rows(), ch = src.channels();
            int ax = anchor.x < 0 ? kw / 2 : (int)anchor.x, ay = anchor.y < 0 ? kh / 2 : (int)anchor.y;
            var r = new Mat(h, w, src.type());
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    for (int c = 0; c < ch; c++)
                    {
                        int sum = 0;
                        for (int j = 0; j < kh; j++)
                            for (int i = 0; i < kw; i++)
                                sum += src.data[src.At(Reflect101(y - ay + j, h), Reflect101(x - ax + i, w)) + c];
                        r.data[r.At(y, x) + c] = Mat.Sat((double)sum / (kw * kh));
                    }
            dst.Assign(r);
        }

        internal static int Reflect101(int p, int n)
        {
            if (n == 1) return 0;
            while (p < 0 || p >= n) p = p < 0 ? -p : 2 * n - 2 - p;
            return p;
        }
    }
}
