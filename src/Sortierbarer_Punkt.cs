/*
 * A point with a size that sorts by its diagonal X + Y first, then by size, then by X.
 */
using System;
using System.Drawing;

namespace RTRSP2
{
    public class Sortierbarer_Punkt:IComparable<Sortierbarer_Punkt>
    {
        private int x, y, größe;
        public int X
        {
            get { return x; }
            set { x = value; }
        }

        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        public Sortierbarer_Punkt(Point p, int größe)
        {
            
            X = p.X;
            Y = p.Y;
            Größe = größe;
        }

        public Sortierbarer_Punkt(int x, int y, int größe)
        {
            X = x;
            Y = y;
            Größe = größe;
        }

        public int CompareTo(Sortierbarer_Punkt other)
        {
            int diese = this.X + this.Y;
            int andere = other.X + other.Y;
            if (andere == diese)
            {
                if (other.Größe == Größe)
                {
                    // Equal sums and equal sizes order by X: (1,3) comes before (3,1), since 1 − 3
                    // = −2.
                    return this.X - other.X;
                }
                else
                {
                    // Equal sums but different sizes put the smaller size first.
                    return this.Größe - other.Größe;

                }
            }
            // Smaller sums come first: (2,1) with sum 3 precedes (1,3) with sum 4.
            return diese - andere;
        }

        public int Größe
        {
            get { return größe; }
            set { größe = value; }
        }
    }
}
