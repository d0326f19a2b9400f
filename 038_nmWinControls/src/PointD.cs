namespace nmWinControls
{
    /// <summary>
    /// A point with double coordinates: a tracker's value, minimum and maximum on both axes.
    /// </summary>
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>True when neither coordinate is below the bound's.</summary>
        public bool CheckMinBound(PointD min)
        {
            return X >= min.X && Y >= min.Y;
        }

        /// <summary>True when neither coordinate is above the bound's.</summary>
        public bool CheckMaxBound(PointD max)
        {
            return X <= max.X && Y <= max.Y;
        }

        public static bool operator ==(PointD p1, PointD p2)
        {
            return p1.X == p2.X && p1.Y == p2.Y;
        }

        public static bool operator !=(PointD p1, PointD p2)
        {
            return !(p1 == p2);
        }

        public override bool Equals(object obj)
        {
            return obj is PointD && this == (PointD)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }
    }
}
