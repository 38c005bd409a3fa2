/*
 * Reduces an image to sums of its first channel per row or per column and thresholds them at
 * porog, the midpoint between the mean of the largest 10% and of the smallest 10% of those sums.
 * GetColorChangePositionByRows returns one row where the sums drop below porog;
 * GetLeftRihtPosForInverceRow returns the column span of the largest cluster of low columns.
 * ScaleRects maps rectangles between two image sizes.
 */
namespace Assets.Scenes.SignCheck.Scripts.BanknotesCascades
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OpenCVForUnity;

    public static class PositionsFinder
    {
        /// <summary>
        /// Returns the first row, scanning top-down or bottom-up when isReverce is true, whose sum
        /// is strictly below porog. Example: two largest of 20 row sums 900 and 1000, two smallest
        /// 100 and 200, so porog is (950 + 150) / 2 = 550.
        /// </summary>
        public static int GetColorChangePositionByRows(Mat blurMat, bool isReverce)
        {
            double[] rowExtremums = new double[blurMat.rows()];
            double[] colsExtremums = new double[blurMat.cols()];

            for(int i = 0; i < blurMat.rows(); i++)
            {
                for(int j = 0; j < blurMat.cols(); j++)
                {
                    double[] buff = blurMat.get(i, j);
                    double value = buff[0];
                    rowExtremums[i] += value;
                    colsExtremums[j] += value;
                }
            }
            var rowsMax = GetAvMaximum(rowExtremums.ToList());
            var rowsMin = GetAvMinimum(rowExtremums.ToList());

            double porog = (rowsMax + rowsMin) / 2f;

            if(!isReverce)
            {
                for(int i = 0; i < blurMat.rows(); i++)
                {
                    if (rowExtremums[i] < porog)
                        return i;
                }
            }
            else
            {
                for(int i = blurMat.rows() - 1; i >= 0; i--)
                {
                    if (rowExtremums[i] < porog)
                        return i;
                }
            }

            // Reached only when no row sum is below porog, as when all rows sum alike; returns the
            // row nearest porog among all but the last row, or -1 with fewer than two rows.
            double diffToPorog = 1000000000;
            int indexOfminDiff = -1;

            for(int i = 0; i < blurMat.rows() - 1; i++)
            {
                var diff = Math.Abs(rowExtremums[i] - porog);

                if(diff < diffToPorog)
                {
                    diffToPorog = diff;
                    indexOfminDiff = i;
                }
            }

            return indexOfminDiff;
        }

        /// <summary>
        /// Low columns join the first group whose last index is at most 4 back, bridging gaps of up
        /// to 3 columns. Example: low columns 2, 3, 9, 10, 11 form {2,3} and {9,10,11}; the larger
        /// gives Left 9, Right 11. Returns null when no column is low; Row stays 0.
        /// </summary>
        public static LeftRihtPos GetLeftRihtPosForInverceRow(Mat rowMat)
        {
            double[] rowExtremums = new double[rowMat.rows()];
            double[] colsExtremums = new double[rowMat.cols()];

            for (int i = 0; i < rowMat.rows(); i++)
            {
                for (int j = 0; j < rowMat.cols(); j++)
                {
                    double[] buff = rowMat.get(i, j);
                    double value = buff[0];
                    rowExtremums[i] += value;
                    colsExtremums[j] += value;
                }
            }
            var colsMax = GetAvMaximum(colsExtremums.ToList());
            var colsMin = GetAvMinimum(colsExtremums.ToList());

            double porog = (colsMax + colsMin) / 2f;

            List<List<int>> groupedIndexes = new List<List<int>>();
            int diffrence = 4;
            for (int col = 0; col < colsExtremums.Count(); col++)
            {
                if(colsExtremums[col] < porog)
                {
                    var group = groupedIndexes.FirstOrDefault(indexList => indexList.Count > 0 && ((col - indexList.Last()) <= diffrence));

                    if (group != null)
                        group.Add(col);
                    else
                        groupedIndexes.Add(new List<int>() { col });
                }
            }

            int maxIndexesCount = groupedIndexes.Select(item => item.Count).DefaultIfEmpty().Max();
            var prefferItemIndexes = groupedIndexes.FirstOrDefault(item => item.Count == maxIndexesCount);

            if(prefferItemIndexes == null)
                return null;

            var leftPos = prefferItemIndexes.Min();
            var rightPos = prefferItemIndexes.Max();
            return new LeftRihtPos(leftPos, rightPos);

        }

        /// <summary>
        /// Averages the largest 10% of items; the count is rounded half to even by Convert.ToInt32,
        /// so 15 items use 2. Fewer than 6 items leave Take empty and Average throws
        /// InvalidOperationException.
        /// </summary>
        public static double GetAvMaximum(List<double> items)
        {
            return items.OrderByDescending(item => item).ToArray().Take(Convert.ToInt32(items.Count * 0.1)).Average();
        }

        /// <summary>
        /// Same as GetAvMaximum over the smallest 10%, with the same rounding and 6-item minimum.
        /// </summary>
        public static double GetAvMinimum(List<double> items)
        {
            return items.OrderBy(item => item).ToArray().Take(Convert.ToInt32(items.Count * 0.1)).Average();
        }


        /// <summary>
        /// Divides each coordinate by the sizeMat/inputMat ratio, mapping rectangles from sizeMat
        /// onto inputMat. Example: sizeMat 320 wide, inputMat 1280 wide give 0.25, so x 40 becomes
        /// 160.
        /// </summary>
        public static List<Rect> ScaleRects(List<Rect> rects, Mat inputMat, Mat sizeMat)
        {
            List<Rect> scaledRects = new List<Rect>();

            double widthScaleCf = Convert.ToDouble(sizeMat.width()) / Convert.ToDouble(inputMat.width());
            double heightScaleCf = Convert.ToDouble(sizeMat.height()) / Convert.ToDouble(inputMat.height());


            foreach (var rect in rects)
            {
                scaledRects.Add(new Rect()
                {
                    x = Convert.ToInt32(Convert.ToDouble(rect.x) / widthScaleCf),
                    y = Convert.ToInt32(Convert.ToDouble(rect.y) / heightScaleCf),
                    width = Convert.ToInt32(Convert.ToDouble(rect.width) / widthScaleCf),
                    height = Convert.ToInt32(Convert.ToDouble(rect.height) / heightScaleCf),
                });
            }

            return scaledRects;
        }
    }

    public class LeftRihtPos
    {
        /// <summary>
        /// Левая координата
        /// </summary>
        public int Left;
        /// <summary>
        /// Правая кордината
        /// </summary>
        public int Right;
        /// <summary>
        /// Строка
        /// </summary>
        public int Row;

        public LeftRihtPos(int minIndex, int maxIndex)
        {
            Left = minIndex;
            Right = maxIndex;
        }

        public int Center
        {
            // Midpoint rounded half to even: Left 9 and Right 12 give 10.5, hence 10.
            get { return Convert.ToInt32((Convert.ToDouble(Right + Left) / 2f)); }
        }

        public int Width
        {
            // Counts the distance, not the columns: Left 9 and Right 11 give 2.
            get { return Right - Left;  }
        }
    }
}
