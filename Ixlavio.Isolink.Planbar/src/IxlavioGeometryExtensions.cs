/*
 * Converts points between System.Drawing PointF and PunktS, singly and as collections. Conversion
 * to PunktS sets the third coordinate to 0. Conversion back drops it and casts X and Y to float.
 */
using Ixlavio.Common.Geometrie;
using System.Collections.Generic;
using System.Drawing;

namespace Ixlavio.Isolink.Planbar {
    public static class IxlavioGeometryExtensions {

        public static PunktS ToPunktS(this PointF punkt) {
            return new PunktS(punkt.X, punkt.Y, 0);
        }

        public static PointF ToPointF(this PunktS punkt) {
            return new PointF((float)punkt.X, (float)punkt.Y);
        }

        public static List<PunktS> ToListPunktS(this PointF[] punkte) {
            var erg = new List<PunktS>();
            foreach (PointF punkt in punkte) {
                erg.Add(ToPunktS(punkt));
            }
            return erg;
        }
        /// <summary>
        /// The array has the list's length and order; an empty list gives an empty array.
        /// </summary>
        public static PointF[] ToListPointF(this List<PunktS> punkte) {
            var erg = new PointF[punkte.Count];
            for (int i = 0; i < punkte.Count; i++) {
                erg[i] = (ToPointF(punkte[i]));
            }

            return erg;
        }
    }
}
