/*
 * Compares the horizontal extremum positions stored by a front and an angle cascade. Each position
 * is read under its cascade's ExtremumPosMutex, and a negative value, such as the -100 set when a
 * cascade is cleared, means not found. GetTextLog, GetEps and GetSignCheckResult repeat the same
 * two reads; the absolute gap is logged, returned, or tested against PositiveEpsilon.
 */
using OpenCVForUnity;

namespace Assets.Scenes.SignCheck.Scripts.Cascades
{
    public class ExtremumChangesCascade
    {
        /// <summary>
        /// FrontCascade and AngleCascade must both be set before any method is called, since each
        /// is locked through its own mutex without a null check.
        /// </summary>
        public HogCascade FrontCascade;
        public HogCascade AngleCascade;
        /// <summary>
        /// Размер найденного объекта в пикселах(от 95 до 100 пикселей в ширину, от 65 до 85 в длину)
        /// </summary>
        public Size ObjectSize;
        /// <summary>
        /// Положительная дельта, абсолютное значение в пикселах
        /// </summary>
        public double PositiveEpsilon;
        /// <summary>
        /// Множитель к позитивной дельте. Положительная рамка
        /// </summary>
        public Size BlurSize;

        /// <summary>
        /// В данном классе выбран порог с коэффициентом, однако если порог слишком высок для каскада (каскад с ним не справляется)
        /// сделать порог больше
        /// </summary>
        public double DifrenceBetweenColors = 1.2;

        public string GetTextLog()
        {
            double fpos = -100;
            double apos = -100;
            FrontCascade.ExtremumPosMutex.WaitOne();
            fpos = FrontCascade.ExtremumPos;
            fpos = ReverceValue(FrontCascade, fpos);
            FrontCascade.ExtremumPosMutex.ReleaseMutex();
            AngleCascade.ExtremumPosMutex.WaitOne();
            apos = AngleCascade.ExtremumPos;
            apos = ReverceValue(AngleCascade, apos);
            AngleCascade.ExtremumPosMutex.ReleaseMutex();
            double epsMax = fpos < 0 || apos < 0 ? -100 : System.Math.Abs(fpos - apos);
            return string.Format("f={0} a={1} eps={2}", fpos, apos, epsMax);
        }
        /// <summary>
        /// Returns -100 when either position is negative and the absolute gap otherwise. The two
        /// values are read under separate locks, one after the other.
        /// </summary>
        public double GetEps()
        {
            double fpos = -100;
            double apos = -100;
            FrontCascade.ExtremumPosMutex.WaitOne();
            fpos = FrontCascade.ExtremumPos;
            fpos = ReverceValue(FrontCascade, fpos);
            FrontCascade.ExtremumPosMutex.ReleaseMutex();
            AngleCascade.ExtremumPosMutex.WaitOne();
            apos = AngleCascade.ExtremumPos;
            apos = ReverceValue(AngleCascade, apos);
            AngleCascade.ExtremumPosMutex.ReleaseMutex();
            if (fpos<0 || apos<0)
            {
                return -100;
            }
            double epsMax = System.Math.Abs(fpos - apos);
            return epsMax;
        }
        /// <summary>
        /// Example: with PositiveEpsilon 5, f=40 and a=47 differ by 7, giving Accept, while a=43
        /// differs by 3, giving NotAccept. A gap exactly equal to PositiveEpsilon accepts.
        /// </summary>
        public SignCheckResult GetSignCheckResult()
        {
            
            double fpos = -100;
            double apos = -100;
            FrontCascade.ExtremumPosMutex.WaitOne();
            fpos = FrontCascade.ExtremumPos;
            fpos = ReverceValue(FrontCascade, fpos);
            FrontCascade.ExtremumPosMutex.ReleaseMutex();
            AngleCascade.ExtremumPosMutex.WaitOne();
            apos = AngleCascade.ExtremumPos;
            apos = ReverceValue(AngleCascade, apos);
            AngleCascade.ExtremumPosMutex.ReleaseMutex();

            if (fpos < 0 || apos < 0)
            {
                return SignCheckResult.NotComplete;
            }
            double epsMax = System.Math.Abs(fpos - apos);
            if (epsMax < PositiveEpsilon)
            {
                return SignCheckResult.NotAccept;
            }
            return SignCheckResult.Accept;
        }
        /// <summary>
        /// Returns the value unchanged, so the positions are compared exactly as the cascades
        /// stored them.
        /// </summary>
        private double ReverceValue(SimpleCascade cascade, double value)
        {
            return value;
        }
    }
}
