using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Assets.Scenes.SignCheck.Scripts.BanknotesCascades;
using Assets.Scripts;
using OpenCVForUnity;
using UnityEngine;
using Rect = OpenCVForUnity.Rect;

namespace Assets.Scenes.SignCheck.Scripts.Cascades
{
    /// <summary>
    /// Поток детектора: на своём потоке ищет каскад детектора на последнем кадре камеры, затем его
    /// внутренние каскады в найденном, и пишет в каскады счётчики, положение линии (2000) и средние
    /// цвета цифр (200) под их мьютексами.
    /// </summary>
    public class HogRunnable
    {
        private readonly HogDetector detector;
        /// <summary>
        /// AvColorRect задан в окне каскада и перезаписывается найденным, поэтому исходные хранятся тут
        /// </summary>
        private readonly Dictionary<AveredgeColor, Rect> presetRects = new Dictionary<AveredgeColor, Rect>();
        private readonly object frameLock = new object();
        private Thread thread;
        private Mat frame;
        private int givenFrames;
        private int doneFrames;
        private bool isStopped;

        /// <summary>
        /// Loads the detector of every cascade in the tree (AssetPath.GetFileText of CascadePath: a #
        /// line, then the SVM weights and the bias).
        /// </summary>
        public HogRunnable(HogDetector detector)
        {
            this.detector = detector;
            Prepare(detector.HogCascade);
        }

        private void Prepare(HogCascade cascade)
        {
            if (cascade.HogDescriptor == null)
            {
                var values = AssetPath.GetFileText(cascade.CascadePath).Split('\n')
                    .Where(line => !line.StartsWith("#"))
                    .SelectMany(line => line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                    .Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray();
                cascade.HogDescriptor = new HOGDescriptor(cascade.WinSize, cascade.BlockSize, cascade.BlockStride, cascade.CellSize, cascade.Nbins);
                cascade.HogDescriptor.setSVMDetector(new MatOfFloat(values));
            }
            if (cascade.AveredgeColors != null)
            {
                foreach (var averedgeColor in cascade.AveredgeColors)
                {
                    presetRects[averedgeColor] = averedgeColor.AvColorRect;
                }
            }
            foreach (var insideCascade in cascade.InsideCascades)
            {
                Prepare(insideCascade.Cascade);
            }
        }

        public void Start()
        {
            thread = new Thread(Run) { IsBackground = true, Name = detector.HogCascade.Name };
            thread.Start();
        }

        /// <summary>
        /// Ends the thread after its current pass.
        /// </summary>
        public void Stop()
        {
            lock (frameLock)
            {
                isStopped = true;
                Monitor.PulseAll(frameLock);
            }
        }

        /// <summary>
        /// The latest camera frame (RGB, top row first); one the thread has not taken yet is dropped.
        /// The Mat is only read.
        /// </summary>
        public void SetFrame(Mat rgbMat)
        {
            lock (frameLock)
            {
                frame = rgbMat;
                givenFrames++;
                Monitor.PulseAll(frameLock);
            }
        }

        /// <summary>
        /// Waits until the frame given last has been searched; false on time-out or when stopped.
        /// </summary>
        public bool WaitForPass(int millisecondsTimeout)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(millisecondsTimeout);
            lock (frameLock)
            {
                while (doneFrames < givenFrames && !isStopped)
                {
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0 || !Monitor.Wait(frameLock, left))
                    {
                        return false;
                    }
                }
                return !isStopped;
            }
        }

        private void Run()
        {
            while (true)
            {
                Mat rgbMat;
                int frameNumber;
                lock (frameLock)
                {
                    while (frame == null && !isStopped)
                    {
                        Monitor.Wait(frameLock);
                    }
                    if (isStopped)
                    {
                        return;
                    }
                    rgbMat = frame;
                    frame = null;
                    frameNumber = givenFrames;
                }
                try
                {
                    var result = new DetectorResult();
                    result.FoundRect = Search(detector.HogCascade, rgbMat, new Rect(0, 0, rgbMat.cols(), rgbMat.rows()), result);
                    detector.DetectorResultMutex.WaitOne();
                    detector.DetectorResult = result.FoundRect == null ? null : result;
                    detector.DetectorResultMutex.ReleaseMutex();
                }
                catch (Exception e)
                {
                    // Исключение в потоке завершило бы приложение
                    Debug.Log("HogRunnable " + detector.HogCascade.Name + ": " + e);
                }
                lock (frameLock)
                {
                    doneFrames = frameNumber;
                    Monitor.PulseAll(frameLock);
                }
            }
        }

        /// <summary>
        /// Ищет каскад в области кадра; найденный считается, по нему вычисляются линия и цвета, а в нём
        /// ищутся внутренние каскады (CascadePosition из окна родителя переносится на найденное).
        /// </summary>
        private Rect Search(HogCascade cascade, Mat rgbMat, Rect area, DetectorResult result)
        {
            Rect found = Detect(cascade, new Mat(rgbMat, area));
            if (found == null)
            {
                cascade.NotFindCount++;
                return null;
            }
            found = new Rect(found.x + area.x, found.y + area.y, found.width, found.height);
            cascade.FindCount++;
            cascade.LastFindTime = DateTime.Now;
            if (cascade.IsComputeHorisontalExtremum)
            {
                ComputeExtremum(cascade, rgbMat, found);
            }
            if (cascade.IsComputeAveredgeColor)
            {
                ComputeAveredgeColors(cascade, rgbMat, found);
            }
            foreach (var insideCascade in cascade.InsideCascades)
            {
                Rect insideArea = Clip(ScaleRect(insideCascade.CascadePosition, cascade.WinSize, found), rgbMat);
                Rect insideFound = insideArea == null ? null : Search(insideCascade.Cascade, rgbMat, insideArea, result);
                if (insideFound != null)
                {
                    result.InsideRects.Add(insideFound);
                }
            }
            return found;
        }

