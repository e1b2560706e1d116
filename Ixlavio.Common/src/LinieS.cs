/*
 * Serializable segment with two nullable endpoints; horizontal section results are built left to
 * right, and touching pieces merge by replacing Punkt2.
 */
using System.Runtime.Serialization;

namespace Ixlavio.Common.Geometrie
{
    /// <summary>
    /// Strecke zwischen zwei Punkten.
    /// </summary>
    [DataContract]
    public class LinieS
    {
        [DataMember]
        public PunktS? Punkt1 { get; set; }

        [DataMember]
        public PunktS? Punkt2 { get; set; }

        /// <summary>
        /// Leaves both endpoints null until they are assigned.
        /// </summary>
        public LinieS()
        {
        }

        public LinieS(PunktS p1, PunktS p2)
        {
            Punkt1 = p1;
            Punkt2 = p2;
        }
    }
}
