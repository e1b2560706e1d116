using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Ixlavio.Common.Geometrie;

namespace TA2
{
    /// <summary>
    /// Anordnung der Anker in einem Raster.
    /// </summary>
    [DataContract]
    public class AnkerRaster
    {
        #region properties

        /// <summary>
        /// Rasterart.
        /// </summary>
        [DataMember]
        public RasterTyp PassRaster { get; set; }

        /// <summary>
        /// X-position des Anknerdorns im Globalen KO-System in mm.
        /// </summary>
        [DataMember]
        public double Xgd { get; set; }

        /// <summary>
        /// Y-position des Anknerdorns im Globalen KO-System in mm.
        /// </summary>
        [DataMember]
        public double Ygd { get; set; }

        /// <summary>
        /// Anzahl der Felder in x-Richtung.
        /// </summary>
        [DataMember]
        public int NFelderX { get; set; }

        /// <summary>
        /// Anzahl der Felder in y-Richtung.
        /// </summary>
        [DataMember]
        public int NFelderY { get; set; }

        /// <summary>
        /// Gibt Position der Anker an (entspricht maximum, was angenommen werden darf). 
        /// </summary>
        [DataMember]
        public List<PunktS> TahPositionen { get; set; } = new List<PunktS>();

        /// <summary>
        /// Gibt Position der konstruktiv bedingten Anker an (entspricht maximum, was angenommen werden darf). 
        /// </summary>
        [DataMember]
        public List<PunktS> TahPositionenKonstruktiv { get; set; } = new List<PunktS>();

        /// <summary>
        /// Gibt Position der Druckanker an. 
        /// </summary>
        [DataMember]
        public List<PunktS> TadPositionen { get; set; } = new List<PunktS>();

        /// <summary>
        /// lichter Randabstand des Anknerdorns zur Bauteilkannte X direction
        /// Ein Randabstand ergibt sich als Differenz
        /// der Positionen eines Elements zu dem zugehörigem Rand.
        /// Negativ Wert ist ungültig.
        /// </summary>
        [DataMember]
        public double MassgebenderAbstandX { get; set; }

        /// <summary>
        /// lichter Randabstand des Anknerdorns zur Bauteilkannte Y direction
        /// Ein Randabstand ergibt sich als Differenz
        /// der Positionen eines Elements zu dem zugehörigem Rand. 
        /// Negativ Wert ist ungültig.
        /// </summary>
        [DataMember]
        public double MassgebenderAbstandY { get; set; }

        #region RasterKo

        /// <summary>
        /// Wert bei maximaler Belegung.
        /// </summary>
        [DataMember]
        internal double RasterAbstandX { get; set; }

        /// <summary>
        /// Wert bei maximaler Belegung.
        /// </summary>
        [DataMember]
        internal double RasterAbstandY { get; set; }

        /// <summary>
        /// Aktuell genutzter Rand links.
        /// </summary>
        [DataMember]
        public double MinXedL { get; set; }

        /// <summary>
        /// Aktuell genutzter Rand rechts.
        /// </summary>
        [DataMember]
        public double MinXedR { get; set; }

        /// <summary>
        /// Aktuell genutzter Rand oben.
        /// </summary>
        [DataMember]
        public double MinYedO { get; set; }

        /// <summary>
        /// Aktuell genutzter Rand unten.
        /// </summary>
        [DataMember]
        public double MinYedU { get; set; }

        /// <summary>
        /// Aktuell genutzter Rand x-Abstand bei Wanddurchbrüchen.
        /// </summary>
        [DataMember]
        public double MinXedOeffnung { get; set; }

        /// <summary>
        /// Aktuell genutzter Rand y-Abstand bei Wanddurchbrüchen.
        /// </summary>
        [DataMember]
        public double MinYedOeffnung { get; set; }

        /// <summary>
        /// Aktueller Achsabstand zwischen Horziontalen Ankern.
        /// </summary>
        [DataMember]
        public double MinAbstTaH { get; set; }


        /// <summary>
        /// Aktueller Achsabstand zwischen Druck-Ankern.
        /// </summary>
        [DataMember]
        public double MinAbstTaD { get; set; }

        #endregion

        #region vorhandene Abstände

        /// <summary>
        /// Vorhandener reiner Randabstand als Horizontal verkettetes Rechteck in x-Richtung.
        /// </summary>
        [DataMember]
        public double VorhRandAbstXhoriz { get; set; }

        /// <summary>
        /// Vorhandener reiner Randabstand als Horizontal verkettetes Rechteck in y-Richtung.
        /// </summary>
        [DataMember]
        public double VorhRandAbstYhoriz { get; set; }


        /// <summary>
        /// Vorhandener reiner Randabstand als Horizontal verkettetes Rechteck im links gelegenen Rechteckkrand.
        /// </summary>
        [DataMember]
        public double VorhMaxRandLinksHoriz { get; set; }