        /// <summary>
        /// The best-scoring hit of the cascade's detector on the area shrunk by Scale, in area pixels.
        /// </summary>
        private static Rect Detect(HogCascade cascade, Mat areaMat)
        {
            Mat scaledMat = new Mat();
            Imgproc.resize(areaMat, scaledMat, new Size(Math.Round(areaMat.cols() * cascade.Scale), Math.Round(areaMat.rows() * cascade.Scale)));
            var foundLocations = new MatOfRect();
            var foundWeights = new MatOfDouble();
            cascade.HogDescriptor.detectMultiScale(scaledMat, foundLocations, foundWeights, cascade.Hit, cascade.WinStride,
                cascade.Padding ?? new Size(0, 0), cascade.HogScale, cascade.FinalThreshold, cascade.UseMeanshiftGrouping);
            Rect[] rects = foundLocations.toArray();
            double[] weights = foundWeights.toArray();
            if (rects.Length == 0)
            {
                return null;
            }
            int best = Array.IndexOf(weights, weights.Max());
            return new Rect((int)Math.Round(rects[best].x / cascade.Scale), (int)Math.Round(rects[best].y / cascade.Scale),
                (int)Math.Round(rects[best].width / cascade.Scale), (int)Math.Round(rects[best].height / cascade.Scale));
        }

        /// <summary>
        /// Положение линии в вырезе InsideRect; точки линии - поперёк выреза на этой доле его высоты
        /// </summary>
        private static void ComputeExtremum(HogCascade cascade, Mat rgbMat, Rect found)
        {
            Rect crop = Clip(ScaleRect(cascade.InsideRect, cascade.WinSize, found), rgbMat);
            double position = -1;
            if (crop != null)
            {
                Mat cropMat = new Mat(rgbMat, crop);
                position = cascade.BanknotePosition == BanknotePositions.FrontBanknote
                    ? Rub2000Scanner.GetLineInNormalPosition(cropMat)
                    : Rub2000Scanner.GetLineInBottomPosition(cropMat);
            }
            cascade.ExtremumPosMutex.WaitOne();
            cascade.ExtremumPos = position < 0 ? -100 : position;
            cascade.ExtremumStartPoint = position < 0 ? null : new Point(crop.x, crop.y + position * crop.height);
            cascade.ExtremumEndPoint = position < 0 ? null : new Point(crop.x + crop.width, crop.y + position * crop.height);
            cascade.ExtremumPosMutex.ReleaseMutex();
        }

        private void ComputeAveredgeColors(HogCascade cascade, Mat rgbMat, Rect found)
        {
            List<Rect> digitRects = null;
            try
            {
                Mat foundMat = new Mat(rgbMat, found);
                digitRects = cascade.IsReverseCascade
                    ? Rub200NumbersFinder.GetNumbersRectsForRevercePosition(foundMat)
                    : Rub200NumbersFinder.GetNumbersRectsForNormalPosition(foundMat);
            }
            catch (Exception e)
            {
                // Поиск цифр падает, когда в строке его области нет тёмных столбцов; тогда как при null
                Debug.Log("HogRunnable " + cascade.Name + ": " + e.Message);
            }
            for (int i = 0; i < cascade.AveredgeColors.Count; i++)
            {
                AveredgeColor averedgeColor = cascade.AveredgeColors[i];
                Rect rect = null;
                if (digitRects != null && i < digitRects.Count)
                {
                    Rect digitRect = digitRects[i];
                    rect = Clip(new Rect(found.x + digitRect.x, found.y + digitRect.y, digitRect.width, digitRect.height), rgbMat);
                }
                rect = rect ?? Clip(ScaleRect(presetRects[averedgeColor], cascade.WinSize, found), rgbMat);
                if (rect == null)
                {
                    continue;
                }
                RGB avColor = AveredgeColorFinder.FindAvColor(rgbMat, rect, cascade);
                averedgeColor.AvColorMutex.WaitOne();
                averedgeColor.AvColor = avColor;
                averedgeColor.AvColorRect = rect;
                averedgeColor.AvColorMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// A rect given in a window's pixels, moved onto the rect where that window was found.
        /// </summary>
        private static Rect ScaleRect(Rect rect, Size winSize, Rect found)
        {
            double kx = found.width / winSize.width;
            double ky = found.height / winSize.height;
            return new Rect((int)Math.Round(found.x + rect.x * kx), (int)Math.Round(found.y + rect.y * ky),
                (int)Math.Round(rect.width * kx), (int)Math.Round(rect.height * ky));
        }

        /// <summary>
        /// The part of the rect inside the frame; null when none is.
        /// </summary>
        private static Rect Clip(Rect rect, Mat mat)
        {
            int x = Math.Max(rect.x, 0);
            int y = Math.Max(rect.y, 0);
            int right = Math.Min(rect.x + rect.width, mat.cols());
            int bottom = Math.Min(rect.y + rect.height, mat.rows());
            return right > x && bottom > y ? new Rect(x, y, right - x, bottom - y) : null;
        }
    }
}
