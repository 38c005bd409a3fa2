/*
 * Defines the set of detectors for one banknote and builds that set for the 200 note. Each side of
 * the note gets a two-stage HOG chain. The first stage has Scale 0.3 and a wide window. The second
 * stage has Scale 1.0, is attached to the first with AddInsideCascade and a rectangle, and samples
 * three average-color patches. Both second stages are also handed to an
 * AveredgeColorChangesCascade with a PositiveDiference of 14. The file also lists resource paths
 * for the trained HOG vector files of the 200 and 2000 notes.
 */
using System.Collections.Generic;
using Assets.Scenes.SignCheck.Scripts.Cascades;
using OpenCVForUnity;

namespace Assets.Scenes.SignCheck.Scripts.BanknotesCascades
{
    public class BanknoteCascades
    {
        public HogCascade[] HogCascades;
        public ExtremumChangesCascade ExtremumChangesCascade;
        public AveredgeColorChangesCascade AveredgeColorChangesCascade;
        public string BnkName;
        public bool IsFlashLedActivate;

        /// <summary>
        /// Starts with an empty array, so code that iterates HogCascades on a new instance finds no
        /// entries instead of null.
        /// </summary>
        public BanknoteCascades()
        {
            HogCascades = new HogCascade[] { };
        }
    }

    public static class CascadePaths
    {
        public static string hog_200_normal_full_88_36_img5000 = "Cascades/Bnk200/cascade_200_pos1.vect";
        public static string hog_200_normal_hmc_68_52 = "Cascades/Bnk200/cascade_200_pos1_1.vect";
        
        public static string hog_200_reverce_full_96_36_img5000 = "Cascades/Bnk200/cascade_200_pos2.vect";
        public static string hog_200_reverce_hmc_76_56 = "Cascades/Bnk200/cascade_200_pos2_1.vect";

        public static string hog_2000_front_full_blure_88_48 = "Cascades/Bnk2000/cascade_2000_pos1.vect";
        public static string hog_2000_front_spark_blure_60_40 = "Cascades/Bnk2000/cascade_2000_pos1_1.vect"; 
        
        public static string hog_2000_bottom_full_blure_96_36 = "Cascades/Bnk2000/cascade_2000_pos2.vect";
        public static string hog_2000_bottom_spark_blure_64_32 = "Cascades/Bnk2000/cascade_2000_pos2_1.vect";
    }

    public static class Cascades200
    {
        /// <summary>
        /// Builds a new set of objects on every call. BanknotePositions.FrontBanknote and
        /// AngleBanknote are read when this runs, so they must already be assigned. Otherwise the
        /// cascades keep null positions.
        /// </summary>
        public static BanknoteCascades Get200HogCascades()
        {
            var normalCascade = new HogCascade
            {
                BanknotePosition = BanknotePositions.FrontBanknote,
                CascadePath = CascadePaths.hog_200_normal_full_88_36_img5000,
                Scale = 0.3,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(88, 36),
                Hit = 0.5,
                Name = ".hog_200_normal_full_88_36_img5000",
            };

            var normalSecondCascade = new HogCascade
            {
                BanknotePosition = BanknotePositions.FrontBanknote,
                CascadePath = CascadePaths.hog_200_normal_hmc_68_52,
                Scale = 1.0,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(68, 52),
                Hit = 0.5,
                Name = ".hog_200_normal_hmc_68_52",
                AveredgeColors = new List<AveredgeColor>
                {
                    new AveredgeColor
                    {
                        // Each patch lies inside the 68×52 second-stage window. For example,
                        // (30,13) with size 12×9 spans x 30–41 and y 13–21.
                        AvColorRect = new Rect(new Point(30, 13), new Size(12, 9))
                    },
                    new AveredgeColor
                    {
                        AvColorRect = new Rect(new Point(19, 23), new Size(14, 9))
                    },
                    new AveredgeColor
                    {
                        AvColorRect = new Rect(new Point(23, 38), new Size(9, 10))
                    }
                },
                IsComputeAveredgeColor = true
            };
            
            // The rectangle starts 20 to the left of and 10 above the origin. It spans 70×56,
            // slightly larger than the 68×52 second-stage window.
            normalCascade.AddInsideCascade(normalSecondCascade, new Rect(new Point(-20, -10), new Size(70, 56)));
            
            var reverseCascade = new HogCascade
            {
                BanknotePosition = BanknotePositions.AngleBanknote,
                CascadePath = CascadePaths.hog_200_reverce_full_96_36_img5000,
                Scale = 0.3,
                Color = new Scalar(0, 250, 0, 255),
                WinSize = new Size(96, 36),
                Hit = 0.5,
                Name = ".hog_200_reverce_full_96_36_img5000",
            };

            var reverseSecondCascade = new HogCascade
            {
                BanknotePosition = BanknotePositions.AngleBanknote,
                CascadePath = CascadePaths.hog_200_reverce_hmc_76_56,
                Scale = 1.0,
                Color = new Scalar(0, 250, 0, 255),
                WinSize = new Size(76, 56),
                Hit = 0.5,
                Name = ".hog_200_reverce_hmc_76_56",
                
                AveredgeColors = new List<AveredgeColor>
                {
                    new AveredgeColor
                    {
                        // These patches fit inside the 76×56 window. For example, (24,20) with
                        // size 12×6 spans x 24–35 and y 20–25.
                        AvColorRect = new Rect(new Point(24, 20), new Size(12, 6))
                    },
                    new AveredgeColor
                    {
                        AvColorRect = new Rect(new Point(20, 9), new Size(12, 7))
                    },
                    new AveredgeColor
                    {
                        AvColorRect = new Rect(new Point(14, 1), new Size(8, 6))
                    }
                },
                IsComputeAveredgeColor = true,
                IsReverseCascade = true
            };
            
            // This rectangle is offset 30 to the right and 10 up. It spans 86×56, which is 10
            // wider than the 76×56 window and the same height.
            reverseCascade.AddInsideCascade(reverseSecondCascade, new Rect(new Point(30, -10), new Size(86, 56)));
            
            // Pairs the two second stages, the ones that compute average colors, under one
            // threshold of 14.
            var colorChangesCascade = new AveredgeColorChangesCascade
            {
                NormalCascade = normalSecondCascade,
                ReverceCascade = reverseSecondCascade,
                PositiveDiference = 14
            }; 
            
            // Only the two first stages are listed; the second stages are reached through
            // AddInsideCascade.
            return new BanknoteCascades
            {
                BnkName = "200",
                HogCascades = new[]
                {
                    normalCascade,
                    reverseCascade
                },
                AveredgeColorChangesCascade = colorChangesCascade,
                IsFlashLedActivate = true
            };
        }
    }
}
