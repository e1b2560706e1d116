/*
 * Checks the point and polygon operations of Ixlavio.Common.Geometrie. They cover equality,
 * ordering and hashing of points, containment with openings, overlap, horizontal sections, edge
 * distances, net area with centroid, and self-intersection. Rechteck and WandMitFenster build the
 * shapes, and EngineTests imports Rechteck through using static. The shapes come in both windings
 * and as open and closed point lists, so the operations meet each form.
 */
using System.Collections.Generic;
using System.Linq;
using Ixlavio.Common.Geometrie;
using Xunit;

namespace Tests
{
    public class GeometrieTests
    {
        /// <summary>
        /// Rechteck gegen den Uhrzeigersinn, offen.
        /// </summary>
        internal static PolygonS Rechteck(double x1, double y1, double x2, double y2)
        {
            // The corners are visited counter-clockwise only when x1 < x2 and y1 < y2. Swapped
            // corners reverse the order.
            return new PolygonS(new List<PunktS> { new PunktS(x1, y1), new PunktS(x2, y1), new PunktS(x2, y2), new PunktS(x1, y2) });
        }

        /// <summary>
        /// Wand 4000 × 3000, im Uhrzeigersinn und geschlossen, mit Fenster 1000..2000 × 1000..2000.
        /// </summary>
        private static PolygonS WandMitFenster()
        {
            // The outline has 12e6 mm² gross; after the 1e6 mm² window, 11e6 mm² remain net.
            var wand = new PolygonS(new List<PunktS>
            {
                new PunktS(0, 0), new PunktS(0, 3000), new PunktS(4000, 3000), new PunktS(4000, 0), new PunktS(0, 0)
            });
            wand.Aussparungen.Add(Rechteck(1000, 1000, 2000, 2000));
            return wand;
        }

        [Fact]
        public void PunktGleichheitUndOrdnung()
        {
            var punkte = new List<PunktS> { new PunktS(2, 1), new PunktS(1, 5), new PunktS(1, 2), new PunktS(2, 1) };
            // The repeated (2, 1) disappears under Distinct, so PunktS must compare by coordinates
            // with a matching hash code.
            Assert.Equal(3, punkte.Distinct().Count());

            punkte.Sort();
            // X decides first and Y breaks ties, and the two equal points stay next to each other.
            Assert.Equal(new[] { new PunktS(1, 2), new PunktS(1, 5), new PunktS(2, 1), new PunktS(2, 1) }, punkte);
            // (1, 5) sorts before (2, 0) although 5 > 0, because X is compared first.
            Assert.True(new PunktS(1, 5) < new PunktS(2, 0));

            var schluessel = new PunktS(3, 4);
            // The key is a new PunktS built from schluessel. Lookups with schluessel and with a
            // fresh (3, 4) must both find it, so hashing depends on coordinates only.
            var tabelle = new Dictionary<PunktS, int> { [new PunktS(schluessel)] = 7 };
            Assert.True(tabelle.ContainsKey(schluessel));
            Assert.Equal(7, tabelle[new PunktS(3, 4)]);
        }

        [Fact]
        public void BeinhaltetPunktMitAussparung()
        {
            // Points on the outer boundary count as inside, while points on an opening's boundary
            // count as outside.
            PolygonS wand = WandMitFenster();
            Assert.True(OperationenPolygonS.Beinhaltet(wand, new PunktS(0, 1500)));      // auf dem Außenrand
            Assert.True(OperationenPolygonS.Beinhaltet(wand, new PunktS(4000, 3000)));   // auf einer Ecke
            Assert.True(OperationenPolygonS.Beinhaltet(wand, new PunktS(500, 500)));     // innen
            Assert.False(OperationenPolygonS.Beinhaltet(wand, new PunktS(1500, 1500)));  // in der Aussparung
            Assert.False(OperationenPolygonS.Beinhaltet(wand, new PunktS(1000, 1500)));  // auf dem Rand der Aussparung
            Assert.False(OperationenPolygonS.Beinhaltet(wand, new PunktS(-1, 1500)));    // außen
        }

        [Fact]
        public void UeberlappungVersetzterRechtecke()
        {
            PolygonS a = Rechteck(0, 0, 4000, 3000);
            // b is clockwise. The overlap with a is 1000..4000 × 500..3000, that is 3000 × 2500,
            // and it must come out counter-clockwise.
            var b = new PolygonS(new List<PunktS> { new PunktS(1000, 500), new PunktS(1000, 3500), new PunktS(5000, 3500), new PunktS(5000, 500) });

            PolygonS ueberlappung = OperationenPolygonS.UeberlappeMit(a, b);

            Assert.Equal(3000 * 2500, OperationenPolygonS.Flaeche(ueberlappung), 6);
            Assert.Equal(new PunktS(1000, 500), ueberlappung.MinPunktBegrenzungsKasten());
            Assert.Equal(new PunktS(4000, 3000), ueberlappung.MaxPunktBegrenzungsKasten());
            Assert.Equal(Orientierung.GegenUhrzeigersinn, OperationenPolygonS.Drehsinn(ueberlappung));
            Assert.Equal(3000 * 2500, OperationenPolygonS.Flaeche(OperationenPolygonS.UeberlappeMit(b, a)), 6);
        }

