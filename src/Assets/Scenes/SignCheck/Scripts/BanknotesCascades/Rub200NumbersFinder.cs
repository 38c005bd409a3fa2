/*
 * Finds the three digit areas of the denomination in a normal or mirrored view and returns their
 * rectangles in the input Mat's coordinates, or null when the frame fails a shape check. Each
 * public method resizes the input to a fixed working size and finds two reference rows: one from a
 * red-channel colour change, the other from the row-width profile of a LAB b mask. It then
 * measures the horizontal extent of the mask on both rows and compares the width ratio and the
 * height-to-row-distance ratio against fixed bands. Accepted rows go to a builder that places
 * three rects on the line between the two row centres, and PositionsFinder.ScaleRects maps them
 * back to the input size. The public static size and scale fields are shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenCVForUnity;
using UnityEngine;
using Rect = OpenCVForUnity.Rect;

namespace Assets.Scenes.SignCheck.Scripts.BanknotesCascades
{
    /// <summary>
    /// Поиск положения цифр номинала для 200 рублей, поиск и возврат Rect-a определенной области на основе положения цифр
    /// </summary>
    public static class Rub200NumbersFinder
    {
        /// <summary>
        /// The normal-view working size is these values times NormalScaleCf, which is 324 by 252
        /// pixels with the values shown. The pixel offsets hard-coded in the finder methods use
        /// this unscaled grid and are multiplied by the same coefficient.
        /// </summary>
        public static int NormalSignWidth = 108;
        public static int NormalSignHeight = 84;
        public static double NormalScaleCf = 3;
        /// <summary>
        /// The reverse-view working size is 312 by 264 pixels with the values shown.
        /// GetReverceScaleValue and GetReverceScaleRect multiply reverse-view offsets by
        /// ReverceScaleCf.
        /// </summary>
        public static int ReverceSignWidth = 104;
        public static int ReverceSignHeight = 88;
        public static double ReverceScaleCf = 3;

        /// <summary>
        /// Для обычного положения t1 - это положение базового ряда номинала
        /// t2 это позиция верхней строки шрифта
        /// b1 это верхняя строка цифр номинала
        /// b2 это нижняя строка цифр шрифта,
        /// t1 - b1 это n1
        /// b2 - t1 это n2
        /// </summary>
        public static List<Rect> GetNumbersRectsForNormalPosition(Mat inputMat)
        {
            Mat image = new Mat();
            // Resizing to a fixed size lets every later offset be a constant, whatever the input
            // size.
            Imgproc.resize(inputMat, image, new Size(Convert.ToInt32(NormalSignWidth*NormalScaleCf), Convert.ToInt32(NormalSignHeight * NormalScaleCf)));

            int t1 = FindNormalBottomPosition(image);//Для обычного положения t1 - это положение базового ряда номинала
            int t2 = FindTopPosition(image);//Для обычного положения t2 это позиция верхней строки шрифта
            // eps is a tenth of the distance between the two reference rows, and both measured
            // rows are moved inward by that amount. Example: t1=200 and t2=60 give eps 14, so rows
            // 186 and 74 are measured.
            int eps = Convert.ToInt32((t1 - t2) * 0.1);

            // The lower measured row is scanned across the full width.
            LeftRihtPos topLeftRihtPos = GetLeftRihtPosForRow(image, t1 - eps, 0, image.cols());//Ряд Б1
            // The upper row is scanned only from column 93 (31 times 3) to the right edge; its
            // Left and Right still come back in full-image columns.
            int startColForSecondRow = GetNormalScaleValue(31);
            LeftRihtPos botomLeftRihtPos = GetLeftRihtPosForRow(image, t2 + eps, startColForSecondRow, image.cols());//Ряд Б2
            double wCf = Convert.ToDouble(botomLeftRihtPos.Width) / Convert.ToDouble(topLeftRihtPos.Width);
            double hCf = Convert.ToDouble(image.height()) / Convert.ToDouble(topLeftRihtPos.Row - botomLeftRihtPos.Row);
            // wCf compares the upper extent to the lower one, and hCf relates the image height to
            // the row distance. A frame outside 0.8 to 1 for wCf or 1.5 to 2.2 for hCf yields
            // null, which callers must handle. Example: a row distance of 140 in the 252-pixel
            // image gives hCf 1.8, inside the band.
            if (wCf < 0.8 || hCf > 2.2 || wCf > 1f || hCf < 1.5)
            {
                Debug.Log("NULL numbers w=" + wCf + " h=" + hCf);
                image.Dispose();
                return null;
            }
            Debug.Log("Bnk17 numbers w=" + wCf + " h=" + hCf);
            // Passing the upper row first makes it the builder's topLeftRihtPos, so h comes out
            // positive and the rects run from the upper row down.
            var reletiveRects = GetNormalNumberRects(botomLeftRihtPos, topLeftRihtPos);
            // Rects are built in working-image coordinates and are mapped back to the input Mat
            // size before returning.
            List<Rect> scaleRects = PositionsFinder.ScaleRects(reletiveRects, inputMat, image);
            image.Dispose();
            return scaleRects;
        }

        /// <summary>
        /// Для отраженного положения t1 это позиция базового ряда шрифта,
        /// t2 это позиция верхней строки номинала,
        /// b1 это положение нижнего ряда шрифта
        /// b2 это положение верхнего ряда цифр номинала
        /// b2-t1 это h1
        /// t2 - b1 это h2
        /// </summary>
        public static List<Rect> GetNumbersRectsForRevercePosition(Mat inputMat)
        {
            Mat image = new Mat();
            Imgproc.resize(inputMat, image, new Size(Convert.ToInt32(ReverceSignWidth * ReverceScaleCf), Convert.ToInt32(ReverceSignHeight * ReverceScaleCf)));

            // t1 comes from a red-channel colour change near the top and b2 from the LAB b width
            // profile lower down; eps then pulls both measured rows inward by a tenth of their
            // distance.
            int t1 = FindReverceTopPosition(image);
            int b2 = FindReverceBottomPosition(image);
            int eps = Convert.ToInt32((b2 - t1) * 0.1);
            // The upper row is searched only over the left 80% of the columns.
            LeftRihtPos topLeftRihtPos = GetLeftRihtPosForRow(image, t1 + eps, 0, Convert.ToInt32(image.cols()*0.8));
            
            // The lower row is scanned from column 45 (15 times 3) to the right edge.
            int startColForSecondRow = GetReverceScaleValue(15);
            LeftRihtPos botomLeftRihtPos = GetLeftRihtPosForRow(image, b2 - eps, startColForSecondRow, image.cols());
            double wCf = Convert.ToDouble(botomLeftRihtPos.Width) / Convert.ToDouble(topLeftRihtPos.Width);
            double hCf = Convert.ToDouble(image.height()) / Convert.ToDouble(botomLeftRihtPos.Row - topLeftRihtPos.Row);
            Console.WriteLine("w=" + wCf + "h=" + hCf);
            // The accepted band here is wCf 1 to 1.3 and hCf 1.4 to 2, so the lower row must be at
            // least as wide as the upper one.
            if (wCf < 1 || hCf > 2 || wCf>1.3 || hCf<1.4)
            {
                Debug.Log("NULL numbers w=" +wCf +" h="+hCf);
                image.Dispose();
                return null;
            }
            Debug.Log("Bnk17 numbers w=" +wCf +" h="+hCf);
            var reletiveRects = GetReverceNumberRects(topLeftRihtPos, botomLeftRihtPos);
            List<Rect> scaleRects = PositionsFinder.ScaleRects(reletiveRects, inputMat, image);
            image.Dispose();
            return scaleRects;
        }
        /// <summary>
        /// Places three rects on the straight line from the upper row's centre (fraction 0) to the
        /// lower row's centre (fraction 1). For a fraction q the centre is at row top.Row + q*h and
        /// column rc + (lc - rc)*(1 - q), which is lc at q=0 and rc at q=1. Half-sizes are fixed
        /// base numbers scaled by w/164.5 and h/139, and rectCf 2 doubles them, so each rect is
        /// centred on its point. Example: w=164.5 and h=139 give r1 half-sizes of 30 by 12, so r1
        /// is a 60 by 24 rect.
        /// </summary>
        private static List<Rect> GetNormalNumberRects(LeftRihtPos topLeftRihtPos, LeftRihtPos botomLeftRihtPos)
        {
            int h = botomLeftRihtPos.Row - topLeftRihtPos.Row;
            double w = Convert.ToDouble(botomLeftRihtPos.Width + topLeftRihtPos.Width) / 2;
            int lc = topLeftRihtPos.Center;
            int rc = botomLeftRihtPos.Center;

            // The fractions of h rise from q1 to q3, so r1 lies nearest the upper row and the list
            // is returned top to bottom.
            double q1 = 0.1510791366906475; double q2 = 0.4460431654676259; double q3 = 0.7697841726618705;
            double rectCf = 2;

            double z1H = topLeftRihtPos.Row + q1 * h;
            double z2H = topLeftRihtPos.Row + q2 * h;
            double z3H = topLeftRihtPos.Row + q3 * h;
            double z1W = rc + (lc - rc) * (1 - q1);
            double z2W = rc + (lc - rc) * (1 - q2);
            double z3W = rc + (lc - rc) * (1 - q3);
            double A1CfW = (w / 164.50f);
            double A1CfH = (h / (139d));
            double A1W = 30 * A1CfW;
            double A1H = 12 * A1CfH;
            Rect r1 = new Rect()
            {
                x = Convert.ToInt32(z1W-A1W),
                y = Convert.ToInt32(z1H-A1H),
                width = Convert.ToInt32(A1W*rectCf),
                height = Convert.ToInt32(A1H*rectCf)
            };
            double B2CfW = (w / 164.50f);
            double B2CfH = (h / (139d));
            double B2W = 33 * B2CfW;
            double B2H = 14 * B2CfH;
            Rect r2 = new Rect()
                {
                    x = Convert.ToInt32(z2W - B2W),
                    y = Convert.ToInt32(z2H - B2H),
                    width = Convert.ToInt32(B2W*rectCf),
                    height = Convert.ToInt32(B2H*rectCf)
                };
            double BCfW = (w / 164.50f);
            double BCfH = (h / (139d));
            double BW = 33 * BCfW;
            double BH = 14 * BCfH;
            Rect r3 = new Rect()
            {
                x = Convert.ToInt32(z3W - BW),
                y = Convert.ToInt32(z3H - BH),
                width = Convert.ToInt32(BW*rectCf),
                height = Convert.ToInt32(BH*rectCf)
            };

            List<Rect> result = new List<Rect>();
            result.Add(r1);
            result.Add(r2);
            result.Add(r3);
            return result;
        }
        /// <summary>
        /// Uses the same construction as the normal builder, with its own fractions and with base
        /// sizes scaled by w/183 and h/141. The list is returned bottom to top, with r3 first.
        /// Example: w=183 and h=141 make r3 84 by 36.
        /// </summary>
        private static List<Rect> GetReverceNumberRects(LeftRihtPos topLeftRihtPos, LeftRihtPos botomLeftRihtPos)
        {
            int h = botomLeftRihtPos.Row - topLeftRihtPos.Row;
            double w = Convert.ToDouble(botomLeftRihtPos.Width + topLeftRihtPos.Width) / 2;
            int lc = topLeftRihtPos.Center;
            int rc = botomLeftRihtPos.Center;

            double q1 = 0.19858156028368795; double q2 = 0.45390070921985815; double q3 = 0.75177304964539;
            double rectCf = 2;

            double z1H = topLeftRihtPos.Row + q1 * h;
            double z2H = topLeftRihtPos.Row + q2 * h;
            double z3H = topLeftRihtPos.Row + q3 * h;
            double z1W = rc + (lc - rc) * (1 - q1);
            double z2W = rc + (lc - rc) * (1 - q2);
            double z3W = rc + (lc - rc) * (1 - q3);

            double A1CfW = (w / 183f);
            double A1CfH = (h / (141d));
            double A1W = 42 * A1CfW;
            double A1H = 13 * A1CfH;
            Rect r1 = new Rect()
            {
                x = Convert.ToInt32(z1W - A1W),
                y = Convert.ToInt32(z1H - A1H),
                width = Convert.ToInt32(A1W*rectCf),
                height = Convert.ToInt32(A1H*rectCf)
            };
            double B2CfW = (w / 183f);
            double B2CfH = (h / (141d));
            double B2W = 42 * B2CfW;
            double B2H = 15 * B2CfH;
            Rect r2 = new Rect()
            {
                x = Convert.ToInt32(z2W - B2W),
                y = Convert.ToInt32(z2H - B2H),
                width = Convert.ToInt32(B2W*rectCf),
                height = Convert.ToInt32(B2H*rectCf)
            };
            double BCfW = (w / 183f);
            double BCfH = (h / (141d));
            double BW = 42 * BCfW;
            double BH = 18 * BCfH;
            Rect r3 = new Rect()
            {
                x = Convert.ToInt32(z3W - BW),
                y = Convert.ToInt32(z3H - BH),
                width = Convert.ToInt32(BW*rectCf),
                height = Convert.ToInt32(BH*rectCf)
            };

            List<Rect> result = new List<Rect>();
            result.Add(r3);
            result.Add(r2);
            result.Add(r1);
            return result;
        }

        /// <summary>
        /// These coordinates are in the unscaled grid; after FindColorChangePosition scales them,
        /// the search window is 39 by 102 pixels at (150,150).
        /// </summary>
        private static int FindNormalBottomPosition(Mat image)
        {
            int posX = 50;
            int posY = 50;
            int width = 13;
            int height = 34;
            int position = FindColorChangePosition(image, posX, posY, width, height, false);
            return position;
        }
        /// <summary>
        /// After scaling, the window is 39 by 87 pixels at (75,0). Passing true selects the reverse
        /// mode of PositionsFinder.GetColorChangePositionByRows.
        /// </summary>
        private static int FindReverceTopPosition(Mat image)
        {
            int posX = 25;
            int posY = 0;
            int width = 13; 
            int height = 29;
            int position = FindColorChangePosition(image, posX, posY, width, height,true);
            return position;
        }
        /// <summary>
        /// Crops the window, keeps the red channel through FilterColors, box-blurs with a 2 by 2
        /// kernel and asks PositionsFinder for the row of the colour change. That row is relative
        /// to the crop, so the scaled posY is added to return a working-image row. Offsets are
        /// scaled by NormalScaleCf even for the reverse view.
        /// </summary>
        private static int FindColorChangePosition(Mat image, int posX, int posY, int width, int height,bool isReverce)
        {
            Mat subImage = new Mat(image, new Rect(GetNormalScaleValue(posX), GetNormalScaleValue(posY), GetNormalScaleValue(width), GetNormalScaleValue(height)));
            Mat mat = FilterColors.GetFilterMat(subImage, Filter.RGB_R, true);
            Mat blurMat = new Mat();
            Imgproc.blur(mat, blurMat, new Size(2, 2), new Point(0, 0));
            int normalRow = PositionsFinder.GetColorChangePositionByRows(blurMat, isReverce);
            int resultValue = GetNormalScaleValue(posY) + normalRow;
            subImage.Dispose();
            mat.Dispose();
            blurMat.Dispose();
            return resultValue;
        }

        /// <summary>
        /// After scaling, the search window is 237 by 93 pixels at (60,165), and rows 3 up to
        /// rows-3 of its LAB b mask are measured (88 rows). The widths of the 9 widest rows are
        /// averaged, and 90% of that average is the threshold for a narrow row.
        /// </summary>
        private static int FindReverceBottomPosition(Mat image)
        {
            Rect firstSubPos = new Rect(20, 55, 79, 31);
            Rect scaledFirstSubPos = GetReverceScaleRect(firstSubPos);
            Mat subimage = new Mat(image, scaledFirstSubPos);

            Mat filterMat = FilterColors.GetFilterMat(subimage, Filter.LAB_B,false);
            List<LeftRihtPos> rows = new List<LeftRihtPos>();
            int startRow = 3;
            int endRow = subimage.rows()-2;
            for (int i = startRow; i < endRow; i++)
            {
                LeftRihtPos row = GetLeftRihtPosForRowWithoutFilter(filterMat, i, 0, subimage.cols());
                rows.Add(row);
            }
            double cf = 0.9;
            double averege = rows.OrderByDescending(item => (item.Right-item.Left)).ToArray().Take(Convert.ToInt32((endRow-startRow)*0.1))
                .Average(item => (item.Right - item.Left));
            double border = averege * cf;
            int foundIndex = -1;
            // Scans upward; each index whose five-row neighbourhood i-2..i+2 lies wholly below the
            // threshold overwrites foundIndex, so the final value is the uppermost such run.
            for (int i = rows.Count-3; i >= 2; i--)
            {
                int a = rows[i - 2].Right - rows[i - 2].Left;
                int b = rows[i - 1].Right - rows[i - 1].Left;
                int c = rows[i].Right - rows[i].Left;
                int d = rows[i + 1].Right - rows[i + 1].Left;
                int e = rows[i + 2].Right - rows[i + 2].Left;
                if (a < border && b < border && c < border && d < border && e < border)
                {
                    foundIndex = i;
                }
            }
            if (foundIndex < 0)
            {
                // When no narrow run is found, an entry 54% of the way down the list is used,
                // index 48 of 88.
                foundIndex = Convert.ToInt32(0.54 * rows.Count);
            }
            // Steps two entries up, to the top edge of the five-row run when one was found; the
            // Count-1 > foundIndex test falls back to the last entry.
            foundIndex = foundIndex- 2;
            LeftRihtPos result = rows.Count - 1 > foundIndex? rows[foundIndex] : rows.Last();
            // Recovers the list index of the chosen entry by == comparison, keeping the last
            // match. Adding startRow and the window's y then turns it into a working-image row.
            // Left and Right are shifted too, but only Row is returned.
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i] == result)
                {
                    foundIndex = i;
                }
            }
            foundIndex = foundIndex + startRow;
            foundIndex = foundIndex + scaledFirstSubPos.y;
            result.Row = foundIndex;
            result.Left +=scaledFirstSubPos.x;
            result.Right +=scaledFirstSubPos.x;
            subimage.Dispose();
            filterMat.Dispose();
            return result.Row;
        }
        
        /// <summary>
        /// Finds the upper reference row of the normal view the same way. After scaling, the window
        /// is 231 by 78 pixels at (93,0), rows 5 up to rows-3 are measured (71 rows), the 7 widest
        /// are averaged, and the threshold is 70%.
        /// </summary>
        private static int FindTopPosition(Mat image)
        {
            Rect firstSubPos = new Rect(31, 0, 77, 26);
            Rect scaledFirstSubPos = GetNormalScaleRect(firstSubPos);
            Mat subimage = new Mat(image, scaledFirstSubPos);
            Mat filterMat = FilterColors.GetFilterMat(subimage, Filter.LAB_B, false);
            List<LeftRihtPos> rows = new List<LeftRihtPos>();
            int startRow = 5;
            int endRow = subimage.rows() - 2;
            for (int i = startRow; i < endRow; i++)
            {
                LeftRihtPos row = GetLeftRihtPosForRowWithoutFilter(filterMat, i, 0, subimage.cols());
                rows.Add(row);
            }
            double cf = 0.7;
            double averege = rows.OrderByDescending(item => (item.Right-item.Left)).ToArray().Take(Convert.ToInt32((endRow-startRow)*0.1))
                .Average(item => (item.Right - item.Left));
            double border = averege * cf;
            int foundIndex = -1;
            // Scans downward, so the last match, the lowest narrow run, is kept; the +2 below
            // moves to its bottom edge. The fallback is 34% of the way down the list, index 24 of
            // 71.
            for (int i = 2; i < rows.Count - 2; i++)
            {

                int a = rows[i -2].Right - rows[i -2].Left;
                int b = rows[i -1].Right - rows[i -1].Left;
                int c = rows[i].Right - rows[i].Left;
                int d = rows[i + 1].Right - rows[i + 1].Left;
                int e = rows[i + 2].Right - rows[i + 2].Left;
                if (a < border && b < border && c < border && d < border && e < border)
                {
                    foundIndex = i;
                }
            }
            if (foundIndex < 0)
            {
                foundIndex = Convert.ToInt32(0.34 * rows.Count);
            }
            foundIndex = foundIndex + 2;
            LeftRihtPos result = rows.Count - 1 > foundIndex ? rows[foundIndex] : rows.Last();
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i] == result)
                {
                    foundIndex = i;
                }
            }
            foundIndex = foundIndex + startRow;
            foundIndex = foundIndex + scaledFirstSubPos.y;
            result.Row = foundIndex;
            result.Left += scaledFirstSubPos.x;
            result.Right += scaledFirstSubPos.x;
            subimage.Dispose();
            filterMat.Dispose();
            return result.Row;
        }

        /// <summary>
        /// Measures a two-row strip, rows row-1 and row, between startCol and endCol. row must be
        /// at least 1 and below the image height, or the sub-Mat is out of bounds. PositionsFinder
        /// returns Left and Right relative to the strip, so they are shifted by startCol.
        /// </summary>
        private static LeftRihtPos GetLeftRihtPosForRowWithoutFilter(Mat image, int row, int startCol, int endCol)
        {
            Mat subImage = new Mat(image, new Rect(startCol, row - 1, endCol - startCol, 2));
            LeftRihtPos result = PositionsFinder.GetLeftRihtPosForInverceRow(subImage);
            result.Row = row;
            result.Left += startCol;
            result.Right += startCol;
            subImage.Dispose();
            return result;
        }
        /// <summary>
        /// Builds the LAB b mask of the whole image on each call, then disposes it after measuring
        /// the row.
        /// </summary>
        private static LeftRihtPos GetLeftRihtPosForRow(Mat image, int row, int startCol, int endCol)
        {
            
            Mat mat = FilterColors.GetFilterMat(image, Filter.LAB_B, false);
            LeftRihtPos result = GetLeftRihtPosForRowWithoutFilter(mat, row, startCol, endCol);
            mat.Dispose();
            return result;
        }

        /// <summary>
        /// Multiplies an unscaled offset by NormalScaleCf and rounds it to int; for example, 31
        /// becomes 93.
        /// </summary>
        private static int GetNormalScaleValue(double val)
        {
            return Convert.ToInt32(val*NormalScaleCf);
        }
        private static Rect GetNormalScaleRect(Rect rect)
        {
            return new Rect(GetNormalScaleValue(rect.x), GetNormalScaleValue(rect.y), GetNormalScaleValue(rect.width), GetNormalScaleValue(rect.height));
        }
        /// <summary>
        /// Uses the reverse coefficient the same way; for example, 15 becomes 45.
        /// </summary>
        private static int GetReverceScaleValue(double val)
        {
            return Convert.ToInt32(val * ReverceScaleCf);
        }
        private static Rect GetReverceScaleRect(Rect rect)
        {
            return new Rect(GetReverceScaleValue(rect.x), GetReverceScaleValue(rect.y), GetReverceScaleValue(rect.width), GetReverceScaleValue(rect.height));
        }
    }
}
