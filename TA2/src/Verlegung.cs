/*
 * Checks and lays out the anchors of one facade panel with two layer outlines. The check methods
 * test diagonal and horizontal anchors against spacing and edge-distance limits. They write the
 * measured minima into Ankerverteilung, append an error code to the caller's list and return false
 * at the first violation. ErmittleAnkerAbstaendeManuell derives the governing spacing that
 * ErmittleMaxRandAbstaende then uses. A triangulation chain follows:
 * EingabeTriangulationVorbereiten, Trianguliere, InterpretiereErgebnisse, BildeEinzugsPolygone,
 * OptimiereEinzugsPolyAmRand and PostProzessEinwirkungen. Each step reads the fields the one
 * before it fills, ending with one catchment area per horizontal anchor that drives that anchor's
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixlavio.Common.Geometrie;
using TA2Tri;

namespace TA2
{
    /// <summary>
    /// Klasse die das Verankerungskonzept für TA II wiederspiegelt
    /// Verwaltung der Listen von Horizontal, Diagonalanker und Von TAD bezogenen Polygon
    /// </summary>
    public class Verlegung
	{
		#region Eigenschaften

        /// <summary>
        /// Verankerungsraster, Systemraster etc.
        /// </summary>
        public AnkerRaster Ankerverteilung { get; set; }

        /// <summary>
        /// Gewählter und berechneter horizontal Anker
        /// </summary>
        public ThermoankerTaH Horizontalanker { get; set; }

        /// <summary>
        /// Gewählter und berechneter diagonal Anker
        /// </summary>
        public ThermoankerTaD Diagonalanker { get; set; }

        /// <summary>
        /// Eintragung der anstehenden Belastung die in der Fassadenbekleidung Verwendung finden soll
        /// </summary>
        public Einwirkung Belastung { get; set; }

        /// <summary>
        /// Gesamtkonstruktion soweit noch tragegende Eigenschaft in der statischen Auslegung relevant sind
        /// </summary>
        internal PolygonS Vorsatzschicht { get; set; }

        /// <summary>
        /// Second layer outline, copied in the constructor; every anchor must lie inside it, and
        /// its cut-outs are checked the same way as those of Vorsatzschicht.
        /// </summary>
        internal PolygonS Tragschicht { get; set; }

        /// <summary>
        /// Outline handed to the triangulation library, built by EingabeTriangulationVorbereiten
        /// from the densified Vorsatzschicht boundary, with horizontal anchors as Steiner points
        /// and the cut-outs as holes.
        /// </summary>
        internal Polygon PolyUmrissMesh { get; set; }

        /// <summary>
        /// Result of Trianguliere; it stays null until then, so InterpretiereErgebnisse can only
        /// run after Trianguliere.
        /// </summary>
        internal List<DelaunayTriangle> Dreiecke { get; set; }

        /// <summary>
        /// Filled by InterpretiereErgebnisse with triangles or neighbour-assembled polygons, each
        /// carrying its constrained edges in Randkanten; BildeEinzugsPolygone groups them by
        /// anchor. The list is never cleared, so a repeated run appends.
        /// </summary>
        internal List<PolygonS> CadDreiecke = new List<PolygonS>();

        /// <summary>
        /// One elliptical zone per diagonal anchor, appended by PruefeAbstaendeDiagonal and never
        /// cleared; the method reads the zone it has just added through Last().
        /// </summary>
        internal List<PolygonS> TadBezugPoly = new List<PolygonS>();

        /// <summary>
        /// Catchment polygon per horizontal anchor position, rebuilt by BildeEinzugsPolygone and
        /// adjusted by OptimiereEinzugsPolyAmRand. PostProzessEinwirkungen takes its area, and
        /// ErmittleMaxRandAbstaende may use it in place of the anchor's rectangle.
        /// </summary>
        internal Dictionary<PunktS, PolygonS> EinzugPolygone = new Dictionary<PunktS, PolygonS>();

        /// <summary>
        /// Alle horizontal Anker Typen
        /// </summary>
        internal List<ThermoankerTaH> HorizontalankerListe = new List<ThermoankerTaH>();

        #endregion Eigenschaften

        #region Konstruktoren

        /// <summary>
        /// Standardverlegung ohne weitere Vorgaben von LTA
        /// </summary>
        public Verlegung()
        {
        }

        /// <summary>
        /// Initialisierung mit geordneten Eintragungen der Bekleidung
        /// </summary>
        /// <param name="taMain">Berechnungsdatensatz TAII</param>
        public Verlegung(CalcMain taMain)
        {
            // Grid, both anchor sets and the load are taken from the calculation record; the check
            // methods later set status flags and measured distances on these objects.
            this.Ankerverteilung = taMain.Ankerverteilung;
            this.Horizontalanker = taMain.TaH;
            this.Diagonalanker = taMain.TaD;
            this.Belastung = taMain.Belastung;

            // Both layers are wrapped in new PolygonS objects, but only the facing layer gets
            // Schliesse here.
            this.Vorsatzschicht = new PolygonS(taMain.VorsatzSchichtPoly);
            this.Tragschicht = new PolygonS(taMain.TragSchichtPoly);
            Vorsatzschicht.Schliesse();
        }

        #endregion Konstruktoren

        #region Methoden

        /// <summary>
        /// Walks the diagonal anchors in list order and runs four tests on each: overlap of its
        /// ellipse with a horizontal anchor (O-042), the distance from the group centre (O-037),
        /// pairwise axis distances (O-038) and edge distances (O-039). Every exit except O-042
        /// first writes the running minima into Ankerverteilung. With no diagonal anchors the loop
        /// is skipped, all four values stay double.MaxValue and the method returns true.
        /// </summary>
        public bool PruefeAbstaendeDiagonal(List<string> ausgabeFehlerListe)
        {
            // The running minima start at double.MaxValue so that the first measurement replaces
            // them; they carry across anchors, so each test judges the smallest value seen so far,
            // not just the current anchor.
            double vorhRandMinX = double.MaxValue; // Vorhandener Abstand der TaD noch von Rand, LTA gibt nur eine einwirkung an
            double vorhRandMinY = double.MaxValue; // Vorhandener Abstand der TaD noch von Rand, LTA gibt nur eine einwirkung an
            double vorhMinAchsAbstdX = double.MaxValue; // minimal vorhandener achsabstand von TaD in X
            double vorhMinAchsAbstdY = double.MaxValue; // minimal vorhandener achsabstand von TaD in Y

            foreach (PunktS diagA in this.Diagonalanker.Positionen)
            {
                // The ellipse size is the minimum axis distance truncated to int, minus one; for
                // example, 150.7 becomes 150 and then 149.
                this.TadBezugPoly.Add(new PolygonS(TadPosGenerator.GetTadBereichEllipse((int) Ankerverteilung.AbsMinAchsAbstand - 1, diagA, this.Diagonalanker)));

                // Prüfen auf überschneiden mit einem TAH, in dem Fall keine verteilung möglich 
                foreach (PunktS horizA in Horizontalanker.Positionen)
                {
                    // Any horizontal anchor inside this anchor's zone ends the check at once,
                    // before any measured distance is written back.
                    if (OperationenPolygonS.Beinhaltet(TadBezugPoly.Last(), horizA))
                    {
                        this.Horizontalanker.StatusVerteilung = false;
                        ausgabeFehlerListe.Add("O-042"); // Diagonalanker überschneiden sich
                        return false;
                    }
				}

                // Prüfen auf lückenlose Verteilung in wirksamer Richtung
                if (this.Diagonalanker.Positionen.GroupBy(x => x.Y).Count() > 1)
                {
                    // Runs only when the anchors span more than one exact Y value (grouping has no
                    // tolerance). Each anchor must lie within MaxAbstandVerformPkt of the
                    // MittelPunkt of all diagonal anchors.
                    if (!OperationenPunktS.IstImKreis(diagA, OperationenPunktS.MittelPunkt(this.Diagonalanker.Positionen), this.Diagonalanker.MaxAbstandVerformPkt))
                    {
                        ausgabeFehlerListe.Add("O-037");
                        this.Diagonalanker.StatusEndzustand = false;
                        this.Ankerverteilung.VorhRandAbstXdiag = vorhRandMinX;
                        this.Ankerverteilung.VorhRandAbstYdiag = vorhRandMinY;
                        this.Ankerverteilung.VorhAchsAbstXdiag = vorhMinAchsAbstdX;
                        this.Ankerverteilung.VorhAchsAbstYdiag = vorhMinAchsAbstdY;
                        return false;
                    }
                }

                // Every other anchor is compared in both directions, so each pair is measured
                // twice. The limit is tested after every pair, so a failure is reported as soon as
                // a running minimum drops below AbsMinAchsAbstand.
                foreach (PunktS diagB in this.Diagonalanker.Positionen)
                {
                    // Skips a pair that == reports as the same point, which includes the anchor
                    // itself.
                    if (!(diagA == diagB))
                    {
                        // The full straight-line distance is stored, not its X or Y part. A(0,0)
                        // and B(100,100) give 141.4 to both minima; A(0,0) and C(0,120) give 120
                        // only to the Y minimum, because their X values match within tolerance.
                        double axDist = OperationenPunktS.AbstandZu(diagA, diagB);
                        if (axDist < vorhMinAchsAbstdX && Math.Abs(diagA.X - diagB.X) > PunktS.Toleranz)
                        {
                            vorhMinAchsAbstdX = axDist;
                        }
                        if (axDist < vorhMinAchsAbstdY && Math.Abs(diagA.Y - diagB.Y) > PunktS.Toleranz)
                        {
                            vorhMinAchsAbstdY = axDist;
                        }
                        // A minimum that no pair has set yet is still double.MaxValue, so only
                        // measured values can trigger O-038.
                        if (Math.Min(vorhMinAchsAbstdX, vorhMinAchsAbstdY) < this.Ankerverteilung.AbsMinAchsAbstand)
                        {
                            this.Diagonalanker.StatusVerteilung = false;

                            ausgabeFehlerListe.Add("O-038"); // Minimaler Achsabstand wird unterschritten
                            this.Ankerverteilung.VorhRandAbstXdiag = vorhRandMinX;
                            this.Ankerverteilung.VorhRandAbstYdiag = vorhRandMinY;
                            this.Ankerverteilung.VorhAchsAbstXdiag = vorhMinAchsAbstdX;
                            this.Ankerverteilung.VorhAchsAbstYdiag = vorhMinAchsAbstdY;
                            return false;
                        }
                    }
				}

                // Prüfen auf Randabstände
                PunktS min = OperationenPolygonS.MindestRandAbstaende(Vorsatzschicht, diagA);
                // The smallest X and Y edge distances from the facing outline, then from the
                // load-bearing outline, are folded into the running minima.
                if (min.X < vorhRandMinX) { vorhRandMinX = min.X; }
                if (min.Y < vorhRandMinY) { vorhRandMinY = min.Y; }
                min = OperationenPolygonS.MindestRandAbstaende(Tragschicht, diagA);
                if (min.X < vorhRandMinX) { vorhRandMinX = min.X; }
                if (min.Y < vorhRandMinY) { vorhRandMinY = min.Y; }
                // The check also fails when the anchor is outside either layer, even if the
                // distances are large enough.
                if (Math.Min(vorhRandMinX, vorhRandMinY) < this.Ankerverteilung.AbsMinRandAbstand // Mindestrandabstand wird unterschritten?
                    || !OperationenPolygonS.Beinhaltet(this.Vorsatzschicht, diagA) // Tad in Vorsatz enhalten
                    || !OperationenPolygonS.Beinhaltet(this.Tragschicht, diagA)) // Tad in Tragschicht enhalten
                {
                    this.Diagonalanker.StatusVerteilung = false;
                    ausgabeFehlerListe.Add("O-039"); // Mindestrandabstand wird unterschritten
                    this.Ankerverteilung.VorhRandAbstXdiag = vorhRandMinX;
                    this.Ankerverteilung.VorhRandAbstYdiag = vorhRandMinY;
                    this.Ankerverteilung.VorhAchsAbstXdiag = vorhMinAchsAbstdX;
                    this.Ankerverteilung.VorhAchsAbstYdiag = vorhMinAchsAbstdY;
                    return false;
                }

                // Cut-outs add their edge distances to the minima; an anchor inside a cut-out
                // fails at once. The distance limit itself is re-tested only after the cut-outs of
                // both layers have been included.
                foreach (PolygonS aussparung in this.Tragschicht.Aussparungen)
                {
                    min = OperationenPolygonS.MindestRandAbstaende(aussparung, diagA);
                    if (min.X < vorhRandMinX) { vorhRandMinX = min.X; }
                    if (min.Y < vorhRandMinY) { vorhRandMinY = min.Y; }
                    if (OperationenPolygonS.Beinhaltet(aussparung, diagA))
                    {
                        this.Diagonalanker.StatusVerteilung = false;
                        ausgabeFehlerListe.Add("O-039"); // Mindestrandabstand wird unterschritten
                        this.Ankerverteilung.VorhRandAbstXdiag = vorhRandMinX;
                        this.Ankerverteilung.VorhRandAbstYdiag = vorhRandMinY;
                        this.Ankerverteilung.VorhAchsAbstXdiag = vorhMinAchsAbstdX;
                        this.Ankerverteilung.VorhAchsAbstYdiag = vorhMinAchsAbstdY;
                        return false;
                    }
                }

                //Prüfung auf Randabstände in jeder Einzelschicht
                foreach (PolygonS aussparung in this.Vorsatzschicht.Aussparungen)
                {
                    min = OperationenPolygonS.MindestRandAbstaende(aussparung, diagA);
                    if (min.X < vorhRandMinX) { vorhRandMinX = min.X; }
                    if (min.Y < vorhRandMinY) { vorhRandMinY = min.Y; }
                    if (OperationenPolygonS.Beinhaltet(aussparung, diagA))
                    {
                        this.Diagonalanker.StatusVerteilung = false;
                        ausgabeFehlerListe.Add("O-039"); // Mindestrandabstand wird unterschritten
                        this.Ankerverteilung.VorhRandAbstXdiag = vorhRandMinX;
                        this.Ankerverteilung.VorhRandAbstYdiag = vorhRandMinY;
                        this.Ankerverteilung.VorhAchsAbstXdiag = vorhMinAchsAbstdX;
                        this.Ankerverteilung.VorhAchsAbstYdiag = vorhMinAchsAbstdY;
                        return false;
                    }
                }

                // Second distance test, now including the cut-out distances gathered above.
                if (Math.Min(vorhRandMinX, vorhRandMinY) < this.Ankerverteilung.AbsMinRandAbstand)
                {
                    this.Diagonalanker.StatusVerteilung = false;
                    ausgabeFehlerListe.Add("O-039");
                    this.Ankerverteilung.VorhRandAbstXdiag = vorhRandMinX;
                    this.Ankerverteilung.VorhRandAbstYdiag = vorhRandMinY;
                    this.Ankerverteilung.VorhAchsAbstXdiag = vorhMinAchsAbstdX;
                    this.Ankerverteilung.VorhAchsAbstYdiag = vorhMinAchsAbstdY;
                    return false;
                }
            }

            // Success path: the minima over all anchors are published for later output.
            this.Ankerverteilung.VorhRandAbstXdiag = vorhRandMinX;
            this.Ankerverteilung.VorhRandAbstYdiag = vorhRandMinY;
            this.Ankerverteilung.VorhAchsAbstXdiag = vorhMinAchsAbstdX;
            this.Ankerverteilung.VorhAchsAbstYdiag = vorhMinAchsAbstdY;
            return true;
        }

        /// <summary>
        /// Checks each horizontal anchor against both outlines and all cut-outs, writing the
        /// running minimum edge distances straight into VorhRandAbstXhoriz and VorhRandAbstYhoriz.
        /// Every failure reports O-041. The limit allows 0.1 of slack: with AbsMinRandAbstand 50, a
        /// value of 49.95 passes and 49.85 fails. An anchor outside either layer, or inside any
        /// cut-out, fails regardless of distance.
        /// </summary>
        public bool PruefeRandabstaendeHorizontal(List<string> ausgabeFehlerListe)
        {
            // Reset here so that minima from an earlier call do not survive; with no anchors both
            // stay double.MaxValue.
            this.Ankerverteilung.VorhRandAbstXhoriz = double.MaxValue;
            this.Ankerverteilung.VorhRandAbstYhoriz = double.MaxValue;
            PunktS min; // Mindestabstand zu gewissem Punkt
            double vorhRandLinks = double.MaxValue; // Gesamtmindestabstand Links
            double vorhRandRechts = double.MaxValue; // Gesamtmindestabstand Rechts
            double vorhRandOben = double.MaxValue; // Gesamtmindestabstand Oben
            double vorhRandUnten = double.MaxValue; // Gesamtmindestabstand Unten
            foreach (PunktS horizA in this.Horizontalanker.Positionen)
            {
                // Prüfen auf Mindest Randabstaende ; Kann auch mehrere aussparungen in diesen Schichten geben
                // Prüfung auf Minimalen Randabstand in Gesamten
                min = OperationenPolygonS.MindestRandAbstaende(Vorsatzschicht, horizA);
                if (min.X < this.Ankerverteilung.VorhRandAbstXhoriz) { this.Ankerverteilung.VorhRandAbstXhoriz = min.X; }
                if (min.Y < this.Ankerverteilung.VorhRandAbstYhoriz) { this.Ankerverteilung.VorhRandAbstYhoriz = min.Y; }
                min = OperationenPolygonS.MindestRandAbstaende(Tragschicht, horizA);
                if (min.X < this.Ankerverteilung.VorhRandAbstXhoriz) { this.Ankerverteilung.VorhRandAbstXhoriz = min.X; }
                if (min.Y < this.Ankerverteilung.VorhRandAbstYhoriz) { this.Ankerverteilung.VorhRandAbstYhoriz = min.Y; }
                if (Math.Min(this.Ankerverteilung.VorhRandAbstXhoriz, this.Ankerverteilung.VorhRandAbstYhoriz) - this.Ankerverteilung.AbsMinRandAbstand < -0.1  // Mindestrandabstand wird unterschritten
                    || !OperationenPolygonS.Beinhaltet(this.Vorsatzschicht, horizA) // Tah in Vorsatz enhalten
                    || !OperationenPolygonS.Beinhaltet(this.Tragschicht, horizA)) // Tah in Tragschicht enhalten
                {
                    this.Horizontalanker.StatusVerteilung = false;
                    ausgabeFehlerListe.Add("O-041"); // Minimaler Randabstand wurde unterschritten
                    return false;
                }

                // Prüfung auf Einzelnen Randabstaende je schicht
                double singleRandLinks = OperationenPolygonS.RandAbstand(Vorsatzschicht, horizA, Richtung.Links, false);
                double singleRandRechts = OperationenPolygonS.RandAbstand(Vorsatzschicht, horizA, Richtung.Rechts, false);
                double singleRandOben = OperationenPolygonS.RandAbstand(Vorsatzschicht, horizA, Richtung.Oben, false);
                double singleRandUnten = OperationenPolygonS.RandAbstand(Vorsatzschicht, horizA, Richtung.Unten, false);
                if (singleRandLinks < vorhRandLinks) { vorhRandLinks = singleRandLinks; }
                if (singleRandRechts < vorhRandRechts) { vorhRandRechts = singleRandRechts; }
                if (singleRandOben < vorhRandOben) { vorhRandOben = singleRandOben; }
                if (singleRandUnten < vorhRandUnten) { vorhRandUnten = singleRandUnten; }

                // Cut-out distances go into the same minima; the limit is re-tested after both
                // cut-out loops.
                foreach (PolygonS aussparung in this.Tragschicht.Aussparungen)
                {
                    min = OperationenPolygonS.MindestRandAbstaende(aussparung, horizA);
                    if (min.X < this.Ankerverteilung.VorhRandAbstXhoriz) { this.Ankerverteilung.VorhRandAbstXhoriz = min.X; }
                    if (min.Y < this.Ankerverteilung.VorhRandAbstYhoriz) { this.Ankerverteilung.VorhRandAbstYhoriz = min.Y; }
                    if (OperationenPolygonS.Beinhaltet(aussparung, horizA))
                    {
                        this.Horizontalanker.StatusVerteilung = false;
                        ausgabeFehlerListe.Add("O-041"); // Minimaler Randabstand wurde unterschritten
                        return false;
                    }
				}

                //Prüfung auf Randabstände in jeder Einzelschicht
                foreach (PolygonS aussparung in this.Vorsatzschicht.Aussparungen)
                {
                    min = OperationenPolygonS.MindestRandAbstaende(aussparung, horizA);
                    if (min.X < this.Ankerverteilung.VorhRandAbstXhoriz) { this.Ankerverteilung.VorhRandAbstXhoriz = min.X; }
                    if (min.Y < this.Ankerverteilung.VorhRandAbstYhoriz) { this.Ankerverteilung.VorhRandAbstYhoriz = min.Y; }
                    if (OperationenPolygonS.Beinhaltet(aussparung, horizA))
                    {
                        this.Horizontalanker.StatusVerteilung = false;
                        ausgabeFehlerListe.Add("O-041"); // Minimaler Randabstand wurde unterschritten
                        return false;
                    }
                }

                if(Math.Min(this.Ankerverteilung.VorhRandAbstXhoriz, this.Ankerverteilung.VorhRandAbstYhoriz) - this.Ankerverteilung.AbsMinRandAbstand < -0.1)
                {
                    this.Horizontalanker.StatusVerteilung = false;
                    ausgabeFehlerListe.Add("O-041"); // Minimaler Randabstand wurde unterschritten
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares every ordered pair of distinct horizontal anchors (by Equals). The full
        /// distance goes into the X minimum when the X values differ beyond PunktS.Toleranz, and
        /// into the Y minimum when the Y values differ. It fails with O-040 once either minimum
        /// falls more than PunktS.Toleranz below AbsMinAchsAbstand. With fewer than two anchors
        /// both values stay double.MaxValue and the result is true.
        /// </summary>
        public bool PruefeAchsAbstaendeHorizontal(List<string> ausgabeFehlerListe)
        {
            // Wenn Abstand in X unter dem Mindestachsabstand ist, wird ausgegeben, dass Abstand TAH in X falsch ist
            // Wenn Abstand in Y unter dem Mindestachsabstand ist, wird ausgegeben, dass Abstand TAH in Y falsch ist
            double vorhMinAchsAbstdX = double.MaxValue;
            double vorhMinAchsAbstdY = double.MaxValue;
            foreach (PunktS horiz1 in Horizontalanker.Positionen)
            {
                foreach (PunktS horiz2 in Horizontalanker.Positionen)
                {
                    if (!horiz1.Equals(horiz2))
                    {
                        double deltaX = Math.Abs(horiz1.X - horiz2.X);
                        double deltaY = Math.Abs(horiz1.Y - horiz2.Y);
                        double achsAbstand = OperationenPunktS.AbstandZu(horiz1, horiz2);
                        if (deltaX > PunktS.Toleranz && achsAbstand < vorhMinAchsAbstdX) { vorhMinAchsAbstdX = achsAbstand; }
                        if (deltaY > PunktS.Toleranz && achsAbstand < vorhMinAchsAbstdY) { vorhMinAchsAbstdY = achsAbstand; }
                        if (Math.Min(vorhMinAchsAbstdX, vorhMinAchsAbstdY) - this.Ankerverteilung.AbsMinAchsAbstand < - PunktS.Toleranz)
                        {
                            this.Ankerverteilung.VorhAchsAbstXhoriz = vorhMinAchsAbstdX;
                            this.Ankerverteilung.VorhAchsAbstYhoriz = vorhMinAchsAbstdY;

                            Horizontalanker.StatusVerteilung = false;
                            ausgabeFehlerListe.Add("O-040"); // Achsabstände bzw. Mindetabstände unterschritten
                            return false;
                        }
                    }
                }
            }

            this.Ankerverteilung.VorhAchsAbstXhoriz = vorhMinAchsAbstdX;
            this.Ankerverteilung.VorhAchsAbstYhoriz = vorhMinAchsAbstdY;
            return true;
        }

        /// <summary>
        /// Derives the governing anchor spacing from the horizontal positions. Distinct X and Y
        /// coordinates are collected, where a value within PunktS.Toleranz of one already found
        /// counts as the same. They are sorted, and gaps between neighbours below AbsMinAchsAbstand
        /// are dropped. For example, X = 0, 10, 300, 600 with a minimum of 150 keeps the gaps 290
        /// and 300, so Xgd = ceil(295) = 295 and NFelderX = 2. ErmittleMaxRandAbstaende reads the
        /// resulting MassgebenderAbstandX/Y.
        /// </summary>
        public void ErmittleAnkerAbstaendeManuell()
        {
            List<double> foundX = new List<double>();
            List<double> foundY = new List<double>();
            foreach (var tah in Horizontalanker.Positionen)
            {
                // The first coordinate seen in a cluster is kept as its representative.
                if(!foundX.Any(x => Math.Abs(x - tah.X) < PunktS.Toleranz))
                    foundX.Add(tah.X);
                if(!foundY.Any(y => Math.Abs(y - tah.Y) < PunktS.Toleranz))
                    foundY.Add(tah.Y);
            }

            foundX.Sort();
            foundY.Sort();
            List<double> vorhAchsDistX = new List<double>();
            List<double> vorhAchsDistY = new List<double>();
            for (int i = 0; i < foundX.Count - 1; i++)
            {
                double dist = foundX[i + 1] - foundX[i];
                if (dist < this.Ankerverteilung.AbsMinAchsAbstand) continue;
                vorhAchsDistX.Add(dist);
            }
            for (int i = 0; i < foundY.Count - 1; i++)
            {
                double dist = foundY[i + 1] - foundY[i];
                if (dist < this.Ankerverteilung.AbsMinAchsAbstand) continue;
                vorhAchsDistY.Add(dist);
            }

            // With no valid gap in a direction, half the facing-layer bounding-box size is used
            // with one field; otherwise the averaged gap and the number of gaps.
            if (vorhAchsDistX.Count <= 0)
            {
                // For example, a facing layer from X 0 to 1200 with no usable gap gives Xgd = 600
                // and NFelderX = 1.
                this.Ankerverteilung.Xgd = (OperationenPolygonS.MaxPunktBegrenzungsKasten(this.Vorsatzschicht).X - OperationenPolygonS.MinPunktBegrenzungsKasten(this.Vorsatzschicht).X) / 2;
                this.Ankerverteilung.NFelderX = 1;
            }
            if (vorhAchsDistY.Count <= 0)
            {
                this.Ankerverteilung.Ygd = (OperationenPolygonS.MaxPunktBegrenzungsKasten(this.Vorsatzschicht).Y - OperationenPolygonS.MinPunktBegrenzungsKasten(this.Vorsatzschicht).Y) / 2;
                this.Ankerverteilung.NFelderY = 1;
            }
            if (vorhAchsDistX.Count > 0)
            {
                this.Ankerverteilung.Xgd = Math.Ceiling(vorhAchsDistX.Average());
                this.Ankerverteilung.NFelderX = vorhAchsDistX.Count;
            }
            if (vorhAchsDistY.Count > 0)
            {
                this.Ankerverteilung.Ygd = Math.Ceiling(vorhAchsDistY.Average());
                this.Ankerverteilung.NFelderY = vorhAchsDistY.Count;
            }

            // These governing spacings size the rectangles in ErmittleMaxRandAbstaende.
            this.Ankerverteilung.MassgebenderAbstandX = this.Ankerverteilung.Xgd;
            this.Ankerverteilung.MassgebenderAbstandY = this.Ankerverteilung.Ygd;
        }

        /// <summary>
        /// Finds the largest free edge distances around a horizontal anchor. Every regular and
        /// constructive anchor is given a rectangle of its governing spacing, added as a cut-out to
        /// a copy of the facing layer. For each regular anchor, its own rectangle is removed and
        /// distances are measured in four directions. The anchor with the largest sum of the four
        /// supplies the VorhMaxRand values. With no regular anchors nothing is written.
        /// </summary>
        public void ErmittleMaxRandAbstaende()
        {
            PolygonS tragRandInklAussp = new PolygonS(Vorsatzschicht);

            List<PolygonS> tahBereich = new List<PolygonS>(Horizontalanker.Positionen.Count + Horizontalanker.PositionenKonstruktiv.Count);
            foreach (var pos in this.Horizontalanker.Positionen)
            {
                // The rectangle is centred on the anchor. With MassgebenderAbstandX 300 and Y 200,
                // an anchor at (1000,500) gets the corners 850..1150 by 400..600.
                PolygonS aussparung = new PolygonS(
                    new List<PunktS>(){
                        new PunktS(pos.X - Ankerverteilung.MassgebenderAbstandX / 2, pos.Y - Ankerverteilung.MassgebenderAbstandY / 2),
                        new PunktS(pos.X + Ankerverteilung.MassgebenderAbstandX / 2, pos.Y - Ankerverteilung.MassgebenderAbstandY / 2),
                        new PunktS(pos.X + Ankerverteilung.MassgebenderAbstandX / 2, pos.Y + Ankerverteilung.MassgebenderAbstandY / 2),
                        new PunktS(pos.X - Ankerverteilung.MassgebenderAbstandX / 2, pos.Y + Ankerverteilung.MassgebenderAbstandY / 2)
                        });

                // Prüfen ob es einen vorgabe Ankerbereich für die Fläche gibt, wenn es einen gibt und die ist weniger als 10 % abweichend -> diese verwenden
                if(Ankerverteilung.PassRaster == RasterTyp.VorgabeAnker
                           && EinzugPolygone.Count == Horizontalanker.Positionen.Count
                           && EinzugPolygone.ContainsKey(pos)
                           && Math.Abs((OperationenPolygonS.Flaeche(aussparung) - OperationenPolygonS.Flaeche(EinzugPolygone[pos])) / OperationenPolygonS.Flaeche(aussparung)) < 0.1) // Kleiner, da aus irgendwelchen GRÜNDEN, manchmal der EinzugsPoly eine andere Fläche hat, aber das Einszugspoly vorgegeben ist vorher
		        {
					// The stored catchment replaces the rectangle only with the VorgabeAnker grid,
					// one catchment per anchor, and an area differing by less than 10 % from the
					// rectangle. A 60000 rectangle and a 57000 catchment (5 %) qualify. If the
					// rectangle has zero area, the ratio is NaN or infinite, the test is false and
					// the rectangle stays.
					aussparung = EinzugPolygone[pos];
		        }

				// The area goes both into the outline copy and into tahBereich. Regular anchors
				// are added first, so tahBereich[i] belongs to Positionen[i] in the loop below.
				tragRandInklAussp.Aussparungen.Add(aussparung);
                tahBereich.Add(aussparung);
            }
            foreach (var pos in this.Horizontalanker.PositionenKonstruktiv)
            {
                PolygonS aussparung = new PolygonS(
                    new List<PunktS>(){
                        new PunktS(pos.X - Ankerverteilung.MassgebenderAbstandX / 2, pos.Y - Ankerverteilung.MassgebenderAbstandY / 2),
                        new PunktS(pos.X + Ankerverteilung.MassgebenderAbstandX / 2, pos.Y - Ankerverteilung.MassgebenderAbstandY / 2),
                        new PunktS(pos.X + Ankerverteilung.MassgebenderAbstandX / 2, pos.Y + Ankerverteilung.MassgebenderAbstandY / 2),
                        new PunktS(pos.X - Ankerverteilung.MassgebenderAbstandX / 2, pos.Y + Ankerverteilung.MassgebenderAbstandY / 2)
                        });
                tragRandInklAussp.Aussparungen.Add(aussparung);
                tahBereich.Add(aussparung);
            }

            // Starts below any real sum, so the first anchor always sets the four output values.
            double maxRandWerte = double.MinValue;
            for (int i = 0; i < this.Horizontalanker.Positionen.Count; i++)
            {
                // The anchor's own area is taken out so that the measurement from it is not
                // blocked by its own rectangle but still sees every other anchor's area.
                tragRandInklAussp.Aussparungen.Remove(tahBereich[i]);

                double randLinks = OperationenPolygonS.RandAbstand(tragRandInklAussp, this.Horizontalanker.Positionen[i], Richtung.Links, true);
                double randRechts = OperationenPolygonS.RandAbstand(tragRandInklAussp, this.Horizontalanker.Positionen[i], Richtung.Rechts, true);
                double randOben = OperationenPolygonS.RandAbstand(tragRandInklAussp, this.Horizontalanker.Positionen[i], Richtung.Oben, true);
                double randUnten = OperationenPolygonS.RandAbstand(tragRandInklAussp, this.Horizontalanker.Positionen[i], Richtung.Unten, true);

                // The anchors are ranked by the sum of all four directions, not by any single
                // side.
                double dist = randLinks + randRechts + randOben + randUnten;
                if (dist > maxRandWerte)
                {
                    maxRandWerte = dist;
                    this.Ankerverteilung.VorhMaxRandLinksHoriz = randLinks;
                    this.Ankerverteilung.VorhMaxRandRechtsHoriz = randRechts;
                    this.Ankerverteilung.VorhMaxRandObenHoriz = randOben;
                    this.Ankerverteilung.VorhMaxRandUntenHoriz = randUnten;
                }

                // The area is put back at the end of the list before the next anchor; this changes
                // the order of Aussparungen but not the tahBereich indices.
                tragRandInklAussp.Aussparungen.Add(tahBereich[i]);
            }
        }

		/// <summary>
		/// Builds the triangulation input. It appends one single-position copy of Horizontalanker
		/// per position to HorizontalankerListe, which PostProzessEinwirkungen later checks one by
		/// one; the list is never cleared. It then densifies the facing outline with anchor feet,
		/// turns the outline into the mesh polygon, adds the anchors as Steiner points and adds
		/// every cut-out with at least three points as a hole.
		/// </summary>
		public void EingabeTriangulationVorbereiten()
		{
			foreach (var punkt in Horizontalanker.Positionen)
			{
				HorizontalankerListe.Add(new ThermoankerTaH(Horizontalanker));
				HorizontalankerListe[HorizontalankerListe.Count - 1].Positionen = new List<PunktS>() { punkt };
			}
			// Inserts, on each outline edge, the feet of the perpendiculars from the anchors
			// nearest to it, so the mesh gets vertices on the edge opposite each anchor.
			var punkte = VerdichtungsPunkteAmRand(Vorsatzschicht, Horizontalanker.Positionen);

			PolygonS ordredPoly = new PolygonS(new List<PunktS>(Vorsatzschicht.Punkte));
			// Distinct keeps the same foot from being inserted twice when it lies at a shared edge
			// end.
			foreach (var joinPoint in punkte.Distinct())
			{
				OperationenPolygonS.FuegePunktHinzu(ordredPoly, joinPoint);
			}

			ordredPoly.Oeffne();

            var polyPoints = new List<PolygonPoint>();
			foreach (var punkt in ordredPoly.Punkte)
			{
                polyPoints.Add(new PolygonPoint(punkt.X, punkt.Y));
			}

            this.PolyUmrissMesh = new Polygon(polyPoints);

            var holeList = new List<List<PolygonPoint>>();
			foreach (var aussparung in Vorsatzschicht.Aussparungen)
			{
				// The cut-out is closed first because VerdichtungsPunkteAmRand walks segment by
				// segment without wrapping, so the closing edge is covered only when the last
				// point repeats the first.
				aussparung.Schliesse();
				var hol = new List<PolygonPoint>();
				// Punkte im Loch verdichten
				var verdichtetesLoch = new PolygonS(VerdichtungsPunkteAmRand(aussparung, Horizontalanker.Positionen).Distinct().ToList()); // Verlegungsunkte am Lochrand ermitteln, Duplikate entfernen und in POlygon schreiben
				// The densified hole points are re-sorted counter-clockwise around their centre
				// before they become a hole polygon.
				verdichtetesLoch.SortGegenUhrzeigersinn(OperationenPolygonS.MittelPunkt(verdichtetesLoch)); // gegen den Uhrzeigersinn sortieren
                foreach (var punkt in verdichtetesLoch.Punkte)
				{
                    hol.Add(new PolygonPoint(punkt.X, punkt.Y));
				}
				// Fewer than three points cannot enclose an area, so such a hole is dropped.
				if (hol.Count >= 3) holeList.Add(hol);
			}

            // Inputbereitung der Anker
			foreach (var pos in Horizontalanker.Positionen)
			{
				// As Steiner points the anchors become triangle vertices, which
				// InterpretiereErgebnisse detects by matching triangle points against Positionen.
				PolyUmrissMesh.AddSteinerPoint(new PolygonPoint(pos.X, pos.Y));
            }
            // Einarbeiten der Löcher
            foreach (var founHole in holeList)
            {
                this.PolyUmrissMesh.AddHole(new Polygon(founHole));
            }
		}

        /// <summary>
        /// For each segment from point i to point i+1, it adds the start point and then the feet of
        /// perpendiculars from the inner points. A foot is kept only if it lies on the segment and
        /// its own point is, within tolerance, the nearest of all inner points to it. The feet are
        /// sorted by PunktS ordering, reversed when the start compares greater than the end, and
        /// deduplicated. The last input point is never emitted. Example: edge (0,0)-(1000,0),
        /// anchors (200,300) and (700,100) give (0,0), (200,0), (700,0).
        /// </summary>
        private List<PunktS> VerdichtungsPunkteAmRand(PolygonS poly, List<PunktS> innerePunkte)
        {
            List<PunktS> points = new List<PunktS>();
            for (int i = 0; i < poly.Punkte.Count - 1; i++)
            {
                points.Add(poly.Punkte[i]);
                List<PunktS> foundPoints = new List<PunktS>();
                foreach (var ankerPos in innerePunkte)
                {
                    var fußPkt = OperationenPunktS.LotFussPunktAufLinie(ankerPos,
                        poly.Punkte[i],
                        poly.Punkte[i + 1]);
                    var distLot = OperationenPunktS.AbstandZu(ankerPos, fußPkt);
                    // Nearest-anchor test: for the foot (200,0) in the example, its own anchor is
                    // 300 away and the other about 510, so it is kept.
                    var distMin = innerePunkte.Select(anker => OperationenPunktS.AbstandZu(anker, fußPkt)).Min();
                    if (Math.Abs(distLot - distMin) < PunktS.Toleranz && OperationenPunktS.AufLinie(fußPkt, poly.Punkte[i], poly.Punkte[i + 1]))
                    {
                        foundPoints.Add(fußPkt);
                    }
				}
                foundPoints.Sort();
                if (poly.Punkte[i] > poly.Punkte[i + 1])
                    foundPoints.Reverse();
                points.AddRange(foundPoints.Distinct().ToList());
            }
            return points;
        }

	    /// <summary>
	    /// Delaunay-Triangulation des Umrisses
		/// </summary>
	    internal void Trianguliere()
	    {
		    // The sweep context must be prepared on the polygon before P2T.Triangulate runs; the
		    // triangles are then read back into Dreiecke.
		    this.PolyUmrissMesh.Prepare(new TA2Tri.DTSweepContext());
		    P2T.Triangulate(this.PolyUmrissMesh);
		    this.Dreiecke = (List<DelaunayTriangle>)this.PolyUmrissMesh.Triangles;
	    }

		/// <summary>
		/// Turns the triangles into CadDreiecke. A triangle with an anchor vertex is added as it
		/// is. A triangle without one is skipped if nearly collinear. Otherwise one polygon is
		/// built per interior neighbour, from a point chosen as described below plus the
		/// neighbour's three vertices, deduplicated and sorted counter-clockwise. Afterwards the
		/// triangle's constrained edges are attached as Randkanten to the last CadDreiecke entry.
		/// </summary>
		internal void InterpretiereErgebnisse()
		{
		    foreach (DelaunayTriangle dreieck in this.Dreiecke)
		    {
		        var dreiecksPunkte = new List<PunktS>()
		        {
		            new PunktS(dreieck.Points[0].X, dreieck.Points[0].Y),
		            new PunktS(dreieck.Points[1].X, dreieck.Points[1].Y),
		            new PunktS(dreieck.Points[2].X, dreieck.Points[2].Y)
		        };

		        if (dreiecksPunkte.Intersect(this.Horizontalanker.Positionen).Any()) // Triangulationspunkt deckungsleich mit Ankerpunkt
		        {
		            #region PolygonKinematikPkt

		            this.CadDreiecke.Add(new PolygonS(dreiecksPunkte));

		            #endregion
		        }
		        else
		        {
		            #region PolynomKinematik1Pkt

                    // A triangle skipped here also skips the edge loop below, since continue moves
                    // on to the next triangle.
                    if (Math.Abs(OperationenPolygonS.GetKollinearFaktor(dreiecksPunkte[0], dreiecksPunkte[1], dreiecksPunkte[2])) < 1) continue; // Tote Dreiecke entfernen

		            var nachbarn = dreieck.Neighbors.Where(x => x != null && x.IsInterior).ToList();

                    // The vertices of all interior neighbours are pooled, so the anchor test below
                    // counts anchors across every neighbour at once.
                    var vertPkt = new List<PunktS>(nachbarn.Count * 3);
                    foreach (DelaunayTriangle tdNeighbor in nachbarn)
                    {
                        vertPkt.Add(new PunktS(tdNeighbor.Points[0].X, tdNeighbor.Points[0].Y));
                        vertPkt.Add(new PunktS(tdNeighbor.Points[1].X, tdNeighbor.Points[1].Y));
                        vertPkt.Add(new PunktS(tdNeighbor.Points[2].X, tdNeighbor.Points[2].Y));
                    }

		            foreach (var nachb in nachbarn)
		            {
		                PolygonS pkt1Poly = new PolygonS();
                        // If exactly one anchor is among the neighbour vertices, the far vertex is
                        // used. Otherwise the foot of the perpendicular from the centre onto the
                        // constrained edge is used, if the triangle has such an edge.
                        if (vertPkt.Intersect(this.Horizontalanker.Positionen).Count() == 1) // Wenn der Pkt1 am Rand
                        {
                            // The neighbour's vertex that is not in this triangle is passed to
                            // OppositePoint, and the point it returns starts the polygon.
                            var singlePkt = dreieck.OppositePoint(nachb, nachb.Points.First(x => !dreieck.Contains(x)));

                            pkt1Poly.Punkte.Add(new PunktS(singlePkt.X, singlePkt.Y));
                        }
                        else // In den Innenbereich der Tarnsschicht
                        {
                            TriangulationPoint dc = dreieck.Centroid();
                            if (dreieck.EdgeIsConstrained.Contains(true))
                            {
                                // The edge flagged at index k is taken as the segment between the
                                // points clockwise and counter-clockwise of Points[k], that is,
                                // the side opposite that vertex; only the first flagged edge is
                                // used.
                                var linienRand1 = dreieck.PointCWFrom(dreieck.Points[dreieck.EdgeIsConstrained.IndexOf(true)]);
                                var linienRand2 = dreieck.PointCCWFrom(dreieck.Points[dreieck.EdgeIsConstrained.IndexOf(true)]);

                                var lotFp = OperationenPunktS.LotFussPunktAufLinie(new PunktS(dc.X, dc.Y),
                                    new PunktS(linienRand1.X, linienRand1.Y),
                                    new PunktS(linienRand2.X, linienRand2.Y));

                                pkt1Poly.Punkte.Add(lotFp);
                            }

                            // When no neighbour touches an anchor, the anchors among the vertices
                            // of the neighbour's own interior neighbours are added, reaching one
                            // triangle further.
                            if (!vertPkt.Intersect(this.Horizontalanker.Positionen).Any())
                            {
                                foreach (var zweiterNachbar in nachb.Neighbors.Where(x => x != null && x.IsInterior))
                                {
                                    List<PunktS> vertPunkte = new List<PunktS>(3);
                                    vertPunkte.Add(new PunktS(zweiterNachbar.Points[0].X, zweiterNachbar.Points[0].Y));
                                    vertPunkte.Add(new PunktS(zweiterNachbar.Points[1].X, zweiterNachbar.Points[1].Y));
                                    vertPunkte.Add(new PunktS(zweiterNachbar.Points[2].X, zweiterNachbar.Points[2].Y));
                                    var intersectPts = vertPunkte.Intersect(Horizontalanker.Positionen).ToList();
                                    foreach (var punkt1Pkt in intersectPts)
                                    {
                                        pkt1Poly.Punkte.Add(punkt1Pkt);
                                    }
                                }
                            }
                        }

                        pkt1Poly.Punkte.Add(new PunktS(nachb.Points[0].X, nachb.Points[0].Y));
                        pkt1Poly.Punkte.Add(new PunktS(nachb.Points[1].X, nachb.Points[1].Y));
                        pkt1Poly.Punkte.Add(new PunktS(nachb.Points[2].X, nachb.Points[2].Y));

                        // Sicherstellung dass keine Duplikate existieren
                        pkt1Poly.EntferneDuplikate();
                        // After sorting around the centre, the points form an ordered outline even
                        // though they were gathered from several triangles.
                        pkt1Poly.SortGegenUhrzeigersinn(OperationenPolygonS.MittelPunkt(pkt1Poly)); // die Punkte im Gegenuhrzeigersinn

                        this.CadDreiecke.Add(new PolygonS(pkt1Poly.Punkte));
                    }

		            #endregion
		        }

                // The index i tracks the vertex whose opposite edge is flagged, using the same
                // clockwise/counter-clockwise convention as above.
                int i = 0;
                foreach (bool istRandkante in dreieck.EdgeIsConstrained)
                {
                    if (istRandkante)
                    {
                        this.CadDreiecke.ElementAt(this.CadDreiecke.Count - 1).Randkanten.Add(new LinieS(
                            new PunktS(dreieck.PointCCWFrom(dreieck.Points[i]).X, dreieck.PointCCWFrom(dreieck.Points[i]).Y),
                            new PunktS(dreieck.PointCWFrom(dreieck.Points[i]).X, dreieck.PointCWFrom(dreieck.Points[i]).Y)));
                    }
                    i++;
		        }
            }
		}

        /// <summary>
        /// Builds one catchment polygon per horizontal anchor and overwrites any earlier one. It
        /// goes over every CAD polygon that contains the anchor and takes its edges and its
        /// non-anchor vertices. Where the polygon also holds other anchors, it adds their centre,
        /// plus the midpoint towards the other anchor when there is only one. Example: anchors
        /// A(0,0) and B(400,0) and a boundary point C(200,300) give A the points (200,0), the
        /// triangle centre and C.
        /// </summary>
        internal void BildeEinzugsPolygone()
        {
            foreach (var pos in this.Horizontalanker.Positionen)
            {
                this.EinzugPolygone[pos] = new PolygonS();
                foreach (var dreiecksPol in this.CadDreiecke)
                {
                    var dp = dreiecksPol.Punkte;
                    // Edges are tidied on every CAD polygon, once for each anchor, before being
                    // copied.
                    dreiecksPol.RandKantenAufRaeumen();
                    if (dp.Contains(pos))
                    {
                        this.EinzugPolygone[pos].Randkanten.AddRange(dreiecksPol.Randkanten);

                        // MittelPunkte an den Rändern bilden
                        if (dp.Where(x => x != pos).Intersect(this.Horizontalanker.Positionen).Any())
                        {
                            foreach (var nextPt in dp.Where(x => x != pos).Intersect(this.Horizontalanker.Positionen))
                            {
                                // With two or more other anchors no midpoints are added, only the
                                // centre, which is entered once per anchor and removed again as a
                                // duplicate.
                                if (dp.Where(x => x != pos).Intersect(this.Horizontalanker.Positionen).Count() == 1) // nur einmalig skalieren - sonst kommt es zu verfälschungen beim Poly zusammenfügen am Rand
                                    this.EinzugPolygone[pos].Punkte.Add(new PunktS((pos.X + nextPt.X) / 2, (pos.Y + nextPt.Y) / 2));

                                PunktS midPoint = new PunktS(OperationenPolygonS.MittelPunkt(dreiecksPol));
                                this.EinzugPolygone[pos].Punkte.Add(midPoint); // Mittelpunkt einfügen
                            }
                        }

                        // Alle anderen Punkte nach und nach einsammeln
                        var restPts = dp.Where(x => x != pos).Except(this.Horizontalanker.Positionen).ToList();
                        this.EinzugPolygone[pos].Punkte.AddRange(restPts);
                    }
                }
                // The cleanup order matters: duplicates go first, then collinear points are
                // removed. The points are then sorted counter-clockwise around the anchor itself
                // before edge points are grouped together.
                this.EinzugPolygone[pos].EntferneDuplikate();
                this.EinzugPolygone[pos].RandKantenAufRaeumen();
                this.EinzugPolygone[pos].EntferneKollinearePunkte();
                this.EinzugPolygone[pos].SortGegenUhrzeigersinn(pos);
                this.EinzugPolygone[pos].HalteRandpunkteZusammen();
                this.EinzugPolygone[pos].RandKantenAufRaeumen();
            }
        }

        /// <summary>
        /// Moves catchment points that lie on the facing outline and are shared by exactly two
        /// catchments. Each such point moves to the point on its outline segment that is equally
        /// far from both anchors. Mid-segment points are recorded and moved in every polygon in a
        /// second pass. A point on a segment end is handled at once, and only from the side whose
        /// anchor is not strictly nearer. The equidistant point is then inserted into the
        /// neighbour's polygon, and the shared point itself is moved.
        /// </summary>
        internal void OptimiereEinzugsPolyAmRand()
        {
            Dictionary<PunktS, PunktS> changeRandPts = new Dictionary<PunktS, PunktS>();
            foreach (var kvPoly in this.EinzugPolygone)
            {
                foreach (var pt in kvPoly.Value.Punkte)
                {
                    if (OperationenPolygonS.IstPunktAmRand(Vorsatzschicht, pt))
                    {
                        PolygonS nextPoly = null;
                        // Points on the outline shared by one, or by more than two, catchments are
                        // left alone.
                        if (this.EinzugPolygone.Values.Count(x => x.Punkte.Contains(pt)) == 2)
                            nextPoly = this.EinzugPolygone.Values.Where(x => x.Punkte.Contains(pt) && x != kvPoly.Value).ElementAt(0);
                        else continue;
                        for (int i = 0; i < Vorsatzschicht.Punkte.Count - 1; i++)
                        {
                            if (OperationenPolygonS.GetOrientierung(Vorsatzschicht.Punkte[i], pt, Vorsatzschicht.Punkte[i + 1]) == Orientierung.Kollinear
                            && OperationenPunktS.AufLinie(pt, Vorsatzschicht.Punkte[i], Vorsatzschicht.Punkte[i + 1]))
                            {
                                // The neighbour's anchor is found by searching the dictionary for
                                // the neighbour polygon's reference.
                                var nextKey = this.EinzugPolygone.FirstOrDefault(x => x.Value == nextPoly).Key;
                                PunktS aequiPol = OperationenPunktS.GetAequidistantPunktAufLinie(kvPoly.Key, nextKey, Vorsatzschicht.Punkte[i], Vorsatzschicht.Punkte[i + 1]);
                                if (aequiPol != null // liegt auf der Strecke, das ist auch wichtig
                                && OperationenPunktS.AufLinie(aequiPol, Vorsatzschicht.Punkte[i], Vorsatzschicht.Punkte[i + 1]))
                                {
                                    if (pt != Vorsatzschicht.Punkte[i] && pt != Vorsatzschicht.Punkte[i + 1])
                                    {
                                        // Recorded as copies, so the key keeps the old coordinates
                                        // even after the points are moved.
                                        changeRandPts[new PunktS(pt)] = new PunktS(aequiPol);
                                        break;
                                    }
                                    else if (!(OperationenPunktS.AbstandZu(pt, kvPoly.Key) < OperationenPunktS.AbstandZu(pt, nextKey)))// Auflinie der Strecke geht und sollte auch 0 betragen -> Randpaar vertauschen
                                    {
                                        var ind = this.EinzugPolygone[nextKey].Punkte.IndexOf(pt); // Altes POlygon hat ohnehin im Rand gestanden (nur als vorläufige lösung sinnvoll)
                                        this.EinzugPolygone[nextKey].Punkte.Remove(pt);
                                        // The neighbour's point is swapped for a copy at the same
                                        // index, so the in-place move of pt below does not also
                                        // move the neighbour's corner if both lists held the same
                                        // object.
                                        this.EinzugPolygone[nextKey].Punkte.Insert(ind, new PunktS(pt));
                                        PunktS pt0 = ind == 0 ? this.EinzugPolygone[nextKey].Punkte[this.EinzugPolygone[nextKey].Punkte.Count - 1] : this.EinzugPolygone[nextKey].Punkte[ind - 1];
                                        PunktS pt2 = ind == this.EinzugPolygone[nextKey].Punkte.Count - 1 ? this.EinzugPolygone[nextKey].Punkte[0] : this.EinzugPolygone[nextKey].Punkte[ind + 1];
                                        var orix = OperationenPolygonS.Drehsinn(this.EinzugPolygone[nextKey]);
                                        var ori0 = OperationenPolygonS.GetOrientierung(pt0, pt, aequiPol);
                                        var ori2 = OperationenPolygonS.GetOrientierung(aequiPol, pt, pt2);

                                        // Compares the neighbour polygon's winding with the turns
                                        // pt0→pt→aequiPol and aequiPol→pt→pt2 to decide whether
                                        // the new point goes after or before pt.
                                        if (orix == ori0 || orix != ori2)
                                            this.EinzugPolygone[nextKey].Punkte.Insert(this.EinzugPolygone[nextKey].Punkte.IndexOf(pt2), aequiPol);
                                        else
                                            this.EinzugPolygone[nextKey].Punkte.Insert(this.EinzugPolygone[nextKey].Punkte.IndexOf(pt0) + 1, aequiPol);

                                        pt.X = aequiPol.X;
                                        pt.Y = aequiPol.Y;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Applies the recorded moves by changing X, Y and Z of every matching point in place,
            // so all catchments holding that point move together.
            foreach (var poly in this.EinzugPolygone.Values)
            {
                foreach (var found in poly.Punkte)
                {
                    if (changeRandPts.Keys.Contains(found))
                    {
                        PunktS newPt = new PunktS(changeRandPts[found]);
                        found.X = newPt.X;
                        found.Y = newPt.Y;
                        found.Z = newPt.Z;
                    }
                }
            }
        } 

        /// <summary>
        /// Runs the checks for each single-position copy, using the area of its anchor's catchment,
        /// and adds the international checks when Horizontalanker requires them. It then passes
        /// each copy's result back to Horizontalanker. Copies without a position or without a
        /// catchment are skipped silently, so BildeEinzugsPolygone must have run for the areas to
        /// exist.
        /// </summary>
        internal void PostProzessEinwirkungen()
        {
            foreach (var tah in this.HorizontalankerListe)
            {
				if (tah.Positionen.Count == 0) continue; // Sollte nicht vorkommen aber sicherheitshalber mal eingebaut
				if (!EinzugPolygone.ContainsKey(tah.Positionen.ElementAt(0))) continue; // Sollte nicht vorkommen aber sicherheitshalber mal eingebaut

                var fl = OperationenPolygonS.Flaeche(EinzugPolygone[tah.Positionen.ElementAt(0)]);
                tah.FuehreNachweise(fl);
                if (this.Horizontalanker.SindInternationaleNachweiseGebraucht())
                {
                    tah.FuehreNachweiseInternational(fl);
                }
                this.Horizontalanker.MassgebendeAuslastungenUebernehmen(tah);
            }
        }
        #endregion
    }
}
