/*
 * Mutable point whose equality and ordering treat coordinates as equal when they differ by at most
 * the static, settable Toleranz. Equals checks each coordinate against Toleranz, and CompareTo
 * orders by X, then Y, then Z, falling through to the next coordinate only when the current ones
 * lie within Toleranz. The equality and comparison operators route through these two methods.
 */
using System;
using System.Runtime.Serialization;

namespace Ixlavio.Common.Geometrie
{
    /// <summary>
    /// Veränderlicher Punkt in mm (X nach rechts, Y nach oben, Z immer 0).
    /// Gleichheit und Ordnung (X, dann Y, dann Z) gelten innerhalb von <see cref="Toleranz"/>.
    /// </summary>
    [DataContract]
    public class PunktS : IEquatable<PunktS>, IComparable<PunktS>, IComparable
    {
        /// <summary>
        /// Toleranz für Vergleiche von Koordinaten und Abständen in mm.
        /// </summary>
        public static double Toleranz { get; set; } = 1e-8;

        [DataMember]
        public double X { get; set; }

        [DataMember]
        public double Y { get; set; }

        [DataMember]
        public double Z { get; set; }

        public PunktS()
        {
        }

        /// <summary>
        /// Two-coordinate points get Z = 0.
        /// </summary>
        public PunktS(double x, double y) : this(x, y, 0)
        {
        }

        public PunktS(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Kopie eines Punktes.
        /// </summary>
        public PunktS(PunktS muster) : this(muster.X, muster.Y, muster.Z)
        {
        }

        public bool Equals(PunktS other)
        {
            // With Toleranz 1e-8, (1; 2; 0) equals (1.000000005; 2; 0), but not (1.00000002; 2;
            // 0).
            return other is not null && Math.Abs(X - other.X) <= Toleranz
                && Math.Abs(Y - other.Y) <= Toleranz && Math.Abs(Z - other.Z) <= Toleranz;
        }

        public override bool Equals(object obj) => Equals(obj as PunktS);

        public override int GetHashCode()
        {
            return Math.Round(X, 6).GetHashCode() ^ (Math.Round(Y, 6).GetHashCode() * 397) ^ Math.Round(Z, 6).GetHashCode();
        }

        public int CompareTo(PunktS other)
        {
            if (other is null)
            {
                return 1;
            }
            // Example: X values 1 and 1.000000005 lie within Toleranz, so the Y values decide. If
            // X, Y and Z all lie within Toleranz, the result is 0, which agrees with Equals.
            if (Math.Abs(X - other.X) > Toleranz)
            {
                return X.CompareTo(other.X);
            }
            if (Math.Abs(Y - other.Y) > Toleranz)
            {
                return Y.CompareTo(other.Y);
            }
            return Math.Abs(Z - other.Z) > Toleranz ? Z.CompareTo(other.Z) : 0;
        }

        int IComparable.CompareTo(object obj) => CompareTo(obj as PunktS);

        /// <summary>
        /// ReferenceEquals covers two nulls. A null on the left with a point on the right gives
        /// false, and a null on the right reaches Equals, which returns false.
        /// </summary>
        public static bool operator ==(PunktS a, PunktS b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));

        public static bool operator !=(PunktS a, PunktS b) => !(a == b);

        public static bool operator <(PunktS a, PunktS b) => Comparer(a, b) < 0;

        public static bool operator >(PunktS a, PunktS b) => Comparer(a, b) > 0;

        public static bool operator <=(PunktS a, PunktS b) => Comparer(a, b) <= 0;

        public static bool operator >=(PunktS a, PunktS b) => Comparer(a, b) >= 0;

        /// <summary>
        /// Null sorts before any point, and two nulls compare as 0. This matches CompareTo, which
        /// returns 1 for a null argument.
        /// </summary>
        private static int Comparer(PunktS a, PunktS b) => a is null ? (b is null ? 0 : -1) : a.CompareTo(b);

        public override string ToString() => $"({X}; {Y}; {Z})";
    }
}
