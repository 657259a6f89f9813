/*
 * Float 2D vector whose operators +, - and * return new instances, while setze and add change the
 * instance itself.
 */
using System;
using System.Drawing;

namespace RTRSP2
{
    /// <summary>
    /// Ein zweidimensionaler Vektor für Pixel- und Feldkoordinaten.
    /// </summary>
    public class Vector
    {
        public float X;
        public float Y;

        public Vector()
        {
        }

        public Vector(float x, float y)
        {
            X = x;
            Y = y;
        }

        public Vector(Point punkt)
            : this(punkt.X, punkt.Y)
        {
        }

        public static Vector operator +(Vector a, Vector b)
        {
            return new Vector(a.X + b.X, a.Y + b.Y);
        }

        public static Vector operator -(Vector a, Vector b)
        {
            return new Vector(a.X - b.X, a.Y - b.Y);
        }

        public static Vector operator *(Vector a, float faktor)
        {
            return new Vector(a.X * faktor, a.Y * faktor);
        }

        public static Vector operator *(float faktor, Vector a)
        {
            return a * faktor;
        }

        /// <summary>
        /// Gibt die Länge des Vektors zurück.
        /// </summary>
        public float betrag()
        {
            // Euclidean length, for example (3, 4) gives 5.
            return (float)Math.Sqrt(X * X + Y * Y);
        }

        /// <summary>
        /// Rundet beide Koordinaten ab.
        /// </summary>
        public Vector abrunden()
        {
            // Floor rounds toward negative infinity, so (-1.5, 2.7) becomes (-2, 2).
            return new Vector((float)Math.Floor(X), (float)Math.Floor(Y));
        }

        public Point toPoint()
        {
            // The int cast truncates toward zero, so (-1.5, 2.7) becomes (-1, 2); abrunden first
            // gives floor behaviour for negative values.
            return new Point((int)X, (int)Y);
        }

        public void setze(Vector v)
        {
            X = v.X;
            Y = v.Y;
        }

        /// <summary>
        /// Changes this vector in place, whereas operator + leaves both operands unchanged.
        /// </summary>
        public void add(Vector v)
        {
            X += v.X;
            Y += v.Y;
        }
    }
}
