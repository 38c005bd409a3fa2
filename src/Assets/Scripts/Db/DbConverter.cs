using System;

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
            // Throws on a null value; the parse uses the current culture, so the decimal separator
            // depends on the device locale.
            var strFloat = value.ToString();
            float @float;
            if (float.TryParse(strFloat, out @float))
            {
                return @float;
            }
            return null;
        }
    }
}
