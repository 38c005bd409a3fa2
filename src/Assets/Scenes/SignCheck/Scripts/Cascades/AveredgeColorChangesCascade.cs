/*
 * Decides whether the average colours stored by a normal-view and a reverse-view cascade differ
 * enough to accept the check. GetSignCheckResult compares up to three colour pairs, first by
 * OpenCV hue difference and then, if none passes, by LAB b-channel difference. GetTextLog reports
 * the same measures as a log line. Each colour is read under its AveredgeColor mutex, and colour
 * conversions go through one-pixel Mats.
 */
using System;
using OpenCVForUnity;

namespace Assets.Scenes.SignCheck.Scripts.Cascades
{
    public class AveredgeColorChangesCascade
    {
        /// <summary>
        /// Entries with the same index in the two cascades' AveredgeColors lists are compared as a
        /// pair.
        /// </summary>
        public HogCascade NormalCascade;
        public HogCascade ReverceCascade;
        /// <summary>
        /// A hue difference passes when it lies in [PositiveDiference, 255 - PositiveDiference]; a
        /// LAB b difference passes when it exceeds half of PositiveDiference.
        /// </summary>
        public int PositiveDiference;
        
        public SignCheckResult GetSignCheckResult()
        {
            // The hue pass checks pairs 0 to 2 in order and accepts at the first pair inside the
            // window. A missing pair stops with NotComplete only if no earlier pair has accepted.
            // Example: with PositiveDiference 20, hues 12 and 40 differ by 28, which is accepted.
            int avCount = 3;
            for (int i = 0; i < avCount; i++)
            {
                RGB nAv = GetNormalRgbAvColor(i);
                RGB rAv = GetReverceRgbAvColor(i);
                // GetHueDifrence returns -1 for a null colour, so computing it before the null
                // check does not throw.
                int hueDifrence = Convert.ToInt32(GetHueDifrence(nAv, rAv));
                if (nAv == null || rAv == null)
                {
                    return SignCheckResult.NotComplete;
                }
                if (hueDifrence >= PositiveDiference && hueDifrence <= 255 - PositiveDiference)
                {
                    return SignCheckResult.Accept;
                }
            }
            // The LAB pass runs only when no pair passed on hue. labDifrence is rounded to int
            // before the comparison, so PositiveDiference 20 needs a difference of at least 11.
            for (int i = 0; i < avCount; i++)
            {
                RGB nAv = GetNormalRgbAvColor(i);
                RGB rAv = GetReverceRgbAvColor(i);
                int labDifrence = Convert.ToInt32(GetLabDifrence(nAv, rAv));
                if (nAv == null || rAv == null)
                {
                    return SignCheckResult.NotComplete;
                }
                if (labDifrence > Convert.ToDouble(PositiveDiference)/2)
                {
                    return SignCheckResult.Accept;
                }
            }
            return SignCheckResult.NotAccept;
        }
        /// <summary>
        /// Logs the hue difference and both saturations for each pair, with -1 shown for a missing
        /// colour. The LAB section is appended only when the largest hue difference falls outside
        /// the accepting window.
        /// </summary>
        public string GetTextLog()
        {
            string result = "REZ: ";
            string[] numberSigns = new []{"0_1", "0_2","2"};

            int maxHueDifrence = -1000000;
            for (int i = 0; i < 3; i++)
            {
                RGB nAv = GetNormalRgbAvColor(i);
                RGB rAv = GetReverceRgbAvColor(i);
                int hueDifrence = Convert.ToInt32(GetHueDifrence(nAv, rAv));
                if (hueDifrence > maxHueDifrence)
                {
                    maxHueDifrence = hueDifrence;
                }
                result += String.Format("de({0})={1} ",numberSigns[i], hueDifrence);

                int saturationN = Convert.ToInt32(GetSaturationValue(nAv));
                int saturationR = Convert.ToInt32(GetSaturationValue(rAv));
                result += String.Format("st[{0};{1}]", saturationN, saturationR);
            }
            result += String.Format(" maxHUE={0} ", maxHueDifrence);
            if (maxHueDifrence < PositiveDiference || maxHueDifrence > 255 - PositiveDiference)
            {
                int maxLabDifrence = -1000000;
                for (int i = 0; i < 3; i++)
                {
                    RGB nAv = GetNormalRgbAvColor(i);
                    RGB rAv = GetReverceRgbAvColor(i);
                    int labDifrence = Convert.ToInt32(GetLabDifrence(nAv, rAv));
                    if (labDifrence > maxLabDifrence)
                    {
                        maxLabDifrence = labDifrence;
                    }
                    result += String.Format("LAB de({0})={1} ", numberSigns[i],labDifrence);
                }
                result += String.Format(" maxLAB={0} ", maxLabDifrence);
            }
            return result;
        }