        [Fact]
        public void AbschnitteDurchWandMitFenster()
        {
            // The line y = 1500 crosses the wall from 0 to 4000 and the window from 1000 to 2000.
            // That leaves 0..1000 and 2000..4000 in ascending x, whose lengths add up to 3000.
            List<LinieS> abschnitte = OperationenPolygonS.NettoStreckenAbschnitteHorizontal(WandMitFenster(), 1500);

            Assert.Equal(2, abschnitte.Count);
            Assert.Equal(0, abschnitte[0].Punkt1!.X, 9);
            Assert.Equal(1000, abschnitte[0].Punkt2!.X, 9);
            Assert.Equal(2000, abschnitte[1].Punkt1!.X, 9);
            Assert.Equal(4000, abschnitte[1].Punkt2!.X, 9);
            Assert.All(abschnitte, l => Assert.True(l.Punkt1!.Y == 1500 && l.Punkt2!.Y == 1500));
            Assert.Equal(3000, OperationenPolygonS.NettoStreckeHorizontal(WandMitFenster(), 1500), 9);
        }

        [Fact]
        public void RandAbstaende()
        {
            PolygonS wand = WandMitFenster();
            var pt = new PunktS(500, 1500);

            // From (500, 1500) it is 500 to the left edge. To the right, false gives 3500 to the
            // outer edge, while true stops at the window edge after 500. Upward no window
            // intervenes, so true still gives 1500 to y = 3000.
            Assert.Equal(500, OperationenPolygonS.RandAbstand(wand, pt, Richtung.Links, false), 9);
            Assert.Equal(3500, OperationenPolygonS.RandAbstand(wand, pt, Richtung.Rechts, false), 9);
            Assert.Equal(500, OperationenPolygonS.RandAbstand(wand, pt, Richtung.Rechts, true), 9);
            Assert.Equal(1500, OperationenPolygonS.RandAbstand(wand, pt, Richtung.Oben, true), 9);
            Assert.Equal(3500, OperationenPolygonS.MaxRandAbstand(wand, pt, Richtung.Rechts, false), 9);

            // At (500, 1000) the nearest edges lie 500 away in x and 1000 away in y.
            Assert.Equal(new PunktS(500, 1000), OperationenPolygonS.MindestRandAbstaende(wand, new PunktS(500, 1000)));
            // Punkt außerhalb der Aussparung: nur nach rechts trifft der Strahl ihren Rand.
            PunktS zumLoch = OperationenPolygonS.MindestRandAbstaende(wand.Aussparungen[0], pt);
            Assert.Equal(500, zumLoch.X, 9);
            // The Y component is double.MaxValue when no vertical ray meets the polygon.
            Assert.Equal(double.MaxValue, zumLoch.Y);
        }

        [Fact]
        public void FlaecheUndSchwerpunktNetto()
        {
            PolygonS wand = WandMitFenster();
            // Eine zweite, überlappende Aussparung darf die erste nicht aufheben.
            wand.Aussparungen.Add(new PolygonS(new List<PunktS> { new PunktS(1000, 1000), new PunktS(1000, 1500), new PunktS(1500, 1500), new PunktS(1500, 1000) }));

            // 12e6 - 1e6 = 11e6: the second opening lies inside the first and is not subtracted a
            // second time.
            Assert.Equal(11_000_000, OperationenPolygonS.Flaeche(wand), 6);
            PunktS schwerpunkt = wand.SchwerPunkt();
            // The centroid is the gross moment minus the window moment: (24e9 - 1.5e9) / 11e6 ≈
            // 2045.45. Y stays 1500 because wall and window are both centred there.
            Assert.Equal((12e6 * 2000 - 1e6 * 1500) / 11e6, schwerpunkt.X, 6);
            Assert.Equal(1500, schwerpunkt.Y, 6);
        }

        [Fact]
        public void SchleifeSchneidetSichSelbst()
        {
            // The edges (0,0)-(100,100) and (100,0)-(0,100) cross at (50, 50) and form a bow tie.
            var schleife = new PolygonS(new List<PunktS> { new PunktS(0, 0), new PunktS(100, 100), new PunktS(100, 0), new PunktS(0, 100) });
            Assert.True(schleife.SchneidetSichSelbst());
            Assert.False(Rechteck(0, 0, 100, 100).SchneidetSichSelbst());
        }
    }
}
