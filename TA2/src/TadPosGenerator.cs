/*
 * Places the diagonal C-D anchors (TaD) of a wall in the free area left by the TaH anchors of a
 * TahPosGenerator, and checks each layout through the ThermoankerTaD it was built with. The
 * constructor derives the required count from the load and builds _ueberlappungMitLoechern, the
 * overlap polygon with a recess around every TaH position. VerteileDiagonalAnker then runs
 * VerlegeAnker, which tries horizontal rows at weighted candidate heights, first centred and then
 * off-centre, falls back to a circle layout around the load centre, and keeps the best layout by
 * count and utilisation. TadPositionen holds the result: every placement step resets or extends
 * it, every validity test reads it, and Anker.Positionen is set from it before each check.
 * VerteileZusatzHorizontalAnker reads TadPositionen, so it only has an effect after placement; it
 * rebuilds the recess polygon and adds one extra position per TaD to the TaH list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixlavio.Common.Geometrie;


namespace TA2
{
    /// <summary>
    /// Generator für die C-D Positionen
    /// </summary>
    public class TadPosGenerator
    {
        #region Properties

        /// <summary>
        /// Polygon mit den Überlappung unter Berücksichtigung der Löcher.
        /// </summary>
        PolygonS? _ueberlappungMitLoechern = null;

        /// <summary>
        /// Vertikale Länge nach unten zwischen den Loch und dem TaD Anker durch TadNeigung
        /// </summary>
        double _vertikaleLaengeOben = 0;

        /// <summary>
        /// Vertikale Länge nach oben zwischen den Loch und dem TaD Anker durch TadNeigung
        /// </summary>
        double _vertikaleLaengeUnten = 0;

        /// <summary>
        /// Anzahl der Diagonalanker für eine Symmetrie.
        /// </summary>
        int _erfAnzahlSymmetrie = 0;

        /// <summary>
        /// Indikator ob die Ankerpositionen außermittig verlegt werden müssen.
        /// </summary>
        bool _aussermittig = false;

		/// <summary>
		/// Der eigentliche Diagonalanker
		/// </summary>
		[Category("Eingabe C-D")]
		[Description("Der eigentliche Diagonalanker")]
		internal ThermoankerTaD Anker { get; set; }

		/// <summary>
		/// Die Verteilungseinstellungen zum Ankerraster
		/// </summary>
		[Category("Eingabe C-D")]
		[Description("Die Verteilungseinstellungen zum Ankerraster")]
		internal AnkerRaster VerteilungEinstellungen { get; set; }

        /// <summary>
        /// Der TahPosGen zum Achsraster
        /// </summary>
        internal TahPosGenerator TahPosGen { get; set; }

        /// <summary>
        /// Der Lastschwerpunkt
        /// </summary>
        [Category("Einwirkung")]
        [Description("Der Schwerpunkt zur Gewichtskraft")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PunktS Schwerpunkt { get; set; }

        /// <summary>
        /// Die notwendige Anzahl der Anker aufgrund der Einwirkungen.
        /// </summary>
        [Category("Einwirkung")]
        [Description("Manuelle Eingabe der erforderlichen Anzahl möglich - es gilt der größere Wert")]
        public int ErfAnzahl { get; set; }

        /// <summary>
        /// Der Verformungsruhepunkt
        /// </summary>
        [Category("Ergebnis")]
        [Description("Lage des Verformungsruhepunkts")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PunktS Verformungsruhepunkt
        {
            // Returns the centroid of the current TadPositionen as computed by
            // OperationenPunktS.MittelPunkt, and falls back to Schwerpunkt whenever that call
            // returns null. It is recomputed on every read, so the point moves whenever
            // TadPositionen changes; the circle layout relies on this while it removes or re-adds
            // anchors.
            get
            {
                if (OperationenPunktS.MittelPunkt(TadPositionen) != null)
                {
                    return OperationenPunktS.MittelPunkt(TadPositionen)!;
                }

                return Schwerpunkt;
            }
        }

        /// <summary>
        /// Ein Indikator ob der Status des Ankers signifikant ist.
        /// </summary>
        internal bool StatusFehler { get; set; } = false;

        /// <summary>
        /// Die treibende Gewichtskraft. Wenn gleich 0 wird der Wert aus dem Schwerpunkt berechnet.
        /// </summary>
        internal double Gewicht { get; set; }

        /// <summary>
        /// Berechnete Ankerpositionen für C-D Anker
        /// </summary>
        [Category("Ergebnis")]
        [Description("berechnete Positionen der C-D Anker gemäß Zulassung")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public List<PunktS> TadPositionen { get; internal set; } = new List<PunktS>();

        /// <summary>
        /// Horizontaler Schritt zum C-D Anker.
        /// </summary>
        private int _horizontalSchritt = 10;

        /// <summary>
        /// Maximale Iterationen
        /// </summary>
        private int _maxIterationen = 10000;

        #endregion Properties

        #region Initialisierungen

        /// <summary>
        /// Standartkonstruktor für den DiagonalAnkerVerteiler.
        /// </summary>
        public TadPosGenerator()
        {
        }

        /// <summary>
        /// Standartkonstruktor für den DiagonalAnkerVerteiler.
        /// </summary>
        /// <param name="posGen">Der Achsraster.</param>
        /// <param name="tad">Der Diagonalanker.</param>
        /// <param name="gewicht">Das Gewicht des Vorsatzes.</param>
        internal TadPosGenerator(TahPosGenerator posGen, ThermoankerTaD tad, double gewicht)
        {
            // The order matters: BildeUeberlappungMitLoechernFuerTaD at the end reads TahPosGen,
            // VerteilungEinstellungen and Anker, so all three must be set first.
            TahPosGen = posGen;
            // Marks the generator as failed if the TaH generator already failed or placed no TaH
            // positions; VerteileDiagonalAnker then returns without placing anything.
            StatusFehler = posGen.StatusFehler || TahPosGen.Ankerpositionen.Count <= 0;
            VerteilungEinstellungen = posGen.VerteilungEinstellungen;
            Anker = tad;
            // The load centre comes from the wall of the anchor; it drives the row weighting, the
            // circle start and the order in which surplus anchors are added.
            Schwerpunkt = tad.Wand.SchwerpunktLast;
            Gewicht = gewicht;

            // Required count: load divided by tension resistance, by the sine of the installation
            // angle and by the maximum end utilisation, rounded up and never below 2. ErfAnzahl is
            // still 0 here, so the outer Max has no effect in this constructor. Example: gewicht
            // 12, WiderstandZug 3, Einbauwinkel 30 (sine 0.5) and MaxAuslastungEndZug 1 give
            // 12/3/0.5/1 = 8 anchors; a quotient of 1.2 becomes 2.
            ErfAnzahl = Math.Max(ErfAnzahl, Math.Max((int)Math.Ceiling(gewicht / Anker.WiderstandZug / Math.Sin(Anker.Einbauwinkel * Math.PI / 180) / Anker.MaxAuslastungEndZug), 2));

            BildeUeberlappungMitLoechernFuerTaD();
        }

        #endregion Initialisierungen

        #region Methoden

        /// <summary>
        /// Gibt einen Teilkreis als Polygon zurück.
        /// </summary>
        /// <param name="sm">Strahl.</param>
        /// <param name="bezug">Bezugspunkt.</param>
        /// <param name="winkel">Winkel im Grad.</param>
        /// <param name="anzahlPunkte">Anzahl der Punkte die aus dem Teilkreis erzeigt werden solen.</param>
        /// <returns></returns>
        internal static List<PunktS> GetTeilKreisAlsPolygon(int sm, PunktS bezug, double winkel, int anzahlPunkte)
        {
            List<PunktS> polygon = new List<PunktS>(anzahlPunkte);

            for (int i = 0; i < anzahlPunkte; i++)
            {
                // Spreads the points evenly from 0 to winkel degrees, both ends included. Example:
                // winkel 180 and 6 points give 0, 36, 72, 108, 144 and 180 degrees around bezug
                // with radius sm.
                double radians = ((i / (anzahlPunkte - 1d)) * winkel) * (Math.PI / 180);

                polygon.Add(
                    new PunktS
                    {
                        X = bezug.X + (sm * Math.Cos(radians)),
                        Y = bezug.Y + (sm * Math.Sin(radians)),
                    });
            }

            // A negative angle runs clockwise; reversing makes the list start at winkel and end at
            // 0, so for winkel -180 it runs from the left point under the bottom to the right
            // point.
            if (winkel < 0)
            {
                polygon.Reverse();
            }

            return polygon;
        }

        /// <summary>
        /// Gibt den Außenkreis des Ankerbereiches einer Ellipsengröße zurück, die sich klassisch um den TaD bildet (Abstand 20cm).
        /// </summary>
        /// <param name="mindestAbstand">Der Abstand zu den Rechteckig verlaufenen Begrenzungs-/Rahmenpunkten.</param>
        /// <param name="bezug">Der Bezugspunkt zum TaD.</param>
        /// <param name="anker">Die Information zu den Bauteilgeometrie.</param>
        /// <returns>Liste mit den Punkten eines Außenkreises.</returns>
        internal static List<PunktS> GetTadBereichEllipse(int mindestAbstand, PunktS bezug, Thermoanker anker)
        {
            // Centre of the upper half circle: above the reference point by the bonded length in
            // the load-bearing layer times the tangent of the installation angle.
            PunktS ellipseAchse1 = new PunktS
            {
                X = bezug.X,
                Y = bezug.Y + (anker.VerbundlaengeTs * Math.Tan(anker.Einbauwinkel * (Math.PI / 180))),
            };
            // Centre of the lower half circle: below the reference point by the bonded length in
            // the facing layer plus the insulation thickness, times the same tangent.
            PunktS ellipseAchse2 = new PunktS
            {
                X = bezug.X,
                Y = bezug.Y - ((anker.VerbundlaengeVs + anker.Wand.DickeDaemmung) * Math.Tan(anker.Einbauwinkel * (Math.PI / 180))),
            };

            List<PunktS> tadBereichPolygon = new List<PunktS>(12);
            // The upper arc runs from the right end over the top to the left end, and the reversed
            // lower arc continues from the left end under the bottom to the right end. The 12
            // points therefore trace one closed outline of two half circles joined by straight
            // sides. With mindestAbstand 0 all six points of each arc coincide with its centre.
            tadBereichPolygon.AddRange(GetTeilKreisAlsPolygon(mindestAbstand, ellipseAchse1, 180, 6));
            tadBereichPolygon.AddRange(GetTeilKreisAlsPolygon(mindestAbstand, ellipseAchse2, -180, 6));
            return tadBereichPolygon;
        }

        /// <summary>
        /// Verteilt die C-D Anker.
        /// </summary>
        public void VerteileDiagonalAnker()
        {
            // Nothing is placed when the constructor already found no usable TaH layout.
            if (StatusFehler)
            {
                return;
            }

            VerlegeAnker();

            // An empty result after VerlegeAnker marks the generator as failed for callers that
            // read StatusFehler.
            if (TadPositionen.Count <= 0)
            {
                StatusFehler = true;
            }

            // Rounding runs on every path that gets past the first check, also on an empty list.
            RundeAnkerPositionen();
        }

        #region Kreis TaD & TaH

        /// <summary>
        /// Bildet die Überlappung zur möglichen Verlegung der Ankerpositionen.
        /// </summary>
        private void BildeUeberlappungMitLoechernFuerTaD()
        {
            // The TaH overlap is used when present; otherwise the overlap of the facing and
            // load-bearing polygons is computed here.
            _ueberlappungMitLoechern = TahPosGen.Ueberlappung is not null ?
                new PolygonS(TahPosGen.Ueberlappung) :
                OperationenPolygonS.UeberlappeMit(TahPosGen.VorsatzPoly!, TahPosGen.TragPoly!);

            // Vertical reach of a TaD above its reference point: bonded length in the load-bearing
            // layer times tan(angle). Example: 120 at 30 degrees gives about 69.3.
            _vertikaleLaengeOben = Anker.VerbundlaengeTs * Math.Tan(Anker.Einbauwinkel * (Math.PI / 180));
            // Vertical reach below the reference point: bonded length in the facing layer plus
            // insulation thickness, times tan(angle). IstAnkerLageGueltig, MoeglicheHoehenLinien
            // and the column layout all use these two fields.
            _vertikaleLaengeUnten = (Anker.VerbundlaengeVs + Anker.Wand.DickeDaemmung) * Math.Tan(Anker.Einbauwinkel * (Math.PI / 180));
            // A TaD placed below a TaH must keep its upper reach plus the minimum axis spacing
            // away from it, and one placed above must keep its lower reach plus that spacing away.
            // These two values therefore set the lower and upper extent of each recess.
            double yOben = _vertikaleLaengeOben + VerteilungEinstellungen!.AbsMinAchsAbstand;
            double yUnten = _vertikaleLaengeUnten + VerteilungEinstellungen.AbsMinAchsAbstand;
            // Für jede Ankerposition wird die Überlappung geschnitten
            // Inkl. den Platz von den anderen Ankern
            foreach (PunktS posTah in TahPosGen.Ankerpositionen)
            {
                // Each TaH gets a rectangular recess, in reference-point coordinates of a TaD,
                // spanning AbsMinAchsAbstand to each side and from posTah.Y - yOben to posTah.Y +
                // yUnten. Example: a TaH at (500, 1000) with AbsMinAchsAbstand 100, yOben 170 and
                // yUnten 250 gives roughly x 400..600 and y 830..1250.
                _ueberlappungMitLoechern.Aussparungen.Add(
                    new PolygonS(new List<PunktS>()
                    {
                        new PunktS
                        {
                            // The 0.1 inset shrinks the recess on every side, so a point exactly
                            // at the minimum distance lies just outside it rather than on its
                            // edge.
                            X = posTah.X - VerteilungEinstellungen.AbsMinAchsAbstand + 0.1,
                            Y = posTah.Y - yOben + 0.1,
                        },
                        new PunktS
                        {
                            X = posTah.X + VerteilungEinstellungen.AbsMinAchsAbstand - 0.1,
                            Y = posTah.Y - yOben + 0.1,
                        },
                        new PunktS
                        {
                            X = posTah.X + VerteilungEinstellungen.AbsMinAchsAbstand - 0.1,
                            Y = posTah.Y + yUnten - 0.1,
                        },
                        new PunktS
                        {
                            X = posTah.X - VerteilungEinstellungen.AbsMinAchsAbstand + 0.1,
                            Y = posTah.Y + yUnten - 0.1,
                        },
                    })
                    );
            }
        }

        /// <summary>
        /// Gibt das Polygon für den Achsabstand zurück
        /// </summary>
        /// <param name="bezug">Bezugspunkt</param>
        /// <param name="vertikalZwischenAbstandOben">Vertikal Achs Zwischenabstand Oben</param>
        /// <param name="vertikalZwischenAbstandUnten">Vertikal Achs Zwischenabstand Unten</param>
        /// <returns></returns>
        private List<PunktS> LochTaHfuerTaD(PunktS bezug, double vertikalZwischenAbstandOben, double vertikalZwischenAbstandUnten)
        {
            // Builds an outline with rounded corners around bezug from four quarter arcs of radius
            // AbsMinAchsAbstand. The arc centres sit at the corners of a rectangle reaching
            // AbsMinAchsAbstand - 0.1 sideways, vertikalZwischenAbstandOben - 0.1 down and
            // vertikalZwischenAbstandUnten - 0.1 up.
            int anzahlPunkte = 4;
            List<PunktS> polyTotal = new List<PunktS>();

            // Rechter

            List<PunktS> kreisRe = OperationenPolygonS.TeilKreisAlsPolygon(VerteilungEinstellungen!.AbsMinAchsAbstand, new PunktS(bezug.X - VerteilungEinstellungen!.AbsMinAchsAbstand + 0.1, bezug.Y + vertikalZwischenAbstandUnten - 0.1), 270, 360, anzahlPunkte);
            List<PunktS> kreisLi = OperationenPolygonS.TeilKreisAlsPolygon(VerteilungEinstellungen!.AbsMinAchsAbstand, new PunktS(bezug.X + VerteilungEinstellungen!.AbsMinAchsAbstand - 0.1, bezug.Y + vertikalZwischenAbstandUnten - 0.1), 180, 270, anzahlPunkte);
            List<PunktS> kreisLiUnten = OperationenPolygonS.TeilKreisAlsPolygon(VerteilungEinstellungen!.AbsMinAchsAbstand, new PunktS(bezug.X + VerteilungEinstellungen!.AbsMinAchsAbstand - 0.1, bezug.Y - vertikalZwischenAbstandOben + 0.1), 90, 180, anzahlPunkte);
            List<PunktS> kreisReUnten = OperationenPolygonS.TeilKreisAlsPolygon(VerteilungEinstellungen!.AbsMinAchsAbstand, new PunktS(bezug.X - VerteilungEinstellungen!.AbsMinAchsAbstand + 0.1, bezug.Y - vertikalZwischenAbstandOben + 0.1), 0, 90, anzahlPunkte);

            // The arcs are appended in the angle order 270-360, 180-270, 90-180 and 0-90 as passed
            // to TeilKreisAlsPolygon, and the point order of the outline follows that sequence.
            polyTotal.AddRange(kreisRe);
            polyTotal.AddRange(kreisLi);
            polyTotal.AddRange(kreisLiUnten);
            polyTotal.AddRange(kreisReUnten);

            return polyTotal;
        }

        /// <summary>
        /// Bildet die Überlappung zur möglichen Verlegung der Ankerpositionen.
        /// </summary>
        private void BildeUeberlappungMitLoechernFuerTaH()
        {
            // Same base polygon as for the TaD layout. This variant replaces
            // _ueberlappungMitLoechern, so any later VerlegeAnker or IstAnkerLageGueltig call
            // works on the recesses added here.
            _ueberlappungMitLoechern = TahPosGen.Ueberlappung is not null ?
                                       new PolygonS(TahPosGen.Ueberlappung) :
                                       OperationenPolygonS.UeberlappeMit(TahPosGen.VorsatzPoly!, TahPosGen.TragPoly!);

            // Für jede Ankerposition wird die Überlappung geschnitten
            // Inkl. den Platz von den anderen Ankern
            foreach (PunktS posTah in TahPosGen.Ankerpositionen)
            {
                // Square recess of half-width AbsMinAchsAbstand around every TaH, again inset by
                // 0.1, without the vertical reach used for the TaD recesses.
                _ueberlappungMitLoechern.Aussparungen.Add(
                    new PolygonS(new List<PunktS>()
                    {
                        new PunktS
                        {
                            X = posTah.X - VerteilungEinstellungen!.AbsMinAchsAbstand + 0.1,
                            Y = posTah.Y - VerteilungEinstellungen!.AbsMinAchsAbstand + 0.1,
                        },
                        new PunktS
                        {
                            X = posTah.X + VerteilungEinstellungen!.AbsMinAchsAbstand - 0.1,
                            Y = posTah.Y - VerteilungEinstellungen!.AbsMinAchsAbstand + 0.1,
                        },
                        new PunktS
                        {
                            X = posTah.X + VerteilungEinstellungen!.AbsMinAchsAbstand - 0.1,
                            Y = posTah.Y + VerteilungEinstellungen!.AbsMinAchsAbstand - 0.1,
                        },
                        new PunktS
                        {
                            X = posTah.X - VerteilungEinstellungen!.AbsMinAchsAbstand + 0.1,
                            Y = posTah.Y + VerteilungEinstellungen!.AbsMinAchsAbstand - 0.1,
                        },
                    })
                    );
            }

            // Eventuell auch geometrisch möglichen Diagonalanker entfernen
            foreach (PunktS tadPos in TadPositionen)
            {
                // Every placed TaD is blocked with its two-half-circle outline, using
                // AbsMinAchsAbstand truncated to an integer as radius. Additional positions
                // therefore keep that distance from the whole reach of the diagonal anchor.
                _ueberlappungMitLoechern.Aussparungen.Add(
                    new PolygonS(GetTadBereichEllipse((int)VerteilungEinstellungen!.AbsMinAchsAbstand, tadPos, Anker)));
            }
        }

        /// <summary>
        /// Verlegt Anker ausgehend vom Verformungsschwerpunkt nach außen hin
        /// </summary>
        private void VerlegeAnker()
        {
            // Mögliche Höhenlinien
            List<double> moeglicheHoehenLinien = new List<double>();
            // Herauszufinden, für welche y Werte Ankerpositionen gelegt werden
            List<double> tahHoehen = TahPosGen.Ankerpositionen.Select(p => p.Y).ToList<double>();
            // Number of distinct TaH columns; exact X values are compared, without tolerance.
            int tahSpaltenAnzahl = TahPosGen.Ankerpositionen.Select(p => p.X).Distinct().ToList().Count();

            foreach (double y in tahHoehen)
            {
                // A height qualifies when at least two TaH share it within PunktS.Toleranz; the
                // count includes y itself. With only one TaH column, every TaH height qualifies.
                if (tahHoehen.Count(yKoor => Math.Abs(yKoor - y) < PunktS.Toleranz) >= 2 || tahSpaltenAnzahl <= 1)
                {
                    // Duplicates are filtered by exact value, not by tolerance.
                    if (!moeglicheHoehenLinien.Contains(y))
                        moeglicheHoehenLinien.Add(y);
                }
            }

            moeglicheHoehenLinien.Sort();

            // Load centre height rounded to a multiple of 5. Example: 123 gives 125 and 122 gives
            // 120.
            double roundedHoeheDerSchwereLinie = Math.Round(Schwerpunkt.Y / 5) * 5;
            // Base step of the zig-zag search, captured once per call; the field itself is
            // overwritten during the search below.
            int deltaX = _horizontalSchritt;

            // Candidate heights around the TaH heights, as built by MoeglicheHoehenLinien; the
            // load centre height is always among them.
            List<double> moeglicheHLinien = MoeglicheHoehenLinien(roundedHoeheDerSchwereLinie, moeglicheHoehenLinien);
            Dictionary<double, double> wichtungWerte = new Dictionary<double, double>();

            // Holds, per height, the horizontal sections of the overlap with recesses. Sections
            // that cannot take an anchor are removed below, so the placement loop sees only usable
            // ones.
            Dictionary<double, List<LinieS>> abschnitte = new Dictionary<double, List<LinieS>>();

            foreach (double hoehe in moeglicheHLinien)
            {
                // Total free length at this height; it is used only in the weighting.
                double strecke = OperationenPolygonS.NettoStreckeHorizontal(_ueberlappungMitLoechern!, hoehe);
                abschnitte[hoehe] = OperationenPolygonS.NettoStreckenAbschnitteHorizontal(_ueberlappungMitLoechern!, hoehe);

                List<int> moeglicheAnker = new List<int>();

                foreach (LinieS abschnitt in abschnitte[hoehe])
                {
                    moeglicheAnker.Add(MoeglicheAnkerImAbschnitt(abschnitt));
                }

                List<LinieS> nichtmoeglicheAbschnitte = new List<LinieS>();

                for (int i = 0; i < moeglicheAnker.Count; i++)
                {
                    if (moeglicheAnker[i] == 0)
                    {
                        // Sections are collected first and removed afterwards, because removing
                        // while walking the index list would shift the indices.
                        nichtmoeglicheAbschnitte.Add(abschnitte[hoehe][i]);
                    }
                }

                foreach (LinieS abschnitt in nichtmoeglicheAbschnitte)
                {
                    abschnitte[hoehe].Remove(abschnitt);
                }

                // Only heights whose sections can hold at least ErfAnzahl anchors in total get a
                // weight; all other heights are never tried.
                if (moeglicheAnker.Sum() >= ErfAnzahl)
                {
                    wichtungWerte[hoehe] = WichtungFaktor(roundedHoeheDerSchwereLinie, hoehe, moeglicheAnker.Sum(), strecke, moeglicheHoehenLinien);
                }
            }

            // Den benötigten Platz für die Ankerpositionen mit einem Wichtungsfaktor versehen.
            List<double> wichtung = wichtungWerte.OrderBy(kvp => kvp.Value).Select(kvp => kvp.Key).ToList();

            // Wenn hier nun die Information zur verlegbaren Strecke aus den vorliegenden Abschnitten ermittelt werden kann, dann findet die Abstandsanpassung der C&H Anker hier statt.
            List<PunktS> backupTadPositionen = new List<PunktS>();
            // Surplus candidates belonging to the best layout so far; they are used after the loop
            // to densify it.
            List<PunktS> backupTadExtra = new List<PunktS>();

            // Starts at 0, so for the first layout only the count conditions can make it the
            // backup.
            double backupAuslastung = 0;

            // The circle layout is tried at most once inside the loop.
            bool kreisverlegungWurdeVersucht = false;

            // index is advanced at the top of each pass and may be reset to -1 below, which
            // restarts the heights in off-centre mode.
            int index = -1;
            while (index < (wichtung.Count - 1))
            {
                index++;

                double wichtungsH = wichtung[index];
                // Each height starts with an empty result; the best layout so far is kept
                // separately in backupTadPositionen.
                TadPositionen = new List<PunktS>();

                List<PunktS> tadExtra = new List<PunktS>();
                // Sections at this height with zero capacity were already removed above.
                List<LinieS> tahAbschnitte = abschnitte[wichtungsH];

                List<int> moeglicheAnker = new List<int>();

                // Bestimme die maximal mögliche Ankeranzahl im Abschnitt
                foreach (LinieS abschnitt in tahAbschnitte)
                {
                    moeglicheAnker.Add(MoeglicheAnkerImAbschnitt(abschnitt)
                        );
                }

                // Placed count, target count and axis spacing per section, all starting at 0 and
                // indexed like tahAbschnitte.
                List<int> istAnkeranzahl = new List<int>(moeglicheAnker.Select((zahl) => 0));
                List<int> sollAnkeranzahl = new List<int>(moeglicheAnker.Select((zahl) => 0));
                List<double> sollAchsabstand = new List<double>(moeglicheAnker.Select((zahl) => zahl * 0d));

                int zwischensummeSollAnkeranzahl = 0;

                // counter bounds the fill loop by _maxIterationen and later switches off the
                // spacing balance; it is reused as the search counter per section further down.
                int counter = 0;
                int i = 0;
                int iMax = tahAbschnitte.Count;
                List<int> id = new List<int>();

                // Symmetry target: ErfAnzahl is raised by one when (ErfAnzahl mod sections) mod 2
                // differs from sections mod 2. Examples: ErfAnzahl 5 with 2 sections compares 1
                // with 0 and gives 6; ErfAnzahl 4 with 2 sections stays 4; ErfAnzahl 5 with 3
                // sections compares 0 with 1 and gives 6. A single section keeps ErfAnzahl.
                _erfAnzahlSymmetrie = ErfAnzahl % tahAbschnitte.Count % 2 != tahAbschnitte.Count % 2 ? ErfAnzahl + 1 : ErfAnzahl;
                if (tahAbschnitte.Count == 1) _erfAnzahlSymmetrie = ErfAnzahl;

                // PrioIds reads _erfAnzahlSymmetrie and _aussermittig, so both must be set before
                // this call.
                id = PrioIds(tahAbschnitte);

                // In normal mode the fill stops once ErfAnzahl is reached or after _maxIterationen
                // rounds. In off-centre mode it continues until every section is at capacity,
                // which is checked at the top of each round.
                while ((zwischensummeSollAnkeranzahl < ErfAnzahl && counter < _maxIterationen) || _aussermittig)
                {
                    counter++;
                    if (_aussermittig)
                    {
                        if (zwischensummeSollAnkeranzahl >= moeglicheAnker.Sum())
                        {
                            break;
                        }
                    }

                    // Each round gives at most one anchor to each section, in priority order.
                    for (int idIndex = 0; idIndex < id.Count; idIndex++)
                    {
                        i = id[idIndex];
                        if (moeglicheAnker[i] == 0)
                        {
                            continue;
                        }

                        if (sollAnkeranzahl[i] == moeglicheAnker[i])
                        {
                            continue;
                        }

                        // Gross length of the section; its spacing is this length divided by its
                        // target count.
                        double netto = tahAbschnitte[i].Punkt2!.X - tahAbschnitte[i].Punkt1!.X;
                        double nettoBetrachtet = VerlegbareStreckeAbschnittInklusiveRand(tahAbschnitte[i]);
                        // When the edge distances leave no room, the capacity drops by one on
                        // every visit, until the section counts as full or empty.
                        if (nettoBetrachtet < 0)
                        {
                            // Der Abschnitt kann nun gleich gar nicht betrachte werden.
                            moeglicheAnker[i]--;
                            continue;
                        }

                        // Off-centre mode fills sections strictly in priority order, without
                        // spacing balance, until the total capacity is used.
                        if (_aussermittig)
                        {
                            sollAnkeranzahl[i] = Math.Min(moeglicheAnker[i], sollAnkeranzahl[i] + 1);
                            sollAchsabstand[i] = netto / sollAnkeranzahl[i];

                            // Prüfe ob die zwischensummeSollAnkeranzahl >= ErfAnzahl
                            zwischensummeSollAnkeranzahl = sollAnkeranzahl.Sum();
                            if (zwischensummeSollAnkeranzahl < moeglicheAnker.Sum())
                            {
                                continue;
                            }

                            break;
                        }
                        else
                        {
                            // Balance rule, active while counter is below ErfAnzahl times the
                            // section count and the section already has anchors. A section is
                            // skipped when the mean spacing of all sections with anchors is more
                            // than 1 above its own, so sparser sections get the next anchor.
                            // Example: with spacings 200 and 150 the mean is 175, so the 150
                            // section waits.
                            if (counter < ErfAnzahl * iMax && sollAnkeranzahl[i] != 0)
                            {
                                // Prüfung des Achsabstandes zu den anderen Abschnitten.
                                if (sollAchsabstand.Any(abstand => abstand > 0))
                                {
                                    if (sollAchsabstand.Where(abst => abst > 0).Average() - (netto / sollAnkeranzahl[i]) > 1)
                                    {
                                        continue;
                                    }
                                }
                            }

                            // The target count grows by one, capped at the capacity, and the
                            // spacing is the gross length divided by it; 600 with 3 anchors gives
                            // 200.
                            sollAnkeranzahl[i] = Math.Min(moeglicheAnker[i], sollAnkeranzahl[i] + 1);
                            sollAchsabstand[i] = netto / sollAnkeranzahl[i];

                            // iMax - i - 1 is the section at the same position from the other end.
                            // If that section is not already next, has fewer targets, still has
                            // room and is not shorter than this one by more than the tolerance, it
                            // is moved directly after the current one, so both sides grow
                            // together.
                            if (idIndex < id.Count - 1
                                && id[idIndex + 1] != iMax - i - 1
                                && sollAnkeranzahl[i] > sollAnkeranzahl[iMax - i - 1]
                                && moeglicheAnker[iMax - i - 1] > sollAnkeranzahl[iMax - i - 1]
                                && netto - (tahAbschnitte[iMax - i - 1].Punkt2!.X - tahAbschnitte[iMax - i - 1].Punkt1!.X) <= PunktS.Toleranz)
                            {
                                id.Remove(iMax - i - 1);
                                id.Insert(idIndex + 1, iMax - i - 1);
                            }

                            // Wenn die gewünschte Anzahl bereits vorliegt dann auch abbrechen.
                            zwischensummeSollAnkeranzahl = sollAnkeranzahl.Sum();
                            // A round ends once ErfAnzahl is met and either the symmetry target is
                            // reached or the balancing phase is over; the outer loop condition
                            // then ends the fill.
                            if ((zwischensummeSollAnkeranzahl >= _erfAnzahlSymmetrie || counter >= ErfAnzahl * iMax)
                                && zwischensummeSollAnkeranzahl >= ErfAnzahl)
                                break;
                        }
                    }
                }

                // A section chosen for several band centres is listed once per centre for the fill
                // above, but its anchors are placed once.
                id = id.Distinct().ToList();
                // Placement walks the sections in priority order and searches each one for actual
                // positions.
                for (int indexAbschnitt = 0; indexAbschnitt < tahAbschnitte.Count; indexAbschnitt++)
                {
                    PunktS testPunkt;
                    i = id[indexAbschnitt];

                    if (moeglicheAnker[i] == 0)
                        continue;

                    // Bestimmung des Startwertes
                    PunktS startAbschnitt = tahAbschnitte[i].Punkt1!;
                    // The start X comes from AnfangsWertSucheX. Sections up to the middle index
                    // start near their left end, and later ones start near their right end; with 4
                    // sections, indices 0 to 2 count as left. The spacing is rounded to a multiple
                    // of 5 before it is passed on.
                    PunktS endAbschnitt = tahAbschnitte[i].Punkt2!;

                    // Berechnung des Anfangswertes der x Koordinate zur Ankerverlegung
                    // Ziel ist es die Möglichen Ankerstellen gleichmäßig zu verteilen!
                    //  Assymetrie von x Koordinate im Verhältnis von errechnetem Abstand/strecke zur Mitte wird an einem Rand angesetzt anstatt symetrisch verteilt von der Mitte aus.
                    double SollAbschnittX = AnfangsWertSucheX(startAbschnitt, endAbschnitt, Math.Round(sollAchsabstand[i] / 5) * 5, sollAnkeranzahl[i], i <= tahAbschnitte.Count / 2);

                    testPunkt = new PunktS(SollAbschnittX, wichtungsH);

                    int miniCounter = 0;
                    counter = 0;
                    // Search budget for the whole section: its length divided by the base step,
                    // rounded up, so 245 with step 10 gives 25. It counts every test since the
                    // section started, not per anchor.
                    int anzahlVersuchInHorizontrichtung = (int)Math.Ceiling((endAbschnitt.X - startAbschnitt.X) / deltaX);

                    bool ueberschussNachRechts = false;
                    bool ueberschussNachLinks = false;

                    while (counter <= anzahlVersuchInHorizontrichtung)
                    {
                        miniCounter++;
                        counter++;
                        // Zig-zag search around an invalid start. The step alternates in sign and
                        // grows by the base step each time, so with base 10 the test points are
                        // x0-10, x0+10, x0-20, x0+20 and so on.
                        if (!IstAnkerLageGueltig(testPunkt))
                        {
                            if ((miniCounter % 2) == 0)
                            {
                                _horizontalSchritt = (deltaX * miniCounter);
                            }
                            else
                            {
                                _horizontalSchritt = -1 * (deltaX * miniCounter);
                            }

                            testPunkt.X += _horizontalSchritt;
                            if (testPunkt.X < startAbschnitt.X)
                                ueberschussNachLinks = true;
                            if (testPunkt.X > endAbschnitt.X)
                                ueberschussNachRechts = true;

                            // The search gives up on this section only after passing both ends;
                            // passing one end keeps going, since the other side may still hold a
                            // valid point.
                            if (ueberschussNachLinks && ueberschussNachRechts)
                                break;

                            continue;
                        }

                        // A found point restarts the zig-zag from there for the next anchor.
                        miniCounter = 0;

                        bool istPrimaer = true;

                        istAnkeranzahl[i]++;
                        // A point beyond the section's target, or any point once more than
                        // ErfAnzahl primary anchors exist, is kept only as a surplus candidate in
                        // tadExtra. A surplus point closer than MinAbstTaD to an existing surplus
                        // point is dropped.
                        if (sollAnkeranzahl[i] < istAnkeranzahl[i] || TadPositionen.Count > ErfAnzahl)
                        {
                            if (!tadExtra.Any(tad => OperationenPunktS.AbstandZu(tad, testPunkt) < VerteilungEinstellungen!.MinAbstTaD))
                            {
                                tadExtra.Add(testPunkt);
                            }

                            istPrimaer = false;
                        }
                        else
                        {
                            // Primary anchors go straight into TadPositionen, so
                            // IstAnkerLageGueltig checks later candidates against them.
                            TadPositionen.Add(testPunkt);
                        }

                        // A section stops once it has as many points as it can hold, primary and
                        // surplus together.
                        if (istAnkeranzahl[i] == moeglicheAnker[i])
                            break;

                        // Left-half sections walk right for primary anchors, and right-half
                        // sections walk right for surplus ones; all other cases walk left. The
                        // step is the rounded spacing, at least MinAbstTaD, clamped to the section
                        // end. A new point object is created, so the one just stored is not moved
                        // by later in-place X shifts.
                        if ((i <= tahAbschnitte.Count / 2 & istPrimaer)
                            || (i > tahAbschnitte.Count / 2 && !istPrimaer))
                        {
                            {
                                // Selbiges verhalten nach rechts
                                testPunkt = new PunktS(
                                    Math.Min(testPunkt.X + Math.Max(Math.Round(sollAchsabstand[i] / 5) * 5, VerteilungEinstellungen!.MinAbstTaD), endAbschnitt.X),
                                    testPunkt.Y);
                            }
                        }
                        else
                            testPunkt = new PunktS(
                                Math.Max(testPunkt.X - Math.Max(Math.Round(sollAchsabstand[i] / 5) * 5, VerteilungEinstellungen!.MinAbstTaD), startAbschnitt.X),
                                testPunkt.Y);
                    }
                }

                // Zum Prüfen des C-D Ankerstatus wird die Anzahl geprüft und der TaD gesetzt.
                if (TadPositionen.Count > 0)
                {
                    // Runs the checks on the current primary layout; a passing status ends
                    // VerlegeAnker with this layout.
                    FuehreZwischenNachweis();

                    if (Anker.PruefeStatus())
                    {
                        return;
                    }

                    // Wird wirklich der kurze Diagonalanker durch die Anzahl primärer C&D Anker kompensiert?
                    if (backupTadPositionen.Count < TadPositionen.Count
                        || ((backupTadExtra.Count < tadExtra.Count && !Anker.PruefeStatus())
                            || Anker.GetMassgebendeAuslastung() < backupAuslastung))
                    {
                        // This layout becomes the backup when it has more primary anchors, or more
                        // surplus candidates while failing, or a lower governing utilisation than
                        // the stored backup.
                        backupTadPositionen = TadPositionen.Select(anker => new PunktS(anker)).ToList();
                        backupTadExtra = tadExtra.Select(anker => new PunktS(anker)).ToList();

                        backupAuslastung = Anker.GetMassgebendeAuslastung();
                    }

                    // In normal mode, surplus candidates nearest the load centre are added one by
                    // one. If none passes, all of them stay in TadPositionen until the next pass
                    // resets the list.
                    if (!_aussermittig && VerdichteTadPositionen(tadExtra))
                    {
                        return;
                    }

                    // The circle layout replaces TadPositionen; on failure the next height starts
                    // from an empty list anyway.
                    if (!kreisverlegungWurdeVersucht)
                    {
                        if (VersucheKreis()) { return; }
                        kreisverlegungWurdeVersucht = true;
                    }

                    // After the last height in normal mode, all heights are tried again in
                    // off-centre mode; the off-centre pass does not restart a second time.
                    if (index == wichtung.Count - 1 && !_aussermittig)
                    {
                        index = -1;
                        _aussermittig = true;
                    }
                }
            }

            // The best stored layout replaces whatever the last pass left, which may include
            // surplus or circle anchors.
            if (backupTadPositionen.Count > 0)
            {
                TadPositionen = backupTadPositionen;
            }

            if (backupTadExtra.Count > 0)
            {
                // Erfordernis zur Ankeranzahlvergrößerung ist vorhanden, ein Anker muss für den Nachweis herrausgenommen werden.
                if (ErfAnzahl > TadPositionen.Count || !Anker.PruefeStatus())
                {
                    // When more anchors are needed or the check fails, the backup surplus
                    // candidates are added nearest first until the check passes.
                    if (VerdichteTadPositionen(backupTadExtra))
                    {
                        return;
                    }
                }
            }

            // When the circle was already tried inside the loop, the restored layout is the
            // result.
            if (kreisverlegungWurdeVersucht)
            {
                return;
            }

            // This path is also reached when no height got a weight and the loop never ran. The
            // circle layout is then tried once, and it is kept only if it passes or holds more
            // anchors than the row layout.
            int anzahlTaDUrsrpungX = TadPositionen.Count;

            // Each position is copied into a new point, so the circle layout cannot change the
            // kept row layout.
            List<PunktS> TadBackup = new List<PunktS>(TadPositionen.Select(anker => new PunktS(anker)).ToList());

            if (VersucheKreis())
            {
                return;
            }

            // A failed circle layout with no more anchors than before is discarded.
            if (TadPositionen.Count <= anzahlTaDUrsrpungX)
            {
                TadPositionen = TadBackup;
            }
        }

        /// <summary>
        /// Versucht einen Kreis zu setzten.
        /// </summary>
        private bool VersucheKreis()
        {
            // First the centred circle, then the off-centre one. The flag selects the removal rule
            // in AnkerVomKreisEntfernen and the backup tracking in VerlegeAnkerImKreis.
            _aussermittig = false;
            VerlegeAnkerImKreis();
            if (Anker.PruefeStatus())
            {
                return true;
            }

            _aussermittig = true;
            VerlegeAnkerImKreis();
            if (Anker.PruefeStatus())
            {
                return true;
            }

            // On failure the flag is set to false, whatever it was before the call.
            _aussermittig = false;
            return false;
        }

        /// <summary>
        /// Führt einen (Normkonformen) Zwischennachweis durch.
        /// </summary>
        private void FuehreZwischenNachweis()
        {
            // Without positions, the previous check result stays as it is.
            if (TadPositionen.Count <= 0)
            {
                return;
            }

            Anker.Positionen = TadPositionen;
            Anker.FuehreNachweis(Gewicht);

            // The eccentricity check result replaces StatusAuskragung.
            Anker.StatusAuskragung = Anker.FuehreNachweisExzentrizitaet(Gewicht);

            // When all anchors share one exact height, the status is also cleared if
            // SindEndStegeDerWandOhneAnker finds an anchor-free end that is too long.
            if (TadPositionen.GroupBy(tad => tad.Y).Count() == 1)
            {
                Anker.StatusAuskragung = Anker.StatusAuskragung && !SindEndStegeDerWandOhneAnker(TadPositionen.First().Y);
            }
        }

        /// <summary>
        /// Verdichte die Ankerpositionen mit den notwendigen Ankern, die noch übrig sind
        /// </summary>
        /// <param name="tadExtra">Die überflüssigen C&D Positionen.</param>
        /// <returns>True für top & False für flop.</returns>
        private bool VerdichteTadPositionen(List<PunktS> tadExtra)
        {
            // Sortiere die übrigen C&H Anker anhand aufsteigender Distanz zum Schwerpunkt
            foreach (PunktS tad in tadExtra.OrderBy(tad => OperationenPunktS.AbstandZu(tad, Schwerpunkt)).ToList())
            {
                // hinzufügen des zusätzlichen C&D Ankers
                TadPositionen.Add(new PunktS(tad));
                // Sortieren
                TadPositionen.Sort();
                // Zwischennachweis
                FuehreZwischenNachweis();

                // Stops at the first extra that makes the check pass. On false, every extra has
                // been added to TadPositionen.
                if (Anker.PruefeStatus())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Bestimmt die möglichen Höhenlinien.
        /// </summary>
        /// <param name="hoeheSchwereLinie">Höhe der Schwerelinie</param>
        /// <param name="tahHoehen">Die vorliegenden Höhenlinien.</param>
        /// <returns></returns>
        private List<double> MoeglicheHoehenLinien(double hoeheSchwereLinie, List<double> tahHoehen)
        {
            // Startwerte der Höhenlinien
            List<double> moeglicheHoehenLinien = new List<double>();

            // With several TaH heights, candidate lines are derived from them; with one or none, a
            // regular grid over the bounding box is used instead.
            if (tahHoehen.Count > 1)
            {
                // Four lines around the first height, which is the lowest because the caller sorts
                // the list. The height minus the lower and upper reach is rounded up to 5, and
                // plus the upper and lower reach is rounded down to 5. Example: height 100 with
                // reaches 40 up and 60 down gives 40, 60, 140 and 160.
                moeglicheHoehenLinien.Add(Math.Ceiling((tahHoehen[0] - _vertikaleLaengeUnten) / 5) * 5);
                moeglicheHoehenLinien.Add(Math.Ceiling((tahHoehen[0] - _vertikaleLaengeOben) / 5) * 5);
                moeglicheHoehenLinien.Add(Math.Floor((tahHoehen[0] + _vertikaleLaengeOben) / 5) * 5);
                moeglicheHoehenLinien.Add(Math.Floor((tahHoehen[0] + _vertikaleLaengeUnten) / 5) * 5);

                for (int index = 0; index < tahHoehen.Count - 1; index++)
                {
                    // Between each pair of neighbouring heights this adds their midpoint rounded
                    // to 5 and the midpoint shifted by each reach, unrounded. It also adds the
                    // four rounded lines around the upper height of the pair. Example: 100 and 300
                    // with reaches 40 and 60 give 200, 160, 140, 240, 260, then 240, 260, 340 and
                    // 360.
                    double zwischenhoehe = Math.Round(((tahHoehen[index] + tahHoehen[index + 1]) / 2) / 5) * 5;
                    moeglicheHoehenLinien.Add(zwischenhoehe);
                    moeglicheHoehenLinien.Add(zwischenhoehe - _vertikaleLaengeOben);
                    moeglicheHoehenLinien.Add(zwischenhoehe - _vertikaleLaengeUnten);
                    moeglicheHoehenLinien.Add(zwischenhoehe + _vertikaleLaengeOben);
                    moeglicheHoehenLinien.Add(zwischenhoehe + _vertikaleLaengeUnten);
                    moeglicheHoehenLinien.Add(Math.Ceiling((tahHoehen[index + 1] - _vertikaleLaengeUnten) / 5) * 5);
                    moeglicheHoehenLinien.Add(Math.Ceiling((tahHoehen[index + 1] - _vertikaleLaengeOben) / 5) * 5);
                    moeglicheHoehenLinien.Add(Math.Floor((tahHoehen[index + 1] + _vertikaleLaengeOben) / 5) * 5);
                    moeglicheHoehenLinien.Add(Math.Floor((tahHoehen[index + 1] + _vertikaleLaengeUnten) / 5) * 5);
                }
            }
            else
            {
                // Bestimme mögliche Höhenlinien
                /*
                 * Ermittle die Anzahl der möglichen horizontalen Ankerpositionen. Sofern innerhalb der Einschränkungen, dann weitere Höhenlinien zugeben.
                 */
                double deltaVHoehe = Math.Floor((VerteilungEinstellungen!.Ygd / 10) / 5) * 5;
                // The grid step is Ygd/10 rounded down to 5, so Ygd 1000 gives 100. Lines start
                // above the box bottom by the rounded lower reach plus MinYedU and stop below the
                // box top.
                double minHoehe = TahPosGen!.MinPunktGrenzKasten.Y + (int)Math.Round(_vertikaleLaengeUnten) + VerteilungEinstellungen.MinYedU;
                while (minHoehe < TahPosGen.MaxPunktGrenzKasten.Y)
                {
                    moeglicheHoehenLinien.Add(minHoehe);
                    minHoehe += deltaVHoehe;
                }
            }

            // The TaH heights and the load centre height are always candidates. Duplicates are
            // removed by exact value and the list is sorted ascending.
            moeglicheHoehenLinien.AddRange(tahHoehen);
            moeglicheHoehenLinien.Add(hoeheSchwereLinie);

            moeglicheHoehenLinien = moeglicheHoehenLinien.Distinct().ToList();
            moeglicheHoehenLinien.Sort();

            return moeglicheHoehenLinien;
        }

        /// <summary>
        /// Bestimmt den Wichtungsfaktor.
        /// </summary>
        /// <param name="hoeheSchwereLinie">Höhlinie verlauf der Mittelpunkte der Anker zur Weiterleitung von C.</param>
        /// <param name="aktHoehe">Aktuelle Höhe.</param>
        /// <param name="aktMoeglicheAnker">Die aktuell möglichen Anker</param>
        /// <param name="nettoStrecke">Die nettoStrecke zur Verlegung der Anker</param>
        /// <param name="tahHoehen">Höhen der LA Zug Anker.</param>
        /// <returns></returns>
        private double WichtungFaktor(double hoeheSchwereLinie, double aktHoehe, double aktMoeglicheAnker, double nettoStrecke, List<double> tahHoehen)
        {
            // Wenn hier nun die Information zur verlegbaren Strecke aus den vorliegenden Abschnitten ermittelt werden kann, dann findet die Abstandsanpassung der C&H Anker hier statt.
            double zuschlag = tahHoehen.Any(tahHoehe => Math.Abs(tahHoehe - aktHoehe) < PunktS.Toleranz) ? 0 : 0.25;

            // tahHoehen receives the filtered, sorted TaH heights from VerlegeAnker. The 0.25
            // penalty for a height that is not one of them is dropped when there are at most two.
            if (tahHoehen.Count <= 2)
            {
                zuschlag = 0;
            }

            // Lower is better, since VerlegeAnker sorts ascending. The weight adds 0.4 times the
            // distance from the load centre in units of AbsMinAchsAbstand, 0.2 times required over
            // possible anchors, 0.4 minus the free share of the box width, and the penalty.
            // Example: on the centre line with ErfAnzahl 4, capacity 8 and 600 free of 1000 width,
            // the weight is 0 + 0.1 - 0.2 = -0.1. Being 100 off that line with AbsMinAchsAbstand
            // 100 adds 0.4.
            return (0.4 * Math.Abs(hoeheSchwereLinie - aktHoehe) / VerteilungEinstellungen!.AbsMinAchsAbstand) +
                   (0.2 * ErfAnzahl / aktMoeglicheAnker) +
                   (0.4 - (nettoStrecke / (TahPosGen.MaxPunktGrenzKasten.X - TahPosGen.MinPunktGrenzKasten.X))) + zuschlag;
        }

        /// <summary>
        /// Zum prüfen, ob der Endsteg der Wand ausraeichend ohne C Anker ist.
        /// </summary>
        /// <param name="hoehe"></param>
        /// <returns></returns>
        private bool SindEndStegeDerWandOhneAnker(double hoehe)
        {
            // Sortiere die TaD Positionen
            TadPositionen.Sort();

            // Hole die Stege der Wand vom TaD aus betrachtet
            List<LinieS> tahAbschnitte = OperationenPolygonS.NettoStreckenAbschnitteHorizontal(TahPosGen!.Ueberlappung!, hoehe);

            // Bestimme die Wandmitte
            double wandMitte = (OperationenPolygonS.MaxPunktBegrenzungsKasten(TahPosGen.Ueberlappung!).X - OperationenPolygonS.MinPunktBegrenzungsKasten(TahPosGen.Ueberlappung!).X) / 2;

            // Largest distances to the left edge from the first sorted position and to the right
            // edge from the last, both measured in TahPosGen.Ueberlappung.
            double maxTaddistanZuRandLi = OperationenPolygonS.MaxRandAbstand(TahPosGen.Ueberlappung!, TadPositionen[0], Richtung.Links, false);
            double maxTaddistanZuRandRe = OperationenPolygonS.MaxRandAbstand(TahPosGen.Ueberlappung!, TadPositionen[TadPositionen.Count - 1], Richtung.Rechts, false);

            // An end counts as too long when either distance exceeds the length of the outermost
            // section on that side or half the box width; wandMitte is a width, not a coordinate.
            // Example: with box width 2000, wandMitte is 1000, so a left distance of 1100 returns
            // true.
            return maxTaddistanZuRandLi > tahAbschnitte[0].Punkt2!.X - tahAbschnitte[0].Punkt1!.X
                    || maxTaddistanZuRandRe > tahAbschnitte[tahAbschnitte.Count - 1].Punkt2!.X - tahAbschnitte[tahAbschnitte.Count - 1].Punkt1!.X
                    || maxTaddistanZuRandLi > wandMitte
                    || maxTaddistanZuRandRe > wandMitte;
        }

        /// <summary>
        /// Gibt die Anzahl der möglichen Anker von einer LA Zug Höhe in einer Überlappung der Wand zurück.
        /// </summary>
        /// <returns></returns>
        private int AnzahlTaDzwischenTaHhorizontal()
        {
            // Anchors that fit in the edge strip beside the TaH: the available edge distance minus
            // both minimum edge distances, divided by MinAbstTaD, rounded down and doubled;
            // negative values become 0. Example: 650 - 100 - 100 = 450, and 450/200 rounds down to
            // 2, giving 4.
            int anzahlTaDvorTaH = (int)(Math.Floor((VerteilungEinstellungen!.VorhRandAbstXhoriz - VerteilungEinstellungen!.MinXedL - VerteilungEinstellungen!.MinXedR) / VerteilungEinstellungen!.MinAbstTaD) * 2);
            if (anzahlTaDvorTaH < 0)
            {
                anzahlTaDvorTaH = 0;
            }

            int anzahlTaDproFeld = 0;

            // Prüfung ob 'horizontal' Platz ausreichend ist.
            if (VerteilungEinstellungen!.Xgd - 2 * VerteilungEinstellungen!.MinAbstTaD > 0)
            {
                // Per field: the field width minus two MinAbstTaD, divided by MinAbstTaD and
                // rounded down, plus one. Example: Xgd 1000 with MinAbstTaD 200 gives 600/200 = 3,
                // so 4 per field.
                anzahlTaDproFeld = (int)Math.Floor((VerteilungEinstellungen!.Xgd - 2 * VerteilungEinstellungen!.MinAbstTaD) / VerteilungEinstellungen!.MinAbstTaD);
                anzahlTaDproFeld++;
            }
            else
            {
                anzahlTaDproFeld = 0;
            }

            // Total: fields times anchors per field, plus the edge anchors.
            return (VerteilungEinstellungen!.NFelderX * anzahlTaDproFeld) + anzahlTaDvorTaH;
        }

        /// <summary>
        /// Prüft, ob platz für anker von Höhe y zur Treibenden EInwirkung vertikal vorhanden ist.
        /// </summary>
        /// <returns></returns>
        private bool SindTaDzwischenTaHvertikalMoeglich()
        {
            // True when the vertical grid spacing holds both reaches plus the minimum axis spacing
            // on each side. Example: Ygd 500 with reaches 70 and 130 and AbsMinAchsAbstand 100
            // leaves 100, so the result is true.
            return (VerteilungEinstellungen!.Ygd - (_vertikaleLaengeOben + _vertikaleLaengeUnten + 2 * VerteilungEinstellungen!.AbsMinAchsAbstand)) >= 0;
        }

        /// <summary>
        /// Liefert die verlegbare Strecke inkl. der Ränder betrachtet.
        /// </summary>
        /// <param name="abschnitt">Der zu prüfende Abschnitt.</param>
        /// <returns></returns>
        private double VerlegbareStreckeAbschnittInklusiveRand(LinieS abschnitt)
        {
            // Gross length of a horizontal section, reduced by MinXedL if its start and by MinXedR
            // if its end lies on the edge of TahPosGen.Ueberlappung. Ends at recesses are reduced
            // only if they also lie on that edge. A negative result means the section is too short
            // for any anchor.
            double netto = abschnitt.Punkt2!.X - abschnitt.Punkt1!.X;

            if (OperationenPolygonS.IstPunktAmRand(TahPosGen!.Ueberlappung!, abschnitt.Punkt1))
            {
                netto -= VerteilungEinstellungen!.MinXedL;
            }

            if (OperationenPolygonS.IstPunktAmRand(TahPosGen!.Ueberlappung!, abschnitt.Punkt2))
            {
                netto -= VerteilungEinstellungen!.MinXedR;
            }

            return netto;
        }

        /// <summary>
        /// For each pair of sections mirrored about the middle, raises the smaller target towards
        /// the larger without exceeding that section's capacity; the middle section of an odd count
        /// has no partner. Example: targets [1, 3] with capacities [2, 3] become [2, 3]. Lists of
        /// unequal length throw an exception.
        /// </summary>
        private void CheckAbschnittenSymmetrie(List<int> sollAnker, List<int> moeglicheAnker)
        {
            if (sollAnker.Count != moeglicheAnker.Count)
            {
                throw new Exception("Unexpected array dimension");
            }

            // The loop stops before the middle, so each pair is visited once.
            for (int index = 0; index < sollAnker.Count - 1 - index; index++)
            {
                // Erfordernis zur Ankeranzahlvergrößerung ist vorhanden
                if (sollAnker[index] != sollAnker[sollAnker.Count - index - 1])
                {
                    if (sollAnker[index] < sollAnker[sollAnker.Count - index - 1]
                        && moeglicheAnker[index] > sollAnker[index])
                    {
                        sollAnker[index] = Math.Min(moeglicheAnker[index], sollAnker[sollAnker.Count - index - 1]);
                    }

                    if (sollAnker[index] > sollAnker[sollAnker.Count - index - 1]
                        && moeglicheAnker[moeglicheAnker.Count - index - 1] > sollAnker[sollAnker.Count - index - 1])
                    {
                        sollAnker[sollAnker.Count - index - 1] = Math.Min(moeglicheAnker[moeglicheAnker.Count - index - 1], sollAnker[index]);
                    }
                }
            }
        }

        /// <summary>
        /// Prio Casten
        /// </summary>
        /// <param name="streckenAbschnitte"></param>
        /// <returns></returns>
        private List<int> PrioIds(List<LinieS> streckenAbschnitte)
        {
            // All sections lie on one horizontal line, so the height is taken from the first one.
            double hoehe = streckenAbschnitte[0].Punkt1!.Y;

            if (_aussermittig)
            {
                // Off-centre order compares half the free length of the facing polygon at this
                // height with the load centre's distance from that polygon's left box edge.
                // Example: length 1000 and distance 600 give 1 - 500/600 ≈ 0.17, so filling starts
                // at the rightmost section; a distance of 400 gives -0.25 and starts at the left.
                // A result of exactly 0 falls through to the centred rules.
                double strecke = OperationenPolygonS.NettoStreckeHorizontal(TahPosGen!.VorsatzPoly!, hoehe);
                double diff = 1 - (strecke / 2 / (Schwerpunkt.X - (OperationenPolygonS.MinPunktBegrenzungsKasten(TahPosGen!.VorsatzPoly!).X)));
                if (diff > 0)
                {
                    return IdsVomRechtenRandAus(streckenAbschnitte.Count);
                }
                else if (diff < 0)
                {
                    return IdsVomLinkenRandAus(streckenAbschnitte.Count);
                }
            }

            // With no more sections than the symmetry target, sections are filled from the middle
            // outwards.
            if (streckenAbschnitte.Count <= _erfAnzahlSymmetrie)
            {
                return IdsVonDerMitteAus(streckenAbschnitte.Count);
            }

            List<int> ids = new List<int>();
            // Otherwise the span from the first overlap section's start to the last one's end,
            // without recesses, is split into _erfAnzahlSymmetrie equal bands. The section nearest
            // each band centre is picked.
            List<LinieS> abschnitte = OperationenPolygonS.NettoStreckenAbschnitteHorizontal(TahPosGen!.Ueberlappung!, hoehe);
            double schrittabstand = (abschnitte.Last().Punkt2!.X - abschnitte[0].Punkt1!.X) / _erfAnzahlSymmetrie;
            int startPunkt = 0;
            for (int index = 0; index < _erfAnzahlSymmetrie; index++)
            {
                // The band centre is offset by the left box edge of the TaH layout. Example: a
                // span of 1200 with 4 bands gives step 300 and centres 150, 450, 750 and 1050 from
                // that edge.
                double sollX = (schrittabstand / 2) + schrittabstand * index + TahPosGen.MinPunktGrenzKasten.X;
                for (int i = startPunkt; i < streckenAbschnitte.Count; i++)
                {
                    // A section containing the centre is taken directly. The search for the next
                    // centre resumes at this section, so picks never move back to the left.
                    if (streckenAbschnitte[i].Punkt1!.X <= sollX && streckenAbschnitte[i].Punkt2!.X >= sollX)
                    {
                        ids.Add(i);
                        startPunkt = i;
                        break;
                    }
                    else if (streckenAbschnitte[i].Punkt1!.X > sollX && i > 0)
                    {
                        // When the centre falls in a gap, the section to its left is chosen only
                        // if its end is more than 1 closer to the centre than the start of the
                        // section to its right.
                        if (Math.Abs(streckenAbschnitte[i - 1].Punkt2!.X - sollX) - Math.Abs(streckenAbschnitte[i].Punkt1!.X - sollX) < -1)
                        {
                            ids.Add(i - 1);
                        }
                        else ids.Add(i);

                        startPunkt = i;
                        break;
                    }
                    else if (streckenAbschnitte.Last().Punkt2!.X <= sollX)
                    {
                        i = streckenAbschnitte.Count - 1;
                        ids.Add(i);
                        break;
                    }
                }
            }

            // All sections not yet picked are appended in index order, so every section can still
            // receive anchors.
            for (int i = 0; i < streckenAbschnitte.Count; i++)
            {
                if (!ids.Contains(i))
                {
                    ids.Add(i);
                }
            }

            return ids;
        }

        /// <summary>
        /// Orders indices from the middle outwards, alternating left and right. Example: 5 sections
        /// give 2, 3, 1, 4, 0, and 4 sections give 1, 2, 0, 3.
        /// </summary>
        private List<int> IdsVonDerMitteAus(int anzahlElemente)
        {
            List<int> id = new List<int>();
            int a = (anzahlElemente / 2) - 1 + (anzahlElemente % 2);
            int b = anzahlElemente / 2 + (anzahlElemente % 2);

            for (int index = 0; index < anzahlElemente; index++)
            {
                // Festlegung ausgehend von der Mitte nach außen hin.
                if ((index % 2) == 0)
                {
                    id.Add(a);
                    a--;
                }
                else
                {
                    id.Add(b);
                    b++;
                }
            }

            return id;
        }

        /// <summary>
        /// Orders indices from the last section to the first.
        /// </summary>
        private List<int> IdsVomRechtenRandAus(int anzahlElemente)
        {
            List<int> id = new List<int>();
            for (int index = anzahlElemente - 1; index >= 0; index--)
            {
                id.Add(index);
            }

            return id;
        }

        /// <summary>
        /// Orders indices from the first section to the last.
        /// </summary>
        private List<int> IdsVomLinkenRandAus(int anzahlElemente)
        {
            List<int> id = new List<int>();
            for (int index = 0; index < anzahlElemente; index++)
            {
                id.Add(index);
            }

            return id;
        }

        /// <summary>
        /// Aktualisiert die Abstände der Anker in den Abschnitten anhand der Sollwerte
        /// </summary>
        /// <param name="sollAnker">Anzahl der Ankerpositoinen im Abschnitt</param>
        /// <param name="abschnittsAchsAbstaende">Achsabstände der Anker im Abschnitt</param>
        /// <param name="abschnittStrecken">Netto-Strecke des Abschnitts</param>
        private void AbschnittAchsAbstaendeAktualisieren(List<int> sollAnker, List<double> abschnittsAchsAbstaende, List<double> abschnittStrecken)
        {
            // All three lists must have the same length, otherwise an exception is thrown.
            if (sollAnker.Count != abschnittsAchsAbstaende.Count || sollAnker.Count != abschnittStrecken.Count)
            {
                throw new Exception("Unexpected array dimension");
            }

            for (int index = 0; index < abschnittsAchsAbstaende.Count; index++)
            {
                // The spacing per section is its length divided by its target count (at least 1),
                // rounded to a multiple of 5. Example: 730 with 3 anchors is 243.3, rounded to
                // 245; with 0 anchors the full length is used.
                abschnittsAchsAbstaende[index] = Math.Round(abschnittStrecken[index] / Math.Max(sollAnker[index], 1) / 5) * 5;
            }
        }

        /// <summary>
        /// Anzahl der Anker die maximal im Abschnitt horizontal in einer Höhe verlegt werden können.
        /// Voraussetzung: der Abschnitt soll eine horizontale Linie sein!
        /// </summary>
        /// <param name="abschnitt">Untersuchter Abschnitt.</param>
        /// <returns>Maximal möglichen Anzahl.</returns>
        int MoeglicheAnkerImAbschnitt(LinieS abschnitt)
        {
            // The capacity is the net length after edge distances, divided by MinAbstTaD and
            // rounded up. It is at least 1, and 0 when the net length is negative. Example: 450
            // with MinAbstTaD 200 gives 3; a net length of 0 still gives 1.
            double netto = abschnitt.Punkt2!.X - abschnitt.Punkt1!.X;

            if (OperationenPolygonS.IstPunktAmRand(TahPosGen!.Ueberlappung!, abschnitt.Punkt1!))
            {
                netto -= VerteilungEinstellungen!.MinXedL;
            }

            if (OperationenPolygonS.IstPunktAmRand(TahPosGen!.Ueberlappung!, abschnitt.Punkt2!))
            {
                netto -= VerteilungEinstellungen!.MinXedR;
            }

            // Negativ heißt keine Ankerpositionen sind zulässig.
            if (netto < 0)
            {
                return 0;
            }

            return (int)Math.Max(Math.Ceiling(netto / VerteilungEinstellungen!.MinAbstTaD), 1);
        }

        /// <summary>
        /// Berechnung des Anfangswertes der x Koordinate zur Ankerverlegung
        /// Assymetrie von x Koordinate im Verhältnis von errechnetem Abstand/strecke zur Mitte wird an einem Rand angesetzt anstatt symetrisch verteilt von der Mitte aus.
        /// </summary>
        /// <param name="anfangAbschnitt">Bezugspunkt zum Abschnitt</param>
        /// <param name="endeAbschnitt">Bezugspunkt im Abschnitt</param>
        /// <param name="sollAchsAbstand">Soll-Achsabstand im Abschnitt</param>
        /// <param name="sollAnzahlAnkerProAbschnitt">Soll-Anzahl der Anker im Abschnitt</param>
        /// <param name="abschnittVorMitte">Indikator ob vom Anfang des Abschnitts aus verlegt wird</param>
        /// <returns></returns>
        private double AnfangsWertSucheX(PunktS anfangAbschnitt, PunktS endeAbschnitt, double sollAchsAbstand, int sollAnzahlAnkerProAbschnitt, bool abschnittVorMitte)
        {
            double sollAbschnittX;
            // Start-side sections begin near anfangAbschnitt and walk right; the others begin near
            // endeAbschnitt and walk left.
            if (abschnittVorMitte)
            {
                sollAbschnittX = anfangAbschnitt.X;
                // With a spacing above MinAbstTaD or a single anchor, the first anchor sits half a
                // spacing from the end. Half the minimum edge distance is added when only that end
                // lies on the overlap edge.
                if (sollAchsAbstand > VerteilungEinstellungen!.MinAbstTaD
                    || sollAnzahlAnkerProAbschnitt == 1)
                {
                    sollAbschnittX += (sollAchsAbstand / 2);

                    // Korrektur des Anfangswertes hinsichtlich des Randabstandes für TaD
                    if (OperationenPolygonS.IstPunktAmRand(TahPosGen!.Ueberlappung!, anfangAbschnitt)
                        && !OperationenPolygonS.IstPunktAmRand(TahPosGen!.Ueberlappung!, endeAbschnitt))
					{
                        sollAbschnittX += VerteilungEinstellungen!.MinXedL / 2;
					}
				}
				else
                {
                    // Otherwise the offset is half of the amount by which an even share of the
                    // length exceeds MinAbstTaD. Example: length 600, 3 anchors and MinAbstTaD 250
                    // give (300 - 250) / 2 = 25.
                    sollAbschnittX += (((endeAbschnitt.X - anfangAbschnitt.X) / (sollAnzahlAnkerProAbschnitt - 1)) - VerteilungEinstellungen!.MinAbstTaD) / 2;
                }
            }
            else
            {
                sollAbschnittX = endeAbschnitt.X;
                if (sollAchsAbstand > VerteilungEinstellungen!.MinAbstTaD
                    || sollAnzahlAnkerProAbschnitt == 1)
                {
                    sollAbschnittX -= (sollAchsAbstand / 2);

                    // Korrektur des Anfangswertes hinsichtlich des Randabstandes für TaD
                    if (OperationenPolygonS.IstPunktAmRand(TahPosGen!.Ueberlappung!, endeAbschnitt)
                        && !OperationenPolygonS.IstPunktAmRand(TahPosGen!.Ueberlappung!, anfangAbschnitt))
					{
                        sollAbschnittX -= VerteilungEinstellungen!.MinXedR / 2;
					}
				}
				else
                {
                    sollAbschnittX -= (((endeAbschnitt.X - anfangAbschnitt.X) / (sollAnzahlAnkerProAbschnitt - 1)) - VerteilungEinstellungen!.MinAbstTaD) / 2;
                }
            }

            // The result is rounded to a multiple of 5 and kept between the start rounded up and
            // the end rounded down. Example: start 103, end 707, spacing 200, start side and no
            // edge correction give 203, rounded to 205.
            return Math.Min(Math.Max(Math.Round(Math.Max(anfangAbschnitt.X, sollAbschnittX) / 5) * 5, Math.Ceiling(anfangAbschnitt.X)), Math.Floor(endeAbschnitt.X));
        }

        /// <summary>
        /// Prüft Anker ob an den Stellen Anker verlegt werden können.
        /// </summary>
        /// <param name="testPunkt">Untersuchungsstelle.</param>
        /// <returns>Positive Rückmeldung.</returns>
        private bool IstAnkerLageGueltig(PunktS testPunkt)
        {
            /*
             * Prüfung der Ankerläng
             */
            bool istAnkerInUeberarbeiteterUeberlappung = OperationenPolygonS.Beinhaltet(_ueberlappungMitLoechern!, testPunkt);

            // The upper box covers the anchor's reach into the load-bearing layer. It runs from
            // MinYedU below the point up to the upper reach plus MinYedO, with MinXedL and MinXedR
            // to the sides, and it must lie inside TahPosGen.TragPoly.
            PolygonS tadBereichPolygon_Oben = new PolygonS(new List<PunktS>()
            {
                new PunktS()
                {
                    X = testPunkt.X - VerteilungEinstellungen!.MinXedL + 0.1,
                    Y = testPunkt.Y - VerteilungEinstellungen!.MinYedU + 0.1,
                },
                new PunktS()
                {
                    X = testPunkt.X + VerteilungEinstellungen!.MinXedR - 0.1,
                    Y = testPunkt.Y - VerteilungEinstellungen!.MinYedU + 0.1,
                },
                new PunktS()
                {
                    X = testPunkt.X + VerteilungEinstellungen!.MinXedR - 0.1,
                    Y = testPunkt.Y + _vertikaleLaengeOben + VerteilungEinstellungen!.MinYedO - 0.1,
                },
                new PunktS()
                {
                    X = testPunkt.X - VerteilungEinstellungen!.MinXedL + 0.1,
                    Y = testPunkt.Y + _vertikaleLaengeOben + VerteilungEinstellungen!.MinYedO - 0.1,
                },
            });

            // The lower box runs from the lower reach plus MinYedU below the point up to MinYedO
            // above it, and it must lie inside TahPosGen.VorsatzPoly.
            PolygonS tadBereichPolygon_Unten = new PolygonS(new List<PunktS>()
            {
                new PunktS()
                {
                    X = testPunkt.X - VerteilungEinstellungen!.MinXedL + 0.1,
                    Y = testPunkt.Y - _vertikaleLaengeUnten - VerteilungEinstellungen!.MinYedU + 0.1,
                },
                new PunktS()
                {
                    X = testPunkt.X + VerteilungEinstellungen!.MinXedR - 0.1,
                    Y = testPunkt.Y - _vertikaleLaengeUnten - VerteilungEinstellungen!.MinYedU + 0.1,
                },
                new PunktS()
                {
                    X = testPunkt.X + VerteilungEinstellungen!.MinXedR - 0.1,
                    Y = testPunkt.Y + VerteilungEinstellungen!.MinYedO - 0.1,
                },
                new PunktS()
                {
                    X = testPunkt.X - VerteilungEinstellungen!.MinXedL + 0.1,
                    Y = testPunkt.Y + VerteilungEinstellungen!.MinYedO - 0.1,
                },
            });

            bool isOvrlpsTrgPly = OperationenPolygonS.Beinhaltet(TahPosGen!.TragPoly!, tadBereichPolygon_Oben);
            bool isOvrlpsVstzPly = OperationenPolygonS.Beinhaltet(TahPosGen!.VorsatzPoly!, tadBereichPolygon_Unten);
            // No placed TaD at the same height, within tolerance, may be closer than MinAbstTaD
            // horizontally. Only TadPositionen counts; surplus candidates are not checked here.
            bool isAbstndZuTaD = !TadPositionen.Any(tad => Math.Abs(tad.X - testPunkt.X) < VerteilungEinstellungen!.MinAbstTaD && Math.Abs(tad.Y - testPunkt.Y) < PunktS.Toleranz);

            // A TaD closer than MinAbstTaD horizontally must be at least the upper reach plus
            // MinAbstTaD above the point, or the lower reach plus MinAbstTaD below it. Example:
            // with upper reach 70 and MinAbstTaD 200, a TaD 250 above at the same X blocks the
            // point, but one 300 above does not.
            bool isAllowedVrtclDstcs = !TadPositionen.Any(tad =>
                                                            Math.Abs(tad.X - testPunkt.X) < VerteilungEinstellungen!.MinAbstTaD
                                                            && ((tad.Y > testPunkt.Y && tad.Y - testPunkt.Y < _vertikaleLaengeOben + VerteilungEinstellungen!.MinAbstTaD)
                                                                || (tad.Y < testPunkt.Y && testPunkt.Y - tad.Y < _vertikaleLaengeUnten + VerteilungEinstellungen!.MinAbstTaD)));

            // All five conditions must hold.
            return istAnkerInUeberarbeiteterUeberlappung && isOvrlpsTrgPly && isOvrlpsVstzPly && isAbstndZuTaD && isAllowedVrtclDstcs;
        }

        /// <summary>
        /// Verlegt die C-D Anker im Kreis von der Verformungsschwerpunktzurück.
        /// </summary>
        internal void VerlegeAnkerImKreis()
        {
            // TadPositionen starts empty and is overwritten again for every row height.
            TadPositionen = new List<PunktS>();
            List<PunktS> backup = new List<PunktS>();
            // Starts at 999, so the first passing off-centre layout is always smaller.
            double backupAnzahl = 999;
            List<PunktS> primaerTaD = new List<PunktS>();

            double roundedHoeheDerSchwereLinie = Math.Round(Schwerpunkt.Y / 5) * 5;
            PunktS start = new PunktS(Math.Round(Schwerpunkt.X / 5) * 5, roundedHoeheDerSchwereLinie);
            int counter = 0;
            // Vertical step: MaxAbstandVerformPkt is cast to an integer and divided by 60 with
            // integer division, so 1500 and 1510 both give 25.
            int vertikaleAnkerDistanz = (int)Anker.MaxAbstandVerformPkt / 60;
            PunktS maxLage = OperationenPolygonS.MaxPunktBegrenzungsKasten(TahPosGen!.Ueberlappung!);
            PunktS minLage = OperationenPolygonS.MinPunktBegrenzungsKasten(TahPosGen!.Ueberlappung!);

            // The bound is tested on the previous row height, so a row just outside the box is
            // still tried once. The search ends as soon as either side leaves the range.
            while (start.Y < (maxLage.Y - VerteilungEinstellungen!.MinAbstTaD) && start.Y > (minLage.Y + - VerteilungEinstellungen!.MinAbstTaD))
            {
                // Row heights alternate around the rounded load centre with growing distance:
                // base, base - d, base + 2d, base - 3d, base + 4d and so on.
                start.Y = counter % 2 == 0 ? roundedHoeheDerSchwereLinie + (counter * vertikaleAnkerDistanz) : roundedHoeheDerSchwereLinie - (counter * vertikaleAnkerDistanz);
                // The row is built against an empty list, because IstAnkerLageGueltig checks
                // candidates against TadPositionen and the new row is assigned only after ToList
                // has enumerated it. Spacing within the row therefore comes only from the stepping
                // in AnkerPositionenAufReihe.
                TadPositionen = new List<PunktS>();
                TadPositionen = AnkerPositionenAufReihe(start, vertikaleAnkerDistanz).ToList();
                counter++;

                if (TadPositionen.Count > 0)
                {
                    // Each row anchor becomes the base of a column that grows up and down from it.
                    List<double> bezuege = TadPositionen.Select(tad => tad.X).ToList();
                    foreach (double bezug in bezuege)
                    {
                        TadPositionen.AddRange(AnkerPositionenAufSpalte(new PunktS(bezug, start.Y), vertikaleAnkerDistanz));
                    }

                    // Only a grid with at least ErfAnzahl anchors is thinned; smaller grids move
                    // on to the next row height.
                    if (TadPositionen.Count >= ErfAnzahl)
                    {
                        TadPositionen.Sort();
                        // The full grid is kept in primaerTaD for the symmetry step and as the
                        // last fallback.
                        primaerTaD = new List<PunktS>(TadPositionen);
                        // With more than one column, ErfAnzahl is rounded up to an even number, so
                        // 5 becomes 6; with a single column it stays as it is.
                        int index = bezuege.Count > 1 ? ErfAnzahl + (ErfAnzahl % 2) : ErfAnzahl;
                        // Anchors are removed one at a time until all lie within
                        // MaxAbstandVerformPkt of Verformungsruhepunkt and no more than the target
                        // remain. That point is the centroid of the remaining anchors, so it
                        // shifts with every removal.
                        while (TadPositionen.Any(tad => !OperationenPunktS.IstImKreis(tad, Verformungsruhepunkt, Anker.MaxAbstandVerformPkt))
                            || TadPositionen.Count > index)
                        {
                            AnkerVomKreisEntfernen();

                            // Off-centre mode checks every intermediate layout and keeps the
                            // passing one with the fewest anchors, all inside the circle.
                            if (_aussermittig)
                            {
                                FuehreZwischenNachweis();
                                if (Anker.PruefeStatus() && !TadPositionen.Any(tad => !OperationenPunktS.IstImKreis(tad, Verformungsruhepunkt, Anker.MaxAbstandVerformPkt)))
                                {
                                    if (TadPositionen.Count < backupAnzahl)
                                    {
                                        backup = new List<PunktS>(TadPositionen);
                                        backupAnzahl = TadPositionen.Count;
                                    }
                                }
                            }
                        }

                        // A passing thinned grid is the result. In centred mode, a failing grid
                        // that still has ErfAnzahl anchors is balanced per column and returned
                        // without a further check.
                        FuehreZwischenNachweis();
                        if (Anker.PruefeStatus())
                        {
                            return;
                        }
                        else if (TadPositionen.Count >= ErfAnzahl && !_aussermittig)
                        {
                            SymmetrieImKreisNachAnzahlAnkerProSpalte(primaerTaD);
                            return;
                        }
                    }
                }
            }

            // Da keine Anzahl an Anker verlegt werden konnten werden die Anker dann möglichst symmetrisch im Kreis angesetzt.
            if (TadPositionen.Count <= 0 || ((backup.Count > 0) && !Anker.PruefeStatus()))
            {
                // After the search, the off-centre backup is used when nothing is left or the last
                // check failed. If that still leaves an empty list, the full grid of the last row
                // that reached ErfAnzahl is used.
                TadPositionen = new List<PunktS>(backup);
            }

            if (TadPositionen.Count <= 0)
            {
                TadPositionen = new List<PunktS>(primaerTaD);
            }
        }

        /// <summary>
        /// Verlegt Anker in einer Spalte vom Bezug aus nach unten und oben.
        /// </summary>
        /// <param name="bezug">Bezug für die Ausrichtung der Spalte.</param>
        /// <param name="schritt">Inkrement der Verlegung.</param>
        /// <returns></returns>
        private IEnumerable<PunktS> AnkerPositionenAufSpalte(PunktS bezug, double schritt)
        {
            // The upward walk starts at the column's highest anchor plus AbsMinAchsAbstand plus
            // the upper reach rounded down to 5. Example: highest 1000, AbsMinAchsAbstand 100 and
            // upper reach 73 give 1170. The column X comes from an anchor already in
            // TadPositionen, so the filter always finds at least one.
            PunktS testPunkt = new PunktS(bezug.X, TadPositionen.Where(tad => Math.Abs(tad.X - bezug.X) < PunktS.Toleranz).Max(pkt => pkt.Y) + (VerteilungEinstellungen!.AbsMinAchsAbstand + (Math.Floor(_vertikaleLaengeOben / 5) * 5)));
            // The walk stops MaxAbstandVerformPkt above the row height.
            while (testPunkt.Y <= bezug.Y + Anker.MaxAbstandVerformPkt)
            {
                if (IstAnkerLageGueltig(testPunkt))
                {
                    yield return new PunktS(testPunkt.X, testPunkt.Y);
                    // After a valid height, the next one is recomputed from the column's highest
                    // anchor in TadPositionen; invalid heights advance by schritt.
                    testPunkt.Y = TadPositionen.Where(tad => Math.Abs(tad.X - bezug.X) < PunktS.Toleranz).Max(pkt => pkt.Y) + (VerteilungEinstellungen!.AbsMinAchsAbstand + (Math.Floor(_vertikaleLaengeOben / 5) * 5));
                }
                else
                {
                    testPunkt.Y += schritt;
                }
            }

            // The downward walk mirrors the upward one from the lowest anchor, using the lower
            // reach rounded up to 5, and stops MaxAbstandVerformPkt below the row height.
            testPunkt = new PunktS(bezug.X, TadPositionen.Where(tad => Math.Abs(tad.X - bezug.X) < PunktS.Toleranz).Min(pkt => pkt.Y) - (VerteilungEinstellungen!.AbsMinAchsAbstand + (Math.Ceiling(_vertikaleLaengeUnten / 5) * 5)));
            while (testPunkt.Y >= bezug.Y - Anker.MaxAbstandVerformPkt)
            {
                if (IstAnkerLageGueltig(testPunkt))
                {
                    yield return new PunktS(testPunkt.X, testPunkt.Y);
                    testPunkt.Y = TadPositionen.Where(tad => Math.Abs(tad.X - bezug.X) < PunktS.Toleranz).Min(pkt => pkt.Y) - (VerteilungEinstellungen!.AbsMinAchsAbstand + (Math.Ceiling(_vertikaleLaengeUnten / 5) * 5));
                }
                else
                {
                    testPunkt.Y -= schritt;
                }
            }

            yield break;
        }

        /// <summary>
        /// Verlegt Anker in einer Reihe um den Mittelpunkt herum.
        /// </summary>
        /// <param name="mittelPunkt">Mittelpunkt.</param>
        /// <param name="schritt">Inkrement zum Verlegen.</param>
        /// <returns>Aufzählung von Ankerpositionen.</returns>
        private IEnumerable<PunktS> AnkerPositionenAufReihe(PunktS mittelPunkt, double schritt)
        {
            // Sections of the overlap with recesses at the row height.
            List<LinieS> abschnitte = OperationenPolygonS.NettoStreckenAbschnitteHorizontal(_ueberlappungMitLoechern!, mittelPunkt.Y);
            List<LinieS> moeglicheAbschnitte = new List<LinieS>();

            foreach (LinieS abschnitt in abschnitte)
            {
                // A section is used only if it lies wholly within MaxAbstandVerformPkt on both
                // sides of the row centre and keeps a non-negative length after edge distances.
                if (abschnitt.Punkt1!.X >= mittelPunkt.X - Anker.MaxAbstandVerformPkt
                    && abschnitt.Punkt2!.X <= mittelPunkt.X + Anker.MaxAbstandVerformPkt
                    && VerlegbareStreckeAbschnittInklusiveRand(abschnitt) >= 0)
                {
                    moeglicheAbschnitte.Add(abschnitt);
                }
            }

            foreach (LinieS abschnitt in moeglicheAbschnitte)
            {
                int counter = 0;
                int istAnker = 0;
                double horizSchritt = schritt;

                double netto;

                int moeglicheAnker = MoeglicheAnkerImAbschnitt(abschnitt);

                netto = abschnitt.Punkt2!.X - abschnitt.Punkt1!.X;
                // The spacing is the section length divided by its capacity, rounded to 5; 650
                // with capacity 3 gives 216.7, rounded to 215.
                double sollX = Math.Round(netto / moeglicheAnker / 5) * 5;
                // Sections whose midpoint is at or left of the load centre start from their left
                // end and walk right; the others start from their right end and walk left.
                double abschnittsX = AnfangsWertSucheX(abschnitt.Punkt1!, abschnitt.Punkt2!, sollX, moeglicheAnker, abschnitt.Punkt1!.X + (netto / 2) <= Schwerpunkt.X);

                PunktS testPunkt = new PunktS(abschnittsX, mittelPunkt.Y);

                // The walk ends when the test point leaves the section or the capacity is reached.
                while (testPunkt.X >= abschnitt.Punkt1.X
                    && testPunkt.X <= abschnitt.Punkt2.X)
                {
                    counter++;
                    // counter counts every test in the section, valid or not. An invalid point
                    // moves by counter times schritt, right on odd counts and left on even ones,
                    // so with schritt 25 from x0 the tests are x0+25, x0-25, x0+50, x0-50 while
                    // all fail.
                    if (IstAnkerLageGueltig(testPunkt))
                    {
                        yield return new PunktS(testPunkt.X, testPunkt.Y);

                        istAnker++;
                        if (istAnker == moeglicheAnker)
                        {
                            break;
                        }
                        else
                        {
                            if (abschnitt.Punkt1!.X + (netto / 2) <= Schwerpunkt.X)
                            {
                                // Each step is the spacing but at least MinAbstTaD, clamped to the
                                // section end.
                                testPunkt = new PunktS(Math.Min(testPunkt.X + Math.Max(sollX, VerteilungEinstellungen!.MinAbstTaD), abschnitt.Punkt2.X), testPunkt.Y);
                            }
                            else
                            {
                                testPunkt = new PunktS(Math.Max(testPunkt.X - Math.Max(sollX, VerteilungEinstellungen!.MinAbstTaD), abschnitt.Punkt1.X), testPunkt.Y);
                            }
                        }
                    }
                    else
                    {
                        //Symetrische Anordnung
                        testPunkt.X += counter % 2 == 0 ? -horizSchritt * counter : horizSchritt * counter;
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt ein Anker aus dem Kreis
        /// </summary>
        private void AnkerVomKreisEntfernen()
        {
            // Columns are grouped by exact X.
            List<IGrouping<double, PunktS>> tadSpalten = TadPositionen.GroupBy(tad => tad.X).ToList();

            // Reference point: the centroid of the current anchors in off-centre mode, the load
            // centre otherwise.
            PunktS? zielMittelPunkt = new PunktS(_aussermittig ? Verformungsruhepunkt : Schwerpunkt);
            List<PunktS> gewaehlteSpalte = null!;

            if (_aussermittig)
            {
                // Off-centre mode picks the column holding the anchor farthest vertically from the
                // reference point, with ties broken by the largest horizontal offset.
                gewaehlteSpalte = tadSpalten.OrderByDescending(tadSpalte2 => tadSpalte2.Max(tad => Math.Abs(tad.Y - zielMittelPunkt!.Y)))
                                    .ThenByDescending(tadSpalte => tadSpalte.Max(tad2 => Math.Abs(tad2.X - zielMittelPunkt.X)))
                                    .First()
                                    .ToList();
            }
            else
            {
                // Centred mode picks the column with the most anchors, with ties broken by the
                // anchor farthest from the load centre.
                gewaehlteSpalte = tadSpalten.OrderByDescending(tadSpalte => tadSpalte.Count())
                                    .ThenByDescending(tadSpalte2 => tadSpalte2.Max(tad => OperationenPunktS.AbstandZu(tad, zielMittelPunkt)))
                                    .First()
                                    .ToList();
            }

            // From the chosen column, the anchor farthest from the reference height rounded to 5
            // is removed.
            double bezugsHoehe = Math.Round(zielMittelPunkt.Y / 5) * 5;
            TadPositionen.Remove(gewaehlteSpalte.OrderByDescending(tad => Math.Abs(tad.Y - bezugsHoehe))
                                        .First());
        }

        /// <summary>
        /// Symmetrisiert bei Anker im Kreis die Gesamtanzahl derart,
        /// dass pro Spalte gleich viele Anker vorhanden sind.
        /// </summary>
        /// <param name="backupTaD">Backup-Wert für den Fall der Gesamtanzahl größer als Spaltenabstand.</param>
        private void SymmetrieImKreisNachAnzahlAnkerProSpalte(List<PunktS> backupTaD)
        {
            // Columns of the unthinned grid are the source of anchors to add back.
            List<IGrouping<double, PunktS>> tadSpaltenBackup = backupTaD!.GroupBy(tad => tad.X).ToList();

            List<IGrouping<double, PunktS>> tadSpalten = TadPositionen.GroupBy(tad => tad.X).ToList();
            // The largest column count after thinning is the target for the other columns.
            int maxCount = tadSpalten.Max(tadSpalte => tadSpalte.Count());

            // Columns mirrored about the middle are compared in pairs; only the lower-index column
            // of an unequal pair is topped up.
            for (int index = 0; index < tadSpalten.Count - 1 - index; index++)
            {
                if (tadSpalten[index].Count() != tadSpalten[tadSpalten.Count - index - 1].Count())
                {
                    IGrouping<double, PunktS> spalte = tadSpalten[index];

                    if (spalte.Count() < maxCount && tadSpaltenBackup.Any(s => Math.Abs(s.Key - spalte.Key) < PunktS.Toleranz))
                    {
                        IGrouping<double, PunktS> spalteBackup = tadSpaltenBackup.First(s => Math.Abs(s.Key - spalte.Key) < PunktS.Toleranz);

                        if (spalteBackup.Count() > spalte.Count())
                        {
                            double yVerformungsRuhePunkt = Math.Round(Verformungsruhepunkt.Y / 5) * 5;
                            // Backup anchors of the column are tried nearest to the rounded
                            // centroid height first.
                            IOrderedEnumerable<PunktS> sortierterBackup = spalteBackup.OrderBy(tad => Math.Abs(tad.Y - yVerformungsRuhePunkt));

                            int counter = 0;
                            foreach (PunktS ankerPos in sortierterBackup)
                            {
                                // Anchors already present are skipped.
                                if (!TadPositionen.Contains(ankerPos))
                                {
                                    TadPositionen.Add(ankerPos);

                                    // An anchor that puts any anchor outside the circle around the
                                    // new centroid is taken back, and that column ends.
                                    if (TadPositionen.Any(tad => !OperationenPunktS.IstImKreis(tad, Verformungsruhepunkt, Anker.MaxAbstandVerformPkt)))
                                    {
                                        TadPositionen.Remove(ankerPos);
                                        break;
                                    }

                                    counter++;

                                    // spalte was grouped before any addition, so its count stays
                                    // fixed and at most maxCount minus that count anchors are
                                    // added.
                                    if (counter == maxCount - spalte.Count())
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bringt noch die TaD zwischen TaH unter
        /// </summary>
        /// <returns></returns>
        public bool VerteileZusatzHorizontalAnker()
        {
            // Rebuilds _ueberlappungMitLoechern with square TaH recesses and a recess around every
            // placed TaD, which is why TadPositionen must already be filled.
            BildeUeberlappungMitLoechernFuerTaH();

            List<PunktSKreuz> grobDiagnonalPunkte = new List<PunktSKreuz>();
            List<PunktS> gueltigeDiagonalPunkte = new List<PunktS>();
            foreach (PunktS tadPos in TadPositionen)
            {
                // Für jede Diagonalanker-Position

                List<PunktS> tadBereichPolygon = GetTadBereichEllipse(0, tadPos, Anker);

                // With radius 0 the outline collapses to its two arc centres: left and right sit
                // at the TaD X, top and bottom at the ends of its upper and lower reach. Each
                // candidate lies AbsMinAchsAbstand beyond that, rounded outwards to 5; a TaD at X
                // 500 with AbsMinAchsAbstand 100 gives left 400 and right 600.
                PunktSKreuz links = new PunktSKreuz(new PunktS()
                {
                    X = Math.Floor((tadBereichPolygon.Min(p => p.X) - VerteilungEinstellungen!.AbsMinAchsAbstand) / 5) * 5,
                    Y = tadPos.Y,
                });
                PunktSKreuz rechts = new PunktSKreuz(new PunktS()
                {
                    X = Math.Ceiling((tadBereichPolygon.Max(p => p.X) + VerteilungEinstellungen!.AbsMinAchsAbstand) / 5) * 5,
                    Y = tadPos.Y,
                });
                PunktSKreuz oben = new PunktSKreuz(new PunktS()
                {
                    X = tadPos.X,
                    Y = Math.Ceiling((tadBereichPolygon.Max(p => p.Y) + VerteilungEinstellungen!.AbsMinAchsAbstand) / 5) * 5,
                });
                PunktSKreuz unten = new PunktSKreuz(new PunktS()
                {
                    X = tadPos.X,
                    Y = Math.Floor((tadBereichPolygon.Min(p => p.Y) - VerteilungEinstellungen!.AbsMinAchsAbstand) / 5) * 5,
                });

                PunktSKreuz diagonalPunkt = new PunktSKreuz(tadPos);
                diagonalPunkt.PunktOben = oben;
                diagonalPunkt.PunktUnten = unten;
                diagonalPunkt.PunktLinks = links;
                diagonalPunkt.PunktRechts = rechts;
                grobDiagnonalPunkte.Add(diagonalPunkt);
            }

            // Prüfe ob die Punkt im Polygon inkl. den Rändern ist
            // Berücksichtige die Löcher
            // Zudem Punkte im Kasten inkl. den Rand
            // Berücksichtige, dass es nebenan auch einen Diagonalanker gibt: MinAbstand wird nicht unterschritten

            foreach (PunktSKreuz diagonalPunkt in grobDiagnonalPunkte)
            {
                // Mögliche Anker Lagen
                List<PunktS> mglTaDAnkerpositionen = new List<PunktS>();

                // Sol1: oben und unten gewählt
                if (diagonalPunkt.PunktUnten != null)
                    mglTaDAnkerpositionen.Add(diagonalPunkt.PunktUnten);
                // Sol1: oben und oben gewählt
                if (diagonalPunkt.PunktOben != null)
                    mglTaDAnkerpositionen.Add(diagonalPunkt.PunktOben);
                // Sol2: links und links gewählt
                if (diagonalPunkt.PunktLinks != null)
                    mglTaDAnkerpositionen.Add(diagonalPunkt.PunktLinks);
                // Sol2: rechts und rechts gewählt
                if (diagonalPunkt.PunktRechts != null)
                    mglTaDAnkerpositionen.Add(diagonalPunkt.PunktRechts);

                // Candidates are tried below, above, left, then right. The first one inside the
                // free area with at least AbsMinRandAbstand to the overlap edges in both
                // directions is taken, so each TaD gets at most one point.
                foreach (PunktS mglPosition in mglTaDAnkerpositionen)
                {
                    if (!OperationenPolygonS.Beinhaltet(_ueberlappungMitLoechern!, mglPosition))
                    {
                        continue;
                    }

                    PunktS versatzWert = OperationenPolygonS.MindestRandAbstaende(TahPosGen!.Ueberlappung!, mglPosition);
                    if (versatzWert.X < VerteilungEinstellungen!.AbsMinRandAbstand
                        || versatzWert.Y < VerteilungEinstellungen!.AbsMinRandAbstand)
                    {
                        continue;
                    }

                    gueltigeDiagonalPunkte.Add(mglPosition);

                    // A square recess of half-width AbsMinAchsAbstand blocks the accepted point,
                    // so the candidates of later TaD keep that distance from it.
                    _ueberlappungMitLoechern!.Aussparungen.Add(new PolygonS(new List<PunktS>()
                    {
                        new PunktS()
                        {
                            X = mglPosition.X - VerteilungEinstellungen!.AbsMinAchsAbstand,
                            Y = mglPosition.Y - VerteilungEinstellungen!.AbsMinAchsAbstand,
                        },
                        new PunktS()
                        {
                            X = mglPosition.X + VerteilungEinstellungen!.AbsMinAchsAbstand,
                            Y = mglPosition.Y - VerteilungEinstellungen!.AbsMinAchsAbstand,
                        },
                        new PunktS()
                        {
                            X = mglPosition.X + VerteilungEinstellungen!.AbsMinAchsAbstand,
                            Y = mglPosition.Y + VerteilungEinstellungen!.AbsMinAchsAbstand,
                        },
                        new PunktS()
                        {
                            X = mglPosition.X - VerteilungEinstellungen!.AbsMinAchsAbstand,
                            Y = mglPosition.Y + VerteilungEinstellungen!.AbsMinAchsAbstand,
                        },
                    }));

                    break;
                }
            }

            // Unless every TaD got a point, nothing is added and false is returned.
            if (gueltigeDiagonalPunkte.Count < TadPositionen.Count)
            {
                return false;
            }

            foreach (PunktS posGueTaD in gueltigeDiagonalPunkte)
            {
                TahPosGen!.Ankerpositionen.Add(posGueTaD);
            }

            // Reaching this return means the count check above passed, so the result is true.
            return TadPositionen.Count <= gueltigeDiagonalPunkte.Count;
        }

        /// <summary>
        /// Rundet die Ankerposition auf ganze Millimeter
        /// </summary>
        public void RundeAnkerPositionen()
        {
            // Each position is rounded with 0 decimals by OperationenPunktS.Round, and a new list
            // replaces the old one.
            TadPositionen = TadPositionen.Select(tad => OperationenPunktS.Round(tad, 0)).ToList();
        }

        /// <summary>
        /// setzt die Anker in vorgegebenen Positionen
        /// </summary>
        internal void SetzeAnkerPositionenAusDerVorgabe()
        {
            // Preset positions are taken only for the raster type VorgabeAnker; otherwise the
            // current positions stay.
            if (VerteilungEinstellungen!.PassRaster != RasterTyp.VorgabeAnker)
            {
                return;
            }

            // The preset replaces the list content in place and is rounded on the way in.
            TadPositionen.Clear();
            TadPositionen.AddRange(VerteilungEinstellungen.TadPositionen.Select(tad => OperationenPunktS.Round(tad, 0)));

            RundeAnkerPositionen();
        }

        #endregion Kreis
        #endregion Methoden
    }
}
