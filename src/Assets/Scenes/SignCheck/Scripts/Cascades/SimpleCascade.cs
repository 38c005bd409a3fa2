using System;
using System.Collections.Generic;
using System.Threading;
using OpenCVForUnity;

namespace Assets.Scenes.SignCheck.Scripts.Cascades
{
    /// <summary>
    /// What a cascade found: counters, the extremum line of the 2000 note and the averaged colours of the
    /// 200 note, written by the detector's thread under the mutexes and read by the scene.
    /// </summary>
    public class SimpleCascade
    {
        public string Name;
        /// <summary>
        /// The note position this cascade belongs to.
        /// </summary>
        public BanknotePosition BanknotePosition;
        public List<AveredgeColor> AveredgeColors;
        /// <summary>
        /// The note is turned by 180°: its digits are read by the reverse finder.
        /// </summary>
        public bool IsReverseCascade;
        public List<InsideCascade> InsideCascades = new List<InsideCascade>();
        public int FindCount;
        public int NotFindCount;
        public DateTime? LastFindTime;
        /// <summary>
        /// Place of the moving line as a fraction of the measured zone; -100 when not found.
        /// </summary>
        public double ExtremumPos = -100;
        public Point ExtremumStartPoint;
        public Point ExtremumEndPoint;
        public Mutex ExtremumPosMutex = new Mutex();
        public ExtremumFindFunction ExtremumFindFunction;
    }

    /// <summary>
    /// A cascade searched inside the rect its parent found; CascadePosition is in the parent's window.
    /// </summary>
    public class InsideCascade
    {
        public HogCascade Cascade;
        public Rect CascadePosition;
        public Size PreferedSize;
    }

    public enum ExtremumFindFunction
    {
        RGB_GminusB_Value
    }

    public enum SignCheckResult
    {
        NotComplete,
        Accept,
        NotAccept
    }

    public class RGB
    {
        public double R;
        public double G;
        public double B;
    }

    public class Lab
    {
        public double L;
        public double A;
        public double B;
    }
}
