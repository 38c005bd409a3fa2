// Stand-in for OpenCV for Unity's HOGDescriptor (objdetect): HOG features and a linear SVM run
// over an image pyramid, in plain C#.
//
// What it computes, following OpenCV's documented behaviour with these simplifications:
// - Gradients with the [-1,0,1] kernel (borders reflected, so 0 across the image edge); on a 3-
//   or 4-channel image the channel with the largest magnitude is used per pixel (alpha ignored).
// - Unsigned orientation 0..180 degrees into nbins bins of 180/nbins degrees, bin k centred at
//   (k + 0.5)*180/nbins; each pixel's magnitude is split linearly between the two nearest bins
//   (wrapping). No spatial (trilinear) interpolation and no Gaussian window over the block: a
//   pixel votes only into the cell that holds it.
// - Blocks of cells, each normalized by L2-Hys: v / (|v| + 0.1*len), clipped at 0.2, then
//   v / (|v| + 1e-3).
// - Descriptor layout (OpenCV's): blocks in the window column by column, x outer and y inner,
//   i.e. block (bx, by) starts at ((bx * blocksY + by) * cellsPerBlock * nbins); inside a block
//   the cells likewise x outer, y inner; each cell nbins values, bin 0 first.
// - Score = dot(weights, descriptor) + bias, the bias being the detector's last value (when it
//   has descriptorSize + 1 values); a window is a hit when score > hitThreshold.
// - Pyramid: level k is the image shrunk by scale^k (bilinear) while it still holds a window;
//   windows step by winStride, which must be a multiple of blockStride (OpenCV requires that too).
//   padding is ignored (no window leaves the image); useMeanshiftGrouping is ignored.
// - Grouping as groupRectangles with eps 0.2: similar rectangles (every side within
//   eps*(min widths + min heights)/2) are joined into clusters, clusters of no more than
//   finalThreshold rectangles dropped, the average rectangle of each other cluster kept with the
//   cluster's best score as its weight. finalThreshold 0 gives every hit ungrouped.
using System;
using System.Collections.Generic;
using System.Numerics;

namespace OpenCVForUnity
{
    public class HOGDescriptor
    {
        readonly int winW, winH, blockW, blockH, strideX, strideY, cellW, cellH, nbins;
        readonly int cellsX, cellsY, blocksX, blocksY, blockLen;
        float[] svm = new float[0];
        float bias;

        public HOGDescriptor(Size winSize, Size blockSize, Size blockStride, Size cellSize, int nbins)
        {
            winW = (int)winSize.width; winH = (int)winSize.height;
            blockW = (int)blockSize.width; blockH = (int)blockSize.height;
            strideX = (int)blockStride.width; strideY = (int)blockStride.height;
            cellW = (int)cellSize.width; cellH = (int)cellSize.height;
            this.nbins = nbins;
            cellsX = blockW / cellW; cellsY = blockH / cellH; blockLen = cellsX * cellsY * nbins;
            blocksX = (winW - blockW) / strideX + 1; blocksY = (winH - blockH) / strideY + 1;
        }

        public long getDescriptorSize() => (long)blocksX * blocksY * blockLen;

        public void setSVMDetector(MatOfFloat detector)
        {
            float[] d = detector.toArray();
            int n = (int)getDescriptorSize();
            svm = new float[n];
            Array.Copy(d, svm, Math.Min(n, d.Length));
            bias = d.Length > n ? d[n] : 0;
        }

        public void detectMultiScale(Mat img, MatOfRect foundLocations, MatOfDouble foundWeights, double hitThreshold,
            Size winStride, Size padding, double scale, double finalThreshold, bool useMeanshiftGrouping)
        {
            var rects = new List<Rect>();
            var weights = new List<double>();
            int stepX = (int)winStride.width, stepY = (int)winStride.height;
            for (double s = 1; ; s *= scale)
            {
                int w = (int)Math.Round(img.cols() / s), h = (int)Math.Round(img.rows() / s);
                if (w < winW || h < winH) break;
                Mat level = img;
                if (s > 1) { level = new Mat(); Imgproc.resize(img, level, new Size(w, h)); }
                DetectLevel(level, s, hitThreshold, stepX, stepY, rects, weights);
                if (scale <= 1) break;
            }
            if (finalThreshold > 0) Group(rects, weights, (int)finalThreshold, 0.2);
            foundLocations.a = rects.ToArray();
            if (foundWeights != null) foundWeights.a = weights.ToArray();
        }

