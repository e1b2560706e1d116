using System.Runtime.Serialization;

namespace Ixlavio.Common.Geometrie
{
    /// <summary>
    /// Achsparallele Richtung eines Strahls; Y wächst nach oben.
    /// </summary>
    [DataContract]
    public enum Richtung
    {
        [EnumMember]
        Keine,
        /// <summary>-X</summary>
        [EnumMember]
        Links,
        /// <summary>+X</summary>
        [EnumMember]
        Rechts,
        /// <summary>+Y</summary>
        [EnumMember]
        Oben,
        /// <summary>-Y</summary>
        [EnumMember]
        Unten
    }

    /// <summary>
    /// Drehsinn dreier Punkte bzw. eines Rings (Y nach oben, Linksdrehung = gegen den Uhrzeigersinn).
    /// </summary>
    [DataContract]
    public enum Orientierung
    {
        [EnumMember]
        Kollinear,
        [EnumMember]
        ImUhrzeigersinn,
        [EnumMember]
        GegenUhrzeigersinn
    }
}
