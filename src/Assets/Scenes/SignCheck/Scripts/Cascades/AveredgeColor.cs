using System.Threading;
using OpenCVForUnity;

namespace Assets.Scenes.SignCheck.Scripts.Cascades
{
    /// <summary>
    /// Holds one averaged colour for a detected area; AvColorMutex guards AvColor, which is read
    /// and written from different threads.
    /// </summary>
    public class AveredgeColor
    {
        public RGB AvColor;
        /// <summary>
        /// Участок изображения с которого было взято среднее в качестве отчета о найденном номинале
        /// Будет равный по ширине и высоте объекту, або немного больше или меньше
        /// Опорная точка находится в интересующем месте так чтоб определить на сколько выше или ниже цветовой образец с которым сравнивают
        /// находится это средее
        /// </summary>
        public Rect AvColorRect;
        public Mutex AvColorMutex = new Mutex();
    }
}
