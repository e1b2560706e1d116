/*
 * Sizes one kind of anchor that crosses the insulation between two concrete layers of a wall, and
 * checks it. It derives the bond lengths, overall length and designation string from the wall's
 * layer thicknesses. It then computes tensile resistances, either by interpolating between fixed
 * table values or from bond stress. The usual order is SetVerbundLaengen, SetAlleWiderstaende,
 * then a FuehreNachweise overload, which sets the actions, then the utilisation ratios, then the
 * status flags. Under the International rule, walls that are not supported and have insulation up
 * to 140 thick also get self-weight cross-section and deflection checks.
 * MassgebendeAuslastungenUebernehmen merges several instances so that one keeps the governing
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace TA2
{
    public class ThermoankerTaH : Thermoanker
    {
        /// <summary>
        /// Deflection limit used as the divisor of EinwirkungDurchbiegGrenze in
        /// SetAuslastungenInternational; with the default 3, a deflection of 1.5 gives a
        /// utilisation of 0.5.
        /// </summary>
        [DataMember()]
        public double WiderstandDurchbiegGrenze { get; set; } = 3;   //[mm]
        /// <summary>
        /// Set by the calculation constructor to Wta * Fyd / 10 and used as the moment divisor in
        /// the cross-section interaction check.
        /// </summary>
        [DataMember()]
        public double MtaRd { get; set; }                            //[kNm]
        /// <summary>
        /// Set by the calculation constructor to Ata * Fyd and used as the normal-force divisor in
        /// the cross-section interaction check.
        /// </summary>
        [DataMember()]
        public double NtaRd { get; set; }                            //[kn]
        /// <summary>
        /// Shear divisor in SetAuslastungenInternational; the constructors shown never recompute
        /// it, so it stays at 1500 unless it is copied or set from outside.
        /// </summary>
        [DataMember()]
        public double VtaRd { get; set; } = 1500;                    //[kn]
        /// <summary>
        /// Filled by SetWiderstandVerformung from the insulation thickness.
        /// </summary>
        [DataMember()]
        public double WiderstandDauerVerformung { get; set; }        //[mm]
        [DataMember()]
        public double EinwirkungWinddruck { get; set; }              //[kn]
        [DataMember()]
        public double EinwirkungWindsog { get; set; }                //[kn]
        [DataMember()]
        public double EinwirkungErddruck { get; set; }               //[kn]
        [DataMember()]
        public double EinwirkungTemperaturL { get; set; }            //[kn]
        [DataMember()]
        public double EinwirkungMoment { get; set; }                 //[kn]
        [DataMember()]
        public double EinwirkungQuerkraft { get; set; }              //[kn]
        [DataMember()]
        public double EinwirkungDurchbiegGrenze { get; set; }        //[mm]
        [DataMember()]
        public double EinwirkungDauerVerformung { get; set; }        //[mm]
        [DataMember()]
        public double EinwirkungTaD { get; set; }                    //[kn]
        [DataMember()]
        public double MaxEntfernungVerformungsruhepunkt { get; set; }   //[mm]
        [DataMember()]
        public double AuslastungQuerschnitt { get; set; }              //[%]
        [DataMember()]
        public double MaxAuslastungQuerschnitt { get; set; }           //[%]
        [DataMember()]
        public double AuslastungDurchbiegGrenze { get; set; }          //[%]
        [DataMember()]
        public double MaxAuslastungDurchbiegGrenze { get; set; }       //[%]
        [DataMember()]
        public double AuslastungDauer { get; set; }                    //[%]
        /// <summary>
        /// Derived on every read, never stored, as the larger of the long-term and deflection
        /// utilisations.
        /// </summary>
        [DataMember()]
        public double AuslastungGebrauch
        {
            get
            {
                return Math.Max(AuslastungDauer, AuslastungDurchbiegGrenze);
            }
        }
        /// <summary>
        /// These three flags start true and are only lowered by the status methods or by merging;
        /// AlleStatusZurueckSetzen raises them again.
        /// </summary>
        [DataMember()]
        public bool StatusQuerschnitt { get; set; }
        [DataMember()]
        public bool StatusDurchbiegGrenze { get; set; }
        [DataMember()]
        public bool StatusDauerVerformung { get; set; }
        public ThermoankerTaH() : base()
        {
            Zuruecksetzen();
        }
        /// <summary>
        /// Besides the section capacities, sets the allowed utilisation for the internal-safety
        /// check: 0.9 for cross-section and the end and construction states, and 1 for deflection.
        /// </summary>
        public ThermoankerTaH(CalcMain calcTa) : base(calcTa, TaKind.TaH, 12, 30, 0)
        {
            NtaRd = Querschnitt.Ata * Material.Fyd;
            MtaRd = Querschnitt.Wta * Material.Fyd / 10;
            StatusDurchbiegGrenze = true;
            StatusDauerVerformung = true;
            StatusQuerschnitt = true;
            StatusAuskragung = true;
            MaxAuslastungDurchbiegGrenze = 1;
            MaxAuslastungQuerschnitt = 0.9;
            MaxAuslastungBauzustand = 0.9;
            MaxAuslastungEndZug = 0.9;
            MaxAuslastungEndDruck = 0.9;
        }
        /// <summary>
        /// Copies this class's inputs, results and flags from the given instance after the base
        /// copy.
        /// </summary>
        public ThermoankerTaH(ThermoankerTaH muster) : base(muster)
        {
            WiderstandDurchbiegGrenze = muster.WiderstandDurchbiegGrenze;
            WiderstandDauerVerformung = muster.WiderstandDauerVerformung;
            NtaRd = muster.NtaRd;
            MtaRd = muster.MtaRd;
            VtaRd = muster.VtaRd;
            EinwirkungDauerVerformung = muster.EinwirkungDauerVerformung;
            EinwirkungDurchbiegGrenze = muster.EinwirkungDurchbiegGrenze;
            EinwirkungErddruck = muster.EinwirkungErddruck;
            EinwirkungMoment = muster.EinwirkungMoment;
            EinwirkungTaD = muster.EinwirkungTaD;
            EinwirkungTemperaturL = muster.EinwirkungTemperaturL;
            EinwirkungWinddruck = muster.EinwirkungWinddruck;
            EinwirkungWindsog = muster.EinwirkungWindsog;
            MaxEntfernungVerformungsruhepunkt = muster.MaxEntfernungVerformungsruhepunkt;
            AuslastungDauer = muster.AuslastungDauer;
            AuslastungDurchbiegGrenze = muster.AuslastungDurchbiegGrenze;
            AuslastungQuerschnitt = muster.AuslastungQuerschnitt;
            StatusQuerschnitt = muster.StatusQuerschnitt;
            StatusDauerVerformung = muster.StatusDauerVerformung;
            StatusDurchbiegGrenze = muster.StatusDurchbiegGrenze;
            StatusAuskragung = muster.StatusAuskragung;
            MaxAuslastungQuerschnitt = muster.MaxAuslastungQuerschnitt;
            MaxAuslastungDurchbiegGrenze = muster.MaxAuslastungDurchbiegGrenze;
        }
        /// <summary>
        /// Assigns VerbundlaengeVs and VerbundlaengeTs, then derives Laenge from them;
        /// SetWiderstandZug and SetBezeichnung read these values, so they must be called after this
        /// method.
        /// </summary>
        public override void SetVerbundLaengen(bool istSandwich)
        {
            DatenCheck(new List<string>());
            int laengenSchritt = 5;

            // With manual embedment the wall's embedding depths are used as the bond lengths
            // without any change.
            if (EinbindetiefeManuell)
            {
                VerbundlaengeTs = Wand.EinbindetiefeTs;
                VerbundlaengeVs = Wand.EinbindetiefeVs;
            }
            else
            {
                VerbundlaengeVs = Wand.DickeVorsatz;
                if (Wand.IstSandwich)
                {
                    // -Toleranz für den Verguß hinter dem Anker
                    int maxVBzweiteSchale = Wand.DickeTragFt - 10;
                    double einbindungenMin = Math.Min(VerbundlaengeVs, maxVBzweiteSchale);
                    // If the facing concrete is stronger (higher Fck), the bearing layer gets the
                    // full capped length; otherwise it is also limited to the facing length.
                    // Example: facing 70, cap 60 and equal Fck gives min(70, 60) = 60.
                    VerbundlaengeTs = (Wand.BetonVorsatz.Fck > Wand.BetonTrag.Fck) ? maxVBzweiteSchale : einbindungenMin;
                }
                else
                {
                    VerbundlaengeTs = Wand.DickeOrtbeton + Wand.DickeTragFt;
                }
            }

            // Rounds the anchor length down to a multiple of laengenSchritt (5 mm), measured along
            // the anchor axis, so the embedded parts plus insulation are divided by
            // cos(Einbauwinkel). Example: 60 + 80 + 60 = 200 at 0° gives 200; 203 would also give
            // 200.
            Laenge = (int)(Math.Floor((VerbundlaengeVs + Wand.DickeDaemmung + VerbundlaengeTs) / Math.Cos(Einbauwinkel * Math.PI / 180) / laengenSchritt) * laengenSchritt);
            // If the projected length would stick out past the total wall thickness, the anchor is
            // shortened by one 5 step. Example: 200 in a 195 wall becomes 195.
            if (Laenge * Math.Cos(Einbauwinkel * Math.PI / 180) > Wand.DickeGesamt)
            {
                Laenge -= laengenSchritt;
            }
            // This check runs after the shortening, so if the projected length falls below the
            // absolute minimum embedments plus the insulation, one step is added back. Only one
            // step is applied in each direction.
            if (Laenge * Math.Cos(Einbauwinkel * Math.PI / 180) < AbsMinEinbindetiefeVs + Wand.DickeDaemmung + AbsMinEinbindetiefeTs)
            {
                Laenge += laengenSchritt;
            }
        }
        /// <summary>
        /// Builds the name as kind-D&lt;diameter&gt;-L&lt;length&gt;, plus "/&lt;facing length&gt;"
        /// for the SH kind, then -&lt;cut angle&gt;°. Example: diameter 6, Laenge 200, Vs 60,
        /// insulation 80, Einbauwinkel 0 and Schnittwinkel 45 give "C-SH-D6-L200/140-45°".
        /// </summary>
        internal override void SetBezeichnung()
        {
            string kind = "";
            // The SH kind is chosen whenever either wall embedding depth is positive; otherwise EH
            // is used.
            if (Wand.EinbindetiefeVs > 0 || Wand.EinbindetiefeTs > 0)
            {
                kind = "C-SH";
            }
            else
            {
                kind = "C-EH";
            }
            Bezeichnung = kind + "-D" + Querschnitt.Durchmesser.ToString(System.Globalization.CultureInfo.InvariantCulture) + "-L";
            Bezeichnung += Laenge.ToString();
            if (kind.Contains("SH"))
            {
                // The extra figure is the facing bond length plus insulation, measured along the
                // anchor axis and rounded to a whole number.
                Bezeichnung += "/" + (Math.Round((VerbundlaengeVs + Wand.DickeDaemmung) / Math.Cos(Einbauwinkel * Math.PI / 180))).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            Bezeichnung += "-" + Schnittwinkel.ToString(System.Globalization.CultureInfo.InvariantCulture) + "°";
        }
        /// <summary>
        /// Runs the deformation, tension and compression resistances in that order, before any
        /// utilisation is computed from them.
        /// </summary>
        public override void SetAlleWiderstaende()
        {
            SetWiderstandVerformung();
            SetWiderstandZug();
            SetWiderstandDruck();
        }

        /// <summary>
        /// Sets WiderstandZug to the smaller of the facing-side and bearing-side tensile
        /// resistances, and sets WiderstandZugBauzustand from a second interpolation table.
        /// </summary>
        protected override void SetWiderstandZug() // nach [Anker Normbericht 2009]
        {
            double einbindetiefeAbsMin = 60;
            double einbindetiefeMin = 100;
            double fckMin = 20;
            double fckMax = 50;

            double w10u20compOrigin;
            double w10u20compMin;
            double w17u27compOrigin;
            double w17u27compMin;
            double widerstandVs;
            double widerstandTs;

            // Bond lengths are capped at the largest effective values before either method uses
            // them.
            double verbundMassgebend = Math.Min(VerbundlaengeVs, AbsMaxEffVerbundlaengeVs);
            double verbundMassgebendZ = Math.Min(VerbundlaengeTs, AbsMaxEffVerbundlaengeTs);

            // A non-sandwich wall uses the weaker of cast-in-place and bearing concrete; a
            // sandwich wall uses the bearing concrete. The cast to int drops any fraction of Fck.
            int fck_massgebend = !Wand.IstSandwich ? (int)Math.Min(Wand.BetonOrtbeton.Fck, Wand.BetonTrag.Fck) : (int)(Wand.BetonTrag.Fck);

            if (Norm == TaRegulation.Zulassung)
            {
                w10u20compOrigin = 4300;
                w17u27compOrigin = 7400;

                w10u20compMin = 5500;
                w17u27compMin = 9400;

                // Interpolates linearly over bond length from 60 to 100. Lengths above 100 are
                // held at the 100 value, and lengths below 60 extrapolate downward. Example: a
                // length of 80 gives 4300 + 3100 / 40 * 20 = 5850, and the second row gives 5500 +
                // 3900 / 40 * 20 = 7450.
                double w10u20comp = (w10u20compOrigin + (w17u27compOrigin - w10u20compOrigin) / (einbindetiefeMin - einbindetiefeAbsMin) * (Math.Min(einbindetiefeMin, verbundMassgebend) - einbindetiefeAbsMin));
                double w10u20comp2 = (w10u20compMin + (w17u27compMin - w10u20compMin) / (einbindetiefeMin - einbindetiefeAbsMin) * (Math.Min(einbindetiefeMin, verbundMassgebend) - einbindetiefeAbsMin));
                double z10u20comp = (w10u20compOrigin + (w17u27compOrigin - w10u20compOrigin) / (einbindetiefeMin - einbindetiefeAbsMin) * (Math.Min(einbindetiefeMin, verbundMassgebendZ) - einbindetiefeAbsMin));
                double z10u20comp2 = (w10u20compMin + (w17u27compMin - w10u20compMin) / (einbindetiefeMin - einbindetiefeAbsMin) * (Math.Min(einbindetiefeMin, verbundMassgebendZ) - einbindetiefeAbsMin));
                // Then interpolates over Fck from 20 to 50 between the two rows. Example: at Fck
                // 35, 5850 + (7450 - 5850) / 30 * 15 = 6650.
                widerstandVs = (w10u20comp + (w10u20comp2 - w10u20comp) / (fckMax - fckMin) * (Wand.BetonVorsatz.Fck - fckMin));
                widerstandTs = (z10u20comp + (z10u20comp2 - z10u20comp) / (fckMax - fckMin) * (fck_massgebend - fckMin));
            }
            else
            {
                // Outside Zulassung the bond length is measured along the tilted axis, minus the
                // parts lost to the cut angle at the bar end and to the installation angle across
                // the outer diameter.
                double verbundVs = verbundMassgebend / Math.Cos(Einbauwinkel * Math.PI / 180) - Math.Tan(Schnittwinkel * Math.PI / 180) * Querschnitt.Durchmesser / 2 - Math.Tan(Einbauwinkel * Math.PI / 180) * AussenDurchmesser / 2;
                double verbundTs = verbundMassgebendZ / Math.Cos(Einbauwinkel * Math.PI / 180) - Math.Tan(Schnittwinkel * Math.PI / 180) * Querschnitt.Durchmesser / 2 - Math.Tan(Einbauwinkel * Math.PI / 180) * AussenDurchmesser / 2;
                // Fbd is indexed by whole Fck values, so the Fck used must be a valid index into
                // that table.
                double ftdVs = Material.Fbd[(int)Wand.BetonVorsatz.Fck];
                double ftdTs = Material.Fbd[fck_massgebend];
                // The resistance is bond stress times bond length times the bar perimeter, π times
                // the diameter.
                widerstandVs = ftdVs * verbundVs * Math.PI * Querschnitt.Durchmesser;
                widerstandTs = ftdTs * verbundTs * Math.PI * Querschnitt.Durchmesser;
            }
            WiderstandZug = Math.Min(widerstandVs, widerstandTs);

            // The construction-stage resistance always uses this interpolation with its own table
            // values, whatever the Norm.
            w10u20compOrigin = 7400;
            w17u27compOrigin = 17200;

            w10u20compMin = 13000;
            w17u27compMin = 27200;

            //HTA
            double vbz = VerbundlaengeTs;
            // For a non-sandwich wall the cast-in-place thickness is removed, leaving only the
            // precast part of the bearing embedment for the construction stage.
            vbz -= Wand.IstSandwich ? 0 : Wand.DickeOrtbeton;

            double verbundMassgebendZBauzustand = Math.Min(Math.Min(Math.Min(VerbundlaengeVs, vbz), AbsMaxEffVerbundlaengeTs), AbsMaxEffVerbundlaengeVs);
            double w10u20compBauzustand = (w10u20compOrigin + (w17u27compOrigin - w10u20compOrigin) / (einbindetiefeMin - einbindetiefeAbsMin) * (Math.Min(einbindetiefeMin, verbundMassgebendZBauzustand) - einbindetiefeAbsMin));
            double w10u20compBauzustand2 = (w10u20compMin + (w17u27compMin - w10u20compMin) / (einbindetiefeMin - einbindetiefeAbsMin) * (Math.Min(einbindetiefeMin, verbundMassgebendZBauzustand) - einbindetiefeAbsMin));
            // The concrete-strength step uses the weaker of the facing and bearing concrete.
            WiderstandZugBauzustand = (w10u20compBauzustand + (w10u20compBauzustand2 - w10u20compBauzustand) / (fckMax - fckMin) * (Math.Min(Wand.BetonVorsatz.Fck, Wand.BetonTrag.Fck) - fckMin));
        }

        /// <summary>
        /// Insulation from the minimum up to under 100 scales linearly toward 3.7. Example: 60
        /// gives 3.7 - 40 * 0.0375 = 2.2. Insulation of 100 or more gives 3.7. Below the minimum
        /// the previous value is left unchanged.
        /// </summary>
        internal void SetWiderstandVerformung()
        {
            if (Wand.DickeDaemmung >= Wand.AbsMinDickeDaemmung & Wand.DickeDaemmung < 100)
            {
                WiderstandDauerVerformung = 3.7 - (100 - Wand.DickeDaemmung) * 0.0375;
            }
            if (Wand.DickeDaemmung >= 100)
            {
                WiderstandDauerVerformung = 3.7;
            }
        }

        /// <summary>
        /// Einwirkung aus Temperatur, Wind und Erddruck auf den Anker auf eine bestimmtem Feld
        /// </summary>
        internal void SetEinwirkungen(double xFeld, double yFeld, double xRandPlusFeldHalbe, double yRandPlusFeldHalbe)
        {
            // Each overload computes the same five actions and differs only in how the tributary
            // area is described: field coordinates with edge distances, spacings, or a plain area.
            EinwirkungTemperaturL = Belastung.NormalKraftAusTemperatur(Wand.DickeVorsatz, this, xFeld, yFeld);
            EinwirkungWinddruck = Belastung.NormalKraftAusSpannung(Belastung.Winddruck, xRandPlusFeldHalbe, yRandPlusFeldHalbe);
            EinwirkungWindsog = Belastung.NormalKraftAusSpannung(Belastung.Windsog, xRandPlusFeldHalbe, yRandPlusFeldHalbe);
            // Earth pressure is rescaled by GammaG / GammaQ when positive and is 0 otherwise. The
            // fresh-concrete tension is only applied to non-sandwich walls.
            EinwirkungErddruck = (Belastung.Erddruck > 0) ? Belastung.NormalKraftAusSpannung(Belastung.Erddruck, xRandPlusFeldHalbe, yRandPlusFeldHalbe) / Belastung.GammaQ * Belastung.GammaG : 0;
            EinwirkungZugBauzustand = !Wand.IstSandwich ? Belastung.NormalKraftAusSpannung(Belastung.Frischbetondruck, xRandPlusFeldHalbe, yRandPlusFeldHalbe) : 0;
        }
        internal void SetEinwirkungen(double xDist, double yDist)
        {
            EinwirkungTemperaturL = Belastung.NormalKraftAusTemperatur(Wand.DickeVorsatz, this, xDist, yDist);
            EinwirkungWinddruck = Belastung.NormalKraftAusSpannung(Belastung.Winddruck, xDist, yDist);
            EinwirkungWindsog = Belastung.NormalKraftAusSpannung(Belastung.Windsog, xDist, yDist);
            EinwirkungErddruck = Belastung.Erddruck > 0 ? Belastung.NormalKraftAusSpannung(Belastung.Erddruck, xDist, yDist) / Belastung.GammaQ * Belastung.GammaG : 0;
            EinwirkungZugBauzustand = !Wand.IstSandwich ? Belastung.NormalKraftAusSpannung(Belastung.Frischbetondruck, xDist, yDist) : 0;
        }
        internal void SetEinwirkungen(double flaeche)
        {
            EinwirkungTemperaturL = Belastung.NormalKraftAusTemperatur(Wand.DickeVorsatz, this, flaeche);
            EinwirkungWinddruck = Belastung.NormalKraftAusSpannung(Belastung.Winddruck, flaeche);
            EinwirkungWindsog = Belastung.NormalKraftAusSpannung(Belastung.Windsog, flaeche);
            EinwirkungErddruck = Belastung.Erddruck > 0 ? Belastung.NormalKraftAusSpannung(Belastung.Erddruck, flaeche) / Belastung.GammaQ * Belastung.GammaG : 0;
            EinwirkungZugBauzustand = !Wand.IstSandwich ? Belastung.NormalKraftAusSpannung(Belastung.Frischbetondruck, flaeche) : 0;
        }

        /// <summary>
        /// The self-weight resultant is shared equally over Positionen.Count anchors. That shear
        /// then feeds the moment and deflection helpers, so all three must be computed in this
        /// order.
        /// </summary>
        internal void SetEinwirkungenInternational(double flaeche)
        {
            EinwirkungQuerkraft = Belastung.EigengewichtResultierende / Positionen.Count;
            EinwirkungMoment = Belastung.MomentAusEigengewicht(Wand.DickeVorsatz, Wand.DickeDaemmung, Querschnitt, EinwirkungQuerkraft);
            EinwirkungDurchbiegGrenze = Belastung.VerformungAusEigengewicht(Wand.DickeVorsatz, Wand.DickeDaemmung, Material, Querschnitt, EinwirkungQuerkraft);
        }

        /// <summary>
        /// Each overload runs actions, then utilisations, then status, because each step reads the
        /// properties written by the one before it.
        /// </summary>
        internal void FuehreNachweise(double xFeld, double yFeld, double xRandPlusFeldHalbe, double yRandPlusFeldHalbe)
        {
            SetEinwirkungen(xFeld, yFeld, xRandPlusFeldHalbe, yRandPlusFeldHalbe);
            SetAuslastungen();
            SetStatus();
        }
        internal void FuehreNachweise(AnkerRaster ankerverteilung)
        {
            // Without positions the raster spacing is used; with positions the governing spacing
            // is used, followed by the overhang and international checks.
            if (Positionen.Count <= 0)   //Für Exportroutine
            {
                SetEinwirkungen(ankerverteilung.RasterAbstandX, ankerverteilung.RasterAbstandY);
                SetAuslastungen();
                SetStatus();
            }
            else
            {
                SetEinwirkungen(ankerverteilung.MassgebenderAbstandX, ankerverteilung.MassgebenderAbstandY);
                SetAuslastungen();
                SetStatus();

                if (Belastung.AuskragungBeruecksichtigen)
                {
                    // Combined with AND, so once the overhang check fails the flag stays false
                    // until AlleStatusZurueckSetzen.
                    StatusAuskragung = BerechneZusatzEinwirkungAusExzentrizitaet() && StatusAuskragung;
                }
                if (SindInternationaleNachweiseGebraucht())
                {
                    FuehreNachweiseInternational();
                }
            }
        }

        internal void FuehreNachweise(double flaeche)
        {
            SetEinwirkungen(flaeche);
            SetAuslastungen();
            SetStatus();
        }
        internal void FuehreNachweiseInternational(double flaeche)
        {
            SetEinwirkungenInternational(flaeche);
            SetAuslastungenInternational();
            SetStatusInternational();
        }
        internal void FuehreNachweiseInternational()
        {
            SetEinwirkungenInternational(Wand.FlaecheVorsatz);
            SetAuslastungenInternational();
            SetStatusInternational();
        }

        /// <summary>
        /// The early true leaves everything untouched when the summed edge overhangs do not exceed
        /// the summed governing spacings. Otherwise the caller's raster object is changed: its
        /// governing spacings become the sums of opposite edges before the checks are rerun.
        /// </summary>
        internal bool BerechneAuskragung(AnkerRaster ankerverteilung)
        {
            if (ankerverteilung.VorhMaxRandLinksHoriz + ankerverteilung.VorhMaxRandRechtsHoriz + ankerverteilung.VorhMaxRandObenHoriz + ankerverteilung.VorhMaxRandUntenHoriz <= ankerverteilung.MassgebenderAbstandX + ankerverteilung.MassgebenderAbstandY)
            {
                return true;  //Auskragung zu Gering um die Nachweise zu verändern
            }
            bool alterStatus = StatusEndzustand && StatusBauzustand;
            ankerverteilung.MassgebenderAbstandX = ankerverteilung.VorhMaxRandRechtsHoriz + ankerverteilung.VorhMaxRandLinksHoriz;
            ankerverteilung.MassgebenderAbstandY = ankerverteilung.VorhMaxRandObenHoriz + ankerverteilung.VorhMaxRandUntenHoriz;

            FuehreNachweise(ankerverteilung.Xgd, ankerverteilung.Ygd, ankerverteilung.MassgebenderAbstandX, ankerverteilung.MassgebenderAbstandY);
            BerechneZusatzEinwirkungAusExzentrizitaet();

            if (SindInternationaleNachweiseGebraucht())
            {
                FuehreNachweiseInternational();
            }
            // Passed when the combined end and construction status is the same as before.
            return alterStatus == (StatusEndzustand && StatusBauzustand);
        }

        /// <summary>
        /// Adds the eccentric-bending utilisations on top of the current ones, so each call must
        /// come after a SetAuslastungen pass; otherwise the increments pile up.
        /// </summary>
        internal bool BerechneZusatzEinwirkungAusExzentrizitaet()
        {
            double saugkraft = Wand.FlaecheVorsatz * Belastung.Windsog * Belastung.GammaQ / 1000;   //(kN)
            double druckkraft = Wand.FlaecheVorsatz * (Belastung.Winddruck * Belastung.GammaQ + Belastung.Erddruck * Belastung.GammaG) / 1000;  //(kN)

            CheckBiegung berechnung = new CheckBiegung(this, saugkraft, druckkraft, Wand.SchwerpunktLast);
            berechnung.Berechne();

            bool status = StatusEndzustand;
            AuslastungEndDruck += berechnung.EtaDruck;
            AuslastungEndZug += berechnung.EtaZug;
            // The added forces are the bending utilisations converted back to forces with the
            // current resistances.
            EinwirkungZugEnd += berechnung.EtaZug * WiderstandZug;
            EinwirkungDruckEnd += berechnung.EtaDruck * WiderstandDruck;

            if (SindInternationaleNachweiseGebraucht())
            {
                SetStatusInternational();
            }
            else
            {
                SetStatus();
            }
            // After the status is recomputed, a failed bending check can only lower
            // StatusEndzustand. The return value is true only if the check passed and the end
            // status did not change.
            StatusEndzustand = StatusEndzustand && berechnung.IstOk;
            return berechnung.IstOk && (status == StatusEndzustand);
        }
        private void SetAuslastungen()
        {
            // The assignment inside the expression also stores the action. Tension is temperature
            // plus suction; compression adds wind pressure and earth pressure to temperature.
            AuslastungEndZug = (EinwirkungZugEnd = EinwirkungTemperaturL + EinwirkungWindsog) / WiderstandZug;
            AuslastungEndDruck = (EinwirkungDruckEnd = EinwirkungTemperaturL + EinwirkungWinddruck + EinwirkungErddruck) / WiderstandDruck;
            AuslastungBauzustand = EinwirkungZugBauzustand / WiderstandZugBauzustand;
        }
        private void SetAuslastungenInternational()
        {
            // Takes the larger of the N/NtaRd + M/MtaRd interaction and the shear ratio. Example:
            // 0.2 + 0.3 = 0.5 against 100 / 1500 ≈ 0.067 gives 0.5.
            AuslastungQuerschnitt = Math.Max(EinwirkungZugEnd / NtaRd + EinwirkungMoment / MtaRd, EinwirkungQuerkraft / VtaRd);
            AuslastungDurchbiegGrenze = EinwirkungDurchbiegGrenze / WiderstandDurchbiegGrenze;
        }
        private void SetStatus()
        {
            // The design status needs ratios of 1 or less, while internal safety compares them
            // with the stricter MaxAuslastung limits, 0.9 by default.
            StatusEndzustand = AuslastungEndZug <= 1 && AuslastungEndDruck <= 1;
            StatusBauzustand = AuslastungBauzustand <= 1;
            StatusInterneSicherheit = AuslastungEndZug <= MaxAuslastungEndZug && AuslastungEndDruck <= MaxAuslastungEndDruck && AuslastungBauzustand <= MaxAuslastungBauzustand;
        }
        private void SetStatusInternational()
        {
            // The cross-section check also fails on the end-state tension or compression ratios,
            // not only on the interaction ratio.
            StatusQuerschnitt = AuslastungQuerschnitt <= 1 && AuslastungEndZug <= 1 && AuslastungEndDruck <= 1;
            StatusDurchbiegGrenze = AuslastungDurchbiegGrenze <= 1;
            StatusInterneSicherheit = AuslastungQuerschnitt <= MaxAuslastungQuerschnitt && AuslastungEndZug <= MaxAuslastungEndZug && AuslastungEndDruck <= MaxAuslastungEndDruck && AuslastungBauzustand <= MaxAuslastungBauzustand && AuslastungDurchbiegGrenze <= MaxAuslastungDurchbiegGrenze;

            //Eigenlastnachweise sind für alle da, auch vlt. nicht betrachtet
            if (!this.StatusQuerschnitt || !this.StatusDauerVerformung || !this.StatusDurchbiegGrenze || !this.StatusAuskragung)
            {
                // This can only set StatusEndzustand to false; a later passing check never sets it
                // back to true here.
                StatusEndzustand = false;
            }
        }

        /// <summary>
        /// Supported walls never need diagonal anchors. Under International they are needed only
        /// above 140 insulation; under any other rule they are always needed.
        /// </summary>
        public bool SindDiagonalankerGebraucht()
        {
            if (Wand.IstGestuetzt)
            {
                return false;
            }
            return Norm == TaRegulation.International ? (Wand.DickeDaemmung > 140 ? true : false) : true;
        }
        /// <summary>
        /// True only for an unsupported wall under International with insulation of 140 or less, so
        /// for such walls exactly one of this and SindDiagonalankerGebraucht is true.
        /// </summary>
        public bool SindInternationaleNachweiseGebraucht()
        {
            return !Wand.IstGestuetzt ? Norm == TaRegulation.International ? (Wand.DickeDaemmung <= 140 ? true : false) : false : false;
        }

        /// <summary>
        /// For each check, takes over the other anchor's utilisation and matching values only when
        /// they are strictly larger; on a tie this instance keeps its own values. The end-state
        /// flag can only be lowered here, while the construction and cross-section flags are copied
        /// as they are.
        /// </summary>
        internal void MassgebendeAuslastungenUebernehmen(ThermoankerTaH anker)
        {
            //Einwirkungen bzw. Auslastung maßgebender als vorhandene
            //Zug
            if (anker.AuslastungEndZug > AuslastungEndZug)
            {
                AuslastungEndZug = anker.AuslastungEndZug;
                if (!anker.StatusEndzustand)
                {
                    StatusEndzustand = false;
                }
                EinwirkungZugEnd = anker.EinwirkungZugEnd;
                WiderstandZug = anker.WiderstandZug;
            }
            //Bauzustand
            if (anker.AuslastungBauzustand > AuslastungBauzustand)
            {
                AuslastungBauzustand = anker.AuslastungBauzustand;
                EinwirkungZugBauzustand = anker.EinwirkungZugBauzustand;
                StatusBauzustand = anker.StatusBauzustand;
                WiderstandZugBauzustand = anker.WiderstandZugBauzustand;
            }
            // Druck
            if (anker.AuslastungEndDruck > AuslastungEndDruck)
            {
                AuslastungEndDruck = anker.AuslastungEndDruck;
                if (!anker.StatusEndzustand)
                {
                    StatusEndzustand = false;
                }
                EinwirkungDruckEnd = anker.EinwirkungDruckEnd;
                WiderstandDruck = anker.WiderstandDruck;
            }
            //Querschnitt
            if (anker.AuslastungQuerschnitt > AuslastungQuerschnitt)
            {
                AuslastungQuerschnitt = anker.AuslastungQuerschnitt;
                StatusQuerschnitt = anker.StatusQuerschnitt;
                EinwirkungQuerkraft = anker.EinwirkungQuerkraft;
                EinwirkungMoment = anker.EinwirkungMoment;
                NtaRd = anker.NtaRd;
                MtaRd = anker.MtaRd;
                VtaRd = anker.VtaRd;
            }
            //Durchbiegung
            if (anker.AuslastungDurchbiegGrenze > AuslastungDurchbiegGrenze)
            {
                AuslastungDurchbiegGrenze = anker.AuslastungDurchbiegGrenze;
                StatusDurchbiegGrenze = anker.StatusDurchbiegGrenze;
                EinwirkungDurchbiegGrenze = anker.EinwirkungDurchbiegGrenze;
                WiderstandDurchbiegGrenze = anker.WiderstandDurchbiegGrenze;
            }
        }

        /// <summary>
        /// True only when the base checks pass and all four flags of this class are set.
        /// </summary>
        internal override bool PruefeStatus()
        {
            return base.PruefeStatus() ? StatusQuerschnitt && StatusDauerVerformung && StatusDurchbiegGrenze && StatusAuskragung : false;
        }

        internal override void AlleStatusZurueckSetzen()
        {
            base.AlleStatusZurueckSetzen();
            StatusDauerVerformung = true;
            StatusDurchbiegGrenze = true;
            StatusQuerschnitt = true;
            StatusAuskragung = true;
        }

        /// <summary>
        /// Returns the highest of all utilisations; AuslastungGebrauch repeats two of them and so
        /// cannot change the result.
        /// </summary>
        internal override double GetMassgebendeAuslastung()
        {
            return new List<double> { AuslastungEndZug, AuslastungEndDruck, AuslastungBauzustand, AuslastungDauer, AuslastungDurchbiegGrenze, AuslastungGebrauch, AuslastungQuerschnitt }.Max();
        }
        /// <summary>
        /// Returns the strictest, that is the smallest, of the internal-safety limits.
        /// </summary>
        internal override double GetMassgebendeInterneSicherheit()
        {
            return new List<double> { MaxAuslastungDurchbiegGrenze, MaxAuslastungQuerschnitt, MaxAuslastungEndDruck, MaxAuslastungEndZug, MaxAuslastungBauzustand }.Min();
        }
    }
}
