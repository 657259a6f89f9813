using System;
using System.Drawing;

namespace RTRSP2
{
    public class Sortierbarer_Punkt:IComparable<Sortierbarer_Punkt>
    {
        private int x, y, g;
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

        public Sortierbarer_Punkt(Point p, int g)
        {
            
            X = p.X;
            Y = p.Y;
            G = g;
        }

        public Sortierbarer_Punkt(int x, int y, int g)
        {
            X = x;
            Y = y;
            G = g;
        }

        public int CompareTo(Sortierbarer_Punkt other)
        {
            int diese = this.X + this.Y;
            int andere = other.X + other.Y;
            if (andere == diese)
            {
                if (other.G == G)
                {
                    return this.X - other.X;
                }
                else
                {
                    return this.G - other.G;

                }
            }
            return diese - andere;
        }

        public int G
        {
            get { return g; }
            set { g = value; }
        }
    }
}
