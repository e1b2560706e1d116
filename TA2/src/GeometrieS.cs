/*
 * Holds two geometry types. PunktSKreuz groups a centre point with up to four neighbouring points
 * above, below, left and right, any of which may be null; it can list or clear them and converts
 * implicitly to its centre. KreisQuerschnitt stores a circular bar diameter limited to a fixed
 * list and recomputes its area and section values each time the diameter is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Ixlavio.Common.Geometrie;
using PolPointCollection = System.Collections.Generic.SortedSet<Ixlavio.Common.Geometrie.PunktS>;
using System.Runtime.Serialization;

namespace TA2 {
    internal class PunktSKreuz {
        /// <summary>
        /// X and Y read NaN while there is no centre point, instead of throwing.
        /// </summary>
        internal double X => PunktMitte != null ? PunktMitte.X : double.NaN;
        internal double Y => PunktMitte != null ? PunktMitte.Y : double.NaN;
        internal PunktS PunktMitte { get; set; }
        internal bool IstErlaubt { get; set; }
        internal PunktS PunktLinks { get; set; }
        internal PunktS PunktRechts { get; set; }
        internal PunktS PunktOben { get; set; }
        internal PunktS PunktUnten { get; set; }
        internal PunktSKreuz() {
        }
        internal PunktSKreuz(PunktS mittPoint) {
            PunktMitte = mittPoint;
        }
        /// <summary>
        /// The order is centre, top, bottom, left, right, with null slots skipped, so the list
        /// holds zero to five points.
        /// </summary>
        internal List<PunktS> GetPunkte() {
            var pkts = new List<PunktS>();
            if (PunktMitte != null) {
                pkts.Add(PunktMitte);
            }
            if (PunktOben != null) {
                pkts.Add(PunktOben);
            }
            if (PunktUnten != null) {
                pkts.Add(PunktUnten);
            }
            if (PunktLinks != null) {
                pkts.Add(PunktLinks);
            }
            if (PunktRechts != null) {
                pkts.Add(PunktRechts);
            }
            return pkts;
        }

        /// <summary>
        /// Each slot is tested on its own, so a point held in more than one slot is cleared from
        /// all of them.
        /// </summary>
        internal void Entferne(PunktS punkt) {
            if (PunktMitte == punkt) {
                PunktMitte = null;
            }
            if (PunktOben == punkt) {
                PunktOben = null;
            }
            if (PunktUnten == punkt) {
                PunktUnten = null;
            }
            if (PunktLinks == punkt) {
                PunktLinks = null;
            }
            if (PunktRechts == punkt) {
                PunktRechts = null;
            }
        }

        /// <summary>
        /// Falls back to a new PunktS when the centre is null; a null PunktSKreuz throws
        /// NullReferenceException here.
        /// </summary>
        public static implicit operator PunktS(PunktSKreuz pKreuz) {
            if (pKreuz.PunktMitte != null) {
                return pKreuz.PunktMitte;
            }

            return new PunktS();
        }
    }

    [DataContract]
    public class KreisQuerschnitt {
        private double _durchmesser;
        private static readonly double[] _erlaubteDurchmesser = { 12 };
        [DataMember]
        public double Durchmesser {
            get => _durchmesser;
            set {
                // A value not in the list leaves the old diameter in place without error, yet Ata,
                // Wta and Ita are still recomputed from it; on a new instance that old value is 0.
                _durchmesser = _erlaubteDurchmesser.Contains(value) ? value : _durchmesser;
                // With diameter 12 the radius is 6: Ata = π·36 ≈ 113.1, Wta = π·216/4 ≈ 169.6, Ita
                // = π·1296/4 ≈ 1017.9.
                Ata = Math.Pow(_durchmesser / 2, 2) * Math.PI;
                Wta = Math.Pow(_durchmesser / 2, 3) * Math.PI / 4;
                Ita = Math.Pow(_durchmesser / 2, 4) * Math.PI / 4;
            }
        }

        [DataMember]
        public double Ata { get; set; }

        [DataMember]
        public double Ita { get; set; }

        [DataMember]
        public double Wta { get; set; }

        public KreisQuerschnitt() {
        }
        public KreisQuerschnitt(KreisQuerschnitt musterQuerschnitt) {
            // Goes through the setter, so Ata, Ita and Wta are computed for the copy.
            Durchmesser = musterQuerschnitt.Durchmesser;
        }

        /// <summary>
        /// Unlike the setter, this constructor rejects a diameter outside the list with an
        /// exception.
        /// </summary>
        public KreisQuerschnitt(double d) {
            if (_erlaubteDurchmesser.Contains(d)) {
                Durchmesser = d;
            }
            else {
                throw new Exception("Gewählter Durchmesser nicht zulässig");
            }
        }
    }
}
