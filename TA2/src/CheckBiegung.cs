/*
 * Checks an anchor group against an eccentric normal force. Berechne takes the centroid of the
 * anchor positions, the eccentricity of the load point from that centroid, and the sum of squared
 * lever arms about each axis. FuehreNachweis then turns each anchor's share into utilisation
 * ratios. The results live in the private-set properties: Berechne resets them and FuehreNachweis
 * raises them as a running maximum. They only mean something after Berechne has run with Anker and
 * LastPkt set.
 */
using Ixlavio.Common.Geometrie;
using System;
using System.ComponentModel;

namespace TA2 {
    public class CheckBiegung {

        [Category("Biegung")]
        [Description("Thermoanker (C-H)")]
        public Thermoanker Anker { get; set; }
        [Category("Biegung")]
        [Description("Zugnormalkraft in N")]
        public double NormalZug { get; set; }
        [Category("Biegung")]
        [Description("Drucknormalkraft in N")]
        public double NormalDruck { get; set; }
        [Category("Biegung")]
        [Description("Angriffspunkt der Normalkraft in mm")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PunktS LastPkt { get; set; }

        [Category("Biegung")]
        [Description("Schwerpunkt der C-H's in mm")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PunktS TahSwPkt { get; private set; }
        [Category("Biegung")]
        [Description("Exzentrizität eY in mm")]
        public double eY { get; private set; }
        [Category("Biegung")]
        [Description("Exzentrizität eZ in mm")]
        public double eZ { get; private set; }
        [Category("Biegung")]
        [Description("Flächenträgheitsmoment Iy in mm²")]
        public double Iy { get; private set; }
        [Category("Biegung")]
        [Description("Flächenträgheitsmoment Iz in mm²")]
        public double Iz { get; private set; }

        [Category("Biegung")]
        [Description("Ausnutzungsgrad Druck")]
        public double EtaDruck { get; private set; }

        [Category("Biegung")]
        [Description("Ausnutzungsgrad Zug")]
        public double EtaZug { get; private set; }
        [Category("Biegung")]
        [Description("Ist eta kleiner 1?")]
        public bool IstOk { get; private set; }

        
        public CheckBiegung() {
        }

        /// <summary>
        /// Only the given values are stored; the result properties stay at their defaults until
        /// Berechne runs.
        /// </summary>
        public CheckBiegung(Thermoanker anker, double zugKraft, double druckKraft, PunktS schwPkt)
        {
            Anker = anker; NormalZug = zugKraft; NormalDruck = druckKraft;
            LastPkt = schwPkt;
        }
        /// <summary>
        /// Does nothing when there are no positions, so IstOk, EtaZug and EtaDruck keep their
        /// previous values; otherwise each call starts again from zero.
        /// </summary>
        public void Berechne() {
            if (Anker.Positionen == null || Anker.Positionen.Count <= 0) {
                return;
            }
            IstOk = true;
            EtaZug = 0.0;
            EtaDruck = 0.0;
            TahSwPkt = OperationenPunktS.MittelPunkt(Anker.Positionen);
            // Eccentricities are load point minus centroid, so their sign follows the side of the
            // load; FuehreNachweis takes absolute values of the ratios.
            eZ = LastPkt.Y - TahSwPkt.Y;
            Iy = 0.0;
            eY = LastPkt.X - TahSwPkt.X;
            Iz = 0.0;
            // The sums hold no area term, only squared distances: anchors at (0,0) and (0,100)
            // give centroid (0,50), Iy = 2500 + 2500 = 5000 and Iz = 0.
            foreach (var pk in Anker.Positionen) {
                Iy += Math.Pow(pk.Y - TahSwPkt.Y, 2);
                Iz += Math.Pow(pk.X - TahSwPkt.X, 2);
            }
            foreach (var pk in Anker.Positionen) {
                double hebelArmZ = pk.Y - TahSwPkt.Y;
                double hebelArmY = pk.X - TahSwPkt.X;
                FuehreNachweis(Iy, hebelArmZ, eZ);
                FuehreNachweis(Iz, hebelArmY, eY);
                // Stopping at the first anchor that exceeds 1 leaves EtaZug and EtaDruck as the
                // maximum over the anchors checked so far, not over the whole group.
                if (!IstOk) {
                    break;
                }
            }
        }
        private void FuehreNachweis(double traegheitsMoment, double hebelarm, double exzentrizitaet) {
            // A vanishing sum, such as Iz when all anchors share one X, skips that axis instead of
            // dividing by it.
            if (Math.Abs(traegheitsMoment) < PunktS.Toleranz) return;
            // Normal force times eccentricity times lever arm over the squared-distance sum: with
            // Iy = 5000, eZ = 30 and lever arm 50 the value is 0.3 times NormalZug.
            double spannungZ = (NormalZug * exzentrizitaet * hebelarm / traegheitsMoment);
            double spannungD = (NormalDruck * exzentrizitaet * hebelarm / traegheitsMoment);
            EtaZug = Math.Max(Math.Abs(spannungZ / Anker.WiderstandZug), EtaZug);
            EtaDruck = Math.Max(Math.Abs(spannungD / Anker.WiderstandDruck), EtaDruck);
            // Once false, IstOk is not set back to true here; only Berechne resets it.
            if (Math.Max(EtaZug, EtaDruck) > 1.0) {
                IstOk = false;
            }
        }
    }
}
