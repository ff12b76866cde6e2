// Stand-in for Unity's Mathf (float maths helpers).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        /// <summary>Rounds to the nearest integer; a .5 goes to the even one, as Unity's does.</summary>
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }
    }
}
