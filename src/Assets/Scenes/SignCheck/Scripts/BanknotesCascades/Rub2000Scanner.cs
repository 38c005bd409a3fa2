/*
 * Measures where a low-valued line sits, as a fraction of a strip's height, inside a sign crop in
 * two geometries: Normal, resized to 180x132, and Bottom, resized to 204x120. Each method finds a
 * lower bound from the longest low run in a right strip and an upper bound from PositionsFinder in
 * a top strip, both on the RGB_R channel. Between those rows it picks whichever of the Cr, LAB B
 * and YUV V channels has the most row contrast and returns the centre of its longest low run over
 * the strip height, or -1. Both dispose inputMat before every return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenCVForUnity;

namespace Assets.Scenes.SignCheck.Scripts.BanknotesCascades
{
    class Rub2000Scanner
    {
        /// <summary>
        /// The Normal crop becomes 60x3 by 44x3 = 180x132 pixels; the rectangles below are in
        /// unscaled units and pass through GetScaledRect with NormalScaleCf.
        /// </summary>
        public static int NormalSignWidth = 60;
        public static int NormalSignHeight = 44;
        public static double NormalScaleCf = 3f;

        /// <summary>
        /// Scaled by 3 this is (165,54,15,60), ending exactly at the right edge x 180 and at row
        /// 114 of 132, so resize size and rectangle must change together.
        /// </summary>
        public static Rect NormalRightLineRect = new Rect()
        {
            x = 55,
            y = 18,
            width = 5,
            height = 20
        };

        /// <summary>
        /// Scaled by 3: (84,0,12,45), a strip starting at the top edge.
        /// </summary>
        public static Rect NormalTopRect = new Rect()
        {
            x = 28,
            y = 0,
            width = 4,
            height = 15,
        };

        public Rub2000Scanner()
        {

        }

        public static int BottomSignWidth = 68;
        public static int BottomSignHeight = 40;
        public static double BottomScaleCf = 3f;

        /// <summary>
        /// Bottom geometry is 204x120; scaled by 3 this is (183,48,21,60), ending exactly at x 204
        /// and at row 108.
        /// </summary>
        public static Rect BottomRightLineRect = new Rect()
        {
            x = 61,
            y = 16,
            width = 7,
            height = 20
        };

        public static Rect BottomTopRect = new Rect()
        {
            x = 27,
            y = 0,
            width = 9,
            height = 22,
        };

        /// <summary>
        /// Minimum ratio of largest to smallest row mean for a strip to count as contrasted; used
        /// by the channel check and by GetVertivalExtrPosition.
        /// </summary>
        public static double PorogMinMaxDiff = 1.205;

        /// <summary>
        /// Получает положение горизонтальной линии в перевернутой купюре
        /// </summary>
        /// <returns>Если возвращается -1 крест не найден</returns>
        public static double GetLineInNormalPosition(Mat inputMat)
        {
            ///Ресайз картинки для лучшей детальности
            Mat rubScaledMat = new Mat();
            // Resizes without keeping aspect ratio; every later rectangle assumes exactly 180x132.
            // The result is a fraction in [0,1) or -1.
            Imgproc.resize(inputMat, rubScaledMat, new Size(Convert.ToInt32(NormalSignWidth * NormalScaleCf), Convert.ToInt32(NormalSignHeight * NormalScaleCf)));

            ///Блюры для выдачи определенного цветового пространства
            Mat crBlurMat = FilterColors.GetFilterMat(rubScaledMat, Filter.YCrCb_Cr, false);
            // Each filter call yields a Mat owned here and disposed on every exit; only its first
            // channel is read later.
            Mat bBlurMat = FilterColors.GetFilterMat(rubScaledMat, Filter.LAB_B, false);
            Mat vBlurMat = FilterColors.GetFilterMat(rubScaledMat, Filter.YUV_V, false);
            Mat blurMat = FilterColors.GetFilterMat(rubScaledMat, Filter.RGB_R, false);

            #region Горизонтальные полосы

            ///Находим горизонтальные экстремумы

            var rightRubLinesRect = GetScaledRect(NormalRightLineRect, NormalScaleCf);
            // A Mat built from a Mat and a Rect is a view sharing blurMat's pixels; the rectangle
            // must lie inside 180x132 or OpenCV rejects it.
            Mat rightLinesMat = new Mat(blurMat, rightRubLinesRect);
            // Row within the 60-row strip at the centre of its longest low run, or -1 when the
            // strip's row-mean ratio is under PorogMinMaxDiff.
            var vertivalExtremumIndex = GetVertivalExtrPosition(rightLinesMat, false);

            if (vertivalExtremumIndex < 0)
            {
                crBlurMat.Dispose();
                bBlurMat.Dispose();
                vBlurMat.Dispose();
                rubScaledMat.Dispose();
                inputMat.Dispose();
                blurMat.Dispose();
                rightLinesMat.Dispose();
                return -1;
            }

            // Strip row to image row: 18 x 3 = 54 plus the index, so index 20 gives 74.
            int rightHortEndPosition = Convert.ToInt32((NormalRightLineRect.y * NormalScaleCf) + vertivalExtremumIndex);


            Mat topRubLinesMat = new Mat(blurMat, GetScaledRect(NormalTopRect, NormalScaleCf));
            // First row of the top strip whose sum drops below porog, scanning downward; the strip
            // starts at row 0, so the offset adds nothing.
            var topHortIndex = PositionsFinder.GetColorChangePositionByRows(topRubLinesMat, false);
            int topHortEndPosition = Convert.ToInt32((NormalTopRect.y * NormalScaleCf) + topHortIndex);

            // The measured strip runs from the top boundary down to the right-strip boundary, so a
            // height of zero or less ends the search.
            if (topHortEndPosition >= rightHortEndPosition)
            {
                crBlurMat.Dispose();
                bBlurMat.Dispose();
                vBlurMat.Dispose();
                rubScaledMat.Dispose();
                inputMat.Dispose();
                blurMat.Dispose();
                rightLinesMat.Dispose();
                topRubLinesMat.Dispose();
                return -1;
            }
            #endregion

            // Columns 81 to 105 of the resized image; top 20 and right 74 give rect (81,20,24,54).
            Rect rect = new Rect()
            {
                x = Convert.ToInt32(27 * NormalScaleCf),
                y = topHortEndPosition,
                width = Convert.ToInt32(8 * NormalScaleCf),
                height = rightHortEndPosition - topHortEndPosition
            };

            var crBlurVMat = new Mat(crBlurMat, rect);
            var bBlurVMat = new Mat(bBlurMat, rect);
            var vBlurVMat = new Mat(vBlurMat, rect);

            var crDiff = GetMinMaxDiffrenceByRows(crBlurVMat);
            var bDiff = GetMinMaxDiffrenceByRows(bBlurVMat);
            var vDiff = GetMinMaxDiffrenceByRows(vBlurVMat);

            // All three channels too flat means no line; one channel at or above 1.205 is enough
            // to continue.
            if (crDiff < PorogMinMaxDiff && bDiff < PorogMinMaxDiff && vDiff < PorogMinMaxDiff)
            {
                crBlurMat.Dispose();
                bBlurMat.Dispose();
                vBlurMat.Dispose();
                rubScaledMat.Dispose();
                inputMat.Dispose();
                blurMat.Dispose();

                rightLinesMat.Dispose();
                topRubLinesMat.Dispose();
                crBlurVMat.Dispose();
                bBlurVMat.Dispose();
                vBlurVMat.Dispose();
                return -1;
            }

            // Takes the channel with the strictly largest ratio and otherwise V, so a tie at the
            // top also yields V: Cr 1.3, B 1.3, V 1.1 select V.
            var matInfo = crDiff > bDiff && crDiff > vDiff ? crBlurVMat : (bDiff > crDiff && bDiff > vDiff ? bBlurVMat : vBlurVMat);

            // The run search repeats the 1.205 ratio check on the chosen channel, so it can still
            // return -1.
            int verticalLineIndex = GetVertivalExtrPosition(matInfo, true);

            if (verticalLineIndex < 0)
            {
                crBlurMat.Dispose();
                bBlurMat.Dispose();
                vBlurMat.Dispose();
                rubScaledMat.Dispose();
                inputMat.Dispose();
                blurMat.Dispose();

                rightLinesMat.Dispose();
                topRubLinesMat.Dispose();
                crBlurVMat.Dispose();
                bBlurVMat.Dispose();
                vBlurVMat.Dispose();
                return -1;
            }

            // Centre row over strip height: row 27 in a 54-row strip gives 0.5.
            double borderPercent = Convert.ToDouble(verticalLineIndex) / Convert.ToDouble(rect.height);

            crBlurMat.Dispose();
            bBlurMat.Dispose();
            vBlurMat.Dispose();
            rubScaledMat.Dispose();
            inputMat.Dispose();
            blurMat.Dispose();

            rightLinesMat.Dispose();
            topRubLinesMat.Dispose();
            crBlurVMat.Dispose();
            bBlurVMat.Dispose();
            vBlurVMat.Dispose();

            return borderPercent;
        }

        public static double GetLineInBottomPosition(Mat inputMat)
        {
            ///Ресайз картинки для лучшей детальности
            Mat rubScaledMat = new Mat();
            Imgproc.resize(inputMat, rubScaledMat, new Size(Convert.ToInt32(BottomSignWidth * BottomScaleCf), Convert.ToInt32(BottomSignHeight * BottomScaleCf)));

            ///Блюры для выдачи определенного цветового пространства
            Mat crBlurMat = FilterColors.GetFilterMat(rubScaledMat, Filter.YCrCb_Cr, false);
            Mat bBlurMat = FilterColors.GetFilterMat(rubScaledMat, Filter.LAB_B, false);
            Mat vBlurMat = FilterColors.GetFilterMat(rubScaledMat, Filter.YUV_V, false);
            Mat blurMat = FilterColors.GetFilterMat(rubScaledMat, Filter.RGB_R, false);

            #region Горизонтальные полосы

            ///Находим горизонтальные экстремумы

            var rightRubLinesRect = GetScaledRect(BottomRightLineRect, BottomScaleCf);
            Mat rightLinesMat = new Mat(blurMat, rightRubLinesRect);
            var vertivalExtremumIndex = GetVertivalExtrPosition(rightLinesMat, false);

            if (vertivalExtremumIndex < 0)
            {
                crBlurMat.Dispose();
                bBlurMat.Dispose();
                vBlurMat.Dispose();
                rubScaledMat.Dispose();
                inputMat.Dispose();
                rightLinesMat.Dispose();
                blurMat.Dispose();
                return -1;
            }

          

            // 48 = 16 x 3 is the right strip's offset in the 204x120 image.
            int rightHortEndPosition = Convert.ToInt32((BottomRightLineRect.y * BottomScaleCf) + vertivalExtremumIndex);

            Mat topRubLinesMat = new Mat(blurMat, GetScaledRect(BottomTopRect, BottomScaleCf));
            var topHortIndex = PositionsFinder.GetColorChangePositionByRows(topRubLinesMat, false);
            int topHortEndPosition = Convert.ToInt32((BottomTopRect.y * BottomScaleCf) + topHortIndex);

            if (topHortEndPosition >= rightHortEndPosition)
            {
                crBlurMat.Dispose();
                bBlurMat.Dispose();
                vBlurMat.Dispose();
                rubScaledMat.Dispose();
                inputMat.Dispose();
                rightLinesMat.Dispose();
                blurMat.Dispose();
                topRubLinesMat.Dispose();
                return -1;
            }
            #endregion

            // Columns 90 to 114; the height spans the two boundaries found above.
            Rect rect = new Rect()
            {
                x = Convert.ToInt32(30 * BottomScaleCf),
                y = topHortEndPosition,
                width = Convert.ToInt32(8 * BottomScaleCf),
                height = rightHortEndPosition - topHortEndPosition
            };

            var crBlurVMat = new Mat(crBlurMat, rect);
            var bBlurVMat = new Mat(bBlurMat, rect);
            var vBlurVMat = new Mat(vBlurMat, rect);

            var crDiff = GetMinMaxDiffrenceByRows(crBlurVMat);
            var bDiff = GetMinMaxDiffrenceByRows(bBlurVMat);
            var vDiff = GetMinMaxDiffrenceByRows(vBlurVMat);

             if (crDiff < PorogMinMaxDiff && bDiff < PorogMinMaxDiff && vDiff < PorogMinMaxDiff)
            {
                crBlurMat.Dispose();
                bBlurMat.Dispose();
                vBlurMat.Dispose();
                rubScaledMat.Dispose();
                inputMat.Dispose();
                rightLinesMat.Dispose();
                blurMat.Dispose();
                topRubLinesMat.Dispose();
                crBlurVMat.Dispose();
                bBlurVMat.Dispose();
                vBlurVMat.Dispose();
                return -1;
            }

            var matInfo = crDiff > bDiff && crDiff > vDiff ? crBlurVMat : (bDiff > crDiff && bDiff > vDiff ? bBlurVMat : vBlurVMat);

            int verticalLineIndex = GetVertivalExtrPosition(matInfo, true);

            if (verticalLineIndex < 0)
            {
                crBlurMat.Dispose();
                bBlurMat.Dispose();
                vBlurMat.Dispose();
                rubScaledMat.Dispose();
                inputMat.Dispose();
                rightLinesMat.Dispose();
                blurMat.Dispose();
                topRubLinesMat.Dispose();
                crBlurVMat.Dispose();
                bBlurVMat.Dispose();
                vBlurVMat.Dispose();
                return -1;
            }

            double borderPercent = Convert.ToDouble(verticalLineIndex) / Convert.ToDouble(rect.height);

            crBlurMat.Dispose();
            bBlurMat.Dispose();
            vBlurMat.Dispose();
            rubScaledMat.Dispose();
            inputMat.Dispose();
            rightLinesMat.Dispose();
            blurMat.Dispose();
            topRubLinesMat.Dispose();
            crBlurVMat.Dispose();
            bBlurVMat.Dispose();
            vBlurVMat.Dispose();

            return borderPercent;
        }

        //Переносим одно значение прямоуголника с определенным отношением
        private static Rect GetScaledRect(Rect rect, double scaledCf)
        {
            // Each scaled value is rounded by Convert.ToInt32; NormalTopRect (28,0,4,15) times 3
            // becomes (84,0,12,45).
            return new Rect(
                   Convert.ToInt32(rect.x * scaledCf),
                   Convert.ToInt32(rect.y * scaledCf),
                   Convert.ToInt32(rect.width * scaledCf),
                   Convert.ToInt32(rect.height * scaledCf));
        }

        /// <summary>
        /// Averages the first channel across each row and returns largest mean over smallest.
        /// Example: means 80 and 100 give 1.25, above 1.205. A zero smallest mean gives positive
        /// infinity, or NaN if all are zero; a Mat with no rows makes Min throw.
        /// </summary>
        private static double GetMinMaxDiffrenceByRows(Mat mat)
        {
            double[] rowValues = new double[mat.rows()];

            for (int row = 0; row < mat.rows(); row++)
            {
                double rowSummary = 0;

                for (int col = 0; col < mat.cols(); col++)
                {
                    double value = mat.get(row, col)[0];
                    rowSummary += value;
                }

                rowSummary /= Convert.ToDouble(mat.cols());

                rowValues[row] = rowSummary;
            }

            double min = rowValues.Min();
            double max = rowValues.Max();
            var minMaxDiff = max / min;
            return minMaxDiff;
        }
        /// <summary>
        /// Threshold porog sits 15% of the way from lowest to highest row mean: min 60 and max 100
        /// give 66. Rows under it are split into runs of consecutive indexes, and the rounded mean
        /// index of the longest run is returned.
        /// </summary>
        private static int GetVertivalExtrPosition(Mat mat, bool showDebug)
        {
            double[] rowValues = new double[mat.rows()];

            for (int row = 0; row < mat.rows(); row++)
            {
                double rowSummary = 0;

                for (int col = 0; col < mat.cols(); col++)
                {
                    double value = mat.get(row, col)[0];
                    rowSummary += value;
                }

                rowSummary /= Convert.ToDouble(mat.cols());

                rowValues[row] = rowSummary;
            }

            var porog = rowValues.Min() + (((rowValues.Max() - rowValues.Min()) * 0.15));
            double min = rowValues.Min();
            double max = rowValues.Max();
            var minMaxDiff = max / min;

            // Flat strips are rejected before any run search; min 60 and max 100 give ratio 1.67,
            // which passes.
            if (minMaxDiff < PorogMinMaxDiff)
                return -1;

            List<int> extrIndexes = new List<int>();

            for (int index = 0; index < rowValues.Count(); index++)
            {
                if (rowValues[index] < porog)
                    extrIndexes.Add(index);
            }

            List<int> indexesGroup = new List<int>();
            List<int> tempvalue = new List<int>();

            foreach (var item in extrIndexes)
            {
                // A row extends the current run only if it directly follows the run's last index;
                // indexes 3,4,5,9,10 give runs {3,4,5} and {9,10}.
                if (tempvalue.Count == 0 || (tempvalue.Last() == (item - 1)))
                    tempvalue.Add(item);
                else
                {
                    // Strict comparison keeps the earlier run when lengths are equal.
                    if (indexesGroup.Count < tempvalue.Count)
                        indexesGroup = tempvalue;
                    tempvalue = new List<int>() { item };
                }
            }

            // The final run is compared only here, since the loop compares a run when the next one
            // starts.
            if (indexesGroup.Count < tempvalue.Count)
                indexesGroup = tempvalue;

            if (indexesGroup.Count == 0)
                return -1;

            // Convert.ToInt32 rounds half to even: run {9,10} has mean 9.5 and yields 10; run
            // {3,4,5} yields 4.
            int centre = Convert.ToInt32(Convert.ToDouble(indexesGroup.Sum()) / Convert.ToDouble(indexesGroup.Count()));

            return centre;
        }


    }
}
