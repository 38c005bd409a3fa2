/*
 * Turns the device accelerometer into two tilt angles and a raw z reading, each smoothed over the
 * last four frames. Setting IsPlay to true clears the sample lists and records the current
 * acceleration as the zero point. Update then takes one sample per frame while playing and
 * publishes the moving averages in the public fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public class AccelerometerInput : MonoBehaviour
    {
        /// <summary>
        /// Window size of the moving average; with 4, the fifth sample pushes out the oldest.
        /// </summary>
        const int avCount = 4;

        private List<float> RotXList = new List<float>();
        private List<float> RotYList = new List<float>();
        private List<float> RotZList = new List<float>();

        public float AveregeRotX;
        public float AveregeRotY;
        public float AveregeZ;

        private Vector3 StartAccelerometerPosition = new Vector3();

        private bool isPlay = false;

        public bool IsPlay
        {
            get { return isPlay; }
            set
            {
                if (isPlay == value)
                    return;
                isPlay = value;
                if (isPlay)
                {
                    // Fresh lists make the averages restart from the first sample after the new
                    // zero point, without older readings mixed in.
                    RotXList = new List<float>();
                    RotYList = new List<float>();
                    RotZList = new List<float>();
                    // Called only after isPlay is set, because InitStartValue captures the zero
                    // point only while playing.
                    InitStartValue();
                }
                  
            }
        }

        /// <summary>
        /// Определяет значения изогнутости сгиба по осям.
        /// </summary>
        public void InitStartValue()
        {
            // When stopped, the call keeps the previous zero point.
            if (IsPlay)
            {
                StartAccelerometerPosition = Input.acceleration;
            }
        }

        // Use this for initialization
        void Start()
        {
            IsPlay = false;
        }

        float GetAccelerometerRotX()
        {
            var acceleration = Input.acceleration;

            float value = acceleration.y;

            if (acceleration.z < 0)
            {
                value = value - StartAccelerometerPosition.y;
            }
            else
            {
                // When z is zero or positive, the reading becomes -2 - y - start.y; e.g. y = -0.9
                // and start.y = 0 give -1.1, which is clamped to -0.75, doubled and scaled to
                // -67.5.
                value = -1 - (1 + value) - StartAccelerometerPosition.y;
            }

            // The clamp to ±0.75, the doubling and the ×45 map the value into -67.5..67.5; e.g.
            // 0.1 gives 0.2, then 9.
            var preValue = value > 0.75f ? 0.75f :
                                value < -0.75f ? -0.75f :
                                value;

            preValue *= 2;

            float rotMidValue = preValue * 45;

            return rotMidValue;
        }

        float GetAccelerometerRotY()
        {
            var acceleration = Input.acceleration;

            float value = acceleration.x - StartAccelerometerPosition.x;

            var preValue = value > 0.75f ? 0.75f :
                                value < -0.75f ? -0.75f :
                                value;

            preValue *= 2;

            // The minus sign inverts the result: a shift of +0.2 from the zero point gives -18.
            float rotMidValue = -preValue * 45;
            return rotMidValue;
        }

        float GetAccelerometerZ()
        {
            var acceleration = Input.acceleration;

            float value = acceleration.z;
            return value;
        }


        // Update is called once per frame
        void Update()
        {
            if (!IsPlay)
                return;

            RotXList.Add(GetAccelerometerRotX());
            if(RotXList.Count > avCount)
                RotXList.Remove(RotXList[0]);
            // The list holds at least one sample after the Add, so the division never divides by
            // zero.
            AveregeRotX = RotXList.Sum(obj => obj) / RotXList.Count;

            RotYList.Add(GetAccelerometerRotY());
            if (RotYList.Count > avCount)
                RotYList.Remove(RotYList[0]);
            AveregeRotY = RotYList.Sum(obj => obj) / RotYList.Count;

            RotZList.Add(GetAccelerometerZ());
            if (RotZList.Count > avCount)
                RotZList.Remove(RotZList[0]);
            AveregeZ = RotZList.Sum(obj => obj) / RotZList.Count;
        }
    }
}