        private double GetDe(Lab c1, Lab c2)
        {
            if (c1 == null || c2 == null)
            {
                return -1;
            }
            double De = Math.Sqrt((Math.Pow(c1.L - c2.L, 2)) + (Math.Pow(c1.A - c2.A, 2)) + (Math.Pow(c1.B - c2.B, 2)));
            return De;
        }
        /// <summary>
        /// Hue comes from OpenCV's 8-bit HSV conversion, range 0 to 179, and the plain absolute
        /// difference does not wrap around the hue circle.
        /// </summary>
        private double GetHueDifrence(RGB c1, RGB c2)
        {
            if (c1 == null || c2 == null)
            {
                return -1;
            }
            double hue1 = GetHueValue(c1);
            double hue2 = GetHueValue(c2);
            return Math.Abs(hue1 - hue2);
        }

        private double GetLabDifrence(RGB c1, RGB c2)
        {
            if (c1 == null || c2 == null)
            {
                return -1;
            }
            double lab1 = GetLabBValue(c1);
            double lab2 = GetLabBValue(c2);
            return Math.Abs(lab1 - lab2);
        }
        /// <summary>
        /// Converts one pixel through a 1x1 CV_8UC3 Mat and takes channel 0 of the HSV result.
        /// There is no null check here, so callers check first.
        /// </summary>
        private double GetHueValue(RGB color)
        {
            var rgbMat = new Mat(1, 1, CvType.CV_8UC3, new Scalar(color.R, color.G, color.B));
            var hsvMat = new Mat();
            Imgproc.cvtColor(rgbMat, hsvMat, Imgproc.COLOR_RGB2HSV);
            double[] hsvData = hsvMat.get(0, 0);
            double result = hsvData[0];
            rgbMat.Dispose();
            hsvMat.Dispose();
            return result;
        }
        private double GetSaturationValue(RGB color)
        {
            if (color == null)
            {
                return -1;
            }
            var rgbMat = new Mat(1, 1, CvType.CV_8UC3, new Scalar(color.R, color.G, color.B));
            var hsvMat = new Mat();
            Imgproc.cvtColor(rgbMat, hsvMat, Imgproc.COLOR_RGB2HSV);
            double[] hsvData = hsvMat.get(0, 0);
            double result = hsvData[1];
            rgbMat.Dispose();
            hsvMat.Dispose();
            return result;
        }
        /// <summary>
        /// Takes channel 2 of the 8-bit Lab result, the b channel, which OpenCV offsets so that 128
        /// is neutral. Callers check for null first.
        /// </summary>
        private double GetLabBValue(RGB color)
        {
            var rgbMat = new Mat(1, 1, CvType.CV_8UC3, new Scalar(color.R, color.G, color.B));
            var labMat = new Mat();
            Imgproc.cvtColor(rgbMat, labMat, Imgproc.COLOR_RGB2Lab);
            double[] labData = labMat.get(0, 0);
            double result = labData[2];
            rgbMat.Dispose();
            labMat.Dispose();
            return result;
        }

        private RGB GetNormalRgbAvColor(int index)
        {
            return GetRgbAvColor(NormalCascade, index);
        }

        private RGB GetReverceRgbAvColor(int index)
        {
            return GetRgbAvColor(ReverceCascade, index);
        }

        /// <summary>
        /// Holds the entry's mutex only while reading the reference; the returned RGB object is
        /// then used outside the lock.
        /// </summary>
        private RGB GetRgbAvColor(HogCascade cascade, int index)
        {
            RGB result = null;
            // A missing list or index yields null, so GetSignCheckResult reports NotComplete for it.
            if (cascade.AveredgeColors == null || cascade.AveredgeColors.Count<=index) {
                return null;
            }
            cascade.AveredgeColors[index].AvColorMutex.WaitOne();
            result = cascade.AveredgeColors[index].AvColor;
            cascade.AveredgeColors[index].AvColorMutex.ReleaseMutex();
            return result;
        }
    }
}
