using OpenCVForUnity;

namespace Assets.Scenes.SignCheck.Scripts.Cascades
{
    public class HogCascade : SimpleCascade
    {
        /// <summary>
        /// Путь к файлу каскада
        /// </summary>
        public string CascadePath;

        /// <summary>
        /// Цвет в RGB кодировке в котором будут отображены зоны интереса для этого каскада
        /// </summary>
        public Scalar Color;

       
        /// <summary>
        /// Signed window size (Required by detectMultiScale() method. Unused in Track method.)
        /// <see cref="DetectMultiScale"/>
        /// </summary>
        public Size WinSize;

        /// <summary>
        /// Signed padding (Required by compute() method. Unused in Track method.)
        ///  <see cref="Compute"/>
        /// </summary>
        public Size Padding;

        /// <summary>
        /// Signed flag to use meanshift grouping algorithm in detectMultiScale() method. Unused in Track method.
        ///  <see cref="DetectMultiScale"/>
        /// </summary>
        public bool UseMeanshiftGrouping;

        /// <summary>
        /// Если это ненулеой размер, то фильтр гауса применяется к хог дескриптерам
        /// </summary>
        public Size BlurSize;

        /// <summary>
        /// Прямоугольник который будет использован вместо найденного объекта
        /// если равен null, то будет тот который был найден
        /// </summary>
        public Rect SaveRect;

        /// <summary>
        /// Сохранить в InsideRect наиболее яркую точку по горизонтали
        /// используется в самом простом случае, когда ищут переходы burn в AngleCascade и FrontCascade
        /// требует чтоб были заполнены WinSize, Scale, HogScale, PadingSize        ///
        /// </summary>
        public bool IsComputeHorisontalExtremum;
        /// <summary>
        /// Сохранить в AveredgeColor средний цвет по заданному участку
        /// </summary>
        public bool IsComputeAveredgeColor;

        /// <summary>
        /// Этот Rect используется для вычисления внутренних вещей,
        /// тут вычисляется, размер точки ExtremumPosition.
        /// если InsideRect не пустой, то используется он, иначе используется SaveRect
        /// </summary>
        public Rect InsideRect;

        /// <summary>
        ///  BlockSize * CellSize * Nbins)/ CellSize, т.е. если размер блока 8х8, размер ячейки 8х8 и ширина
        /// сумки(кол-во векторов на 1 ячейке) 9, то 9 и будет параметратрм Nbins
        /// </summary>
        public int Nbins = 9;
        /// <summary>
        /// Заполняется после создания каскада
        /// </summary>
        public HOGDescriptor HogDescriptor;

        public double Scale = 1;
        /// <summary>
        /// Всегда 8x8, параметр для HOG
        /// </summary>
        public Size BlockSize = new Size(8, 8);
        /// <summary>
        /// Всегда 4x4, параметр для HOG
        /// </summary>
        public Size BlockStride = new Size(4, 4);
        /// <summary>
        /// Выбирается экспериментально, всегда 8x8, параметр для HOG
        /// </summary>
        public Size CellSize = new Size(8, 8);
        /// <summary>
        /// Всегда 4x4, параметр для метода DetectMultiScale
        /// </summary>
        public Size WinStride = new Size(4, 4);

        /// <summary>
        /// Всегда 1.05, параметр для метода DetectMultiScale
        /// </summary>
        public double HogScale = 1.05;

        /// <summary>
        /// Всегда 1.0, параметр для метода DetectMultiScale, параметр для метода DetectMultiScale
        /// </summary>
        public double Hit = 1.0f;

        /// <summary>
        /// Выбирается экспериментально, 2-5, параметр для метода DetectMultiScale, параметр для метода DetectMultiScale
        /// </summary>
        public double FinalThreshold = 2;

        /// <summary>
        /// Если FramesPrepositionScale больше 1, то сохранения найденных объектов, представленных в InsideRect,
        /// будет происходить в файл
        /// </summary>
        public int SaveScaleCf = 1;

        /// <summary>
        /// Нужно ли искать объекты этой кассдой, пока не сделан интерфейс, всегда true
        /// </summary>
        public bool ShouldFindForCheck = true;

        /// <summary>
        /// SaveRect scaled by the integer SaveScaleCf; null when no SaveRect is set.
        /// </summary>
        public Rect GetInsideRect()
        {
            if (this.SaveRect == null)
            {
                return null;
            }
            return new Rect(this.SaveRect.x * this.SaveScaleCf, this.SaveRect.y * this.SaveScaleCf, this.SaveRect.width * this.SaveScaleCf, this.SaveRect.height * this.SaveScaleCf);
        }

        /// <summary>
        /// Добавить дочерний каскад. Прямоугольник buttonRigthPosition нужен чтоб очертить зону поиска дочернего каскада внутри найденного объекта
        /// </summary>
        /// <param name="cascade"></param>
        /// <param name="cascadePosition"></param>
        public void AddInsideCascade(HogCascade cascade, Rect cascadePosition)
        {
            // Adds to the InsideCascades list, which ClearCascade walks recursively.
            var insideCascade = new InsideCascade() {Cascade = cascade, CascadePosition = cascadePosition};
            this.InsideCascades.Add(insideCascade);
        }
        public void AddInsideCascade(HogCascade cascade, Rect cascadePosition, float preferedWidth, float preferedHeight)
        {
            var insideCascade = new InsideCascade() { Cascade = cascade, CascadePosition = cascadePosition,PreferedSize = new Size(preferedWidth, preferedHeight) };
            this.InsideCascades.Add(insideCascade);
        }

    }
}
