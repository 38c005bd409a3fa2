// Stand-in for OpenCV for Unity's core types (Mat, CvType, Scalar, Size, Point, Rect and the
// MatOfFloat/MatOfRect/MatOfDouble lists): plain C#, no native library, 8-bit images only.
using System;

namespace OpenCVForUnity
{
    public static class CvType
    {
        public const int CV_8UC1 = 0, CV_8UC3 = 16, CV_8UC4 = 24;
    }

    public class Scalar
    {
        public double[] val;
        public Scalar(double v0, double v1 = 0, double v2 = 0, double v3 = 0) { val = new[] { v0, v1, v2, v3 }; }
    }

    public class Size
    {
        public double width, height;
        public Size(double width, double height) { this.width = width; this.height = height; }
    }

    public class Point
    {
        public double x, y;
        public Point(double x, double y) { this.x = x; this.y = y; }
    }

    public class Rect
    {
        public int x, y, width, height;
        public Rect() { }
        public Rect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Point p, Size s) : this((int)p.x, (int)p.y, (int)s.width, (int)s.height) { }
        public override string ToString() => "{" + x + ", " + y + ", " + width + "x" + height + "}";
    }

    /// <summary>Row-major 8-bit image of 1, 3 or 4 channels; a Mat made from a parent and a Rect is
    /// a view on the parent's bytes.</summary>
    public class Mat : IDisposable
    {
        internal byte[] data = new byte[0];
        internal int offset, step; // start of pixel (0,0) in data; bytes from one row to the next
        int nrows, ncols, ntype;

        public Mat() { }
        public Mat(int rows, int cols, int type) { Create(rows, cols, type); }
        public Mat(int rows, int cols, int type, Scalar s) : this(rows, cols, type)
        {
            int ch = channels();
            for (int i = 0; i < data.Length; i++) data[i] = Sat(s.val[i % ch]);
        }
        /// <summary>Wraps the given bytes (rows*cols*channels, row by row; not copied).</summary>
        public Mat(int rows, int cols, int type, byte[] bytes)
        {
            nrows = rows; ncols = cols; ntype = type; step = cols * channels(); data = bytes;
        }
        /// <summary>A view on the parent's data; throws when roi is not inside the parent.</summary>
        public Mat(Mat m, Rect roi)
        {
            if (roi.x < 0 || roi.y < 0 || roi.width < 0 || roi.height < 0 || roi.x + roi.width > m.ncols || roi.y + roi.height > m.nrows)
                throw new ArgumentOutOfRangeException(nameof(roi), "ROI " + roi + " outside the " + m.ncols + "x" + m.nrows + " Mat");
            data = m.data; step = m.step; ntype = m.ntype; nrows = roi.height; ncols = roi.width;
            offset = m.offset + roi.y * m.step + roi.x * m.channels();
        }

        public int rows() => nrows;
        public int cols() => ncols;
        public int width() => ncols;
        public int height() => nrows;
        public int type() => ntype;
        public int channels() => (ntype >> 3) + 1;
        public void Dispose() { }

        public double[] get(int row, int col)
        {
            int ch = channels(), p = At(row, col);
            var v = new double[ch];
            for (int c = 0; c < ch; c++) v[c] = data[p + c];
            return v;
        }
        /// <summary>Writes values from (row, col) on, channel by channel, in row-major order.</summary>
        public int put(int row, int col, params double[] v)
        {
            for (int i = 0; i < v.Length; i++) data[Index(row, col, i)] = Sat(v[i]);
            return v.Length;
        }

        internal int At(int row, int col) => offset + row * step + col * channels();
        int Index(int row, int col, int i)
        {
            int rowLen = ncols * channels(), e = (row * ncols + col) * channels() + i;
            return offset + e / rowLen * step + e % rowLen;
        }

        /// <summary>Fresh, zeroed, continuous storage.</summary>
        internal void Create(int rows, int cols, int type)
        {
            nrows = rows; ncols = cols; ntype = type; offset = 0; step = cols * channels();
            data = new byte[rows * step];
        }
        /// <summary>Makes this Mat hold the result r: copied in place when the size and type already
        /// match (as OpenCV's create keeps the buffer, so views see it), else r's storage is taken.</summary>
        internal void Assign(Mat r)
        {
            if (nrows != r.nrows || ncols != r.ncols || ntype != r.ntype)
            {
                data = r.data; offset = r.offset; step = r.step; nrows = r.nrows; ncols = r.ncols; ntype = r.ntype;
                return;
            }
            for (int y = 0; y < nrows; y++) Array.Copy(r.data, r.At(y, 0), data, At(y, 0), ncols * channels());
        }
        internal static byte Sat(double v) => v <= 0 ? (byte)0 : v >= 255 ? (byte)255 : (byte)Math.Round(v);
    }

    /// <summary>A list of floats (OpenCV's CV_32FC1 column), as setSVMDetector takes it.</summary>
    public class MatOfFloat
    {
        float[] a;
        public MatOfFloat(params float[] a) { this.a = a; }
        public float[] toArray() => a;
    }

    public class MatOfRect
    {
        internal Rect[] a = new Rect[0];
        public Rect[] toArray() => a;
    }

    public class MatOfDouble
    {
        internal double[] a = new double[0];
        public double[] toArray() => a;
    }
}
