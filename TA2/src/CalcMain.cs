/*
 * Runs the thermal anchor design for one wall. It holds the wall build-up, anchor grid, load, the
 * two layer polygons and the horizontal (TaH) and diagonal (TaD) anchor objects. Berechnen first
 * resets and checks the input, then searches for a grid spacing by shrinking it step by step; in
 * each pass it generates positions, triangulates tributary polygons through Verlegung and checks
 * the anchors again. Afterwards it places diagonal anchors if they are needed, adds their load to
 * the horizontal anchors and checks deformation about a fixed point. Results are reported as
 * status flags on TaH and TaD and as code strings in four message lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Ixlavio.Common.Geometrie;

// ReSharper disable InconsistentNaming

namespace TA2
{
    /// <summary>
    /// The main calculation logic
    /// </summary>
    public class CalcMain
    {
        /// <summary>
        /// Backing field of Norm; the setter also passes a new value on to the grid, the wall and
        /// both anchor objects.
        /// </summary>
        private TaRegulation _norm;
        /// <summary>
        /// Created in Berechnen after both polygons are simplified, then reused by the search loop,
        /// IterationsSchritteAnpassen, the diagonal generator and the fixed-point step.
        /// </summary>
        private TahPosGenerator _posGeneratorTaH;
        private TadPosGenerator _posGeneratorTaD;
        /// <summary>
        /// Positions from the latest GetAnkerPositionen call; a result with at most one point
        /// counts as a failed distribution.
        /// </summary>
        private List<PunktS> _ankerPositionenTah;
        /// <summary>
        /// InitialisiereNeu resets both steps to this value. After a failed check it is the
        /// smallest step, and after a passed check it is the largest.
        /// </summary>
        internal double AnfangSchritt = 30;
        /// <summary>
        /// Starting grid spacing. The spacing is divided by 1000 to give the count per m², and the
        /// search only ever shrinks it from here.
        /// </summary>
        internal double AnfangRasterAbstand = 1200;
        /// <summary>
        /// Current amount taken off RasterAbstandX in each pass; IterationsSchritteAnpassen changes
        /// it between passes.
        /// </summary>
        private double _schrittX = 30.0;
        private double _schrittY = 30.0;
        /// <summary>
        /// Recomputed before the loop as spacing / step. For example, a spacing of 1230 with a step
        /// of 30 allows 41 passes.
        /// </summary>
        private int _maxIterationen = 1000000;
        #region Constructors

        public CalcMain()
        {
            // The tolerance is static, so it applies to every PunktS comparison, not only to this
            // instance.
            PunktS.Toleranz = 0.00000001;
        }

        /// <summary>
        /// Builds a fixed default sandwich wall, hands the norm to the grid and the wall, and
        /// replaces the initializer TaH and TaD with instances owned by this object.
        /// </summary>
        public CalcMain(TaRegulation norm)
        {
            PunktS.Toleranz = 0.00000001;
            Wand = new Wandaufbau
            {
                IstSandwich = true,
                IstGestuetzt = false,
                DickeVorsatz = 60,
                DickeDaemmung = 100,
                DickeTragFt = 120,
                DickeOrtbeton = 0,
                Daemmstoff = DaemmstoffArt.PolystyrolEps,
                BetonTrag = new Beton(Concrete.C2025),
                BetonVorsatz = new Beton(Concrete.C2025),
                BetonOrtbeton = new Beton(Concrete.C2025)
            };
            _norm = norm;
            Ankerverteilung.AendereNorm(norm);
            Wand.AendereNorm(norm);
            TaH = new ThermoankerTaH(this);
            TaD = new ThermoankerTaD(this);
        }

        /// <summary>
        /// Deep-copies the wall (with new concrete objects), the load, the grid and both polygons.
        /// The norm goes straight into the field, so the copied grid and wall are not told about
        /// it. Reinforcements, messages, flags and the fixed point start from their initializer
        /// values.
        /// </summary>
        public CalcMain(CalcMain muster)
        {
            _norm = muster.Norm;
            Wand = new Wandaufbau(muster.Wand)
            {
                BetonVorsatz = new Beton(muster.Wand.BetonVorsatz),
                BetonTrag = new Beton(muster.Wand.BetonTrag),
                BetonOrtbeton = new Beton(muster.Wand.BetonOrtbeton)
            };
            Belastung = new Einwirkung(muster.Belastung);
            Ankerverteilung = new AnkerRaster(muster.Ankerverteilung);
            TragSchichtPoly = new PolygonS(muster.TragSchichtPoly);
            VorsatzSchichtPoly = new PolygonS(muster.VorsatzSchichtPoly);
            TaH = new ThermoankerTaH(this);
            TaD = new ThermoankerTaD(this);
        }
        #endregion

        #region Properties
        [DataMember(IsRequired = true)]
        public TaRegulation Norm
        {
            get { return _norm; }
            // Pushes the new norm in this order: grid, wall, TaH, TaD. All four must be non-null
            // when the setter runs.
            set
            {
                _norm = value;
                Ankerverteilung.AendereNorm(value);
                Wand.AendereNorm(value);
                TaH.Norm = value;
                TaD.Norm = value;
            }
        }

        [DataMember]
        public bool StatusAbmessung { get; set; }

        [DataMember]
        public bool StatusTorsion { get; set; }

        /// <summary>
        /// The Order values fix the serialized sequence: wall, grid, load, polygons,
        /// reinforcements, then the anchors.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public Wandaufbau Wand { get; set; } = new Wandaufbau();

        [DataMember(Order = 2)]
        public AnkerRaster Ankerverteilung { get; set; } = new AnkerRaster();

        [DataMember(Order = 3)]
        public Einwirkung Belastung { get; set; } = new Einwirkung();

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 4)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PolygonS TragSchichtPoly { get; set; } = new PolygonS();

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 5)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PolygonS VorsatzSchichtPoly { get; set; } = new PolygonS();

        [DataMember(IsRequired = true, Order = 6)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public List<PolygonS> VorSchichtVerstaerkungen { get; set; } = new List<PolygonS>();

        /// <summary>
        /// The initializer instance has no owner. The norm constructor and InitialisiereNeu replace
        /// it with one built from this object.
        /// </summary>
        [DataMember(Order = 7)]
        public ThermoankerTaH TaH { get; set; } = new ThermoankerTaH();

        [DataMember(Order = 8)]
        public ThermoankerTaD TaD { get; set; } = new ThermoankerTaD();

        /// <summary>
        /// Output lists are filled by Berechnen; input lists are filled by EingabenCheck and the
        /// DatenCheck calls. All entries are code strings.
        /// </summary>
        [DataMember]
        public List<string> AusgabeFehlerListe { get; set; } = new List<string>();

        [DataMember]
        public List<string> AusgabeWarnListe { get; set; } = new List<string>();

        [DataMember]
        public List<string> EingabeFehlerListe { get; set; } = new List<string>();

        [DataMember]
        public List<string> EingabeWarnListe { get; set; } = new List<string>();

        /// <summary>
        /// The point from which the largest distance to a horizontal anchor is measured for the
        /// long-term deformation check.
        /// </summary>
        [DataMember]
        public PunktS Verformungsruhepunkt { get; set; } = new PunktS();

        #endregion

        /// <summary>
        /// Calculates the Thermoankers
        /// </summary>
        public void Berechnen()
        {
            // EingabenCheck recreates TaH and TaD, so their properties must be set after it, on
            // the fresh instances.
            EingabenCheck();
            TaH.SetAlleEigenschaften();
            TaD.SetAlleEigenschaften();

            if (EingabeFehlerListe.Count > 0)
            {
                // Any input error ends the run: I-024 is added, all input errors are copied to the
                // output errors, and both anchors are reset.
                EingabeFehlerListe.Add("I-024");
                AusgabeFehlerListe.AddRange(EingabeFehlerListe);
                TaH.Zuruecksetzen();
                TaD.Zuruecksetzen();
                MeldungenAufRaeumen();
                return;
            }

            // Only TaH designations containing C-EH or C-SH go on to distribution. Other
            // designations end with O-036, and the messages are not deduplicated.
            if (!TaH.Bezeichnung.Contains("C-EH") && !TaH.Bezeichnung.Contains("C-SH"))
            {
                TaH.StatusVerteilung = false;
                AusgabeFehlerListe.Add("O-036");
                return;
            }

            // An exception from either simplification or from the generator constructor is
            // reported as O-036, the same code as an unsupported anchor type.
            try
            {
                TragSchichtPoly.VereinfacheGeometrie();
                VorsatzSchichtPoly.VereinfacheGeometrie();
                _posGeneratorTaH = new TahPosGenerator(TragSchichtPoly, VorsatzSchichtPoly, Ankerverteilung);
            }
            catch (Exception)
            {
                TaH.StatusVerteilung = false;
                AusgabeFehlerListe.Add("O-036");
                return;
            }

            // Passes the width of the facing layer's bounding box; for example, X from 0 to 6000
            // gives 6000.
            Belastung.SetGewichtResultierende(VorsatzSchichtPoly.MaxPunktBegrenzungsKasten().X - VorsatzSchichtPoly.MinPunktBegrenzungsKasten().X, Wand, VorsatzSchichtPoly, VorSchichtVerstaerkungen);

            if (Ankerverteilung.PassRaster == RasterTyp.VorgabeAnker)
            {
                // For a given anchor layout the only pass starts one step above the given spacing
                // (+ step here and below, - step in the loop). That first check is overwritten: the
                // checks run again with the spacing measured from the given anchors, and the count
                // per m² is set to NaN for a grid that is not automatic.
                Ankerverteilung.RasterAbstandX = Ankerverteilung.Xgd + _schrittX;
                Ankerverteilung.RasterAbstandY = Ankerverteilung.Ygd + _schrittY;
                // A given layout with no horizontal positions fails all three TaH statuses with
                // O-043.
                if (Ankerverteilung.TahPositionen == null || Ankerverteilung.TahPositionen.Count <= 0)
                {
                    TaH.StatusVerteilung = false;
                    TaH.StatusBauzustand = false;
                    TaH.StatusEndzustand = false;
                    AusgabeFehlerListe.Add("O-043");
                    MeldungenAufRaeumen();
                    return;
                }
            }

            // A single Verlegung is shared by every pass and by the checks after the loop.
            var verlegung = new Verlegung(this);
            // While this is set, later passes keep the previous count per m² instead of
            // recomputing it from the smaller spacing.
            var ankerVerteilungFehlgeschlagen = false;
            // One step is added first so the loop's first decrement brings the spacing back: 1200
            // + 30 - 30 gives 1200 in the first pass.
            Ankerverteilung.RasterAbstandY += _schrittY;
            Ankerverteilung.RasterAbstandX += _schrittX;
            var i = 0;
            _maxIterationen = (int)Math.Max((Ankerverteilung.RasterAbstandX / _schrittX), Ankerverteilung.RasterAbstandY / _schrittY);
            // The loop repeats while the count per m² stays below 25, both spacings stay above
            // MinAbstTaH and the pass limit is not reached. A non-automatic grid leaves after its
            // first complete pass, through break or return.
            do
            {
                // If both steps are zero the spacing could no longer change, so the loop stops.
                if (Math.Abs(_schrittX) < double.Epsilon && Math.Abs(_schrittY) < double.Epsilon)
                {
                    break;
                }
                // The spacing never drops below MinAbstTaH. Reaching it ends the loop after that
                // pass, because the loop condition needs a larger value.
                Ankerverteilung.RasterAbstandY = Math.Max(Ankerverteilung.RasterAbstandY - _schrittY, Ankerverteilung.MinAbstTaH);
                Ankerverteilung.RasterAbstandX = Math.Max(Ankerverteilung.RasterAbstandX - _schrittX, Ankerverteilung.MinAbstTaH);
                i++;
                // Statuses, positions and output messages are cleared each pass, so only the final
                // pass's messages are kept.
                TaH.AlleStatusZurueckSetzen();
                TaH.Positionen.Clear();
                TaH.PositionenKonstruktiv.Clear();
                AusgabeFehlerListe.Clear();
                AusgabeWarnListe.Clear();
                if (!ankerVerteilungFehlgeschlagen)
                {
                    // For example, 1200 × 1200 gives 1 / (1.2 × 1.2) ≈ 0.694 per m². The limit of
                    // 25 corresponds to a 200 × 200 grid.
                    TaH.AnzahlErforderlichProM2 = 1.0 / (Ankerverteilung.RasterAbstandX / 1000.0 * Ankerverteilung.RasterAbstandY / 1000.0);
                }

                // The first check uses the grid spacing alone; IterationsSchritteAnpassen then
                // sizes the next step from its utilization.
                TaH.FuehreNachweise(Ankerverteilung);
                IterationsSchritteAnpassen();

                // An automatic grid that fails here shrinks again without generating positions.
                // Any other grid carries on regardless.
                if (!TaH.PruefeStatus() && Ankerverteilung.IstAutomatisch())
                {
                    continue;
                }

                if (Ankerverteilung.PassRaster != RasterTyp.VorgabeAnker)
                {
                    // The generator's position lists are copied into new lists for TaH.
                    _ankerPositionenTah = _posGeneratorTaH.GetAnkerPositionen();
                    TaH.Positionen = new List<PunktS>(_posGeneratorTaH.Ankerpositionen);
                    TaH.PositionenKonstruktiv = new List<PunktS>(_posGeneratorTaH.KonstruktiveAnkerPositionen);

                    // Needs to be here since a change in _posGeneratorTaH.AnkerPositionen changes the field bauzustaende before it is used in the following method.
                    if (_ankerPositionenTah == null || _ankerPositionenTah.Count <= 1 || _posGeneratorTaH.StatusFehler)
                    {
                        // For an automatic grid, too few positions or a generator error freezes
                        // the count per m² and retries with a smaller spacing. Other grids stop
                        // with O-046.
                        ankerVerteilungFehlgeschlagen = true;
                        TaH.StatusVerteilung = false;
                        if (Ankerverteilung.IstAutomatisch())
                        {
                            continue;
                        }

                        AusgabeFehlerListe.Add("O-046");
                        MeldungenAufRaeumen();
                        return;
                    }
                }
                else
                {
                    // The given positions are rounded to whole units before use, and the diagonal
                    // positions are taken over too.
                    _posGeneratorTaH.SetzeAnkerPositionenAusDerVorgabe();
                    TaH.Positionen = Ankerverteilung.TahPositionen.Select(x => x.Round(0)).ToList();
                    TaH.PositionenKonstruktiv = Ankerverteilung.TahPositionenKonstruktiv.Select(x => x.Round(0)).ToList();
                    TaD.Positionen = Ankerverteilung.TadPositionen.Select(x => x.Round(0)).ToList();
                }

                if (Ankerverteilung.PassRaster == RasterTyp.VorgabeAnker)
                {
                    // The check is evaluated before the &&, so its messages are always written,
                    // and a status that is false stays false.
                    TaH.StatusVerteilung = verlegung.PruefeAchsAbstaendeHorizontal(AusgabeFehlerListe) && TaH.StatusVerteilung;
                    TaH.StatusVerteilung = verlegung.PruefeRandabstaendeHorizontal(AusgabeFehlerListe) && TaH.StatusVerteilung;
                    verlegung.ErmittleAnkerAbstaendeManuell();
                    if (verlegung.Diagonalanker.Positionen.Count > 0)
                    {
                        TaD.StatusVerteilung = verlegung.PruefeAbstaendeDiagonal(AusgabeFehlerListe);
                    }
                }

                try
                {
                    // These steps must run in this order: prepare, triangulate, interpret, build
                    // tributary polygons, optimize them at the edge. Any exception is swallowed;
                    // only a given layout gets the warning O-077.
                    verlegung.EingabeTriangulationVorbereiten();
                    verlegung.Trianguliere();
                    verlegung.InterpretiereErgebnisse();
                    verlegung.BildeEinzugsPolygone();
                    verlegung.OptimiereEinzugsPolyAmRand();
                }
                catch (Exception)
                {
                    if (Ankerverteilung.PassRaster == RasterTyp.VorgabeAnker)
                    {
                        AusgabeWarnListe.Add("O-077");
                    }
                }

                // For an automatic grid, any output error written in this pass counts as a failed
                // distribution and triggers another pass.
                if (AusgabeFehlerListe.Count > 0 && Ankerverteilung.IstAutomatisch())
                {
                    ankerVerteilungFehlgeschlagen = true;
                    TaH.StatusVerteilung = false;
                    continue;
                }

                // The second check uses the real positions and tributary polygons. A non-automatic
                // grid stops after it.
                TaH.FuehreNachweise(Ankerverteilung);
                if (!Ankerverteilung.IstAutomatisch())
                {
                    break;
                }
                IterationsSchritteAnpassen();

                if (!TaH.PruefeStatus())
                {
                    // Failing this second check clears the failure flag, so the next pass
                    // recomputes the count per m² from its spacing.
                    ankerVerteilungFehlgeschlagen = false;
                    continue;
                }

                // Passing all checks including internal safety ends the search. Otherwise the
                // count is frozen and the spacing keeps shrinking.
                if (TaH.StatusInterneSicherheit)
                {
                    break;
                }

                ankerVerteilungFehlgeschlagen = true;
            }
            while (TaH.AnzahlErforderlichProM2 < 25 && Ankerverteilung.RasterAbstandX > Ankerverteilung.MinAbstTaH && Ankerverteilung.RasterAbstandY > Ankerverteilung.MinAbstTaH && i < _maxIterationen);

            // The spacing and edge checks are repeated on the final layout, adding to the
            // surviving messages.
            TaH.StatusVerteilung = verlegung.PruefeAchsAbstaendeHorizontal(AusgabeFehlerListe) && TaH.StatusVerteilung;
            TaH.StatusVerteilung = verlegung.PruefeRandabstaendeHorizontal(AusgabeFehlerListe) && TaH.StatusVerteilung;
            // The overhang is checked only when the load asks for it; otherwise the warning O-088
            // is added.
            if (Belastung.AuskragungBeruecksichtigen)
            {
                verlegung.ErmittleMaxRandAbstaende();
                TaH.StatusAuskragung = TaH.BerechneAuskragung(Ankerverteilung) && TaH.StatusAuskragung;
            }
            else
            {
                AusgabeWarnListe.Add("O-088");
            }


            // Each failed TaH status adds its own output code.
            if (!TaH.StatusAuskragung)
            {
                AusgabeFehlerListe.Add("O-035");
            }

            if (!TaH.StatusBauzustand)
            {
                AusgabeFehlerListe.Add("O-044");
            }

            if (!TaH.StatusEndzustand)
            {
                AusgabeFehlerListe.Add("O-045");
            }

            if (!TaH.StatusVerteilung)
            {
                AusgabeFehlerListe.Add("O-046");
            }

            // An unsupported wall with more than 200 of insulation gets the warning O-001.
            if (!Wand.IstGestuetzt && Wand.DickeDaemmung > 200)
            {
                AusgabeWarnListe.Add("O-001");
            }

            if (!Ankerverteilung.IstAutomatisch())
            {
                // A count per m² has no meaning for a grid that was not searched, so it becomes
                // NaN.
                TaH.AnzahlErforderlichProM2 = double.NaN;
            }

            // For a given layout, any output error adds O-043. If the TaH statuses still pass,
            // distribution is forced to fail so the layout is not reported as valid.
            if (Ankerverteilung.PassRaster == RasterTyp.VorgabeAnker && AusgabeFehlerListe.Count > 0)
            {
                AusgabeFehlerListe.Add("O-043");
                if (TaH.PruefeStatus())
                {
                    TaH.StatusVerteilung = false;
                }
            }

            // With no horizontal anchors in place, the diagonal statuses (if diagonals are needed)
            // and the deformation status fail, and the run ends.
            if (TaH.AnzahlVorhandenStueck == 0)
            {
                if (SindDiagonalankerGebraucht())
                {
                    TaD.StatusVerteilung = false;
                    TaD.StatusEndzustand = false;
                }
                TaH.StatusDauerVerformung = false;
                MeldungenAufRaeumen();
                return;
            }

            if (SindDiagonalankerGebraucht())
            {
                // The diagonal generator builds on the horizontal generator's geometry and on the
                // weight resultant.
                _posGeneratorTaD = new TadPosGenerator(_posGeneratorTaH, TaD, Belastung.EigengewichtResultierende);
                if (Ankerverteilung.PassRaster != RasterTyp.VorgabeAnker)
                {
                    _posGeneratorTaD.VerteileDiagonalAnker();
                }
                else
                {
                    _posGeneratorTaD.SetzeAnkerPositionenAusDerVorgabe();
                    // For a given layout the error flag is cleared, so only missing or empty
                    // positions count as a failure.
                    _posGeneratorTaD.StatusFehler = false;
                }
                TaD.Positionen = _posGeneratorTaD.TadPositionen;
                if (_posGeneratorTaD.TadPositionen == null || _posGeneratorTaD.TadPositionen.Count == 0 || _posGeneratorTaD.StatusFehler)
                {
                    TaD.StatusVerteilung = false;
                    // The action per diagonal anchor is weight / count / cos(angle): 20 / 2 / cos
                    // 45° ≈ 14.14. This uses the count TaD holds before it is recomputed further
                    // down.
                    TaD.EinwirkungNormalkraftAusGewicht = Belastung.EigengewichtResultierende / TaD.AnzahlErforderlichStueck / Math.Cos(TaD.Einbauwinkel * Math.PI / 180);
                }
                else
                {
                    TaD.FuehreNachweis(Belastung.EigengewichtResultierende);
                    TaD.StatusAuskragung = TaD.FuehreNachweisExzentrizitaet(Belastung.EigengewichtResultierende);
                    if (!TaD.StatusAuskragung)
                    {
                        AusgabeFehlerListe.Add("O-086");
                    }

                    // The horizontal share of the diagonal force is N × sin(angle), e.g. 14.14 ×
                    // sin 45° ≈ 10. It is added to the TaH compression.
                    TaH.EinwirkungTaD = TaD.EinwirkungNormalkraftAusGewicht * Math.Sin(TaD.Einbauwinkel * Math.PI / 180);
                    TaH.EinwirkungDruckEnd += TaH.EinwirkungTaD;
                    TaH.AuslastungEndDruck = TaH.EinwirkungDruckEnd / TaH.WiderstandDruck;
                    if (TaH.AuslastungEndDruck > 1)
                    {
                        // If the compression is over capacity, extra horizontal anchors are tried.
                        // On success the diagonal share is taken out again and O-033 is only a
                        // warning. Either way, TaH.Positionen then holds the generator's own list,
                        // not a copy.
                        TaH.StatusEndzustand = _posGeneratorTaD.VerteileZusatzHorizontalAnker() && TaH.StatusEndzustand;
                        if (TaH.StatusEndzustand)
                        {
                            TaH.EinwirkungDruckEnd -= TaH.EinwirkungTaD;
                            TaH.AuslastungEndDruck = TaH.EinwirkungDruckEnd / TaH.WiderstandDruck;
                            AusgabeWarnListe.Add("O-033");
                        }
                        else
                        {
                            AusgabeFehlerListe.Add("O-033");
                        }
                        TaH.Positionen = _posGeneratorTaH.Ankerpositionen;
                    }
                    // The && keeps a TaD distribution failure found earlier.
                    TaD.StatusVerteilung = verlegung.PruefeAbstaendeDiagonal(AusgabeFehlerListe) && TaD.StatusVerteilung;
                }

                // Count = ceil(weight / tension resistance / sin(angle)), at least 2. For example,
                // 20 / 10 / 0.7071 = 2.83 gives 3.
                TaD.AnzahlErforderlichStueck = Math.Max((int)Math.Ceiling(Belastung.EigengewichtResultierende / TaD.WiderstandZug / Math.Sin(TaD.Einbauwinkel * Math.PI / 180) / 1), 2);
                // Dividing twice by 1000 turns the area into m²: 6,000,000 gives 6 m², and 3
                // anchors give 0.5 per m².
                TaD.AnzahlErforderlichProM2 = TaD.AnzahlErforderlichStueck / (Wand.FlaecheVorsatz / 1000 / 1000);
                if (!TaD.StatusVerteilung)
                {
                    AusgabeFehlerListe.Add("O-047");
                }

                if (!TaD.StatusEndzustand)
                {
                    AusgabeFehlerListe.Add("O-048");
                }

                // If diagonals are needed but none are in place, deformation fails and the run
                // returns without deduplicating messages.
                if (TaD.AnzahlVorhandenStueck == 0)
                {
                    TaH.StatusDauerVerformung = false;
                    return;
                }
            }
            // Determine displacement fixed point
            if (Wand.IstGestuetzt)
            {
                // A supported wall uses only the X of the overlap's centroid, with Y set to 0.
                Verformungsruhepunkt = new PunktS(_posGeneratorTaH.Ueberlappung.SchwerPunkt().X, 0.0);
            }

            if (!Wand.IstGestuetzt && Norm == TaRegulation.International && TaD.Positionen.Count <= 0)
            {
                // An unsupported wall under the International norm with no diagonal anchors uses
                // the full centroid of the overlap.
                Verformungsruhepunkt = new PunktS(_posGeneratorTaH.Ueberlappung.SchwerPunkt());
            }

            if (!Wand.IstGestuetzt)
            {
                if (Norm != TaRegulation.International || TaD.Positionen.Count > 0)
                {
                    // In every other unsupported case the fixed point comes from the diagonal
                    // generator.
                    Verformungsruhepunkt = _posGeneratorTaD.Verformungsruhepunkt;
                }
            }
            // The maximum starts from the 0 set by SetzeErgebnisseZurueck.
            foreach (var pos in TaH.Positionen)
            {
                TaH.MaxEntfernungVerformungsruhepunkt = Math.Max(TaH.MaxEntfernungVerformungsruhepunkt, pos.AbstandZu(Verformungsruhepunkt));
            }

            TaH.EinwirkungDauerVerformung = Belastung.VerformungAusTemperaturDifferenz(TaH.MaxEntfernungVerformungsruhepunkt, Wand.BetonVorsatz);

            // A utilization above 1 (action greater than resistance) fails deformation with O-049.
            TaH.AuslastungDauer = TaH.EinwirkungDauerVerformung / TaH.WiderstandDauerVerformung;
            if (TaH.AuslastungDauer > 1)
            {
                TaH.StatusDauerVerformung = false;
                AusgabeFehlerListe.Add("O-049");
            }

            MeldungenAufRaeumen();
        }

        public void MeldungenAufRaeumen()
        {
            // Each list is replaced by a new deduplicated list, so references held to the old list
            // objects do not see the change.
            AusgabeFehlerListe = AusgabeFehlerListe.Distinct().ToList();
            EingabeFehlerListe = EingabeFehlerListe.Distinct().ToList();
            AusgabeWarnListe = AusgabeWarnListe.Distinct().ToList();
            EingabeWarnListe = EingabeWarnListe.Distinct().ToList();
        }

        private void IterationsSchritteAnpassen()
        {
            if (!TaH.PruefeStatus())
            {
                // The target spacing is spacing / √utilization, because the area per anchor grows
                // with the square of the spacing. The step is rounded up to a multiple of 5 and is
                // never below AnfangSchritt. For example, 1200 at utilization 1.1 targets 1144.2,
                // giving a step of 60.
                _schrittX = Math.Max(AnfangSchritt, Math.Ceiling((Ankerverteilung.RasterAbstandX - Math.Max(Ankerverteilung.MinAbstTaH, Ankerverteilung.RasterAbstandX / Math.Sqrt(TaH.GetMassgebendeAuslastung()))) / 5) * 5);
                _schrittY = Math.Max(AnfangSchritt, Math.Ceiling((Ankerverteilung.RasterAbstandY - Math.Max(Ankerverteilung.MinAbstTaH, Ankerverteilung.RasterAbstandY / Math.Sqrt(TaH.GetMassgebendeAuslastung()))) / 5) * 5);
            }
            else
            {
                // After a passed check, the step is capped at AnfangSchritt so the search moves in
                // fine steps.
                _schrittX = Math.Min(_schrittX, AnfangSchritt);
                _schrittY = Math.Min(_schrittY, AnfangSchritt);
            }

            if (SindDiagonalankerGebraucht() && Ankerverteilung.IstAutomatisch())
            {
                // Divides MaxStreckeX into spans at least twice MinAbstTaD. For example, 6000 with
                // 1000 gives 3 spans of 2000. The X step is then limited so the spacing does not
                // go below that; with a spacing of 1200 the step becomes 0.
                var abstandMitten = Math.Ceiling(_posGeneratorTaH.MaxStreckeX / (int)Math.Max(_posGeneratorTaH.MaxStreckeX / Ankerverteilung.MinAbstTaD / 2, 1));
                _schrittX = Math.Ceiling(Math.Max(Math.Min(Ankerverteilung.RasterAbstandX - abstandMitten, _schrittX), 0));
            }
        }

        /// <summary>
        /// Resets the calculation results and checks the input data
        /// </summary>
        public void EingabenCheck(bool autoCorrect = true)
        {
            // All earlier results are dropped before checking, so every call starts from a reset
            // state.
            InitialisiereNeu();
            // Because && binds tighter than ||, an open polygon needs at least 3 points and a
            // closed one at least 4. It also needs positive area and no self-intersection. Failing
            // returns at once with I-003.
            if (VorsatzSchichtPoly == null || VorsatzSchichtPoly.Punkte.Count < 3 && VorsatzSchichtPoly.IstOffen() || VorsatzSchichtPoly.Punkte.Count < 4 && VorsatzSchichtPoly.IstGeschlossen() || Wand.FlaecheVorsatz <= 0 ||
                VorsatzSchichtPoly.SchneidetSichSelbst())
            {
                EingabeFehlerListe.Add("I-003");
                return;
            }


            // The same rules apply to the load-bearing layer, which fails with I-006. The checks
            // below are skipped after either failure.
            if (TragSchichtPoly == null || TragSchichtPoly.Punkte.Count < 3 && TragSchichtPoly.IstOffen() || TragSchichtPoly.Punkte.Count < 4 && TragSchichtPoly.IstGeschlossen() || Wand.FlaecheTrag <= 0 || TragSchichtPoly.SchneidetSichSelbst())
            {
                EingabeFehlerListe.Add("I-006");
                return;
            }

            if (Norm == TaRegulation.Zulassung)
            {
                // Under Zulassung each layer's bounding box must have a diagonal of at most
                // √180,000,000 ≈ 13,416 and sides of at most 12000. Breaking a limit does not stop
                // the later checks.
                if (VorsatzSchichtPoly.MinPunktBegrenzungsKasten().AbstandZu(VorsatzSchichtPoly.MaxPunktBegrenzungsKasten()) > Math.Sqrt(180000000) || TragSchichtPoly.MinPunktBegrenzungsKasten().AbstandZu(TragSchichtPoly.MaxPunktBegrenzungsKasten()) > Math.Sqrt(180000000)
                    || VorsatzSchichtPoly.MaxPunktBegrenzungsKasten().X - VorsatzSchichtPoly.MinPunktBegrenzungsKasten().X > 12000 || TragSchichtPoly.MaxPunktBegrenzungsKasten().X - TragSchichtPoly.MinPunktBegrenzungsKasten().X > 12000 ||
                    VorsatzSchichtPoly.MaxPunktBegrenzungsKasten().Y - VorsatzSchichtPoly.MinPunktBegrenzungsKasten().Y > 12000 || TragSchichtPoly.MaxPunktBegrenzungsKasten().Y - TragSchichtPoly.MinPunktBegrenzungsKasten().Y > 12000)
                {
                    EingabeFehlerListe.Add("I-025");
                    StatusAbmessung = false;
                }
            }

            if (Norm == TaRegulation.International && TaH.SindDiagonalankerGebraucht())
            {
                EingabeWarnListe.Add("I-002");
            }

            // Only the wall check receives autoCorrect.
            Wand.DatenCheck(EingabeWarnListe, EingabeFehlerListe, autoCorrect);
            Ankerverteilung.DatenCheck(EingabeWarnListe);
            Belastung.DatenCheck(EingabeWarnListe);
            TaH.DatenCheck(EingabeWarnListe);
            TaD.DatenCheck(EingabeWarnListe);
        }

        /// <summary>
        /// Set all calculation results to zero
        /// </summary>
        public void SetzeErgebnisseZurueck()
        {
            // Clears all four lists, resets both anchors and sets the geometry and torsion flags
            // back to true.
            AusgabeFehlerListe.Clear();
            AusgabeWarnListe.Clear();
            EingabeFehlerListe.Clear();
            EingabeWarnListe.Clear();
            TaH.Zuruecksetzen();
            TaD.Zuruecksetzen();
            TaH.AnzahlErforderlichProM2 = 0;
            StatusAbmessung = true;
            StatusTorsion = true;
            Verformungsruhepunkt = new PunktS();
            TaH.MaxEntfernungVerformungsruhepunkt = 0;
        }

        /// <summary>
        /// Reinitializes the class object to calculation default values
        /// </summary>
        private void InitialisiereNeu()
        {
            // The old TaH and TaD are reset and then replaced, so any settings made on them before
            // a calculation are lost.
            SetzeErgebnisseZurueck();
            TaH = new ThermoankerTaH(this);
            TaD = new ThermoankerTaD(this);
            Wand.Aktualisiere(this);

            VorsatzSchichtPoly.Dicke = Wand.DickeVorsatz;
            TragSchichtPoly.Dicke = Wand.DickeTragFt;
            // A non-sandwich wall adds the in-situ concrete to the load-bearing thickness, e.g.
            // 120 + 80 = 200.
            TragSchichtPoly.Dicke += Wand.IstSandwich ? 0 : Wand.DickeOrtbeton;

            EingabeFehlerListe.Clear();
            EingabeWarnListe.Clear();
            AusgabeFehlerListe.Clear();
            AusgabeWarnListe.Clear();
            _schrittX = AnfangSchritt;
            _schrittY = AnfangSchritt;
            Ankerverteilung.RasterAbstandX = AnfangRasterAbstand;
            Ankerverteilung.RasterAbstandY = AnfangRasterAbstand;
            Ankerverteilung.MassgebenderAbstandX = 0;
            Ankerverteilung.MassgebenderAbstandY = 0;
            StatusAbmessung = true;
            StatusTorsion = true;
        }

        /// <summary>
        /// Indicates whether diagonal anchors are used
        /// </summary>
        /// <returns></returns>
        public bool SindDiagonalankerGebraucht()
        {
            // If TaH is missing, it is created on demand so the query can always be answered.
            if (TaH == null)
            {
                TaH = new ThermoankerTaH(this);
            }
            return TaH.SindDiagonalankerGebraucht();
        }

        /// <summary>
        /// Indicates whether international calculations were used
        /// </summary>
        /// <returns></returns>
        public bool SindInternationaleNachweiseGebraucht()
        {
            if (TaH == null)
            {
                // If TaH is missing, it is created on demand before the question is passed on to
                // it.
                TaH = new ThermoankerTaH(this);
            }
            return TaH.SindInternationaleNachweiseGebraucht();
        }

    }
}
