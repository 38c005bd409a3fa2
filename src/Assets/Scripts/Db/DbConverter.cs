using System;
using System.Globalization;

namespace Assets.Scripts.Db
{
    public static class DbConverter
    {
        /// <summary>
        /// Only a boxed long counts; int and other types give null.
        /// </summary>
        public static Nullable<long> GetNullLong(this object value)
        {
            if (value is long)
            {
                return (long)value;
            }
            return null;
        }

        public static Nullable<float> GetNullFloat(this object value)
        {
            // The text and the parse use the invariant culture, so a point is the decimal separator
            // whatever the device locale.
            var strFloat = Convert.ToString(value, CultureInfo.InvariantCulture);
            float @float;
            if (float.TryParse(strFloat, NumberStyles.Float, CultureInfo.InvariantCulture, out @float))
            {
                return @float;
            }
            return null;
        }
    }
}
