/*
 * Sizes one anchor type: its bond lengths and overall length, its tensile resistance and the
 * utilisation checks against a wall's self-weight. SetVerbundLaengen derives VerbundlaengeVs and
 * VerbundlaengeTs from the wall data, and from them a length rounded to 10 steps along the
 * installation angle. SetWiderstandZug then sets WiderstandZug as the weaker of the two layers.
 * Both checks divide by that resistance, so it must be set first. FuehreNachweis spreads the
 * weight evenly over Positionen, and FuehreNachweisExzentrizitaet then adds an extra force from
 * the load's offset to that result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ixlavio.Common.Geometrie;
using TA2Tri;

namespace TA2
{
    public class ThermoankerTaD : Thermoanker
    {
        [DataMember()]
        public double MaxAbstandVerformPkt { get; set; }

        [DataMember()]
        public double MaxExzentrizitaetSchwerPktVorsatz { get; set; }

        [DataMember()]
        public double EinwirkungNormalkraftAusGewicht { get; set; }

        public ThermoankerTaD()
        {
            Zuruecksetzen();
        }

        //Konstruktor für die Autoberechnung
        public ThermoankerTaD(CalcMain calcTa) : base(calcTa, TaKind.TaD, 12, 0, 45)
        {
            MaxExzentrizitaetSchwerPktVorsatz = 500;
            // Limit by insulation thickness: below 80 it is 300, from 80 to 99 it is 550, and from
            // 100 it is 900.
            MaxAbstandVerformPkt = 300;
            //Lit:TA2;Seite:31;Name:Einleitung: Abfanglänge 70% der Dämmstärke hat sich als brauchbare Basis für die Bemessung herausgestellt
            if (Wand.DickeDaemmung >= 80) MaxAbstandVerformPkt = 550;
            if (Wand.DickeDaemmung >= 100) MaxAbstandVerformPkt = 900;
            MaxAuslastungEndZug = 0.9;
            MaxAuslastungEndDruck = 1.0;
            MaxAuslastungBauzustand = 1.0;
        }

        public ThermoankerTaD(ThermoankerTaD muster) : base(muster)
        {
            MaxAbstandVerformPkt = muster.MaxAbstandVerformPkt;
            MaxExzentrizitaetSchwerPktVorsatz = muster.MaxExzentrizitaetSchwerPktVorsatz;
            EinwirkungNormalkraftAusGewicht = muster.EinwirkungNormalkraftAusGewicht;
        }

        public override void SetVerbundLaengen(bool istSandwich)
        {
            DatenCheck(new List<string>());

            // This default survives only in the sandwich branch without manual depths. The other
            // branches overwrite VerbundlaengeVs.
            VerbundlaengeVs = Wand.EinbindetiefeVs <= 0 ? Wand.DickeVorsatz : Wand.EinbindetiefeVs;
            const int laengenSchritt = 10; //kleinstmögliche Einstellung Länge und genügend Toleranz für Berechnung

            if (Wand.IstSandwich)
            {
                if (EinbindetiefeManuell)
                {
                    VerbundlaengeVs = Wand.EinbindetiefeVs;
                    VerbundlaengeTs = Wand.EinbindetiefeTs;
                }
                else
                {
                    //keine Ortbetonschale
                    var maxVBzweiteSchale = Wand.DickeTragFt - 10;
                    var einbindungenMin = Math.Min(VerbundlaengeVs, maxVBzweiteSchale);
                    // If the facing concrete is stronger, the second layer gets its full available
                    // depth. Otherwise it is capped by VerbundlaengeVs. Example: DickeTragFt 100
                    // gives 90, and with VerbundlaengeVs 70 the weaker case yields 70.
                    VerbundlaengeTs = Wand.BetonVorsatz.Fck > Wand.BetonTrag.Fck ? maxVBzweiteSchale : einbindungenMin;
                }
            }
            else
            {
                VerbundlaengeVs = EinbindetiefeManuell ? Wand.EinbindetiefeVs : Wand.DickeVorsatz;
                // Math.Max keeps the depth at AbsMinEinbindetiefeTs or more, even for thin in-situ
                // layers.
                var maxVBzweiteSchale = Math.Max(Wand.DickeOrtbeton - 10, AbsMinEinbindetiefeTs);
                var einbindungenMin = Math.Min(VerbundlaengeVs, maxVBzweiteSchale);
                VerbundlaengeTs = Wand.BetonVorsatz.Fck > Wand.BetonOrtbeton.Fck ? maxVBzweiteSchale : einbindungenMin;
            }

            // The perpendicular sum is turned into a length along the inclined bar and floored to
            // 10. Example: 70 + 100 + 90 = 260 at 45° gives 367.7, so 360.
            Laenge = (int)(Math.Floor((VerbundlaengeVs + Wand.DickeDaemmung + VerbundlaengeTs) / Math.Cos(Einbauwinkel * Math.PI / 180) / laengenSchritt) *
                           laengenSchritt);

            // The two corrections run in sequence, so the second can undo the first when the total
            // and minimum thicknesses are close.
            if (Laenge * Math.Cos(Einbauwinkel * Math.PI / 180) > Wand.DickeGesamt)
                Laenge -= laengenSchritt;
            if (Laenge * Math.Cos(Einbauwinkel * Math.PI / 180) < AbsMinEinbindetiefeVs + Wand.DickeDaemmung + AbsMinEinbindetiefeTs)
                Laenge += laengenSchritt;
        }

        internal override void SetBezeichnung()
        {
            var erg = "";
            // Any positive embedment depth selects the SD form, which later also appends the
            // partial length.
            if (Wand.EinbindetiefeVs > 0 || Wand.EinbindetiefeTs > 0) erg = "C-SD";
            else erg = "C-ED";

            Bezeichnung = erg + "-D" + Querschnitt.Durchmesser.ToString(System.Globalization.CultureInfo.InvariantCulture) + "-L";
            Bezeichnung = Bezeichnung + Laenge.ToString();
            // The appended value is VerbundlaengeVs plus insulation measured along the bar,
            // rounded to whole units.
            if (erg.Contains("SD"))
                Bezeichnung = Bezeichnung + "/" +
                                      Math.Round((VerbundlaengeVs + Wand.DickeDaemmung) /
                                                 Math.Cos(Einbauwinkel * Math.PI / 180)).ToString(System.Globalization.CultureInfo.InvariantCulture);

            var winkel = Schnittwinkel;
            // An angle within 1 of 0 is written as 90 in the designation.
            if (Math.Abs(winkel - 0) < 1) winkel = 90;
            Bezeichnung = Bezeichnung + "-" + winkel.ToString(System.Globalization.CultureInfo.InvariantCulture) + "°";
        }

        public override void SetAlleWiderstaende()
        {
            SetWiderstandZug();
        }

        protected override void SetWiderstandZug()
        {
            // Bond lengths beyond the effective maximum add no resistance.
            var verbundVs = Math.Min(VerbundlaengeVs, AbsMaxEffVerbundlaengeVs);
            var verbundTs = Math.Min(VerbundlaengeTs, AbsMaxEffVerbundlaengeTs);
            // Non-sandwich walls use the weaker of the in-situ and load-bearing concretes. The int
            // cast truncates, and the value is later used as an index into Material.Fbd.
            var fckTs = Wand.IstSandwich ? (int)Wand.BetonTrag.Fck : (int)Math.Min(Wand.BetonOrtbeton.Fck, Wand.BetonTrag.Fck);

            double widerstandVs;
            double widerstandTs;
            if (Norm == TaRegulation.Zulassung)
            {
                const double l1L = 6000;
                const double l2L = 10300;
                const double l1H = 7600;
                const double l2H = 13100;
                const double l1 = 60;
                const double l2 = 100;
                const double f1 = 20;
                const double f2 = 50;
                var widerstandVsFck20 = l1L + (l2L - l1L) / (l2 - l1) * (Math.Min(l2, verbundVs) - l1);
                var widerstandVsFck50 = l1H + (l2H - l1H) / (l2 - l1) * (Math.Min(l2, verbundVs) - l1);
                var widerstandTsFck20 = l1L + (l2L - l1L) / (l2 - l1) * (Math.Min(l2, verbundTs) - l1);
                var widerstandTsFck50 = l1H + (l2H - l1H) / (l2 - l1) * (Math.Min(l2, verbundTs) - l1);
                widerstandVs = widerstandVsFck20 + (widerstandVsFck50 - widerstandVsFck20) / (f2 - f1) * (Wand.BetonVorsatz.Fck - f1);
                widerstandTs = widerstandTsFck20 + (widerstandTsFck50 - widerstandTsFck20) / (f2 - f1) * (fckTs - f1);
            }
            else
            {
                // Effective bond length along the bar, reduced at both ends by the tangent terms
                // of the cut angle and the installation angle.
                var verbundLastdruckend =
                    verbundVs / Math.Cos(Einbauwinkel * Math.PI / 180) -
                    Math.Tan(Schnittwinkel * Math.PI / 180) * Querschnitt.Durchmesser / 2 -
                    Math.Tan(Einbauwinkel * Math.PI / 180) * AussenDurchmesser / 2;
                var verbundLastdruckend2 =
                    verbundTs / Math.Cos(Einbauwinkel * Math.PI / 180) -
                    Math.Tan(Schnittwinkel * Math.PI / 180) * Querschnitt.Durchmesser / 2 -
                    Math.Tan(Einbauwinkel * Math.PI / 180) * AussenDurchmesser / 2;
                widerstandVs = Material.Fbd[(int)Wand.BetonVorsatz.Fck] * verbundLastdruckend * Math.PI * Querschnitt.Durchmesser;
                widerstandTs = Material.Fbd[fckTs] * verbundLastdruckend2 * Math.PI * Querschnitt.Durchmesser;
            }

            // The weaker layer governs the anchor's tensile resistance.
            WiderstandZug = Math.Min(widerstandVs, widerstandTs);
        }

        internal void FuehreNachweis(double gewicht)
        {
            AlleStatusZurueckSetzen();
            // Example: weight 10000 on 4 positions at 45° gives 2500 / 0.7071 ≈ 3535.5 per anchor.
            EinwirkungNormalkraftAusGewicht = (gewicht / Positionen.Count) / Math.Cos(Einbauwinkel * Math.PI / 180); //Annahme gleichmäßige Aufteilung auf alle Anker und Umrechnung für Schrägstellung
            EinwirkungZugEnd = EinwirkungNormalkraftAusGewicht;
            AuslastungEndZug = EinwirkungNormalkraftAusGewicht / WiderstandZug;
            // This only ever sets false. Otherwise the status keeps whatever
            // AlleStatusZurueckSetzen left.
            if (AuslastungEndZug > 1) StatusEndzustand = false;
        }

        internal bool FuehreNachweisExzentrizitaet(double gewicht)
        {
            //gibt es Änderungen (Anker fallen weg oder werden in Statik Gewicht mit rein gerechnet)?
            var oldStatus = PruefeStatus();

            // The list holds one extra force per position, from the moment of the eccentric load.
            var zusatzZugAusExzentrizitaet = BerechneZusatzEinwirkungAusExzentrizitaet(gewicht);
            var min = zusatzZugAusExzentrizitaet.Min();
            var max = zusatzZugAusExzentrizitaet.Max();
            // Whichever extreme produces the larger absolute force is added, after conversion for
            // the inclination. Because it is added to the current value, FuehreNachweis must run
            // first, or repeated calls accumulate.
            if (Math.Abs(min + EinwirkungNormalkraftAusGewicht) >
                Math.Abs(max + EinwirkungNormalkraftAusGewicht))
                EinwirkungNormalkraftAusGewicht += min / Math.Cos(Einbauwinkel * Math.PI / 180);
            else
                EinwirkungNormalkraftAusGewicht += max / Math.Cos(Einbauwinkel * Math.PI / 180);
            EinwirkungZugEnd = EinwirkungNormalkraftAusGewicht;
            AuslastungEndZug = EinwirkungZugEnd / WiderstandZug;
            StatusEndzustand = AuslastungEndZug <= 1;

            // Returns true when the end-state status matches the value PruefeStatus gave before
            // this check.
            return oldStatus == StatusEndzustand;
        }

        private List<double> BerechneZusatzEinwirkungAusExzentrizitaet(double gewicht)
        {
            // Treats the anchors like a group resisting a moment in X: force_i = M·d_i / Σd².
            // Example: X at 0 and 1000 with the load at 400 gives centroid 500 and M = 10000·100.
            // Σd² is 500000, so the forces are +1000 and −1000.
            var schwerpunkt = OperationenPunktS.MittelPunkt(Positionen);
            var abstand = schwerpunkt.X - Wand.SchwerpunktLast.X;
            var moment = gewicht * abstand;
            double summeMomentenTraegheit = 0;
            foreach (var pkt in Positionen)
                summeMomentenTraegheit += Math.Pow(pkt.X - schwerpunkt.X, 2);

            var erg = new List<double>(Positionen.Count);
            // If all anchors share one X, Σd² is zero, and every entry is set to the fixed value
            // 1000 instead of dividing.
            if (Math.Abs(summeMomentenTraegheit) < PunktS.Toleranz)
            {
                for (var i = 0; i < Positionen.Count; i++)
                    erg.Add(1000);

                return erg;
            }

            foreach (var pkt in Positionen)
            {
                var distance = schwerpunkt.X - pkt.X;
                erg.Add(moment * distance / summeMomentenTraegheit);
            }

            return erg;
        }

        internal override double GetMassgebendeAuslastung()
        {
            // The highest of the three utilisations governs.
            var auslastungen = new List<double>
            {
                AuslastungEndZug,
                AuslastungEndDruck,
                AuslastungBauzustand
            };
            return auslastungen.Max();
        }

        internal override double GetMassgebendeInterneSicherheit()
        {
            // The strictest, that is the smallest, of the three allowed utilisation limits
            // governs.
            var grenzen = new List<double>
            {
                MaxAuslastungEndDruck,
                MaxAuslastungEndZug,
                MaxAuslastungBauzustand
            };
            return grenzen.Min();
        }

    }
}
