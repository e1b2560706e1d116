using System;
using System.Collections.Generic;

namespace Ixlavio.Common.Geometrie
{
    /// <summary>
    /// Einfache Operationen auf Punkten (mm, Y nach oben). Alle Ergebnispunkte sind neue Objekte.
    /// </summary>
    public static class OperationenPunktS
    {
        /// <summary>
        /// Euklidischer Abstand zweier Punkte in der XY-Ebene.
        /// </summary>
        public static double AbstandZu(this PunktS a, PunktS b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Arithmetisches Mittel der Punkte; null bei null oder leerer Liste.
        /// </summary>
        public static PunktS? MittelPunkt(List<PunktS>? punkte)
        {
            if (punkte == null || punkte.Count == 0)
            {
                return null;
            }
            double x = 0, y = 0, z = 0;
            foreach (PunktS p in punkte)
            {
                x += p.X;
                y += p.Y;
                z += p.Z;
            }
            return new PunktS(x / punkte.Count, y / punkte.Count, z / punkte.Count);
        }

        /// <summary>
        /// Liegt der Punkt im Kreis um die Mitte (Rand eingeschlossen, innerhalb der Toleranz)?
        /// </summary>
        public static bool IstImKreis(this PunktS p, PunktS mitte, double radius)
        {
            return AbstandZu(p, mitte) <= radius + PunktS.Toleranz;
        }

        /// <summary>
        /// Neuer Punkt mit auf die angegebenen Nachkommastellen gerundeten Koordinaten; der Punkt selbst bleibt unverändert.
        /// </summary>
        public static PunktS Round(this PunktS p, int stellen)
        {
            return new PunktS(Math.Round(p.X, stellen), Math.Round(p.Y, stellen), Math.Round(p.Z, stellen));
        }

        /// <summary>
        /// Lotfußpunkt von p auf die unbegrenzte Gerade durch a und b (nicht auf die Strecke beschränkt).
        /// Bei a == b eine Kopie von a.
        /// </summary>
        public static PunktS LotFussPunktAufLinie(PunktS p, PunktS a, PunktS b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double laenge2 = dx * dx + dy * dy;
            if (Math.Sqrt(laenge2) <= PunktS.Toleranz)
            {
                return new PunktS(a);
            }
            double t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / laenge2;
            return new PunktS(a.X + t * dx, a.Y + t * dy);
        }

        /// <summary>
        /// Liegt p auf der geschlossenen Strecke [a, b], d. h. ist sein Abstand zur Strecke höchstens <see cref="PunktS.Toleranz"/>?
        /// </summary>
        public static bool AufLinie(PunktS p, PunktS a, PunktS b)
        {
            return AbstandZuStrecke(p, a, b) <= PunktS.Toleranz;
        }

        /// <summary>
        /// Punkt auf der unbegrenzten Geraden durch a und b, der von p1 und p2 gleich weit entfernt ist
        /// (Schnitt mit der Mittelsenkrechten von p1 p2); null, wenn es keinen eindeutigen solchen Punkt gibt.
        /// </summary>
        public static PunktS? GetAequidistantPunktAufLinie(PunktS p1, PunktS p2, PunktS a, PunktS b)
        {
            double ux = p2.X - p1.X;
            double uy = p2.Y - p1.Y;
            double vx = b.X - a.X;
            double vy = b.Y - a.Y;
            double lu = Math.Sqrt(ux * ux + uy * uy);
            double lv = Math.Sqrt(vx * vx + vy * vy);
            // Nenner normiert: Kosinus des Winkels zwischen ab und p1p2; ~0 heißt ab parallel zur Mittelsenkrechten.
            if (lu <= PunktS.Toleranz || lv <= PunktS.Toleranz || Math.Abs(vx * ux + vy * uy) / (lu * lv) <= 1e-12)
            {
                return null;
            }
            // X·u = M·u mit M = Mitte von p1 p2, also t = (M − a)·u / (v·u).
            double mx = (p1.X + p2.X) / 2 - a.X;
            double my = (p1.Y + p2.Y) / 2 - a.Y;
            double t = (mx * ux + my * uy) / (vx * ux + vy * uy);
            return new PunktS(a.X + t * vx, a.Y + t * vy);
        }

        /// <summary>
        /// Abstand von p zur Strecke [a, b].
        /// </summary>
        internal static double AbstandZuStrecke(PunktS p, PunktS a, PunktS b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double laenge2 = dx * dx + dy * dy;
            double t = laenge2 > 0 ? ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / laenge2 : 0;
            t = Math.Max(0, Math.Min(1, t));
            double fx = a.X + t * dx - p.X;
            double fy = a.Y + t * dy - p.Y;
            return Math.Sqrt(fx * fx + fy * fy);
        }
    }
}
