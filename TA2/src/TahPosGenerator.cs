/*
 * Places anchor points on a grid inside the overlap of two layer polygons. Where a grid point
 * breaks the edge distance rules, it searches replacement points along that point's axes. The
 * parameterised constructor forms the overlap, its bounding box and the usable spans.
 * GetAnkerPositionen then builds the base grid through GetGrundRaster and its spacing chains,
 * tests every point in GetAnkerPosition and calls GetAchsialPunkte and
 * GetKonstruktiveAchsialPunkte for rejected ones, both ending in PruefeDiagonalAbstand.
 * VerteilungEinstellungen is shared state: the grid step writes the final spacings back into it,
 * and the later search reads them, so the grid must come first.
 */
using Ixlavio.Common.Geometrie;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TA2
{
    /// <summary>
    /// Holds the two input polygons, the settings, the derived geometry and both result lists; the
    /// default constructor leaves the overlap, bounding box and spans unset.
    /// </summary>
    public class TahPosGenerator
    {
        /// <summary>
        /// Step width: spacings are rounded to multiples of it, GetKetteGenau shrinks the spacing
        /// by it per attempt, and GetAchsialPunkte walks outward from a point in steps of it.
        /// </summary>
        private const int Schritt = 5;

        [Category("Eingabe C-H")]
        [Description("Die Verteilungseinstellungen zum Ankerraster")]
        public AnkerRaster VerteilungEinstellungen { get; set; }

        [Category("Schichten")]
        [Description("Das Polygon der Vorsatzschicht")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PolygonS VorsatzPoly { get; set; }
        [Category("Schichten")]
        [Description("Das Polygon der Tragschicht")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PolygonS TragPoly { get; set; }

        /// <summary>
        /// Overlap of TragPoly and VorsatzPoly plus the accepted holes of both; the containment and
        /// edge distance checks run against it.
        /// </summary>
        internal PolygonS Ueberlappung { get; set; }
        internal PunktS MinPunktGrenzKasten { get; set; }
        internal PunktS MaxPunktGrenzKasten { get; set; }
        /// <summary>
        /// Span left for grid lines once both minimum edge distances are taken off the bounding
        /// box, e.g. box X from 0 to 1000 with MinXedL 100 and MinXedR 150 gives 750; MaxStreckeY
        /// is formed the same way from MinYedU and MinYedO.
        /// </summary>
        internal double MaxStreckeX { get; set; }
        internal double MaxStreckeY { get; set; }
        /// <summary>
        /// True when TragPoly's bounding box is more than 1.5 times as high as it is wide, e.g.
        /// width 200 and height 400 gives 300 &lt; 400, so true.
        /// </summary>
        internal bool VerhaeltnissMarkerHoeheLaenge { get; set; }
        /// <summary>
        /// When set, GetGrundRaster returns an empty grid and GetAnkerPositionen an empty list.
        /// </summary>
        internal bool StatusFehler { get; set; }

        [Category("output")]
        [Description("Die Punkte der ausgerechneten Ankerpositionen")]
        public List<PunktS> Ankerpositionen { get; } = new List<PunktS>();
        [Category("output")]
        [Description("Die Punkte der ausgerechneten Ankerpositionen")]
        public List<PunktS> KonstruktiveAnkerPositionen { get; } = new List<PunktS>();

        /// <summary>
        /// Default-Konstruktor, wird von XmlSerializer benötigt
        /// </summary>
        public TahPosGenerator() { }
        public TahPosGenerator(PolygonS tragPoly, PolygonS vorsatzPoly, AnkerRaster verteilung)
        {
            VorsatzPoly = vorsatzPoly;
            TragPoly = tragPoly;
            VerteilungEinstellungen = verteilung;

            // Must follow the polygon assignments, since the overlap is built from them, and
            // precede the bounding box, which is read off the overlap.
            BildeUeberlappung();
            MinPunktGrenzKasten = OperationenPolygonS.MinPunktBegrenzungsKasten(Ueberlappung);
            MaxPunktGrenzKasten = OperationenPolygonS.MaxPunktBegrenzungsKasten(Ueberlappung);
            MaxStreckeX = MaxPunktGrenzKasten.X - MinPunktGrenzKasten.X - verteilung.MinXedL - verteilung.MinXedR;
            MaxStreckeY = MaxPunktGrenzKasten.Y - MinPunktGrenzKasten.Y - verteilung.MinYedU - verteilung.MinYedO;

            VerhaeltnissMarkerHoeheLaenge = 1.5 * Math.Abs(OperationenPolygonS.MaxPunktBegrenzungsKasten(tragPoly).X - OperationenPolygonS.MinPunktBegrenzungsKasten(tragPoly).X) <
                Math.Abs(OperationenPolygonS.MaxPunktBegrenzungsKasten(tragPoly).Y - OperationenPolygonS.MinPunktBegrenzungsKasten(tragPoly).Y);
        }
        /// <summary>
        /// The grid is built first because GetGrundRaster writes Xgd and Ygd, which the position
        /// search uses for neighbour limits and the diagonal distance.
        /// </summary>
        public List<PunktS> GetAnkerPositionen()
        {
            var grundRaster = GetGrundRaster();
            if (StatusFehler)
                return new List<PunktS>(0);
            // The lists are cleared only after the grid succeeded, so on error the property keeps
            // its previous contents while a fresh empty list is returned.
            Ankerpositionen.Clear();
            KonstruktiveAnkerPositionen.Clear();
            Ankerpositionen.AddRange(GetAnkerPosition(grundRaster));
            return Ankerpositionen;
        }
        /// <summary>
        /// Works in three passes: mark each grid point as allowed or not, replace each rejected
        /// point by axial points searched within limits taken from its neighbours, then collect
        /// every cell's points in index order.
        /// </summary>
        private List<PunktS> GetAnkerPosition(PunktS[,] grundRaster)
        {
            var nx = grundRaster.GetLength(0);
            var ny = grundRaster.GetLength(1);

            var alleRechtenkerpos = new PunktSKreuz[nx, ny];
            var alleZulaessigenPunkt = new PunktSKreuz[nx, ny];
            for (var i = 0; i < nx; i++)
                for (var j = 0; j < ny; j++)
                    if (MindestRanabstaendeEingehalten(grundRaster[i, j]))
                        alleZulaessigenPunkt[i, j] = new PunktSKreuz(grundRaster[i, j]) { IstErlaubt = true };
                    else
                        alleZulaessigenPunkt[i, j] = new PunktSKreuz(grundRaster[i, j]) { IstErlaubt = false };


            // Cells are visited with i outer and j inner, so cells i - 1 and j - 1 already hold
            // their result; the limits towards them can therefore use replacement points found
            // there.
            for (var i = 0; i < nx; i++)
            {
                for (var j = 0; j < ny; j++)
                {
                    if (alleZulaessigenPunkt[i, j].IstErlaubt)
                    {
                        // An allowed grid point is kept as it is and gets no border points.
                        alleRechtenkerpos[i, j] = alleZulaessigenPunkt[i, j];
                        continue;
                    }
                    var aktRasterPkt = alleZulaessigenPunkt[i, j];
                    // Each limit bounds the search along one axis; GetErforderlichenAbstand puts
                    // it half the spacing from an allowed neighbour, the midpoint on a regular
                    // grid, or AbsMinAchsAbstand short of a rejected one.
                    double links, oben;
                    double rechts, unten;

                    if (i > 0)
                    {

                        var linkerPunkt = alleZulaessigenPunkt[i - 1, j];
                        if (linkerPunkt.IstErlaubt)
                        {
                            links = aktRasterPkt.X + GetErforderlichenAbstand(aktRasterPkt.X, linkerPunkt.X, VerteilungEinstellungen.Xgd / 2);
                        }
                        else if (alleRechtenkerpos[i - 1, j] != null && alleRechtenkerpos[i - 1, j].PunktRechts != null)
                        {
                            // The rejected left neighbour already found a right replacement point,
                            // so the limit is measured from that point rather than from its empty
                            // grid position.
                            links = aktRasterPkt.X + GetErforderlichenAbstand(aktRasterPkt.X, alleRechtenkerpos[i - 1, j].PunktRechts.X, VerteilungEinstellungen.Xgd / 2);
                        }
                        else
                            links = aktRasterPkt.X + GetErforderlichenAbstand(aktRasterPkt.X, linkerPunkt.X, VerteilungEinstellungen.AbsMinAchsAbstand);
                    }
                    else
                        links = MinPunktGrenzKasten.X + VerteilungEinstellungen.MinXedL - 1;



                    if (j > 0)
                    {
                        // oben und unten vertauscht, da Bezugspunkt links unten im Grundriss, aber links oben in Achsalen
                        var obererPunkt = alleZulaessigenPunkt[i, j - 1];
                        if (obererPunkt.IstErlaubt)
                        {
                            oben = aktRasterPkt.Y + GetErforderlichenAbstand(aktRasterPkt.Y, obererPunkt.Y, VerteilungEinstellungen.Ygd / 2);
                        }
                        else if (alleRechtenkerpos[i, j - 1] != null && alleRechtenkerpos[i, j - 1].PunktOben != null)
                        {
                            oben = aktRasterPkt.Y + GetErforderlichenAbstand(aktRasterPkt.Y, alleRechtenkerpos[i, j - 1].PunktOben.Y, VerteilungEinstellungen.Ygd / 2);
                        }
                        else
                            oben = aktRasterPkt.Y + GetErforderlichenAbstand(aktRasterPkt.Y, obererPunkt.Y, VerteilungEinstellungen.AbsMinAchsAbstand);
                    }
                    else
                        oben = MinPunktGrenzKasten.Y + VerteilungEinstellungen.MinYedU - 1;


                    // Only the grid point on the right side is considered, since cell i + 1 has
                    // not been processed yet.
                    if (i < nx - 1)
                    {
                        var rechterPunkt = alleZulaessigenPunkt[i + 1, j];
                        if (rechterPunkt.IstErlaubt)
                        {
                            rechts = aktRasterPkt.X + GetErforderlichenAbstand(aktRasterPkt.X, rechterPunkt.X, VerteilungEinstellungen.Xgd / 2);
                        }
                        else
                            rechts = aktRasterPkt.X + GetErforderlichenAbstand(aktRasterPkt.X, rechterPunkt.X, VerteilungEinstellungen.AbsMinAchsAbstand);
                    }
                    else
                        rechts = MaxPunktGrenzKasten.X - VerteilungEinstellungen.MinXedR + 1;

                    if (j < ny - 1)
                    {
                        var unterenPunkt = alleZulaessigenPunkt[i, j + 1];
                        if (unterenPunkt.IstErlaubt)
                        {
                            unten = aktRasterPkt.Y + GetErforderlichenAbstand(aktRasterPkt.Y, unterenPunkt.Y, VerteilungEinstellungen.Ygd / 2);
                        }
                        else
                            unten = aktRasterPkt.Y + GetErforderlichenAbstand(aktRasterPkt.Y, unterenPunkt.Y, VerteilungEinstellungen.AbsMinAchsAbstand);
                    }
                    else
                        unten = MaxPunktGrenzKasten.Y - VerteilungEinstellungen.MinYedO + 1;

                    // The vertical limits are passed swapped: the value named oben lies at lower
                    // Y, towards j - 1, and so fills the unten parameter, in line with the note on
                    // the reversed reference point.
                    alleRechtenkerpos[i, j] = GetAchsialPunkte(aktRasterPkt, links, rechts, unten, oben);
                    // Same swapped order; only cells on the grid border yield constructive points,
                    // inner cells give an empty cross.
                    KonstruktiveAnkerPositionen.AddRange(GetKonstruktiveAchsialPunkte(alleRechtenkerpos[i, j], aktRasterPkt, links, rechts, unten, oben,
                        i, j, nx, ny).GetPunkte());
                }
            }

            // Collects the points each cell's cross holds, in index order.
            var tatsDetailliertenAnkerPos = new List<PunktS>();
            for (var i = 0; i < nx; i++)
            {
                for (var j = 0; j < ny; j++)
                {
                    if (alleRechtenkerpos[i, j] != null)
                        tatsDetailliertenAnkerPos.AddRange(alleRechtenkerpos[i, j].GetPunkte());
                }
            }

            return tatsDetailliertenAnkerPos;
        }
        /// <summary>
        /// A point keeps the minimum edge distances when a rectangle reaching MinXedL left, MinXedR
        /// right, MinYedU down and MinYedO up, each shortened by 0.1, lies inside the overlap
        /// outline, and the point also passes RanabstaendeEingehalten.
        /// </summary>
        private bool MindestRanabstaendeEingehalten(PunktS testPunkt)
        {
            var ranPoly = new PolygonS(new List<PunktS>()
                {
                    new PunktS(testPunkt.X - VerteilungEinstellungen.MinXedL + 0.1, testPunkt.Y - VerteilungEinstellungen.MinYedU + 0.1),
                    new PunktS(testPunkt.X - VerteilungEinstellungen.MinXedL + 0.1, testPunkt.Y + VerteilungEinstellungen.MinYedO - 0.1),
                    new PunktS(testPunkt.X + VerteilungEinstellungen.MinXedR - 0.1, testPunkt.Y + VerteilungEinstellungen.MinYedO - 0.1),
                    new PunktS(testPunkt.X + VerteilungEinstellungen.MinXedR - 0.1, testPunkt.Y - VerteilungEinstellungen.MinYedU + 0.1)
                });
            // Only the outline points of Ueberlappung are handed to the new polygon, whereas
            // RanabstaendeEingehalten tests against Ueberlappung itself.
            var beinhaltet = OperationenPolygonS.Beinhaltet(new PolygonS(new List<PunktS>(Ueberlappung.Punkte)), ranPoly);
            return RanabstaendeEingehalten(testPunkt) & beinhaltet;
        }
        /// <summary>
        /// Tests a square of half-side AbsMinRandAbstand minus 0.1 around the point, e.g.
        /// AbsMinRandAbstand 100 at (500, 500) gives corners from 400.1 to 599.9; the axial search
        /// uses only this check, not the larger edge distances.
        /// </summary>
        private bool RanabstaendeEingehalten(PunktS testPunkt)
        {
            var ranPoly = new PolygonS(new List<PunktS>()
                {
                    new PunktS(testPunkt.X - VerteilungEinstellungen.AbsMinRandAbstand + 0.1, testPunkt.Y - VerteilungEinstellungen.AbsMinRandAbstand + 0.1),
                    new PunktS(testPunkt.X - VerteilungEinstellungen.AbsMinRandAbstand + 0.1, testPunkt.Y + VerteilungEinstellungen.AbsMinRandAbstand - 0.1),
                    new PunktS(testPunkt.X + VerteilungEinstellungen.AbsMinRandAbstand - 0.1, testPunkt.Y + VerteilungEinstellungen.AbsMinRandAbstand - 0.1),
                    new PunktS(testPunkt.X + VerteilungEinstellungen.AbsMinRandAbstand - 0.1, testPunkt.Y - VerteilungEinstellungen.AbsMinRandAbstand + 0.1)
                });
            return OperationenPolygonS.Beinhaltet(Ueberlappung, ranPoly);
        }
        /// <summary>
        /// Recomputes the overlap from the current polygons, adding holes of either layer only when
        /// IstAussparungGueltig accepts them; bounding box and spans are not updated here.
        /// </summary>
        public void BildeUeberlappung()
        {
            Ueberlappung = OperationenPolygonS.UeberlappeMit(TragPoly, VorsatzPoly);

            foreach (var tragAuss in TragPoly.Aussparungen)
            {
                if (OperationenPolygonS.IstAussparungGueltig(Ueberlappung, tragAuss))
                    OperationenPolygonS.FuegeAussparungHinzu(Ueberlappung.Aussparungen, tragAuss);
            }
            foreach (var vorsatzAuss in VorsatzPoly.Aussparungen)
            {
                if (OperationenPolygonS.IstAussparungGueltig(Ueberlappung, vorsatzAuss))
                    OperationenPolygonS.FuegeAussparungHinzu(Ueberlappung.Aussparungen, vorsatzAuss);
            }
        }
        /// <summary>
        /// Builds the base grid: an axis spacing per direction, a chain of offsets along each span
        /// chosen by raster type, then points at reference plus offset. It writes spacings and
        /// field counts back into the settings, so a later VorgabeAbstand run starts from the
        /// spacing this run left.
        /// </summary>
        internal PunktS[,] GetGrundRaster()
        {
            double[] rasterAbstaendeX, rasterAbstaendeY;

            // Initiale Punktbestimmung für die Rasterpositionierung
            var achsAbstX = AchsAbstandNachMindestAnzahlAnkerReihen(MaxStreckeX + VerteilungEinstellungen.MinXedL + VerteilungEinstellungen.MinXedR, 
                                                                    VerteilungEinstellungen.RasterAbstandX);
            // The starting spacing is derived from the whole box width, edges included, then
            // raised to at least MinAbstTaH.
            achsAbstX = Math.Max(achsAbstX, VerteilungEinstellungen.MinAbstTaH);
            var achsAbstY = AchsAbstandNachMindestAnzahlAnkerReihen(MaxStreckeY + VerteilungEinstellungen.MinYedU + VerteilungEinstellungen.MinYedO, 
                                                                    VerteilungEinstellungen.RasterAbstandY);
            achsAbstY = Math.Max(achsAbstY, VerteilungEinstellungen.MinAbstTaH);
            // The first grid line sits on the minimum edge lines at the lower left of the bounding
            // box; all chain offsets are measured from here.
            PunktS referenzPunktFuerRaster = new PunktS(MinPunktGrenzKasten.X + VerteilungEinstellungen.MinXedL,
                MinPunktGrenzKasten.Y + VerteilungEinstellungen.MinYedU);
            PunktS[,] rasterPunkte;
            switch (VerteilungEinstellungen.PassRaster)
            {
                case RasterTyp.AutoAngepasst:
                    rasterAbstaendeX = GetKetteVerteilt(MaxStreckeX, ref achsAbstX);
                    rasterAbstaendeY = GetKetteVerteilt(MaxStreckeY, ref achsAbstY);
                    break;
                case RasterTyp.AutoExakt:
                    rasterAbstaendeX = GetKetteGenau(MaxStreckeX, ref achsAbstX);
                    rasterAbstaendeY = GetKetteGenau(MaxStreckeY, ref achsAbstY);
                    break;
                // The given Xgd and Ygd are the start values; GetKetteGenau may still reduce them.
                case RasterTyp.VorgabeAbstand:
                    achsAbstX = VerteilungEinstellungen.Xgd;
                    achsAbstY = VerteilungEinstellungen.Ygd;
                    rasterAbstaendeX = GetKetteGenau(MaxStreckeX, ref achsAbstX);
                    rasterAbstaendeY = GetKetteGenau(MaxStreckeY, ref achsAbstY);
                    break;
                // The span is divided by the field count; with a count of 0 the spacing 0 makes
                // GetKetteGenau place one point near the middle, and the recorded spacing becomes
                // twice that offset, e.g. span 1000 gives offset 500 and spacing 1000.
                case RasterTyp.VorgabeFelder:
                    achsAbstX = VerteilungEinstellungen.NFelderX == 0 ? 0 : MaxStreckeX / VerteilungEinstellungen.NFelderX;
                    achsAbstY = VerteilungEinstellungen.NFelderY == 0 ? 0 : MaxStreckeY / VerteilungEinstellungen.NFelderY;
                    rasterAbstaendeX = GetKetteGenau(MaxStreckeX, ref achsAbstX);
                    rasterAbstaendeY = GetKetteGenau(MaxStreckeY, ref achsAbstY);
                    achsAbstX = VerteilungEinstellungen.NFelderX == 0 ? rasterAbstaendeX.FirstOrDefault() * 2 : achsAbstX;
                    achsAbstY = VerteilungEinstellungen.NFelderY == 0 ? rasterAbstaendeY.FirstOrDefault() * 2 : achsAbstY;
                    break;
                // Every other raster type, VorgabeAnker included, uses the evenly distributed
                // chain.
                default:
                    rasterAbstaendeX = GetKetteVerteilt(MaxStreckeX, ref achsAbstX);
                    rasterAbstaendeY = GetKetteVerteilt(MaxStreckeY, ref achsAbstY);
                    break;
            }

            if (StatusFehler)
                return new PunktS[0, 0];

            VerteilungEinstellungen.Xgd = achsAbstX;
            VerteilungEinstellungen.Ygd = achsAbstY;
            VerteilungEinstellungen.MassgebenderAbstandX = achsAbstX;
            VerteilungEinstellungen.MassgebenderAbstandY = achsAbstY;

            // n offsets bound n - 1 fields.
            VerteilungEinstellungen.NFelderX = rasterAbstaendeX.Length - 1;
            VerteilungEinstellungen.NFelderY = rasterAbstaendeY.Length - 1;

            rasterPunkte = new PunktS[rasterAbstaendeX.Length, rasterAbstaendeY.Length];
            for (var i = 0; i < rasterAbstaendeX.Length; i++)
                for (var j = 0; j < rasterAbstaendeY.Length; j++)
                    rasterPunkte[i, j] = new PunktS(rasterAbstaendeX[i] + referenzPunktFuerRaster.X, rasterAbstaendeY[j] + referenzPunktFuerRaster.Y);

            return rasterPunkte;
        }

        /// <summary>
        /// Example: strecke 1000, abstand 300 gives ceil(3.33) = 4 fields and 1000 / 4 = 250,
        /// offsets 0, 250, 500, 750, 1000. With MinAbstTaH 260 one field is dropped, 1000 / 3
        /// rounds to 335, and offsets 0, 335, 670, 1000 follow, the last capped at strecke.
        /// </summary>
        private double[] GetKetteVerteilt(double strecke, ref double abstand)
        {/*
          * Teilt die Strecke gleichmäßig auf die Felder auf mit
          * ganzzahlingem Abstand
          */
            var n_felder = (int)Math.Ceiling(strecke / abstand);
            abstand = Math.Floor(strecke / n_felder / Schritt) * Schritt;
            if (abstand < VerteilungEinstellungen.MinAbstTaH)
            {
                n_felder--;
                abstand = n_felder == 0 ? strecke : Math.Round(strecke / n_felder / Schritt) * Schritt;
            }
            var rasterAbstande = new double[n_felder + 1];
            for (var i = 0; i < n_felder + 1; i++)
            {
                rasterAbstande[i] = Math.Min(abstand * i, strecke);
            }
            return rasterAbstande;
        }
        /// <summary>
        /// Steps the spacing down by Schritt until the leftover, split evenly on both ends, is at
        /// most a third of the spacing; the chain then starts at that half-leftover. Example:
        /// strecke 1000, abstand 300 gives 3 fields, leftover 100, start 50, offsets 50, 350, 650,
        /// 950.
        /// </summary>
        private double[] GetKetteGenau(double strecke, ref double abstand)
        {
            var rasterAbstande = new List<double>();
            // A spacing of 0 becomes larger than the span, so no full field fits.
            if (abstand == 0)
                abstand = strecke + 1;
            int n_felder = 0;
            // Caps the number of attempts.
            var grenze = 100000;
            for (var i = 0; i < grenze; i++)
            {
                n_felder = (int)Math.Floor(strecke / abstand);
                // Half the leftover, rounded down to a multiple of Schritt, e.g. strecke 1000 and
                // abstand 550 leave 450, giving 225.
                var rest = Math.Floor(Math.Round(strecke - n_felder * abstand) / 2 / Schritt) * Schritt;
                // With 225 > 550 / 3 the spacing shrinks; at 500 two fields fit with no leftover,
                // so offsets 0, 500, 1000 follow. VorgabeFelder with no full field accepts at
                // once.
                if (rest <= abstand / 3 || (VerteilungEinstellungen.PassRaster == RasterTyp.VorgabeFelder && n_felder == 0))
                {
                    rasterAbstande.Add(rest);
                    break;
                }
                abstand -= Schritt;

                if (i == grenze)
                    StatusFehler = true;
            }
            // A spacing reduced below MinAbstTaH is recomputed as the span over the field count,
            // rounded to Schritt, or 0 with no field; the start offset stays.
            if (abstand < VerteilungEinstellungen.MinAbstTaH)
                abstand = n_felder == 0 ? 0 : Math.Round(strecke / n_felder / Schritt) * Schritt;

            for (int i = 1; i < n_felder + 1; i++)
                rasterAbstande.Add(rasterAbstande[i - 1] + abstand);

            return rasterAbstande.ToArray();
        }
        /// <summary>
        /// Returns the signed offset from aktVal towards nextVal that stops sicherVal short of
        /// nextVal, but never closer than AbsMinAchsAbstand. Example: positions 1000 and 400,
        /// sicherVal 300 gives seite 600, dif 300, return -300, the midpoint.
        /// </summary>
        private double GetErforderlichenAbstand(double aktVal, double nextVal, double sicherVal)
        {
            var seite = Math.Abs(nextVal - aktVal);
            var dif = seite - sicherVal;
            // seite - dif equals sicherVal, so this applies when sicherVal is below
            // AbsMinAchsAbstand.
            if ((seite - dif) < VerteilungEinstellungen.AbsMinAchsAbstand)
                dif = seite - VerteilungEinstellungen.AbsMinAchsAbstand;
            if (nextVal >= aktVal)
                return dif;
            else return -dif;
        }

        /// <summary>
        /// For a rejected cell on the grid border, searches an extra point beyond each border side
        /// that has none, using widened limits and a lowered edge distance. The result holds only
        /// the new points, or is empty when the pruning would drop a point the regular search
        /// found.
        /// </summary>
        private PunktSKreuz GetKonstruktiveAchsialPunkte(PunktSKreuz punkt, PunktS rasterPkt, 
            double links, double rechts, double oben, double unten, int i, int j, int ni, int nj)
        {
            // Prüfung nach Rändern "konstruierter" Achsialpunkte

            // Wenn nicht Rand, dann gibt es auch keinen neuen Achsalpunkt zu berechnen 
            if (i != 0 && i != ni - 1 && j != 0 && j != nj - 1)
                return new PunktSKreuz();
            var konstruktiverPunkt = new PunktSKreuz
            {
                PunktMitte = rasterPkt,
                PunktLinks = punkt.PunktLinks,
                PunktRechts = punkt.PunktRechts,
                PunktOben = punkt.PunktOben,
                PunktUnten = punkt.PunktUnten
            };
            // While the extra border points are searched, the absolute edge distance is lowered to
            // 50 and then set back.
            var absMinRandAbstand = VerteilungEinstellungen.AbsMinRandAbstand;
            VerteilungEinstellungen.AbsMinRandAbstand = 50;
            // The limit on the border side is widened by the lowered edge distance and that
            // direction is preferred, so pruning keeps the point found there.
            if (i == 0 && punkt.PunktLinks == null)
                konstruktiverPunkt.PunktLinks = GetAchsialPunkte(rasterPkt,
                    links - VerteilungEinstellungen.AbsMinRandAbstand, rechts, oben, unten, Richtung.Links).PunktLinks;
            if (i == ni - 1 && punkt.PunktRechts == null)
                konstruktiverPunkt.PunktRechts = GetAchsialPunkte(rasterPkt,
                    links, rechts + VerteilungEinstellungen.AbsMinRandAbstand, oben, unten, Richtung.Rechts).PunktRechts;
            if (j == nj - 1 && punkt.PunktOben == null)
            {
                konstruktiverPunkt.PunktOben = GetAchsialPunkte(rasterPkt,
                    links, rechts, oben + VerteilungEinstellungen.AbsMinRandAbstand, unten, Richtung.Oben).PunktOben;

                // A top point equal to the left or right point is not kept a second time.
                if (konstruktiverPunkt.PunktOben == konstruktiverPunkt.PunktLinks || konstruktiverPunkt.PunktOben == konstruktiverPunkt.PunktRechts)
                    konstruktiverPunkt.PunktOben = null;
            }
            if (j == 0 && punkt.PunktUnten == null)
            {
                konstruktiverPunkt.PunktUnten = GetAchsialPunkte(rasterPkt,
                    links, rechts, oben, unten - VerteilungEinstellungen.AbsMinRandAbstand, Richtung.Unten).PunktUnten;
                if (konstruktiverPunkt.PunktUnten == konstruktiverPunkt.PunktLinks || konstruktiverPunkt.PunktUnten == konstruktiverPunkt.PunktRechts)
                    konstruktiverPunkt.PunktUnten = null;
            }

            VerteilungEinstellungen.AbsMinRandAbstand = absMinRandAbstand;

            // Pruning runs on the old and new points together, without a preferred direction.
            PruefeDiagonalAbstand(konstruktiverPunkt, Math.Min(VerteilungEinstellungen.Xgd, VerteilungEinstellungen.Ygd));
            konstruktiverPunkt.PunktMitte = null;
            var alteListe = punkt.GetPunkte();
            var neueListe = konstruktiverPunkt.GetPunkte();
            // Constructive points may not displace regular ones: if any regular point was pruned,
            // nothing is added.
            if (alteListe.Any(a => !neueListe.Contains(a)))
                return new PunktSKreuz();
            // The regular points are taken out so only the new points reach
            // KonstruktiveAnkerPositionen.
            foreach (var pkt in alteListe)
                konstruktiverPunkt.Entferne(pkt);
            return konstruktiverPunkt;
        }
        // aufgerufen in private List<PunktS> GetAnkerPosition(PunktS[,] grundRaster)

        private PunktSKreuz GetAchsialPunkte(PunktS punkt, 
            double links, double rechts, double oben, double unten, 
            Richtung bevorzugteRichtung = Richtung.Keine)
        {
            // Walks outward from the point in all four directions at once and keeps the first
            // position per direction that lies in the overlap and keeps the absolute edge
            // distance; then prunes crowded points and drops the centre, leaving at most four
            // axial points.
            var achsialPunkt = new PunktSKreuz(punkt);
            // Adding Schritt makes the tests below admit steps strictly shorter than the limit,
            // e.g. a limit 23 to the right gives 28, so steps 5, 10, 15 and 20 are tried.
            int istRechts = (int)(rechts - punkt.X) + Schritt,
                    istLinks = (int)(punkt.X - links) + Schritt,
                    istOben = (int)(oben - punkt.Y) + Schritt,
                    istUnten = (int)(punkt.Y - unten) + Schritt;

            // The loop runs to the farthest limit; each direction stops by its own test once a
            // point is found or its limit is reached.
            var maxNach = Math.Max(Math.Max(istRechts, istOben), Math.Max(istLinks, istUnten));
            for (var schritt = Schritt; schritt <= maxNach; schritt += Schritt)
            {
                PunktS aktPunkt;
                if (istRechts - schritt > Schritt && achsialPunkt.PunktRechts == null)
                {
                    aktPunkt = new PunktS(punkt.X + schritt, punkt.Y);
                    if (OperationenPolygonS.Beinhaltet(Ueberlappung, aktPunkt) && RanabstaendeEingehalten(aktPunkt))
                        achsialPunkt.PunktRechts = aktPunkt;
                }
                if (istLinks - schritt > Schritt && achsialPunkt.PunktLinks == null)
                {
                    aktPunkt = new PunktS(punkt.X - schritt, punkt.Y);
                    if (OperationenPolygonS.Beinhaltet(Ueberlappung, aktPunkt) && RanabstaendeEingehalten(aktPunkt))
                        achsialPunkt.PunktLinks = aktPunkt;
                }
                if (istOben - schritt > Schritt && achsialPunkt.PunktOben == null)
                {
                    aktPunkt = new PunktS(punkt.X, punkt.Y + schritt);
                    if (OperationenPolygonS.Beinhaltet(Ueberlappung, aktPunkt) && RanabstaendeEingehalten(aktPunkt))
                        achsialPunkt.PunktOben = aktPunkt;
                }
                if (istUnten - schritt > Schritt && achsialPunkt.PunktUnten == null)
                {
                    aktPunkt = new PunktS(punkt.X, punkt.Y - schritt);
                    if (OperationenPolygonS.Beinhaltet(Ueberlappung, aktPunkt) && RanabstaendeEingehalten(aktPunkt))
                        achsialPunkt.PunktUnten = aktPunkt;
                }

            }

            // Axial points closer to each other than the smaller grid spacing are thinned out.
            var minAbstDiagonal = Math.Min(VerteilungEinstellungen.Xgd, VerteilungEinstellungen.Ygd);
            PruefeDiagonalAbstand(achsialPunkt, minAbstDiagonal, bevorzugteRichtung);
            achsialPunkt.PunktMitte = null;
            return achsialPunkt;
        }
        /// <summary>
        /// Removes points from the cross until no two of them, centre excluded, are closer than
        /// minAbst. Each round drops the crowded point farthest from the centre. Example: left 100
        /// away, top 300 away, distance 316 below minAbst 400, so the top point goes.
        /// </summary>
        private void PruefeDiagonalAbstand(PunktSKreuz baseP, double minAbst, 
            Richtung bevorzugteRichtung = Richtung.Keine)
        {
            var alleUmgebungsPunkte = baseP.GetPunkte();
            alleUmgebungsPunkte.Remove(baseP.PunktMitte);
            // A point counts as too near when any other point of the current list lies closer than
            // minAbst.
            bool ZuNah(PunktS punkt) => alleUmgebungsPunkte.Any(p => p != punkt && OperationenPunktS.AbstandZu(p, punkt) < minAbst);

            bool istFertig = true;
            do
            {
                if (!istFertig)
                {
                    var ausschlussFilter =
                        alleUmgebungsPunkte.Where(ZuNah).OrderByDescending(p => OperationenPunktS.AbstandZu(baseP.PunktMitte, p)).ToList();

                    // The point in the preferred direction is never chosen for removal.
                    switch (bevorzugteRichtung)
                    {
                        case Richtung.Links:
                            ausschlussFilter.Remove(baseP.PunktLinks);
                            break;
                        case Richtung.Rechts:
                            ausschlussFilter.Remove(baseP.PunktRechts);
                            break;
                        case Richtung.Oben:
                            ausschlussFilter.Remove(baseP.PunktOben);
                            break;
                        case Richtung.Unten:
                            ausschlussFilter.Remove(baseP.PunktUnten);
                            break;
                    }

                    var entfernt = ausschlussFilter.First();

                    // Dropped from the cross and from the working list, so the next check sees the
                    // reduced set.
                    baseP.Entferne(entfernt);
                    alleUmgebungsPunkte.Remove(entfernt);
                    ausschlussFilter.Remove(entfernt);
                    istFertig = true;
                }
                // Repeats as long as any remaining point is still too near another.
                foreach (var punkt in alleUmgebungsPunkte)
                {
                    if (ZuNah(punkt))
                    {
                        istFertig = false;
                        break;
                    }
                }
            } while (!istFertig);
        }


        /// <summary>
        /// Legt fest wie viele Anker es in diesem Bereich min und max geben sollte.
        /// </summary>
        private double AchsAbstandNachMindestAnzahlAnkerReihen(double maxStrecke, double achsAbstand)
        {
            // sonst gehts ins Unendliche wenn die Strecke 0 ist!
            int minAnzahlAnker = 1;
            // Minimum number of grid lines by span: 1 below 400, 2 up to 2100, 3 up to 2800,
            // otherwise 4.
            if (maxStrecke < 400)
                minAnzahlAnker = 1;
            if (maxStrecke >= 400 && maxStrecke < 2100)
                minAnzahlAnker = 2;
            if (maxStrecke >= 2100 && maxStrecke < 2800)
                minAnzahlAnker = 3;
            if (maxStrecke >= 2800)
                minAnzahlAnker = 4;

            var result = achsAbstand;

            // Lets the minimum count fit, e.g. span 2500 with 3 lines gives floor(1250 - 1) =
            // 1249; with one line the division by 0 yields infinity and the given spacing wins.
            if (VerteilungEinstellungen.PassRaster == RasterTyp.AutoAngepasst)
                result = Math.Min(Math.Floor(maxStrecke / (minAnzahlAnker - 1) - 1), achsAbstand);
            // Example: span 2500 with 3 lines gives 2500 / 2.667 = 937.5, rounded down to 935.
            // Other raster types keep the given spacing.
            if (VerteilungEinstellungen.PassRaster == RasterTyp.AutoExakt)
                result = Math.Min(Math.Floor(maxStrecke / (minAnzahlAnker - (1.0 / 3)) / Schritt) * Schritt, achsAbstand);

            return result;
        }
        /// <summary>
        /// übernehmen der Anker für die Berechnung
        /// </summary>
        internal void SetzeAnkerPositionenAusDerVorgabe()
        {
            // Only the VorgabeAnker type takes the given positions; they replace the results, each
            // passed through Round(0).
            if (VerteilungEinstellungen.PassRaster != RasterTyp.VorgabeAnker)
                return;
            Ankerpositionen.Clear();
            Ankerpositionen.AddRange(VerteilungEinstellungen.TahPositionen.Select(tah => tah.Round(0)));
        }
    }
}
