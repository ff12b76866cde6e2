// Stand-in for Unity's Quaternion (rotation value type; Euler angles in degrees, Z then X then Y).
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        private const float Deg2Rad = (float)(Math.PI / 180.0);

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        /// <summary>Rotation by euler.z about Z, then euler.x about X, then euler.y about Y.</summary>
        public static Quaternion Euler(Vector3 euler)
        {
            Quaternion qx = Axis(euler.x, 1f, 0f, 0f);
            Quaternion qy = Axis(euler.y, 0f, 1f, 0f);
            Quaternion qz = Axis(euler.z, 0f, 0f, 1f);
            return Multiply(Multiply(qy, qx), qz);
        }

        /// <summary>The angles Euler would take to give this rotation, each in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get
            {
                double sinX = 2.0 * (w * x - y * z);
                double ax;
                double ay;
                double az;
                if (Math.Abs(sinX) >= 0.99999)
                {
                    // Looking straight up or down: Y and Z turn about the same axis, so Z is taken as 0.
                    ax = Math.Sign(sinX) * Math.PI / 2.0;
                    ay = Math.Atan2(2.0 * (w * y - x * z), 1.0 - 2.0 * (y * y + z * z));
                    az = 0.0;
                }
                else
                {
                    ax = Math.Asin(sinX);
                    ay = Math.Atan2(2.0 * (w * y + x * z), 1.0 - 2.0 * (x * x + y * y));
                    az = Math.Atan2(2.0 * (w * z + x * y), 1.0 - 2.0 * (x * x + z * z));
                }
                return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
            }
            set
            {
                this = Euler(value);
            }
        }

        private static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            double half = degrees * Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        private static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        private static float Degrees(double radians)
        {
            double d = radians * 180.0 / Math.PI % 360.0;
            if (d < 0.0)
            {
                d += 360.0;
            }
            if (d >= 359.99995)
            {
                d = 0.0;
            }
            return (float)d;
        }
    }
}
