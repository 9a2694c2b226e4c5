// Stand-in for UnityEngine's Matrix4x4 (Unity is not on this machine): column-major 4x4 maths as
// Unity has it, m[row, column], with TRS, inverse and OpenGL-style Perspective.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        [InlineArray(16)]
        struct Cells
        {
            float e;
        }

        Cells m;

        public float this[int row, int column]
        {
            get => m[row + column * 4];
            set => m[row + column * 4] = value;
        }

        public static Matrix4x4 zero => new Matrix4x4();

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 r = new Matrix4x4();
                r[0, 0] = r[1, 1] = r[2, 2] = r[3, 3] = 1;
                return r;
            }
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 cx = q * new Vector3(s.x, 0, 0), cy = q * new Vector3(0, s.y, 0), cz = q * new Vector3(0, 0, s.z);
            Matrix4x4 r = identity;
            r.SetColumn(0, cx);
            r.SetColumn(1, cy);
            r.SetColumn(2, cz);
            r.SetColumn(3, pos);
            r[3, 3] = 1;
            return r;
        }

        // Unity's Matrix4x4.Perspective: camera looks down -z, depth to -1..1.
        public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
        {
            float f = 1f / (float)Math.Tan(fov * Math.PI / 360);
            Matrix4x4 r = new Matrix4x4();
            r[0, 0] = f / aspect;
            r[1, 1] = f;
            r[2, 2] = (zFar + zNear) / (zNear - zFar);
            r[2, 3] = 2 * zFar * zNear / (zNear - zFar);
            r[3, 2] = -1;
            return r;
        }

        public Vector4 GetColumn(int c) => new Vector4(this[0, c], this[1, c], this[2, c], this[3, c]);

        public void SetColumn(int c, Vector4 v)
        {
            this[0, c] = v.x;
            this[1, c] = v.y;
            this[2, c] = v.z;
            this[3, c] = v.w;
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i, j] += a[i, k] * b[k, j];
            return r;
        }

        public static Vector4 operator *(Matrix4x4 a, Vector4 v)
        {
            float[] r = new float[4];
            for (int i = 0; i < 4; i++)
                r[i] = a[i, 0] * v.x + a[i, 1] * v.y + a[i, 2] * v.z + a[i, 3] * v.w;
            return new Vector4(r[0], r[1], r[2], r[3]);
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            Vector4 v = this * new Vector4(p.x, p.y, p.z, 1);
            return new Vector3(v.x, v.y, v.z) / v.w;
        }

        public Vector3 MultiplyPoint3x4(Vector3 p) => this * new Vector4(p.x, p.y, p.z, 1);
        public Vector3 MultiplyVector(Vector3 p) => this * new Vector4(p.x, p.y, p.z, 0);

        public Matrix4x4 transpose
        {
            get
            {
                Matrix4x4 r = new Matrix4x4();
                for (int i = 0; i < 16; i++)
                    r[i / 4, i % 4] = this[i % 4, i / 4];
                return r;
            }
        }

        // Gauss-Jordan with partial pivoting; a singular matrix gives zero, as Unity.
        public Matrix4x4 inverse
        {
            get
            {
                double[,] a = new double[4, 8];
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                        a[i, j] = this[i, j];
                    a[i, i + 4] = 1;
                }
                for (int c = 0; c < 4; c++)
                {
                    int p = c;
                    for (int i = c + 1; i < 4; i++)
                        if (Math.Abs(a[i, c]) > Math.Abs(a[p, c])) p = i;
                    if (Math.Abs(a[p, c]) < 1e-12)
                        return zero;
                    for (int j = 0; j < 8; j++)
                        (a[c, j], a[p, j]) = (a[p, j], a[c, j]);
                    double d = a[c, c];
                    for (int j = 0; j < 8; j++)
                        a[c, j] /= d;
                    for (int i = 0; i < 4; i++)
                    {
                        double f = a[i, c];
                        if (i != c)
                            for (int j = 0; j < 8; j++)
                                a[i, j] -= f * a[c, j];
                    }
                }
                Matrix4x4 r = new Matrix4x4();
                for (int i = 0; i < 16; i++)
                    r[i / 4, i % 4] = (float)a[i / 4, i % 4 + 4];
                return r;
            }
        }
    }
}