        void DetectLevel(Mat m, double s, double hitThreshold, int stepX, int stepY, List<Rect> rects, List<double> weights)
        {
            int w = m.cols(), h = m.rows(), mch = m.channels(), ch = Math.Min(mch, 3);
            // Per pixel: magnitude, lower bin and the share of the upper bin.
            var mag = new float[w * h];
            var bin = new int[w * h];
            var frac = new float[w * h];
            float binsPerDegree = nbins / 180f;
            byte[] d = m.data;
            for (int y = 0; y < h; y++)
            {
                int row = m.offset + y * m.step;
                int up = m.offset + Imgproc.Reflect101(y - 1, h) * m.step, down = m.offset + Imgproc.Reflect101(y + 1, h) * m.step;
                for (int x = 0; x < w; x++)
                {
                    int l = (x > 0 ? x - 1 : Math.Min(1, w - 1)) * mch, r = (x < w - 1 ? x + 1 : Math.Max(w - 2, 0)) * mch, p = x * mch;
                    int bestDx = 0, bestDy = 0, best = 0;
                    for (int c = 0; c < ch; c++)
                    {
                        int dx = d[row + r + c] - d[row + l + c], dy = d[down + p + c] - d[up + p + c];
                        if (dx * dx + dy * dy > best) { best = dx * dx + dy * dy; bestDx = dx; bestDy = dy; }
                    }
                    if (best == 0) continue;
                    float angle = MathF.Atan2(bestDy, bestDx) * (180 / MathF.PI);
                    if (angle < 0) angle += 180;
                    float a = angle * binsPerDegree - 0.5f;
                    int b0 = (int)MathF.Floor(a), i = y * w + x;
                    frac[i] = a - b0;
                    bin[i] = (b0 + nbins) % nbins;
                    mag[i] = MathF.Sqrt(best);
                }
            }

            // Normalized blocks on the blockStride grid of this level, stored column by column.
            int gx = (w - blockW) / strideX + 1, gy = (h - blockH) / strideY + 1;
            var blocks = new float[gx * gy * blockLen];
            for (int bx = 0; bx < gx; bx++)
                for (int by = 0; by < gy; by++)
                {
                    int o = (bx * gy + by) * blockLen;
                    for (int cx = 0; cx < cellsX; cx++)
                        for (int cy = 0; cy < cellsY; cy++)
                        {
                            int co = o + (cx * cellsY + cy) * nbins;
                            for (int y = by * strideY + cy * cellH, ye = y + cellH; y < ye; y++)
                                for (int x = bx * strideX + cx * cellW, xe = x + cellW; x < xe; x++)
                                {
                                    int i = y * w + x;
                                    if (mag[i] == 0) continue;
                                    blocks[co + bin[i]] += mag[i] * (1 - frac[i]);
                                    blocks[co + (bin[i] + 1) % nbins] += mag[i] * frac[i];
                                }
                        }
                    Normalize(blocks, o, 0.1f * blockLen);
                    for (int k = o; k < o + blockLen; k++) blocks[k] = Math.Min(blocks[k], 0.2f);
                    Normalize(blocks, o, 1e-3f);
                }

            // Windows: a window's column of blocks is contiguous both here and in the detector.
            int colLen = blocksY * blockLen;
            for (int wy = 0; wy + winH <= h; wy += stepY)
                for (int wx = 0; wx + winW <= w; wx += stepX)
                {
                    double score = bias;
                    for (int bx = 0; bx < blocksX; bx++)
                    {
                        int o = ((wx / strideX + bx) * gy + wy / strideY) * blockLen, so = bx * colLen;
                        score += Dot(svm, so, blocks, o, colLen);
                    }
                    if (score <= hitThreshold) continue;
                    rects.Add(new Rect((int)Math.Round(wx * s), (int)Math.Round(wy * s), (int)Math.Round(winW * s), (int)Math.Round(winH * s)));
                    weights.Add(score);
                }
        }

        static float Dot(float[] a, int ao, float[] b, int bo, int n)
        {
            var acc = Vector<float>.Zero;
            int k = 0, vn = Vector<float>.Count;
            for (; k <= n - vn; k += vn) acc += new Vector<float>(a, ao + k) * new Vector<float>(b, bo + k);
            float sum = Vector.Dot(acc, Vector<float>.One);
            for (; k < n; k++) sum += a[ao + k] * b[bo + k];
            return sum;
        }

        void Normalize(float[] v, int o, float eps)
        {
            double sq = 0;
            for (int k = o; k < o + blockLen; k++) sq += v[k] * v[k];
            float f = (float)(1 / (Math.Sqrt(sq) + eps));
            for (int k = o; k < o + blockLen; k++) v[k] *= f;
        }

        static void Group(List<Rect> rects, List<double> weights, int threshold, double eps)
        {
            int n = rects.Count;
            var parent = new int[n];
            for (int i = 0; i < n; i++) parent[i] = i;
            int Root(int i) { while (parent[i] != i) i = parent[i] = parent[parent[i]]; return i; }
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                    if (Similar(rects[i], rects[j], eps)) parent[Root(i)] = Root(j);

            var sums = new Dictionary<int, double[]>(); // root -> x, y, w, h, count, best score
            for (int i = 0; i < n; i++)
            {
                int r = Root(i);
                if (!sums.TryGetValue(r, out var t)) sums[r] = t = new double[] { 0, 0, 0, 0, 0, double.MinValue };
                t[0] += rects[i].x; t[1] += rects[i].y; t[2] += rects[i].width; t[3] += rects[i].height; t[4]++;
                t[5] = Math.Max(t[5], weights[i]);
            }
            rects.Clear(); weights.Clear();
            foreach (var t in sums.Values)
            {
                if (t[4] <= threshold) continue;
                rects.Add(new Rect((int)Math.Round(t[0] / t[4]), (int)Math.Round(t[1] / t[4]), (int)Math.Round(t[2] / t[4]), (int)Math.Round(t[3] / t[4])));
                weights.Add(t[5]);
            }
        }

        static bool Similar(Rect a, Rect b, double eps)
        {
            double d = eps * (Math.Min(a.width, b.width) + Math.Min(a.height, b.height)) * 0.5;
            return Math.Abs(a.x - b.x) <= d && Math.Abs(a.y - b.y) <= d &&
                   Math.Abs(a.x + a.width - b.x - b.width) <= d && Math.Abs(a.y + a.height - b.y - b.height) <= d;
        }
    }
}
