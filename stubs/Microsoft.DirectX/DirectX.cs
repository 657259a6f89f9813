// Platzhalter für Managed DirectX (Microsoft.DirectX): Managed DirectX gibt es nur unter Windows,
// und kein Paketserver bietet es an. Dies ist kein Renderer, sondern nur ein schlichter Ersatz
// mit genau den Typen und Mitgliedern, die src/DirectX_Spielfeld.cs benutzt.
using System;

namespace Microsoft.DirectX
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float valueX, float valueY, float valueZ)
        {
            X = valueX;
            Y = valueY;
            Z = valueZ;
        }
    }

    /// <summary>4×4-Matrix in Zeilenvektor-Konvention wie bei Direct3D (v' = v * M).</summary>
    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        internal static Matrix Einheitsmatrix()
        {
            Matrix m = new Matrix();
            m.M11 = m.M22 = m.M33 = m.M44 = 1f;
            return m;
        }

        public void Translate(float x, float y, float z)
        {
            this = Einheitsmatrix();
            M41 = x;
            M42 = y;
            M43 = z;
        }

        public void RotateZ(float angle)
        {
            this = Einheitsmatrix();
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);
            M11 = cos;
            M12 = sin;
            M21 = -sin;
            M22 = cos;
        }

        public void Scale(float x, float y, float z)
        {
            this = Einheitsmatrix();
            M11 = x;
            M22 = y;
            M33 = z;
        }

        public static Matrix operator *(Matrix left, Matrix right)
        {
            Matrix r;
            r.M11 = left.M11 * right.M11 + left.M12 * right.M21 + left.M13 * right.M31 + left.M14 * right.M41;
            r.M12 = left.M11 * right.M12 + left.M12 * right.M22 + left.M13 * right.M32 + left.M14 * right.M42;
            r.M13 = left.M11 * right.M13 + left.M12 * right.M23 + left.M13 * right.M33 + left.M14 * right.M43;
            r.M14 = left.M11 * right.M14 + left.M12 * right.M24 + left.M13 * right.M34 + left.M14 * right.M44;

            r.M21 = left.M21 * right.M11 + left.M22 * right.M21 + left.M23 * right.M31 + left.M24 * right.M41;
            r.M22 = left.M21 * right.M12 + left.M22 * right.M22 + left.M23 * right.M32 + left.M24 * right.M42;
            r.M23 = left.M21 * right.M13 + left.M22 * right.M23 + left.M23 * right.M33 + left.M24 * right.M43;
            r.M24 = left.M21 * right.M14 + left.M22 * right.M24 + left.M23 * right.M34 + left.M24 * right.M44;

            r.M31 = left.M31 * right.M11 + left.M32 * right.M21 + left.M33 * right.M31 + left.M34 * right.M41;
            r.M32 = left.M31 * right.M12 + left.M32 * right.M22 + left.M33 * right.M32 + left.M34 * right.M42;
            r.M33 = left.M31 * right.M13 + left.M32 * right.M23 + left.M33 * right.M33 + left.M34 * right.M43;
            r.M34 = left.M31 * right.M14 + left.M32 * right.M24 + left.M33 * right.M34 + left.M34 * right.M44;

            r.M41 = left.M41 * right.M11 + left.M42 * right.M21 + left.M43 * right.M31 + left.M44 * right.M41;
            r.M42 = left.M41 * right.M12 + left.M42 * right.M22 + left.M43 * right.M32 + left.M44 * right.M42;
            r.M43 = left.M41 * right.M13 + left.M42 * right.M23 + left.M43 * right.M33 + left.M44 * right.M43;
            r.M44 = left.M41 * right.M14 + left.M42 * right.M24 + left.M43 * right.M34 + left.M44 * right.M44;
            return r;
        }
    }

    public class DirectXException : Exception
    {
        public int ErrorCode { get; set; }
        public string ErrorString { get; set; }
    }
}
