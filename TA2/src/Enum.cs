/*
 * Enumerations for anchor kind, design regulation, grid layout mode, concrete grades and
 * insulation material, each marked for data contract serialization so that the members marked
 * EnumMember are written by name. Every enum except TaKind gives each member a Description text
 * and names EnumBeschreibungTypKonverter as its type converter.
 */
using Ixlavio.Common;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace TA2
{
    /// <summary>
    /// No explicit values, so TaH is 0 and TaD is 1, and the default of a TaKind field is TaH.
    /// </summary>
    [DataContract]
    public enum TaKind
    {
        [EnumMember]
        TaH,
        [EnumMember]
        TaD
    }

    /// <summary>
    /// Wandaufbau.AendereNorm switches on this value to set minimum layer thicknesses and throws
    /// for any value outside these three members.
    /// </summary>
    [DataContract]
    [TypeConverter(typeof(EnumBeschreibungTypKonverter))]
    public enum TaRegulation
    {
        [EnumMember]
        [Description("EC 2 Deutsche Zulassung")]
        Zulassung,
        [EnumMember]
        [Description("EC 2 International Einspannung (nur Horizontalanker)")]
        International,
        [EnumMember]
        [Description("EC 2 International Fachwerk (Horizontal- und Diagonalanker)")]
        InternationalFachwerk
    }

    /// <summary>
    /// Members take 0 to 4 in declaration order, so inserting or reordering members changes their
    /// numeric values, though data contract serialization still uses the names.
    /// </summary>
    [DataContract]
    [TypeConverter(typeof(EnumBeschreibungTypKonverter))]
    public enum RasterTyp
    {
        [EnumMember]
        [Description("Automatisch in exakten Abständen und Rest am Rand")]
        AutoExakt,
        [EnumMember]
        [Description("Automatisch gleichmäßig verteilt")]
        AutoAngepasst,
        [EnumMember]
        [Description("Vorgabe Achsabstand")]
        VorgabeAbstand,
        [EnumMember]
        [Description("Vorgabe Felderanzahl")]
        VorgabeFelder,
        [EnumMember]
        [Description("Manuell mit der Bestandskette")]
        VorgabeAnker
    }

    /// <summary>
    /// Numbering starts at 1, so a default-initialized field holds 0, which names no member; grades
    /// 1 to 7 match the same grades in ConcreteSchichten.
    /// </summary>
    [DataContract]
    [TypeConverter(typeof(EnumBeschreibungTypKonverter))]
    public enum Concrete
    {
        [EnumMember]
        [Description("C20/25")]
        C2025 = 1,
        [EnumMember]
        [Description("C25/30")]
        C2530 = 2,
        [EnumMember]
        [Description("C30/37")]
        C3037 = 3,
        [EnumMember]
        [Description("C35/45")]
        C3545 = 4,
        [EnumMember]
        [Description("C40/50")]
        C4050 = 5,
        [EnumMember]
        [Description("C45/55")]
        C4555 = 6,
        [EnumMember]
        [Description("C50/60")]
        C5060 = 7,
    }

    /// <summary>
    /// Repeats the grades of Concrete with the same numbers and adds WieTragschicht as 0, so a
    /// default-initialized field selects that option.
    /// </summary>
    [DataContract]
    [TypeConverter(typeof(EnumBeschreibungTypKonverter))]
    public enum ConcreteSchichten
    {
        [EnumMember]
        [Description("< Wie Tragschicht >")]
        WieTragschicht = 0,
        [EnumMember]
        [Description("C20/25")]
        C2025 = 1,
        [EnumMember]
        [Description("C25/30")]
        C2530 = 2,
        [EnumMember]
        [Description("C30/37")]
        C3037 = 3,
        [EnumMember]
        [Description("C35/45")]
        C3545 = 4,
        [EnumMember]
        [Description("C40/50")]
        C4050 = 5,
        [EnumMember]
        [Description("C45/55")]
        C4555 = 6,
        [EnumMember]
        [Description("C50/60")]
        C5060 = 7,
    }

    /// <summary>
    /// Numbering starts at 1, so a default-initialized field, as in a new Wandaufbau, holds 0,
    /// which names no member.
    /// </summary>
    [DataContract]
    [TypeConverter(typeof(EnumBeschreibungTypKonverter))]
    public enum DaemmstoffArt
    {
        [EnumMember]
        [Description("Polystyrol EPS")]
        PolystyrolEps = 1,
        [EnumMember]
        [Description("Polystyrol XPS")]
        PolystyrolXps = 2,
        [EnumMember]
        [Description("Polystyrol PS")]
        PolystyrolPs = 3,
        [EnumMember]
        [Description("Steinwolle")]
        Steinwolle = 4,
        [EnumMember]
        [Description("Glaswolle")]
        Glaswolle = 5
    }
}
