/*
 * Runs the banknote sign check. Start builds the two note positions, then one HogDetector per
 * cascade of the chosen nominal, each with its own started HogRunnable, and starts the camera.
 * Each Update shows what the detectors have reported so far. It then converts a new camera frame
 * to RGB and hands it once to each detector whose position is currently held. ShowState reads the
 * check result, prompts for the first position not yet measured, and shows the result or a
 * not-found picture. Detector results, extremum lines and averaged colours are shared with the
 * detector threads and are read here only under their mutexes.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Resources.StringResources;
using Assets.Scenes.SignCheck.Scripts.BanknotesCascades;
using Assets.Scenes.SignCheck.Scripts.Cascades;
using Assets.Scripts;
using OpenCVForUnity;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

namespace Assets.Scenes.SignCheck.Scripts
{
    /// <summary>
    /// Сцена проверки признака (обе сцены проверки): камера, детекторы каскадов номинала на своих
    /// потоках, рамка и подсказка положения, которого ещё нет, и результат сравнения двух положений.
    /// </summary>
    public class SignCheckSceneController : MonoBehaviour
    {
        /// <summary>
        /// Рамка положения: номинал и номер положения (1 - прямо, 2 - наклон или поворот)
        /// </summary>
        public const string BorderImagePathFormat = "Image/UI/SignCheck/Border{0}_{1}.png";

        public RawImage CameraImage;
        public RawImage BorderImage;
        public Text PromptText;
        public RawImage ResultImage;
        public Text DebugText;
        /// <summary>
        /// Only in the Vuforia scene: the note's image targets and their position checkers.
        /// </summary>
        public BanknotePositionChecker BanknotePositionChecker;
        /// <summary>
        /// Only in the Vuforia scene: shown while the back of the note is seen.
        /// </summary>
        public RawImage RotateBackImage;
        /// <summary>
        /// Сколько секунд без найденной купюры до картинки "купюра не найдена"
        /// </summary>
        public float NotFoundSeconds = 5;
        /// <summary>
        /// One detector per cascade, in the order of banknoteCascades.HogCascades; Update and
        /// OnDestroy walk this list.
        /// </summary>
        internal readonly List<HogDetector> hogDetectors = new List<HogDetector>();
        private BanknoteCascades banknoteCascades;
        private WebCamTexture webCamTexture;
        /// <summary>
        /// Latest camera frame in RGB. It is null until the camera first updates, and it is kept
        /// between updates so a detector that comes into position later can still get it.
        /// </summary>
        private Mat frame;
        /// <summary>
        /// Детекторы, которым последний кадр уже дан
        /// </summary>
        private readonly HashSet<HogDetector> framedDetectors = new HashSet<HogDetector>();
        /// <summary>
        /// Position whose checker was last activated; null at start and once nothing is missing.
        /// </summary>
        private BanknotePosition activePosition;
        private bool isTorchSet;
        private float lastFoundTime;
        private bool isDebug;
        /// <summary>
        /// Set by ShowState once the result is Accept or NotAccept; from then on Update shows and
        /// feeds nothing.
        /// </summary>
        private bool isComplete;

        private void Start()
        {
            // Any nominal other than "200", null included, falls back to the 2000 note.
            string nominal = DataTransferer.TransferObject.Nominal == "200" ? "200" : "2000";
            // Положения задаются до построения каскадов: каскады берут их при создании.
            BanknotePositions.FrontBanknote = new BanknotePosition { BorderImagePath = string.Format(BorderImagePathFormat, nominal, 1) };
            BanknotePositions.AngleBanknote = new BanknotePosition { BorderImagePath = string.Format(BorderImagePathFormat, nominal, 2) };
            // Without a position checker the positions have no image target checker, so
            // IsInPosition treats them as always held.
            if (BanknotePositionChecker != null)
            {
                BanknotePositionChecker.InitTargetEnabledState(nominal);
                BanknotePositions.FrontBanknote.ImageTargetPositionChecker = BanknotePositionChecker.GetPosition1Checker();
                BanknotePositions.AngleBanknote.ImageTargetPositionChecker = BanknotePositionChecker.GetPosition2Checker();
            }
            banknoteCascades = nominal == "200" ? Cascades200.Get200HogCascades() : Cascades2000.Get2000HogCascades();
            // Each detector is cleared before its runnable is created and started, so its thread
            // never sees leftover results.
            foreach (HogCascade cascade in banknoteCascades.HogCascades)
            {
                var hogDetector = new HogDetector { HogCascade = cascade };
                hogDetector.ClearDetector();
                hogDetector.HogRunnable = new HogRunnable(hogDetector);
                hogDetector.HogRunnable.Start();
                hogDetectors.Add(hogDetector);
            }

            webCamTexture = new WebCamTexture();
            CameraImage.texture = webCamTexture;
            webCamTexture.Play();

            // The debug log shows only when the stored IsDebug preference is 1; a missing key
            // reads as 0.
            isDebug = PlayerPrefs.GetInt("IsDebug") == 1;
            DebugText.gameObject.SetActive(isDebug);
            // Counting toward the not-found picture starts here, so with no detection it appears
            // NotFoundSeconds after the scene opens.
            lastFoundTime = Time.time;
            ShowState();
        }

        private void Update()
        {
            // isTorchSet takes the call's return value, so the torch request repeats every frame
            // until it succeeds and is not sent again after that.
            if (BanknotePositionChecker != null && !isTorchSet)
            {
                // Вспышка ставится, когда камера Vuforia открыта
                isTorchSet = CameraDevice.Instance.SetFlashTorchMode(banknoteCascades.IsFlashLedActivate);
            }
            // After a result is reached, the last shown state stays on screen and no more frames
            // go to the detectors.
            if (isComplete)
            {
                return;
            }
            // Показывается то, что детекторы нашли до этого кадра: их потоки не ждут
            if (hogDetectors.Any(hogDetector => IsInPosition(hogDetector.HogCascade) && IsNoteFound(hogDetector)))
            {
                // Only a detector whose position is held counts as having found the note; this
                // keeps the not-found picture away.
                lastFoundTime = Time.time;
            }
            ShowState();
            // A new frame replaces frame and clears framedDetectors, so every detector is due one
            // copy of it.
            if (webCamTexture.didUpdateThisFrame)
            {
                Mat rgbaMat = new Mat(webCamTexture.height, webCamTexture.width, CvType.CV_8UC4);
                Utils.webCamTextureToMat(webCamTexture, rgbaMat);
                frame = new Mat();
                Imgproc.cvtColor(rgbaMat, frame, Imgproc.COLOR_RGBA2RGB);
                framedDetectors.Clear();
            }
            // Кадр идёт детектору один раз, и в сцене Vuforia - только пока его положение выставлено
            foreach (var hogDetector in hogDetectors.Where(hogDetector => frame != null && !framedDetectors.Contains(hogDetector) && IsInPosition(hogDetector.HogCascade)))
            {
                // A detector out of position leaves the frame pending and gets whatever frame is
                // current once its position is held.
                hogDetector.HogRunnable.SetFrame(frame);
                framedDetectors.Add(hogDetector);
            }
        }

        private void OnDestroy()
        {
            // Stops each detector's runnable first, then the camera if Start created it.
            foreach (var hogDetector in hogDetectors)
            {
                hogDetector.HogRunnable.Stop();
            }
            if (webCamTexture != null)
            {
                webCamTexture.Stop();
            }
        }

        private void ShowState()
        {
            // A cascade set with an extremum check is judged by that check; otherwise the
            // averaged-colour check decides.
            SignCheckResult result = banknoteCascades.ExtremumChangesCascade != null
                ? banknoteCascades.ExtremumChangesCascade.GetSignCheckResult()
                : banknoteCascades.AveredgeColorChangesCascade.GetSignCheckResult();
            isComplete = result != SignCheckResult.NotComplete;
            // The first cascade in list order that is not measured yet decides which position is
            // prompted. When the check is complete, no position is prompted.
            HogCascade missing = isComplete ? null : banknoteCascades.HogCascades.FirstOrDefault(cascade => !IsMeasured(cascade));
            // The checker is switched only when the prompted position changes, and it is set to
            // null once nothing is missing.
            if (BanknotePositionChecker != null && (missing == null ? null : missing.BanknotePosition) != activePosition)
            {
                activePosition = missing == null ? null : missing.BanknotePosition;
                BanknotePositionChecker.ActivateCurrentPositionChecker(activePosition);
            }

            BorderImage.gameObject.SetActive(missing != null);
            PromptText.gameObject.SetActive(missing != null);
            if (missing != null)
            {
                BorderImage.texture = TextureManager.GetTexture(missing.BanknotePosition.BorderImagePath);
                // The front position asks the user to align the frame with the note; any other
                // position asks them to rotate the note.
                PromptText.text = StringResourcesHelper.GetResource(missing.BanknotePosition == BanknotePositions.FrontBanknote
                    ? StringResources.AlignFrameWithBnk
                    : StringResources.RotateBanknote);
            }

            // While the result is NotComplete, the not-found picture is the one chosen.
            StringResources resultImage = result == SignCheckResult.Accept ? StringResources.SignAcceptedImagePath
                : result == SignCheckResult.NotAccept ? StringResources.SignNotAcceptedImagePath
                : StringResources.BanknoteNotFoundImagePath;
            // Example: with NotFoundSeconds 5 and the note last found at 10 s, the not-found
            // picture shows from 15 s until a detector finds the note again.
            bool isResultShown = isComplete || Time.time - lastFoundTime >= NotFoundSeconds;
            ResultImage.gameObject.SetActive(isResultShown);
            if (isResultShown)
            {
                ResultImage.texture = TextureManager.GetTexture(StringResourcesHelper.GetResource(resultImage));
            }
            if (BanknotePositionChecker != null)
            {
                // Only in the Vuforia scene: a prompt to turn the note over shows while its back
                // side is seen.
                bool isBackFound = BanknotePositionChecker.GetOnFindBackBanknoteInformer().IsFound;
                RotateBackImage.gameObject.SetActive(isBackFound);
                if (isBackFound)
                {
                    RotateBackImage.texture = TextureManager.GetTexture(StringResourcesHelper.GetResource(StringResources.RotateBanknoteBack));
                }
            }

            if (isDebug)
            {
                DebugText.text = banknoteCascades.ExtremumChangesCascade != null
                    ? banknoteCascades.ExtremumChangesCascade.GetTextLog()
                    : banknoteCascades.AveredgeColorChangesCascade.GetTextLog();
            }
        }

        /// <summary>
        /// Кадры считаются для положения, только пока его проверка таргета (в сцене Vuforia) в положении
        /// </summary>
        private static bool IsInPosition(HogCascade cascade)
        {
            var checker = cascade.BanknotePosition.ImageTargetPositionChecker;
            return checker == null || checker.IsInPosition;
        }

        private static bool IsNoteFound(HogDetector hogDetector)
        {
            // The read happens under the detector's mutex so it does not race the detector thread
            // that writes DetectorResult.
            hogDetector.DetectorResultMutex.WaitOne();
            bool isFound = hogDetector.DetectorResult != null;
            hogDetector.DetectorResultMutex.ReleaseMutex();
            return isFound;
        }

        /// <summary>
        /// Положение есть, когда каскад находили и у его признаков измерены линия или все цвета
        /// </summary>
        private static bool IsMeasured(HogCascade cascade)
        {
            cascade.ExtremumPosMutex.WaitOne();
            // A cascade must have been found at least once. If it computes the horizontal
            // extremum, it also needs a non-negative ExtremumPos, because a negative value means
            // the line is not measured.
            bool isMeasured = cascade.FindCount > 0 && (!cascade.IsComputeHorisontalExtremum || cascade.ExtremumPos >= 0);
            cascade.ExtremumPosMutex.ReleaseMutex();
            if (cascade.IsComputeAveredgeColor)
            {
                // Every averaged colour must have a value. The loop still locks and reads all of
                // them after one is found missing.
                foreach (var averedgeColor in cascade.AveredgeColors)
                {
                    averedgeColor.AvColorMutex.WaitOne();
                    isMeasured &= averedgeColor.AvColor != null;
                    averedgeColor.AvColorMutex.ReleaseMutex();
                }
            }
            // Inside cascades are checked recursively, so a position counts only when its whole
            // tree of cascades is measured.
            return isMeasured && cascade.InsideCascades.All(insideCascade => IsMeasured(insideCascade.Cascade));
        }
    }
}