        /// <summary>
        /// Vorhandener reiner Randabstand als Horizontal verkettetes Rechteck im rechts gelegenen Rechteckrand.
        /// </summary>
        [DataMember]
        public double VorhMaxRandRechtsHoriz { get; set; }

        /// <summary>
        /// Vorhandener reiner Randabstand als Horizontal verkettetes Rechteck im oben gelegenen Rechteckkrand.
        /// </summary>
        [DataMember]
        public double VorhMaxRandObenHoriz { get; set; }

        /// <summary>
        /// Vorhandener reiner Randabstand als Horizontal verkettetes Rechteck im unten gelegenen Rechteckkrand.
        /// </summary>
        [DataMember]
        public double VorhMaxRandUntenHoriz { get; set; }


        /// <summary>
        /// Vorhandener reiner Randabstand als Diagonal verkettetes Rechteck in x-Richtung.
        /// </summary>
        [DataMember]
        public double VorhRandAbstXdiag { get; set; }

        /// <summary>
        /// Vorhandener reiner Randabstand als Diagonal verkettetes Rechteck in y-Richtung.
        /// </summary>
        [DataMember]
        public double VorhRandAbstYdiag { get; set; }

        /// <summary>
        /// Mindestwert des vorhandenen Achsabstands als Horizontal verkettetes Rechteck in x-Richtung.
        /// </summary>
        [DataMember]
        public double VorhAchsAbstXhoriz { get; set; }

        /// <summary>
        /// Mindestwert des vorhandenen Achsabstands als Horizontal verkettetes Rechteck in y-Richtung.
        /// </summary>
        [DataMember]
        public double VorhAchsAbstYhoriz { get; set; }

        /// <summary>
        /// Mindestwert des vorhandenen Achsabstands als Diagonal verkettetes Rechteck in x-Richtung.
        /// </summary>
        [DataMember]
        public double VorhAchsAbstXdiag { get; set; }

        /// <summary>
        /// Mindestwert des vorhandenen Achsabstands als Diagonal verkettetes Rechteck in y-Richtung.
        /// </summary>
        [DataMember]
        public double VorhAchsAbstYdiag { get; set; }

        #endregion

        /// <summary>
        /// Absolut-Minimum vorhandener lichter Randabstand in mm.
        /// </summary>
        [XmlIgnore]
        public double AbsMinRandAbstand { get; internal set; }

        /// <summary>
        /// Absolut-Minimum vorhandener lichter Achsabstand in mm.
        /// </summary>
        [XmlIgnore]
        public double AbsMinAchsAbstand { get; private set; }



        #endregion

        #region constructors

        /// <summary>
        /// Constructor to fill with default values.
        /// </summary>
        public AnkerRaster()
        {
            // Defaults are set before the Min values because those are seeded from them. 100 mm
            // edge and 200 mm axis spacing match every rule set handled in AendereNorm.
            AbsMinRandAbstand = 100;
            AbsMinAchsAbstand = 200;
            // A fresh grid counts as automatic, so IstAutomatisch returns true until PassRaster is
            // changed.
            PassRaster = RasterTyp.AutoExakt;
            MinAbstTaD = AbsMinAchsAbstand;
            MinAbstTaH = AbsMinAchsAbstand;
            MinXedL = AbsMinRandAbstand;
            MinXedR = AbsMinRandAbstand;
            MinXedOeffnung = AbsMinRandAbstand;
            MinYedU = AbsMinRandAbstand;
            MinYedO = AbsMinRandAbstand;
            MinYedOeffnung = AbsMinRandAbstand;
        }

        /// <summary>
        /// Einen neues AnkerRaster aus den angegebenen Werten initialisieren.
        /// </summary>
        /// <param name="muster"></param>
        public AnkerRaster(AnkerRaster muster)
        {
            // Member-wise copy. The three position lists get new List instances, so adding or
            // removing points on the copy leaves the source lists untouched. The PunktS elements
            // themselves are carried over as they are.
            PassRaster = muster.PassRaster;
            Xgd = muster.Xgd;
            Ygd = muster.Ygd;
            MassgebenderAbstandX = muster.MassgebenderAbstandX;
            MassgebenderAbstandY = muster.MassgebenderAbstandY;
            NFelderX = muster.NFelderX;
            NFelderY = muster.NFelderY;
            // RasterAbstandX, RasterAbstandY and the Vorh... spacing values are not copied and
            // start at zero in the new grid.
            TahPositionen = new List<PunktS>(muster.TahPositionen);
            TahPositionenKonstruktiv = new List<PunktS>(muster.TahPositionenKonstruktiv);
            TadPositionen = new List<PunktS>(muster.TadPositionen);
            MinXedL = muster.MinXedL;
            MinXedR = muster.MinXedR;
            MinYedO = muster.MinYedO;
            MinYedU = muster.MinYedU;
            MinAbstTaH = muster.MinAbstTaH;
            MinAbstTaD = muster.MinAbstTaD;
            AbsMinRandAbstand = muster.AbsMinRandAbstand;
            AbsMinAchsAbstand = muster.AbsMinAchsAbstand;
            MinXedOeffnung = muster.MinXedOeffnung;
            MinYedOeffnung = muster.MinYedOeffnung;
        }

