using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Ixlavio.Common.Geometrie
{
    /// <summary>
    /// Operationen auf Polygonen (mm, Y nach oben). Ringe dürfen offen oder geschlossen sein und beliebig drehen;
    /// Aussparungen gelten als Vereinigung und dürfen sich überlappen und über den Rand reichen.
    /// Alle Ergebnisse sind neue Objekte; die Eingaben bleiben unverändert (außer bei <see cref="FuegePunktHinzu"/>
    /// und <see cref="FuegeAussparungHinzu"/>).
    /// </summary>
    public static class OperationenPolygonS
    {
        /// <summary>
        /// Nachkommastellen für Clipper2 (Raster 1e-8 mm).
        /// </summary>
        private const int Praezision = 8;

        /// <summary>
        /// Flächen bis zu diesem Wert in mm² gelten als leer.
        /// </summary>
        private const double FlaechenToleranz = 1e-6;

        /// <summary>
        /// Achsparalleler Begrenzungskasten.
        /// </summary>
        private struct Kasten
        {
            public double MinX, MinY, MaxX, MaxY;
        }

        #region Einfache Operationen

        /// <summary>
        /// Linke untere Ecke des Begrenzungskastens des äußeren Rings; (0, 0) für ein leeres Polygon.
        /// </summary>
        public static PunktS MinPunktBegrenzungsKasten(this PolygonS p)
        {
            if (p.Punkte.Count == 0)
            {
                return new PunktS();
            }
            Kasten k = GetKasten(p.Punkte);
            return new PunktS(k.MinX, k.MinY);
        }

        /// <summary>
        /// Rechte obere Ecke des Begrenzungskastens des äußeren Rings; (0, 0) für ein leeres Polygon.
        /// </summary>
        public static PunktS MaxPunktBegrenzungsKasten(this PolygonS p)
        {
            if (p.Punkte.Count == 0)
            {
                return new PunktS();
            }
            Kasten k = GetKasten(p.Punkte);
            return new PunktS(k.MaxX, k.MaxY);
        }

        /// <summary>
        /// Nettofläche in mm² (äußerer Ring abzüglich der Vereinigung der Aussparungen), immer ≥ 0.
        /// Wirft nie, auch nicht für leere, entartete oder sich selbst schneidende Polygone.
        /// </summary>
        public static double Flaeche(PolygonS p)
        {
            if (p == null || AnzahlEcken(p.Punkte) < 3)
            {
                return 0;
            }
            return Math.Abs(Moment(NettoRegion(p), p.Punkte[0].X, p.Punkte[0].Y, out _, out _));
        }

        /// <summary>
        /// Flächenschwerpunkt der Nettofläche. Bei Fläche 0 das Mittel der Ecken, bei leerem Polygon (0, 0). Wirft nie.
        /// </summary>
        public static PunktS SchwerPunkt(this PolygonS p)
        {
            if (p == null || p.Punkte.Count == 0)
            {
                return new PunktS();
            }
            // Bezug auf den ersten Punkt, damit große Koordinaten die Summen nicht verfälschen.
            double rx = p.Punkte[0].X, ry = p.Punkte[0].Y;
            double flaeche = Moment(NettoRegion(p), rx, ry, out double mx, out double my);
            if (AnzahlEcken(p.Punkte) >= 3 && Math.Abs(flaeche) > FlaechenToleranz)
            {
                return new PunktS(rx + mx / flaeche, ry + my / flaeche);
            }
            return OperationenPunktS.MittelPunkt(p.Punkte.Distinct().ToList()) ?? new PunktS();
        }

        /// <summary>
        /// Arithmetisches Mittel der verschiedenen Ecken des äußeren Rings (ohne wiederholten Schlusspunkt);
        /// null für ein leeres Polygon. Nicht der Flächenschwerpunkt.
        /// </summary>
        public static PunktS? MittelPunkt(PolygonS p)
        {
            return OperationenPunktS.MittelPunkt(p.Punkte.Distinct().ToList());
        }

        /// <summary>
        /// Drehsinn a → b → c: kollinear, wenn b höchstens <see cref="PunktS.Toleranz"/> von der Geraden ac entfernt ist;
        /// sonst Linksdrehung = gegen den Uhrzeigersinn.
        /// </summary>
        public static Orientierung GetOrientierung(PunktS a, PunktS b, PunktS c)
        {
            double kreuz = GetKollinearFaktor(a, b, c);
            double laenge = OperationenPunktS.AbstandZu(a, c);
            if (laenge <= PunktS.Toleranz || Math.Abs(kreuz) / laenge <= PunktS.Toleranz)
            {
                return Orientierung.Kollinear;
            }
            return kreuz > 0 ? Orientierung.GegenUhrzeigersinn : Orientierung.ImUhrzeigersinn;
        }

        /// <summary>
        /// Drehsinn des äußeren Rings nach dem Vorzeichen seiner Fläche (gleiche Konvention wie <see cref="GetOrientierung"/>);
        /// kollinear, wenn die mittlere Breite (2 · Fläche / Umfang) höchstens <see cref="PunktS.Toleranz"/> ist.
        /// </summary>
        public static Orientierung Drehsinn(PolygonS p)
        {
            List<PunktS> ring = p.Punkte.GetRange(0, AnzahlEcken(p.Punkte));
            double flaeche = SignierteFlaeche(ring);
            if (2 * Math.Abs(flaeche) <= PunktS.Toleranz * Umfang(ring))
            {
                return Orientierung.Kollinear;
            }
            return flaeche > 0 ? Orientierung.GegenUhrzeigersinn : Orientierung.ImUhrzeigersinn;
        }

        /// <summary>
        /// Vorzeichenbehaftetes Kreuzprodukt (b − a) × (c − a) in mm², also die doppelte Dreiecksfläche; positiv gegen den Uhrzeigersinn.
        /// </summary>
        public static double GetKollinearFaktor(PunktS a, PunktS b, PunktS c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        /// <summary>
        /// Gleichmäßig verteilte Punkte auf dem Kreisbogen von startGrad bis endGrad einschließlich (0° = +X, positiv gegen den Uhrzeigersinn).
        /// Ein Punkt ergibt nur den Startpunkt.
        /// </summary>
        public static List<PunktS> TeilKreisAlsPolygon(double radius, PunktS mitte, double startGrad, double endGrad, int anzahlPunkte)
        {
            var punkte = new List<PunktS>();
            for (int i = 0; i < anzahlPunkte; i++)
            {
                double grad = anzahlPunkte == 1 ? startGrad : startGrad + i * (endGrad - startGrad) / (anzahlPunkte - 1);
                double bogen = grad * Math.PI / 180;
                punkte.Add(new PunktS(mitte.X + radius * Math.Cos(bogen), mitte.Y + radius * Math.Sin(bogen)));
            }
            return punkte;
        }

        /// <summary>
        /// Liegt der Punkt innerhalb der Toleranz auf einer Kante des äußeren Rings oder einer Aussparung?
        /// </summary>
        public static bool IstPunktAmRand(PolygonS p, PunktS pt)
        {
            return Lage(p.Punkte, pt) == 0 || p.Aussparungen.Any(loch => Lage(loch.Punkte, pt) == 0);
        }

        /// <summary>
        /// Fügt eine Kopie des Punktes in die erste Kante des äußeren Rings ein, auf der er liegt
        /// (bei offenem Ring auch die Schlusskante). Keine Änderung, wenn er schon eine Ecke ist oder auf keiner Kante liegt.
        /// </summary>
        public static void FuegePunktHinzu(PolygonS p, PunktS pt)
        {
            List<PunktS> punkte = p.Punkte;
            if (punkte.Contains(pt))
            {
                return;
            }
            for (int i = 0; i + 1 < punkte.Count; i++)
            {
                if (OperationenPunktS.AufLinie(pt, punkte[i], punkte[i + 1]))
                {
                    punkte.Insert(i + 1, new PunktS(pt));
                    return;
                }
            }
            if (punkte.Count >= 2 && p.IstOffen() && OperationenPunktS.AufLinie(pt, punkte[punkte.Count - 1], punkte[0]))
            {
                punkte.Add(new PunktS(pt));
            }
        }

        /// <summary>
        /// Liegt der Punkt im äußeren Ring (Rand eingeschlossen) und in keiner Aussparung (deren Rand gehört zur Aussparung)?
        /// </summary>
        public static bool Beinhaltet(PolygonS p, PunktS pt)
        {
            if (Lage(p.Punkte, pt) < 0)
            {
                return false;
            }
            foreach (PolygonS loch in p.Aussparungen)
            {
                if (Lage(loch.Punkte, pt) >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Summe der Längen von <see cref="NettoStreckenAbschnitteHorizontal"/>.
        /// </summary>
        public static double NettoStreckeHorizontal(PolygonS p, double y)
        {
            return NettoStreckenAbschnitteHorizontal(p, y).Sum(l => l.Punkt2!.X - l.Punkt1!.X);
        }

        /// <summary>
        /// Teile der Waagerechten in Höhe y, die im äußeren Ring und außerhalb aller Aussparungen liegen,
        /// von links nach rechts, jeweils mit Punkt1.X &lt; Punkt2.X und Y genau y. Ecken auf der Höhe zählen halboffen
        /// (eine Kante trifft y, wenn genau einer ihrer Endpunkte über y liegt). Teile kürzer als die Toleranz entfallen,
        /// sich berührende Teile werden zusammengefasst.
        /// </summary>
        public static List<LinieS> NettoStreckenAbschnitteHorizontal(PolygonS p, double y)
        {
            var ergebnis = new List<LinieS>();
            var aussen = new List<(double Von, double Bis)>();
            var xs = new List<double>();
            Intervalle(p.Punkte, y, aussen, xs);
            if (aussen.Count == 0)
            {
                return ergebnis;
            }
            var loecher = new List<(double Von, double Bis)>();
            foreach (PolygonS loch in p.Aussparungen)
            {
                Intervalle(loch.Punkte, y, loecher, xs);
            }
            loecher.Sort((a, b) => a.Von.CompareTo(b.Von));

            double tol = PunktS.Toleranz;
            foreach ((double von, double bis) in aussen)
            {
                double start = von;
                foreach ((double lochVon, double lochBis) in loecher)
                {
                    if (lochVon >= bis)
                    {
                        break;
                    }
                    if (lochBis <= start)
                    {
                        continue;
                    }
                    Anhaengen(ergebnis, start, lochVon, y, tol);
                    start = lochBis;
                }
                Anhaengen(ergebnis, start, bis, y, tol);
            }
            return ergebnis;
        }

        /// <summary>
        /// Kürzeste lichte Randabstände des äußeren Rings: X = min(links, rechts), Y = min(oben, unten);
        /// <see cref="double.MaxValue"/> auf einer Achse ohne Rand. Der Punkt darf auch außerhalb liegen.
        /// </summary>
        public static PunktS MindestRandAbstaende(PolygonS p, PunktS pt)
        {
            return new PunktS(
                Math.Min(RandAbstand(p, pt, Richtung.Links, false), RandAbstand(p, pt, Richtung.Rechts, false)),
                Math.Min(RandAbstand(p, pt, Richtung.Oben, false), RandAbstand(p, pt, Richtung.Unten, false)));
        }

        /// <summary>
        /// Abstand ≥ 0 vom Punkt in Richtung r bis zum nächsten Treffer einer Kante des äußeren Rings
        /// (mit Aussparungen auch deren Kanten); Berühren einer Ecke und Verlauf entlang einer Kante zählen.
        /// Kein Treffer: <see cref="double.MaxValue"/>.
        /// </summary>
        /// <exception cref="ArgumentException">r ist <see cref="Richtung.Keine"/>.</exception>
        public static double RandAbstand(PolygonS p, PunktS pt, Richtung r, bool mitAussparungen)
        {
            return Strahl(p, pt, r, mitAussparungen, false);
        }

        /// <summary>
        /// Wie <see cref="RandAbstand"/>, aber bis zum entferntesten Treffer auf dem Strahl. Kein Treffer: 0.
        /// </summary>
        /// <exception cref="ArgumentException">r ist <see cref="Richtung.Keine"/>.</exception>
        public static double MaxRandAbstand(PolygonS p, PunktS pt, Richtung r, bool mitAussparungen)
        {
            return Strahl(p, pt, r, mitAussparungen, true);
        }

        #endregion

        #region Flächenoperationen

        /// <summary>
        /// Schnittfläche der äußeren Ringe als neues, offenes Polygon gegen den Uhrzeigersinn (Aussparungen der
        /// Eingaben bleiben unberücksichtigt; eine vom Schnitt umschlossene Lücke wird Aussparung).
        /// Bei mehreren Teilen das größte.
        /// </summary>
        /// <exception cref="InvalidOperationException">Die Ringe überlappen sich nicht.</exception>
        public static PolygonS UeberlappeMit(PolygonS a, PolygonS b)
        {
            var clipper = new ClipperD(Praezision);
            clipper.AddSubject(Pfad(a.Punkte));
            clipper.AddClip(Pfad(b.Punkte));
            var baum = new PolyTreeD();
            clipper.Execute(ClipType.Intersection, FillRule.NonZero, baum);

            PolyPathD? groesstes = null;
            double maxFlaeche = FlaechenToleranz;
            for (int i = 0; i < baum.Count; i++)
            {
                double flaeche = Math.Abs(Clipper.Area(baum[i].Polygon!));
                if (flaeche > maxFlaeche)
                {
                    maxFlaeche = flaeche;
                    groesstes = baum[i];
                }
            }
            if (groesstes == null)
            {
                throw new InvalidOperationException("Die Polygone überlappen sich nicht.");
            }
            var ergebnis = new PolygonS(Punkte(groesstes.Polygon!));
            for (int i = 0; i < groesstes.Count; i++)
            {
                ergebnis.Aussparungen.Add(new PolygonS(Punkte(groesstes[i].Polygon!)));
            }
            return ergebnis;
        }

        /// <summary>
        /// Ist die Aussparung brauchbar (mindestens 3 verschiedene Ecken, Fläche &gt; 0) und überlappt sie den äußeren Ring
        /// des Polygons mit einer Fläche &gt; 0? Eine Aussparung, die über den Rand reicht, gilt als gültig.
        /// </summary>
        public static bool IstAussparungGueltig(PolygonS p, PolygonS loch)
        {
            PathD pfad = Pfad(loch.Punkte);
            if (loch.Punkte.Distinct().Count() < 3 || Math.Abs(Clipper.Area(pfad)) <= FlaechenToleranz)
            {
                return false;
            }
            PathsD schnitt = Clipper.Intersect(new PathsD { pfad }, new PathsD { Pfad(p.Punkte) }, FillRule.NonZero, Praezision);
            return Math.Abs(Clipper.Area(schnitt)) > FlaechenToleranz;
        }

        /// <summary>
        /// Fügt eine Kopie der Aussparung hinzu. Überlappt oder berührt sie vorhandene Einträge, ersetzt deren Vereinigung
        /// diese; liegt sie ganz in einem vorhandenen Eintrag, ändert sich nichts. Sie wird nicht auf ein Polygon zugeschnitten.
        /// </summary>
        public static void FuegeAussparungHinzu(List<PolygonS> aussparungen, PolygonS loch)
        {
            PathD pfad = Pfad(loch.Punkte);
            if (pfad.Count < 3 || Math.Abs(Clipper.Area(pfad)) <= FlaechenToleranz)
            {
                return;
            }
            var region = new PathsD { pfad };
            var vereinigte = new List<PolygonS>();
            bool geaendert = true;
            while (geaendert)
            {
                geaendert = false;
                foreach (PolygonS vorhanden in aussparungen.Where(v => !vereinigte.Contains(v) && AnzahlEcken(v.Punkte) >= 3))
                {
                    // Nur wenn die Vereinigung ein einziger Ring ohne Lücke ist, gelten beide als verbunden.
                    PathsD vereinigung = Clipper.Union(region, new PathsD { Pfad(vorhanden.Punkte) }, FillRule.NonZero, Praezision);
                    if (vereinigung.Count == 1)
                    {
                        region = vereinigung;
                        vereinigte.Add(vorhanden);
                        geaendert = true;
                    }
                }
            }

            if (vereinigte.Count == 0)
            {
                aussparungen.Add(new PolygonS(loch));
            }
            else if (vereinigte.Count > 1 || Math.Abs(Clipper.Area(region) - Math.Abs(Clipper.Area(Pfad(vereinigte[0].Punkte)))) > FlaechenToleranz)
            {
                aussparungen.RemoveAll(vereinigte.Contains);
                aussparungen.Add(new PolygonS(Punkte(region[0])) { Dicke = loch.Dicke });
            }
        }

        /// <summary>
        /// Liegt innen im äußeren Ring von aussen (Berühren erlaubt) und überlappt es keine Aussparung von aussen
        /// mit einer Fläche &gt; 0? Aussparungen von innen bleiben unberücksichtigt.
        /// </summary>
        public static bool Beinhaltet(PolygonS aussen, PolygonS innen)
        {
            List<PunktS> ring = aussen.Punkte, pi = innen.Punkte;
            int m = AnzahlEcken(ring), n = AnzahlEcken(pi);
            if (m < 3 || n == 0)
            {
                return false;
            }
            Kasten ka = GetKasten(ring), ki = GetKasten(pi);
            double tol = PunktS.Toleranz;
            if (ki.MinX < ka.MinX - tol || ki.MaxX > ka.MaxX + tol || ki.MinY < ka.MinY - tol || ki.MaxY > ka.MaxY + tol)
            {
                return false;
            }
            // Ecken und Kantenmitten innen, keine Kante kreuzt den Ring echt.
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                PunktS mitte = new PunktS((pi[i].X + pi[j].X) / 2, (pi[i].Y + pi[j].Y) / 2);
                if (Lage(ring, pi[i]) < 0 || Lage(ring, mitte) < 0)
                {
                    return false;
                }
                for (int k = 0, l = m - 1; k < m; l = k++)
                {
                    if (KreuzenSichEcht(pi[j], pi[i], ring[l], ring[k]))
                    {
                        return false;
                    }
                }
            }

            PathsD? innenPfad = null;
            foreach (PolygonS loch in aussen.Aussparungen)
            {
                int nl = AnzahlEcken(loch.Punkte);
                if (nl < 3)
                {
                    continue;
                }
                Kasten kl = GetKasten(loch.Punkte);
                if (kl.MinX >= ki.MaxX - tol || ki.MinX >= kl.MaxX - tol || kl.MinY >= ki.MaxY - tol || ki.MinY >= kl.MaxY - tol)
                {
                    continue;
                }
                // Eine Ecke oder Kantenmitte echt im Loch; fängt auch ein entartetes innen ohne Fläche.
                for (int i = 0, j = n - 1; i < n; j = i++)
                {
                    if (Lage(loch.Punkte, pi[i]) > 0 || Lage(loch.Punkte, new PunktS((pi[i].X + pi[j].X) / 2, (pi[i].Y + pi[j].Y) / 2)) > 0)
                    {
                        return false;
                    }
                }
                innenPfad ??= new PathsD { Pfad(pi) };
                PathsD schnitt = Clipper.Intersect(innenPfad, new PathsD { Pfad(loch.Punkte) }, FillRule.NonZero, Praezision);
                if (Math.Abs(Clipper.Area(schnitt)) > FlaechenToleranz)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Hilfsfunktionen

        /// <summary>
        /// Vorzeichenbehaftete Fläche eines offenen Rings (Gaußsche Trapezformel, positiv gegen den Uhrzeigersinn).
        /// </summary>
        internal static double SignierteFlaeche(List<PunktS> ring)
        {
            double summe = 0;
            for (int i = 0; i < ring.Count; i++)
            {
                PunktS a = ring[i];
                PunktS b = ring[(i + 1) % ring.Count];
                summe += (a.X - ring[0].X) * (b.Y - ring[0].Y) - (b.X - ring[0].X) * (a.Y - ring[0].Y);
            }
            return summe / 2;
        }

        /// <summary>
        /// Umfang eines offenen Rings.
        /// </summary>
        internal static double Umfang(List<PunktS> ring)
        {
            double summe = 0;
            for (int i = 0; i < ring.Count; i++)
            {
                summe += OperationenPunktS.AbstandZu(ring[i], ring[(i + 1) % ring.Count]);
            }
            return summe;
        }

        /// <summary>
        /// Anzahl der Ecken ohne den wiederholten Schlusspunkt.
        /// </summary>
        internal static int AnzahlEcken(List<PunktS> punkte)
        {
            return punkte.Count >= 2 && punkte[0] == punkte[punkte.Count - 1] ? punkte.Count - 1 : punkte.Count;
        }

        /// <summary>
        /// Begrenzungskasten der Punkte (leer: MinX &gt; MaxX).
        /// </summary>
        private static Kasten GetKasten(List<PunktS> punkte)
        {
            var k = new Kasten { MinX = double.MaxValue, MinY = double.MaxValue, MaxX = double.MinValue, MaxY = double.MinValue };
            for (int i = 0; i < punkte.Count; i++)
            {
                PunktS p = punkte[i];
                double x = p.X, y = p.Y;
                if (x < k.MinX)
                {
                    k.MinX = x;
                }
                if (x > k.MaxX)
                {
                    k.MaxX = x;
                }
                if (y < k.MinY)
                {
                    k.MinY = y;
                }
                if (y > k.MaxY)
                {
                    k.MaxY = y;
                }
            }
            return k;
        }

        /// <summary>
        /// Liegt der Punkt außerhalb des um die Toleranz erweiterten Kastens?
        /// </summary>
        private static bool Ausserhalb(Kasten k, PunktS pt, double tol)
        {
            return pt.X < k.MinX - tol || pt.X > k.MaxX + tol || pt.Y < k.MinY - tol || pt.Y > k.MaxY + tol;
        }

        /// <summary>
        /// Liegt der Punkt im um die Toleranz erweiterten Kasten der Strecke [a, b]?
        /// </summary>
        private static bool NaheStrecke(PunktS pt, PunktS a, PunktS b, double tol)
        {
            return pt.X >= Math.Min(a.X, b.X) - tol && pt.X <= Math.Max(a.X, b.X) + tol
                && pt.Y >= Math.Min(a.Y, b.Y) - tol && pt.Y <= Math.Max(a.Y, b.Y) + tol;
        }

        /// <summary>
        /// Lage des Punktes zum Ring: 1 innen, 0 auf dem Rand (innerhalb der Toleranz), −1 außen.
        /// </summary>
        private static int Lage(List<PunktS> punkte, PunktS pt)
        {
            double tol = PunktS.Toleranz;
            if (punkte.Count == 0 || Ausserhalb(GetKasten(punkte), pt, tol))
            {
                return -1;
            }
            int n = AnzahlEcken(punkte);
            bool innen = false;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                PunktS a = punkte[j], b = punkte[i];
                if (NaheStrecke(pt, a, b, tol) && OperationenPunktS.AufLinie(pt, a, b))
                {
                    return 0;
                }
                if ((a.Y > pt.Y) != (b.Y > pt.Y) && pt.X < a.X + (pt.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                {
                    innen = !innen;
                }
            }
            return innen ? 1 : -1;
        }

        /// <summary>
        /// Kreuzen sich die Strecken [a, b] und [c, d] echt, d. h. liegen die Endpunkte jeder Strecke
        /// mehr als die Toleranz beidseits der Geraden der anderen?
        /// </summary>
        internal static bool KreuzenSichEcht(PunktS a, PunktS b, PunktS c, PunktS d)
        {
            return !(Math.Max(a.X, b.X) < Math.Min(c.X, d.X) || Math.Max(c.X, d.X) < Math.Min(a.X, b.X)
                    || Math.Max(a.Y, b.Y) < Math.Min(c.Y, d.Y) || Math.Max(c.Y, d.Y) < Math.Min(a.Y, b.Y))
                && AufVerschiedenenSeiten(a, b, c, d) && AufVerschiedenenSeiten(c, d, a, b);
        }

        /// <summary>
        /// Liegen p und q jeweils mehr als die Toleranz entfernt auf verschiedenen Seiten der Geraden durch a und b?
        /// </summary>
        private static bool AufVerschiedenenSeiten(PunktS a, PunktS b, PunktS p, PunktS q)
        {
            double laenge = OperationenPunktS.AbstandZu(a, b);
            if (laenge <= PunktS.Toleranz)
            {
                return false;
            }
            double sp = GetKollinearFaktor(a, b, p) / laenge;
            double sq = GetKollinearFaktor(a, b, q) / laenge;
            return (sp > PunktS.Toleranz && sq < -PunktS.Toleranz) || (sp < -PunktS.Toleranz && sq > PunktS.Toleranz);
        }

        /// <summary>
        /// Hängt die Schnittintervalle der Waagerechten y mit dem Ring (halboffene Regel) von links nach rechts an;
        /// xs ist ein wiederverwendeter Puffer.
        /// </summary>
        private static void Intervalle(List<PunktS> punkte, double y, List<(double Von, double Bis)> ziel, List<double> xs)
        {
            if (punkte.Count < 3)
            {
                return;
            }
            Kasten k = GetKasten(punkte);
            if (y < k.MinY || y >= k.MaxY)
            {
                return;
            }
            int n = AnzahlEcken(punkte);
            xs.Clear();
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                PunktS a = punkte[j], b = punkte[i];
                if ((a.Y > y) != (b.Y > y))
                {
                    xs.Add(a.X + (y - a.Y) * (b.X - a.X) / (b.Y - a.Y));
                }
            }
            xs.Sort();
            for (int i = 0; i + 1 < xs.Count; i += 2)
            {
                ziel.Add((xs[i], xs[i + 1]));
            }
        }

        /// <summary>
        /// Hängt das Teilstück [von, bis] an, wenn es länger als die Toleranz ist; berührt es das letzte, wird dieses verlängert.
        /// </summary>
        private static void Anhaengen(List<LinieS> abschnitte, double von, double bis, double y, double tol)
        {
            if (bis - von <= tol)
            {
                return;
            }
            if (abschnitte.Count > 0 && von - abschnitte[abschnitte.Count - 1].Punkt2!.X <= tol)
            {
                abschnitte[abschnitte.Count - 1].Punkt2 = new PunktS(bis, y);
                return;
            }
            abschnitte.Add(new LinieS(new PunktS(von, y), new PunktS(bis, y)));
        }

        /// <summary>
        /// Nächster (oder mit weitester = true entferntester) Treffer des achsparallelen Strahls mit den Kanten.
        /// </summary>
        private static double Strahl(PolygonS p, PunktS pt, Richtung r, bool mitAussparungen, bool weitester)
        {
            if (r == Richtung.Keine)
            {
                throw new ArgumentException("Keine Richtung angegeben.", nameof(r));
            }
            double naechst = double.MaxValue, weitest = 0;
            Strahl(p.Punkte, pt, r, ref naechst, ref weitest);
            if (mitAussparungen)
            {
                foreach (PolygonS loch in p.Aussparungen)
                {
                    Strahl(loch.Punkte, pt, r, ref naechst, ref weitest);
                }
            }
            return weitester ? weitest : naechst;
        }

        /// <summary>
        /// Treffer des Strahls mit einem Ring. Gerechnet wird im Strahlsystem: u entlang des Strahls, v quer dazu.
        /// </summary>
        private static void Strahl(List<PunktS> punkte, PunktS pt, Richtung r, ref double naechst, ref double weitest)
        {
            if (punkte.Count == 0)
            {
                return;
            }
            double tol = PunktS.Toleranz;
            Kasten k = GetKasten(punkte);
            bool waagerecht = r == Richtung.Links || r == Richtung.Rechts;
            if (waagerecht ? pt.Y < k.MinY - tol || pt.Y > k.MaxY + tol : pt.X < k.MinX - tol || pt.X > k.MaxX + tol)
            {
                return;
            }
            int n = AnzahlEcken(punkte);
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                ImStrahlSystem(punkte[j], pt, r, out double u1, out double v1);
                ImStrahlSystem(punkte[i], pt, r, out double u2, out double v2);
                double von, bis;
                if (Math.Abs(v1) <= tol && Math.Abs(v2) <= tol)
                {
                    von = Math.Min(u1, u2);
                    bis = Math.Max(u1, u2);
                }
                else if ((v1 > tol && v2 > tol) || (v1 < -tol && v2 < -tol))
                {
                    continue;
                }
                else
                {
                    von = bis = Math.Abs(v1) <= tol ? u1 : Math.Abs(v2) <= tol ? u2 : u1 + (u2 - u1) * v1 / (v1 - v2);
                }
                if (bis >= -tol)
                {
                    naechst = Math.Min(naechst, Math.Max(0, von));
                    weitest = Math.Max(weitest, Math.Max(0, bis));
                }
            }
        }

        /// <summary>
        /// Koordinaten von q relativ zu pt: u in Richtung r, v quer dazu.
        /// </summary>
        private static void ImStrahlSystem(PunktS q, PunktS pt, Richtung r, out double u, out double v)
        {
            double dx = q.X - pt.X, dy = q.Y - pt.Y;
            switch (r)
            {
                case Richtung.Rechts:
                    u = dx;
                    v = dy;
                    break;
                case Richtung.Links:
                    u = -dx;
                    v = dy;
                    break;
                case Richtung.Oben:
                    u = dy;
                    v = dx;
                    break;
                default:
                    u = -dy;
                    v = dx;
                    break;
            }
        }

        /// <summary>
        /// Ring als Clipper-Pfad ohne Schlusspunkt, gegen den Uhrzeigersinn.
        /// </summary>
        private static PathD Pfad(List<PunktS> punkte)
        {
            int n = AnzahlEcken(punkte);
            var pfad = new PathD(n);
            for (int i = 0; i < n; i++)
            {
                pfad.Add(new PointD(punkte[i].X, punkte[i].Y));
            }
            return Clipper.Area(pfad) < 0 ? Clipper.ReversePath(pfad) : pfad;
        }

        /// <summary>
        /// Clipper-Pfad als neue Punktliste gegen den Uhrzeigersinn.
        /// </summary>
        private static List<PunktS> Punkte(PathD pfad)
        {
            return (Clipper.Area(pfad) < 0 ? Clipper.ReversePath(pfad) : pfad).Select(q => new PunktS(q.x, q.y)).ToList();
        }

        /// <summary>
        /// Nettofläche als Pfade: äußerer Ring minus Vereinigung der Aussparungen. Ohne Aussparungen oder wenn
        /// Clipper die Koordinaten nicht verarbeiten kann, nur der äußere Ring.
        /// </summary>
        private static PathsD NettoRegion(PolygonS p)
        {
            var aussen = new PathsD { Pfad(p.Punkte) };
            var loecher = new PathsD(p.Aussparungen.Where(l => AnzahlEcken(l.Punkte) >= 3).Select(l => Pfad(l.Punkte)));
            if (loecher.Count == 0)
            {
                return aussen;
            }
            try
            {
                return Clipper.Difference(aussen, loecher, FillRule.NonZero, Praezision);
            }
            catch (ClipperLibException)
            {
                return aussen;
            }
        }

        /// <summary>
        /// Vorzeichenbehaftete Fläche der Pfade und ihre statischen Momente (mx = ∫x dA, my = ∫y dA), bezogen auf (rx, ry).
        /// </summary>
        private static double Moment(PathsD pfade, double rx, double ry, out double mx, out double my)
        {
            double flaeche = 0;
            mx = my = 0;
            foreach (PathD pfad in pfade)
            {
                for (int i = 0, j = pfad.Count - 1; i < pfad.Count; j = i++)
                {
                    double x0 = pfad[j].x - rx, y0 = pfad[j].y - ry, x1 = pfad[i].x - rx, y1 = pfad[i].y - ry;
                    double kreuz = x0 * y1 - x1 * y0;
                    flaeche += kreuz / 2;
                    mx += (x0 + x1) * kreuz / 6;
                    my += (y0 + y1) * kreuz / 6;
                }
            }
            return flaeche;
        }

        #endregion
    }
}
