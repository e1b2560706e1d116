// Tests of the design engine TA2, run as a caller runs it: a 3000 × 2500 mm sandwich wall with a
// 1000 × 1200 mm window, built by Wand below.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Ixlavio.Common.Geometrie;
using TA2;
using static Tests.GeometrieTests;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Most tests here run end to end: they build the wall with Wand, call Berechnen and inspect
    /// the positions, designations and message lists the calculation fills in.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// Vorsatz 70, Dämmung 120, Tragschale 180 mm, C30/37, Fenster x 1000..2000, y 800..2000 in
        /// beiden Schalen; Raster 600 × 500 mm bzw. 5 × 4 Felder.
        /// </summary>
        private static CalcMain Wand(bool gestuetzt, RasterTyp raster)
        {
            // Both layers start as the full 3000 × 2500 rectangle. The same window rectangle is
            // then added to each as an opening, so the window cuts through both shells.
            var calc = new CalcMain(TaRegulation.Zulassung)
            {
                VorsatzSchichtPoly = Rechteck(0, 0, 3000, 2500),
                TragSchichtPoly = Rechteck(0, 0, 3000, 2500)
            };
            calc.VorsatzSchichtPoly.Aussparungen.Add(Rechteck(1000, 800, 2000, 2000));
            calc.TragSchichtPoly.Aussparungen.Add(Rechteck(1000, 800, 2000, 2000));
            calc.Wand.DickeVorsatz = 70;
            calc.Wand.DickeDaemmung = 120;
            calc.Wand.DickeTragFt = 180;
            calc.Wand.IstGestuetzt = gestuetzt;
            calc.Wand.BetonVorsatz = new Beton(Concrete.C3037);
            calc.Wand.BetonTrag = new Beton(Concrete.C3037);
            // Spacing and field counts are all set whatever the raster type. The PassRaster value
            // decides which of them counts, as VorgegebenesRasterWirdEingehalten shows: 600 × 500
            // under VorgabeAbstand, 5 × 4 fields under VorgabeFelder.
            calc.Ankerverteilung.PassRaster = raster;
            calc.Ankerverteilung.Xgd = 600;
            calc.Ankerverteilung.Ygd = 500;
            calc.Ankerverteilung.NFelderX = 5;
            calc.Ankerverteilung.NFelderY = 4;
            return calc;
        }

        [Fact]
        public void BerechnenSetztAnkerInDieVorsatzschaleMitRandabstandUndNichtInsFenster()
        {
            CalcMain calc = Wand(true, RasterTyp.AutoExakt);
            calc.Berechnen();

            // The error list is checked first, so a failed calculation shows up as errors rather
            // than as missing anchors.
            Assert.Empty(calc.AusgabeFehlerListe);
            Assert.NotEmpty(calc.TaH.Positionen);
            AnkerRaster r = calc.Ankerverteilung;
            foreach (PunktS p in calc.TaH.Positionen)
            {
                Assert.True(OperationenPolygonS.Beinhaltet(calc.VorsatzSchichtPoly, p), $"{p.X}/{p.Y} liegt nicht in der Vorsatzschale");
                // Each anchor must keep the edge distances computed into AnkerRaster: MinXedL from
                // x = 0, MinXedR from x = 3000, MinYedU from y = 0 and MinYedO from y = 2500.
                Assert.InRange(p.X, r.MinXedL, 3000 - r.MinXedR);
                Assert.InRange(p.Y, r.MinYedU, 2500 - r.MinYedO);
                // An anchor may sit on any side of the window. It must lie left of 1000 -
                // MinXedOeffnung, right of 2000 + MinXedOeffnung, below 800 - MinYedOeffnung or
                // above 2000 + MinYedOeffnung.
                Assert.True(p.X <= 1000 - r.MinXedOeffnung || p.X >= 2000 + r.MinXedOeffnung || p.Y <= 800 - r.MinYedOeffnung || p.Y >= 2000 + r.MinYedOeffnung,
                    $"{p.X}/{p.Y} hält den Randabstand zum Fenster nicht ein");
            }
            // Einbindung 70 in die Vorsatzschale + 120 Dämmung + 70 in die Tragschale.
            Assert.StartsWith("C-EH-D12-L260", calc.TaH.Bezeichnung);
            Assert.Equal(260, calc.TaH.Laenge);
            Assert.Empty(calc.TaD.Positionen); // gestützt: nur Horizontalanker
        }

        [Fact]
        public void UngestuetzteWandBekommtDiagonalanker()
        {
            CalcMain calc = Wand(false, RasterTyp.AutoExakt);
            calc.Berechnen();

            Assert.Empty(calc.AusgabeFehlerListe);
            // More diagonal anchors than required is allowed, fewer is not, and the message prints
            // both counts when it fails.
            Assert.True(calc.TaD.Positionen.Count >= calc.TaD.AnzahlErforderlichStueck, $"{calc.TaD.Positionen.Count} < {calc.TaD.AnzahlErforderlichStueck}");
            Assert.True(calc.TaD.AnzahlErforderlichStueck >= 2);
            // Diagonal anchors must also lie inside the facing shell as Beinhaltet sees it, which
            // excludes the window opening.
            Assert.All(calc.TaD.Positionen, p => Assert.True(OperationenPolygonS.Beinhaltet(calc.VorsatzSchichtPoly, p)));
            Assert.StartsWith("C-ED", calc.TaD.Bezeichnung);
        }

        [Fact]
        public void VorgabeAnkerLaeuftOhneO077DurchDieTriangulation()
        {
            CalcMain auto = Wand(true, RasterTyp.AutoExakt);
            auto.Berechnen();
            CalcMain calc = Wand(true, RasterTyp.VorgabeAnker);
            // The automatic layout is calculated first and its positions are handed to a
            // VorgabeAnker wall. Both runs therefore start from the same anchors.
            calc.Ankerverteilung.TahPositionen = auto.TaH.Positionen.Select(p => new PunktS(p)).ToList();

            calc.Berechnen();

            Assert.DoesNotContain("O-077", calc.AusgabeWarnListe);
            Assert.Empty(calc.AusgabeFehlerListe);
            // Assert.Equal compares the lists element by element, so the given anchors must come
            // back unchanged and in the same order.
            Assert.Equal(auto.TaH.Positionen, calc.TaH.Positionen);
            // Maßgebend ist der Anker 1090/315. Nach links misst er bis zum Einzugspolygon von
            // 275/315, das weniger als 10 % von dessen Rasterzelle abweicht: (1090 - 275) / 2.
            Assert.Equal(407.5, calc.Ankerverteilung.VorhMaxRandLinksHoriz, 6);
        }

        /// <summary>
        /// Anker in einer Reihe im Abstand 400 ergeben das Raster in x; drei verstreute Anker
        /// lassen ein Dreieck ohne Anker und ohne Randkante entstehen.
        /// </summary>
        [Fact]
        public void VorgabeAnkerInEinerReiheUndVerstreut()
        {
            CalcMain reihe = Wand(true, RasterTyp.VorgabeAnker);
            // Seven anchors at x = 300, 700, …, 2700 on y = 400 lie below the window and form six
            // gaps of 400 mm. These must become Xgd = 400 and NFelderX = 6.
            reihe.Ankerverteilung.TahPositionen = Enumerable.Range(0, 7).Select(i => new PunktS(300 + 400 * i, 400)).ToList();
            reihe.Berechnen();
            Assert.Equal(400, reihe.Ankerverteilung.Xgd);
            Assert.Equal(6, reihe.Ankerverteilung.NFelderX);

            CalcMain verstreut = Wand(true, RasterTyp.VorgabeAnker);
            // The three points lie at (500, 300), (1000, 600) and (2800, 1800), far apart, and
            // only the absence of the O-077 warning is checked.
            verstreut.Ankerverteilung.TahPositionen = new List<PunktS> { new PunktS(500, 300), new PunktS(1000, 600), new PunktS(2800, 1800) };
            verstreut.Berechnen();
            Assert.DoesNotContain("O-077", verstreut.AusgabeWarnListe);
        }

        /// <summary>
        /// Raster 700 × 300: x 100..2900, y 200..2300. Ein Schlitz knapp über dem Rasterpunkt
        /// 1500/1100 verdrängt ihn nach unten auf 1500/1020, nach links auf 1350/1100 und nach
        /// rechts auf 1820/1100. Nur links und unten liegen näher als 300 beieinander; von diesem
        /// Paar entfällt der weiter entfernte linke Punkt, der rechte bleibt.
        /// </summary>
        [Fact]
        public void VerdraengterAnkerVerliertNurEinenPunktDesZuNahenPaares()
        {
            // Under VorgabeAbstand the spacings are taken as given. 700 × 300 yields x = 100, 800,
            // 1500, 2200, 2900 and y = 200, 500, …, 2300, which includes the point 1500/1100.
            CalcMain calc = Wand(true, RasterTyp.VorgabeAbstand);
            calc.Ankerverteilung.Xgd = 700;
            calc.Ankerverteilung.Ygd = 300;
            // The window at index 0 is replaced in both layers by a 270 × 40 mm slot at y
            // 1120..1160. It lies 20 mm above 1500/1100, and its left edge at 1450 is 50 mm left
            // of that point.
            calc.VorsatzSchichtPoly.Aussparungen[0] = Rechteck(1450, 1120, 1720, 1160);
            calc.TragSchichtPoly.Aussparungen[0] = Rechteck(1450, 1120, 1720, 1160);

            calc.Berechnen();

            Assert.Empty(calc.AusgabeFehlerListe);
            // Assert.Contains relies on PunktS equality, so the coordinates must match exactly.
            Assert.Contains(new PunktS(1500, 1020), calc.TaH.Positionen);
            Assert.Contains(new PunktS(1820, 1100), calc.TaH.Positionen);
            Assert.DoesNotContain(new PunktS(1350, 1100), calc.TaH.Positionen);
        }

        /// <summary>
        /// Die unterste Reihe und die linke Spalte liegen abseits des Fensters. Bei VorgabeFelder
        /// teilen 5 × 4 Felder die Wand zwischen den Randabständen von 100 mm: 2800 / 5 und 2300 / 4.
        /// </summary>
        [Theory]
        [InlineData(RasterTyp.VorgabeAbstand, 600, 500)]
        [InlineData(RasterTyp.VorgabeFelder, 560, 575)]
        public void VorgegebenesRasterWirdEingehalten(RasterTyp raster, double abstandX, double abstandY)
        {
            CalcMain calc = Wand(true, raster);
            calc.Berechnen();

            Assert.Empty(calc.AusgabeFehlerListe);
            List<PunktS> anker = calc.TaH.Positionen;
            // reihe holds the sorted x values of the lowest anchor row, and spalte holds the
            // sorted y values of the leftmost column.
            List<double> reihe = anker.Where(p => p.Y == anker.Min(q => q.Y)).Select(p => p.X).OrderBy(x => x).ToList();
            List<double> spalte = anker.Where(p => p.X == anker.Min(q => q.X)).Select(p => p.Y).OrderBy(y => y).ToList();
            // Zip pairs each value with its predecessor, so each d is the gap between neighbours.
            // Under VorgabeFelder the row runs 100, 660, …, 2900 and the column 100, 675, …, 2400.
            Assert.All(reihe.Skip(1).Zip(reihe, (b, a) => b - a), d => Assert.Equal(abstandX, d, 6));
            Assert.All(spalte.Skip(1).Zip(spalte, (b, a) => b - a), d => Assert.Equal(abstandY, d, 6));
            if (raster == RasterTyp.VorgabeFelder)
            {
                // Gaps are counted, not anchors: 5 × 4 fields mean 6 anchors in the row and 5 in
                // the column.
                Assert.Equal(5, reihe.Count - 1);
                Assert.Equal(4, spalte.Count - 1);
            }
        }

        [Theory]
        [InlineData(true, "I-003")]
        [InlineData(false, "I-006")]
        public void EingabenCheckMeldetEntarteteSchicht(bool vorsatz, string meldung)
        {
            CalcMain calc = Wand(true, RasterTyp.AutoExakt);
            // Three collinear points on y = 0 enclose no area. Which code is expected depends only
            // on which layer gets the line.
            var linie = new PolygonS(new List<PunktS> { new PunktS(0, 0), new PunktS(1500, 0), new PunktS(3000, 0) });
            if (vorsatz) calc.VorsatzSchichtPoly = linie;
            else calc.TragSchichtPoly = linie;

            calc.EingabenCheck();

            // The whole error list must equal the one code, so the degenerate layer must not raise
            // further input errors.
            Assert.Equal(new[] { meldung }, calc.EingabeFehlerListe);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ZuDuenneVorsatzschaleIstFehlerOderWirdAngehoben(bool autoCorrect)
        {
            CalcMain calc = Wand(true, RasterTyp.AutoExakt);
            calc.Wand.DickeVorsatz = 40; // Mindestdicke nach Zulassung: 60

            // With autoCorrect the thickness is raised to 60 and I-026 lands in the warnings.
            // Without it, I-026 is an error and the thickness stays at 40.
            calc.EingabenCheck(autoCorrect);

            Assert.Equal(autoCorrect, calc.EingabeWarnListe.Contains("I-026"));
            Assert.Equal(!autoCorrect, calc.EingabeFehlerListe.Contains("I-026"));
            Assert.Equal(autoCorrect ? 60 : 40, calc.Wand.DickeVorsatz);
        }

        [Fact]
        public void KonverterZeigtDieBeschreibung()
        {
            var konverter = new EnumBeschreibungTypKonverter(typeof(RasterTyp));
            // ConvertToString must give the description text of the enum member, not its
            // identifier VorgabeFelder.
            Assert.Equal("Vorgabe Felderanzahl", konverter.ConvertToString(RasterTyp.VorgabeFelder));
        }

        /// <summary>
        /// Zwei Anker bei y = 0 und 200, Last bei y = 150: Schwerpunkt 100, eZ = 50, Iy = 2 · 100² =
        /// 20000, Kraft im äußeren Anker N · 50 · 100 / 20000 = N / 4.
        /// </summary>
        [Fact]
        public void BiegungVerteiltDieNormalkraftUeberDieHebelarme()
        {
            var anker = new ThermoankerTaH
            {
                WiderstandZug = 1000,
                WiderstandDruck = 2000,
                Positionen = new List<PunktS> { new PunktS(0, 0), new PunktS(0, 200) }
            };
            // The load point at y = 150 lies 50 mm above the centroid of the two anchors at y =
            // 100.
            var biegung = new CheckBiegung(anker, 2000, 6000, new PunktS(0, 150));

            biegung.Berechne();

            Assert.Equal(20000, biegung.Iy, 6);
            // 0.5 · 1000 = 500 = 2000 / 4 and 0.75 · 2000 = 1500 = 6000 / 4. This is the N / 4 of
            // the summary applied to the two force arguments and divided by WiderstandZug and
            // WiderstandDruck.
            Assert.Equal(0.5, biegung.EtaZug, 6);
            Assert.Equal(0.75, biegung.EtaDruck, 6);
            Assert.True(biegung.IstOk);

            biegung.LastPkt = new PunktS(0, 100); // Last im Schwerpunkt: kein Moment
            biegung.Berechne();
            // With no lever arm both utilisations drop to zero, so they hold only the bending
            // share.
            Assert.Equal(0, biegung.EtaZug, 6);
            Assert.Equal(0, biegung.EtaDruck, 6);
        }

        [Fact]
        public void BetonklasseWirdBegrenztUndZahlenSindKeinName()
        {
            // The value 9 is not a named member in the shown asserts, yet it is expected to be
            // limited to C5060 with fck 50.
            var beton = new Beton((Concrete)9);
            Assert.Equal(Concrete.C5060, beton.BetonKlasse);
            Assert.Equal(50, beton.Fck);

            // A string of digits only must be reported as I-013 in the list passed in, and the
            // class falls back to C2025.
            var zahl = new Beton("2530");
            var hinweise = new List<string>();
            zahl.EingabenCheck(hinweise);
            Assert.Equal(new[] { "I-013" }, hinweise);
            Assert.Equal(Concrete.C2025, zahl.BetonKlasse);
        }

        [Fact]
        public void KopienRechnenWieDasMuster()
        {
            CalcMain calc = Wand(false, RasterTyp.AutoExakt);
            calc.Berechnen();

            // The copy of the calculated anchor must reproduce WiderstandZug after
            // SetAlleWiderstaende, and the copied cross-section must give the same Ata.
            var tah = new ThermoankerTaH(calc.TaH);
            tah.SetAlleWiderstaende();
            Assert.Equal(calc.TaH.WiderstandZug, tah.WiderstandZug, 6);
            Assert.Equal(500, new ThermoankerTaD(calc.TaD).MaxExzentrizitaetSchwerPktVorsatz);
            Assert.Equal(calc.TaH.Querschnitt.Ata, new KreisQuerschnitt(calc.TaH.Querschnitt).Ata, 6);
        }

        /// <summary>
        /// Writes the object with DataContractSerializer into memory and reads it back, so the
        /// caller gets an instance built by deserialization instead of by its constructor.
        /// </summary>
        private static T Gelesen<T>(T muster)
        {
            var serializer = new DataContractSerializer(typeof(T));
            var strom = new MemoryStream();
            serializer.WriteObject(strom, muster);
            // Without rewinding, ReadObject would start at the end of the written data.
            strom.Position = 0;
            return (T)serializer.ReadObject(strom);
        }

        [Fact]
        public void GeleseneQuerschnitteUndMaterialienRechnen()
        {
            Assert.Equal(12, Gelesen(new KreisQuerschnitt(12)).Durchmesser);
            CombarMat material = Gelesen(new CombarMat());
            // After deserialization Fbd[20] must still be Fbk[20] / 1.5, that is 3.05 / 1.5 ≈
            // 2.0333.
            Assert.Equal(3.05 / 1.5, material.Fbd[20], 6);
            Assert.Equal(3.05, material.Fbk[20], 6);
        }
    }
}