        #endregion constructors

        #region methods


        /// <summary>
        /// Sets all the properties from the norm.
        /// </summary>
        /// <param name="norm"></param>
        public void AendereNorm(TaRegulation norm)
        {
            // Only the two absolute minimums depend on the rule set. The Min values already stored
            // are not re-clamped here; that happens in the next DatenCheck.
            switch (norm)
            {
                case TaRegulation.International:
                    AbsMinRandAbstand = 100;
                    AbsMinAchsAbstand = 200;
                    break;
                case TaRegulation.Zulassung:
                    AbsMinRandAbstand = 100;
                    AbsMinAchsAbstand = 200;
                    break;
                case TaRegulation.InternationalFachwerk:
                    AbsMinRandAbstand = 100;
                    AbsMinAchsAbstand = 200;
                    break;
                // A rule set without a case here throws rather than keeping the old minimums.
                default:
                    throw new ArgumentOutOfRangeException(nameof(norm));
            }
        }

        /// <summary>
        /// Gibt an, ob eine Automatische Maximal-Pass-Rasterung vorliegt.
        /// </summary>
        /// <returns></returns>
        public bool IstAutomatisch()
        {
            // Both automatic grid types count. Any other RasterTyp is treated as a manually placed
            // grid.
            return this.PassRaster == RasterTyp.AutoAngepasst ||
                   this.PassRaster == RasterTyp.AutoExakt;
        }

        /// <summary>
        /// Warn about minimum distances.
        /// </summary>
        public void DatenCheck(List<String> warnungsListe)
        {
            // Zero, or a negative value, means the edge does not apply and gives no warning. Only
            // a positive value below the minimum is reported. Example: 80 mm against 100 mm adds
            // I-017.
            if (MinXedL > 0 && MinXedL < AbsMinRandAbstand) // hinweis nur auf Anker angewendet, einlangen 0 ist markierung für "nicht anwendbar"
            {
                // Codes are appended, not de-duplicated. Calling DatenCheck twice on the same list
                // can add a code twice, but the second call finds no shortfall because of the
                // clamping below.
                warnungsListe.Add("I-017");
            }
            if (MinXedR > 0 && MinXedR < AbsMinRandAbstand) // hinweis nur auf Anker angewendet, einlangen 0 ist markierung für "nicht anwendbar"
            {
                warnungsListe.Add("I-018");
            }
            if (MinYedO > 0 && MinYedO < AbsMinRandAbstand) // hinweis nur auf Anker angewendet, einlangen 0 ist markierung für "nicht anwendbar"
            {
                warnungsListe.Add("I-019");
            }
            if (MinYedU > 0 && MinYedU < AbsMinRandAbstand) // hinweis nur auf Anker angewendet, einlangen 0 ist markierung für "nicht anwendbar"
            {
                warnungsListe.Add("I-020");
            }
            // The axis spacings are checked against AbsMinAchsAbstand, not the edge minimum.
            if (MinAbstTaH > 0 && MinAbstTaH < AbsMinAchsAbstand) // hinweis nur auf Anker angewendet, einlangen 0 ist markierung für "nicht anwendbar"
            {
                warnungsListe.Add("I-021");
            }
            if (MinAbstTaD > 0 && MinAbstTaD < AbsMinAchsAbstand) // hinweis nur auf Anker angewendet, einlangen 0 ist markierung für "nicht anwendbar"
            {
                warnungsListe.Add("I-022");
            }

            // Umschreiben mit tatsächlichen Fall
            MinXedL = Math.Max(MinXedL, this.AbsMinRandAbstand);
            // The clamping runs after the checks, because after it no value is below the minimum
            // and no warning could fire. It also lifts zero "not applicable" markers to the
            // minimum. Example: MinXedL 0 becomes 100.
            MinXedR = Math.Max(MinXedR, this.AbsMinRandAbstand);
            MinYedO = Math.Max(MinYedO, this.AbsMinRandAbstand);
            MinYedU = Math.Max(MinYedU, this.AbsMinRandAbstand);
            MinAbstTaH = Math.Max(MinAbstTaH, this.AbsMinAchsAbstand);
            MinAbstTaD = Math.Max(MinAbstTaD, this.AbsMinAchsAbstand);
            // verstärkungsbügel
            MinXedOeffnung = Math.Max(MinXedOeffnung, this.AbsMinRandAbstand);
            MinYedOeffnung = Math.Max(MinYedOeffnung, this.AbsMinRandAbstand);
        }

        #endregion
    }
}
