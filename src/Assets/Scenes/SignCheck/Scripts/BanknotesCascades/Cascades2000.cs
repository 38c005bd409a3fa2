/*
 * Builds the detection setup for the "2000" banknote: a front and an angle HogCascade, each with a
 * finer inner HogCascade attached at a fixed rectangle of its window, plus an
 * ExtremumChangesCascade that points at those same two inner cascades. The inner objects are
 * shared by reference, so they must exist before both AddInsideCascade and the
 * ExtremumChangesCascade initializer use them. Each call creates new instances.
 */
namespace Assets.Scenes.SignCheck.Scripts.BanknotesCascades
{
    using Assets.Scenes.SignCheck.Scripts.Cascades;
    using OpenCVForUnity;

    public static class Cascades2000
    {
        public static BanknoteCascades Get2000HogCascades()
        {
            var frontCascade = new HogCascade()
            {
                BanknotePosition = BanknotePositions.FrontBanknote,
                CascadePath = CascadePaths.hog_2000_front_full_blure_88_48,
                Scale = 0.3,
                Color = new Scalar(0f, 0, 250f, 255f),
                WinSize = new Size(88f, 48f),
                Hit = 0.4,
                Name = ".hog_2000_front_full_blure_88_48",
            };
            // Inner cascade runs at Scale 1; its InsideRect starts 4 pixels above the 60x40 window
            // and is 44 high, giving a 60x44 area that equals Rub2000Scanner.NormalSignWidth and
            // NormalSignHeight.
            var frontSecondCascade = new HogCascade()
            {
                BanknotePosition = BanknotePositions.FrontBanknote,
                CascadePath = CascadePaths.hog_2000_front_spark_blure_60_40,
                Scale = 1f,
                Color = new Scalar(0f, 0, 250f, 255f),
                WinSize = new Size(60f, 40f),
                Hit = 0.4,
                Name = ".hog_2000_front_spark_blure_60_40",
                InsideRect = new Rect(0, -4, 60, 44),
                IsComputeHorisontalExtremum = true,
                ExtremumFindFunction = ExtremumFindFunction.RGB_GminusB_Value
            };
            // The rectangle (40,7,34,30) spans x 40 to 74 and y 7 to 37, so it lies inside the
            // outer 88x48 window.
            frontCascade.AddInsideCascade(frontSecondCascade, new Rect(40, 7, 34, 30));



            var angleCascade = new HogCascade()
            {
                BanknotePosition = BanknotePositions.AngleBanknote,
                CascadePath = CascadePaths.hog_2000_bottom_full_blure_96_36,
                Scale = 0.3,
                Color = new Scalar(0f, 250, 0, 255f),
                WinSize = new Size(96f, 36f),
                Hit = 0.6,
                Name = ".hog_2000_bottom_full_blure_96_36",
            };

            // InsideRect (0,-8,68,40) reaches 8 pixels above and 4 pixels right of the 64x32
            // window; 68x40 equals Rub2000Scanner.BottomSignWidth and BottomSignHeight.
            var angleSecondCascade = new HogCascade()
            {
                BanknotePosition = BanknotePositions.AngleBanknote,
                CascadePath = CascadePaths.hog_2000_bottom_spark_blure_64_32,
                Scale = 1f,
                Color = new Scalar(0f, 250, 0, 255f),
                WinSize = new Size(64f, 32f),
                Hit = 0.4,
                Name = ".hog_2000_bottom_spark_blure_64_32",
                InsideRect = new Rect(0, -8, 68, 40),
                IsComputeHorisontalExtremum = true,
                ExtremumFindFunction = ExtremumFindFunction.RGB_GminusB_Value
            };
            // Spans x 54 to 86 and y 3 to 29 of the outer 96x36 window.
            angleCascade.AddInsideCascade(angleSecondCascade, new Rect(54, 3, 32, 26));



            // FrontCascade and AngleCascade are the inner cascade objects themselves, so a change
            // to either one is seen here too.
            var extremumChangesCascade = new ExtremumChangesCascade()
            {
                FrontCascade = frontSecondCascade,
                AngleCascade = angleSecondCascade,
                ObjectSize = new Size(32,64),
                PositiveEpsilon =  0.11,
                BlurSize = new Size(15, 15),
                DifrenceBetweenColors = 1.6
            };


            return new BanknoteCascades()
            {
                BnkName = "2000",
                HogCascades = new HogCascade[] { frontCascade, angleCascade },
                ExtremumChangesCascade = extremumChangesCascade,
                IsFlashLedActivate = false
            };
        }

    }
}
