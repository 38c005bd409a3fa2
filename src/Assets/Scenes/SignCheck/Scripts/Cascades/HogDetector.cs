using System.Threading;
using Assets.Scenes.SignCheck.Scripts;
using Assets.Scenes.SignCheck.Scripts.Cascades;
using OpenCVForUnity;
using Scalar = OpenCVForUnity.Scalar;

namespace Assets.Scenes.SignCheck.Scripts.Cascades
{
    /// <summary>
    ///  Предназначен для занесения всех необходимых данных по каскадам детекции.
    ///  Одна Hog каскад определяет CascadePath, HogDescriptor.
    ///  Для обнаружения этого каскада используется WinSize.
    ///  Вычисление положения точек HogPoints осуществляется внутри InsideRect
    /// </summary>
    public class HogDetector
    {
        /// <summary>
        /// поток выполнении
        /// </summary>
        public HogRunnable HogRunnable;
        /// <summary>
        /// Параметры каскада находятся здесь
        /// </summary>
        public HogCascade HogCascade;
        /// <summary>
        /// результат обнаружения и вычисляемые точки хранятся тут
        /// </summary>
        public DetectorResult DetectorResult;
        /// <summary>
        /// Мьютекс DetectorResult
        /// </summary>
        public Mutex DetectorResultMutex = new Mutex();
        /// <summary>
        /// Цвет на рамке найденного объекта
        /// </summary>
        public Scalar Color = new Scalar(255, 0, 0, 255);        

        public HogDetector()
        {
        }

        /// <summary>
        /// Does nothing when no cascade is set. The result is cleared under its mutex, then the
        /// cascade tree's counters are reset.
        /// </summary>
        public void ClearDetector()
        {
            if (this.HogCascade == null)
            {
                return;
            }
            this.DetectorResultMutex.WaitOne();
            this.DetectorResult = null;
            this.DetectorResultMutex.ReleaseMutex();
            ClearCascade(this.HogCascade);
        }
        private void ClearCascade(SimpleCascade cascade)
        {
            cascade.FindCount = 0;
            cascade.NotFindCount = 0;
            cascade.LastFindTime = null;
            // -100 is the same not-found value that ExtremumChangesCascade treats as missing
            // through its negative check.
            cascade.ExtremumPos = -100;
            cascade.ExtremumStartPoint = null;
            cascade.ExtremumEndPoint = null;
            // Recurses into the child cascades; a cycle among InsideCascades would never end.
            foreach (InsideCascade insideCascade in cascade.InsideCascades)
            {
                ClearCascade(insideCascade.Cascade);
            }
        }
    }
}
