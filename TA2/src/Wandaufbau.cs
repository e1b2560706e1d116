/*
 * Holds the layer thicknesses, concrete grades and polygon-derived values of one wall build-up and
 * checks the thicknesses against limits. Aktualisiere reads layer areas and the load centroid from
 * a CalcMain and then calls AendereNorm, which sets the regulation-dependent lower limits.
 * DatenCheck compares the thicknesses with those limits, so it has to run after AendereNorm or
 * Aktualisiere, otherwise the lower limits are still 0. Findings go into the warning or error list
 * as message codes, and with autoCorrect the value is also clamped to the limit. IstSandwich
 * switches the Ortbeton layer off: its thickness reads as 0 and its concrete is skipped in
 * DatenCheck and MinBeton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixlavio.Common.Geometrie;
using System.Xml.Serialization;

namespace TA2
{
    public class Wandaufbau
    {
        public bool IstSandwich { get; set; }

        public bool IstGestuetzt { get; set; }

        public int DickeVorsatz { get; set; }

        public int DickeDaemmung { get; set; }

        /// <summary>
        /// The setter stores the value even while IstSandwich is true, so switching to a
        /// non-sandwich wall brings the stored thickness back; DickeGesamt and the Ortbeton check
        /// rely on the getter reporting 0 for sandwich walls.
        /// </summary>
        private int _dickeOrtBeton;
        public int DickeOrtbeton {
            get
            {
                return IstSandwich ? 0 : _dickeOrtBeton;
            }
            set
            {
                _dickeOrtBeton = value;
            }
        }

        public int DickeTragFt { get; set; }

        /// <summary>
        /// Example: a sandwich wall with 70 Vorsatz, 100 Daemmung and 100 TragFt gives 270,
        /// whatever Ortbeton thickness is stored.
        /// </summary>
        public int DickeGesamt => DickeVorsatz + DickeDaemmung + DickeOrtbeton + DickeTragFt;

        public int EinbindetiefeVs { get; set; }

        public int EinbindetiefeTs { get; set; }


        public Beton BetonVorsatz { get; set; } = new Beton();

        public Beton BetonOrtbeton { get; set; } = new Beton();

        public Beton BetonTrag { get; set; } = new Beton();

        public PunktS SchwerpunktLast { get; set; } = new PunktS();

        public DaemmstoffArt Daemmstoff { get; set; }

        public double FlaecheVorsatz { get; set; }

        public double FlaecheTrag { get; set; }

        /// <summary>
        /// These limits are excluded from XML serialization and only AendereNorm sets them, so
        /// after loading they stay 0 until AendereNorm runs again.
        /// </summary>
        [XmlIgnore]
        public int AbsMinDickeVorsatz { get; private set; }

        public int AbsMaxDickeVorsatz => 200;

        [XmlIgnore]
        public int AbsMinDickeDaemmung { get; private set; }

        public int AbsMaxDickeDaemmung => 350;

        [XmlIgnore]
        public int AbsMinDickeTrag { get; private set; }

        /// <summary>
        /// Depends on the current DickeTragFt: with 60 the limit is max(80, 60) = 80, and with 100
        /// it is max(40, 60) = 60.
        /// </summary>
        public int AbsMinDickeOrtbeton => IstSandwich ? 0 : Math.Max(140 - DickeTragFt, 60);

        public Wandaufbau()
        {
            IstSandwich = true;
        }
 
        public void Aktualisiere(CalcMain calcMain)
        {
            FlaecheTrag = OperationenPolygonS.Flaeche(calcMain.TragSchichtPoly);
            FlaecheVorsatz = OperationenPolygonS.Flaeche(calcMain.VorsatzSchichtPoly);
            SchwerpunktLast = OperationenPolygonS.SchwerPunkt(calcMain.VorsatzSchichtPoly);

            AendereNorm(calcMain.Norm);
        }

        public void AendereNorm(TaRegulation norm)
        {
            switch (norm)
            {
                case TaRegulation.Zulassung:
                    AbsMinDickeVorsatz = 60;
                    AbsMinDickeDaemmung = 60;
                    // IstSandwich is read at call time, so changing it later keeps the old Trag
                    // limit until AendereNorm runs again.
                    AbsMinDickeTrag = IstSandwich ? 100 : 60;
                    break;
                case TaRegulation.International:
                    AbsMinDickeVorsatz = 40;
                    AbsMinDickeDaemmung = 40;
                    AbsMinDickeTrag = 60;
                    break;
                case TaRegulation.InternationalFachwerk:
                    // Same limits as International.
                    AbsMinDickeVorsatz = 40;
                    AbsMinDickeDaemmung = 40;
                    AbsMinDickeTrag = 60;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(norm));
            }
        }

        /// <summary>
        /// Create a copy of an existing Wandaufbau
        /// </summary>
        public Wandaufbau(Wandaufbau muster)
        {
            // IstSandwich is copied first because the DickeOrtbeton getter below reads it; for a
            // sandwich source the copy therefore receives 0 rather than the stored thickness.
            // Areas, SchwerpunktLast and the limits are not copied.
            IstSandwich = muster.IstSandwich;
            IstGestuetzt = muster.IstGestuetzt;

            DickeVorsatz = muster.DickeVorsatz;
            DickeDaemmung = muster.DickeDaemmung;
            DickeOrtbeton = muster.DickeOrtbeton;
            DickeTragFt = muster.DickeTragFt;

            // New Beton objects, so editing the copy's concrete leaves the source unchanged.
            BetonVorsatz = new Beton(muster.BetonVorsatz);
            BetonOrtbeton = new Beton(muster.BetonOrtbeton);
            BetonTrag = new Beton(muster.BetonTrag);

            EinbindetiefeVs = muster.EinbindetiefeVs;
            EinbindetiefeTs = muster.EinbindetiefeTs;

            Daemmstoff = muster.Daemmstoff;
        }

        /// <summary>
        /// Prüft Datensätze
        /// </summary>
        public void DatenCheck( List<string> eingabeWarnListe, List<string> eingabeFehlerListe, bool autoCorrect = true )
        {
            // In each check, autoCorrect adds the code to the warnings and clamps the value;
            // otherwise the code goes to the errors and the value stays as entered.
            if (DickeVorsatz < AbsMinDickeVorsatz)
            {
                if (autoCorrect)
                {
                    eingabeWarnListe.Add("I-026");
                    DickeVorsatz = AbsMinDickeVorsatz;
                }
                else
                {
                    eingabeFehlerListe.Add("I-026");
                }
            }
            if (DickeVorsatz > AbsMaxDickeVorsatz)
            {
                if (autoCorrect)
                {
                    eingabeWarnListe.Add("I-027");
                    DickeVorsatz = AbsMaxDickeVorsatz;
                }
                else
                {
                    eingabeFehlerListe.Add("I-027");
                }
            }
            // DickeTragFt is corrected before the Ortbeton check because AbsMinDickeOrtbeton reads
            // it: under Zulassung for a non-sandwich wall, 50 is raised to 60, giving an Ortbeton
            // minimum of 80 instead of 90.
            if (DickeTragFt < AbsMinDickeTrag)
            {
                if (autoCorrect)
                {
                    eingabeWarnListe.Add("I-028");
                    DickeTragFt = AbsMinDickeTrag;
                }
                else
                {
                    eingabeFehlerListe.Add("I-028");
                }
            }
            // For a sandwich wall both sides are 0, so this check cannot fire.
            if (DickeOrtbeton < AbsMinDickeOrtbeton)
            {
                if (autoCorrect)
                {
                    eingabeWarnListe.Add("I-029");
                    DickeOrtbeton = AbsMinDickeOrtbeton;
                }
                else
                {
                    eingabeFehlerListe.Add("I-029");
                }
            }
            if (DickeDaemmung < AbsMinDickeDaemmung)
            {
                if (autoCorrect)
                {
                    eingabeWarnListe.Add("I-030");
                    DickeDaemmung = AbsMinDickeDaemmung;
                }
                else
                {
                    eingabeFehlerListe.Add("I-030");
                }
            }
            if (DickeDaemmung > AbsMaxDickeDaemmung)
            {
                if (autoCorrect)
                {
                    eingabeWarnListe.Add("I-031");
                    DickeDaemmung = AbsMaxDickeDaemmung;
                }
                else
                {
                    eingabeFehlerListe.Add("I-031");
                }
            }

            // The concrete checks write only into the warning list, whatever the autoCorrect
            // setting.
            BetonTrag.UebersetzeBezeichnungEingabeCheckMinMax(eingabeWarnListe, "I-004", "I-007");
            BetonVorsatz.UebersetzeBezeichnungEingabeCheckMinMax(eingabeWarnListe, "I-005", "I-008");
            if (!IstSandwich)
            {
                BetonOrtbeton.UebersetzeBezeichnungEingabeCheckMinMax(eingabeWarnListe, "I-009", "I-010");
                BetonOrtbeton.EingabenCheck(eingabeWarnListe);
            }

            BetonTrag.EingabenCheck(eingabeWarnListe);
            BetonVorsatz.EingabenCheck(eingabeWarnListe);
        }

        /// <summary>
        /// Folds the layer concretes pairwise through Beton.Minimum.
        /// </summary>
        public Beton MinBeton()
        {
            Beton erg = Beton.Minimum(BetonVorsatz, BetonTrag);

            // The cast-in-place concrete only counts for a double wall and when it has a strength
            // above zero, so an unset grade cannot pull the minimum down.
            if (!IstSandwich && BetonOrtbeton.Fck > 0)
            {
                erg = Beton.Minimum(erg, BetonOrtbeton);
            }

            return erg;
        }
    }
}
