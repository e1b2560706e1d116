/*
 * Holds material values for the anchor bars, serialised as a data contract, with defaults set in
 * the constructor. Fbk picks one of two static tables keyed by an integer, chosen by the private
 * _verbundVerhalt field. Fbd divides each entry of that table by GammaC.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TA2
{
    [DataContract]
    public class CombarMat
    {
        [DataMember]
        public double Ftk { get; set; }

        [DataMember]
        public double Fyd { get; set; }

        [DataMember]
        public double Uls { get; set; }

        [DataMember]
        public double Emodulus { get; set; }

        [DataMember]
        public double Y { get; set; }

        [DataMember]
        public double Lambda { get; set; }

        [DataMember]
        public double Alpha { get; set; }
        private enum BetonVerbund
        {
            Gut,
            Maessig
        }
        /// <summary>
        /// Not a data member and not set in the constructor, so it starts at its default value Gut,
        /// the first enum member.
        /// </summary>
        private BetonVerbund _verbundVerhalt;

        [XmlIgnore]
        public Dictionary<int, double> Fbk
        {
            get
            {
                switch (_verbundVerhalt)
                {
                    case BetonVerbund.Gut:
                        return _fbkGut;
                    case BetonVerbund.Maessig:
                        return _fbkMaessig;
                    default:
                        // Reachable only if _verbundVerhalt holds a value outside the two named
                        // members.
                        throw new Exception("Unbekannte Verbundverhältnisse");
                }
            }
        }

        [XmlIgnore]
        public Dictionary<int, double> Fbd
        {
            get
            {
                // A new dictionary is built on every read, so changes to the returned one are not
                // kept. For key 30 under Gut it holds 3.49 / 1.5 ≈ 2.327. Keys other than 20 to 50
                // in steps of 5 are absent, and indexing them throws KeyNotFoundException.
                Dictionary<int, double> fbd = new Dictionary<int, double>();
                foreach (KeyValuePair<int, double> kvp in Fbk)
                {
                    fbd.Add(kvp.Key, kvp.Value / GammaC);
                }
                return fbd;
            }


        }

        /// <summary>
        /// XmlIgnore has no effect on a private field. With no DataMember, these tables are left
        /// out of data contract serialization; they are static, so a deserialized instance, which
        /// skips field initializers, still has them.
        /// </summary>
        [XmlIgnore]
        private static readonly Dictionary<int, double> _fbkGut = new Dictionary<int, double>()
        {
            {20, 3.05},
            {25, 3.39},
            {30, 3.49},
            {35, 3.58},
            {40, 3.68},
            {45, 3.77},
            {50, 3.87}
        };

        [XmlIgnore]
        private static readonly Dictionary<int, double> _fbkMaessig = new Dictionary<int, double>()
        {
            {20, 2.3},
            {25, 2.67},
            {30, 3.01},
            {35, 3.34},
            {40, 3.51},
            {45, 3.69},
            {50, 3.87}
        };

        /// <summary>
        /// DataContractSerializer runs neither initializers nor constructors, so a deserialized
        /// instance gets these values only from the stored data.
        /// </summary>
        [DataMember]
        public double GammaM { get; set; } = 1.3;
        [DataMember]
        public double GammaC { get; set; } = 1.5;

        public CombarMat()
        {
            Ftk = 580;
            Fyd = 445;
            Uls = 7.4;
            Emodulus = 60000;
            Y = 2200;
            Lambda = 0.7;
            Alpha = 0.6 * Math.Pow(10, -5);
        }
    }
}
