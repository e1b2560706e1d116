/*
 * Holds the shared data and input checks of a thermal anchor in a wall: geometry, material,
 * embedment and bond lengths, resistances, actions, utilisations, status flags and placed
 * positions. The calculation constructor takes load, regulation and wall from a CalcMain, and the
 * copy constructor takes the results of another anchor over. Subclasses fill in bond lengths,
 * designation and resistances through SetAlleEigenschaften. DatenCheck clamps the wall's manually
 * entered embedment depths to the regulation's minimums and the layer thicknesses, adding message
 * codes to a list. PruefeStatus then combines the status flags into one pass or fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Ixlavio.Common.Geometrie;
using TA2Tri;
// ReSharper disable InconsistentNaming

namespace TA2
{
    /// <summary>
    /// Registers the two derived anchor types so XmlSerializer can write and read them through this
    /// abstract base.
    /// </summary>
    [XmlInclude(typeof (ThermoankerTaH))]
    [XmlInclude(typeof (ThermoankerTaD))]
    [DataContract]
    public abstract class Thermoanker
    {
        private TaRegulation _norm;
        /// <summary>
        /// Minimum embedment depths on the Vs and Ts sides, assigned by the Norm setter: 60 for
        /// Zulassung and 40 for both international regulations.
        /// </summary>
        protected int AbsMinEinbindetiefeVs;
        protected int AbsMinEinbindetiefeTs;
        /// <summary>
        /// Upper limits for effective bond length, 100 under every regulation; objects made by the
        /// parameterless constructor keep 0, because neither the Norm setter nor that constructor
        /// assigns them.
        /// </summary>
        protected int AbsMaxEffVerbundlaengeVs;
        protected int AbsMaxEffVerbundlaengeTs;

        #region Properties

        [XmlIgnore]
        internal TaRegulation Norm
        {
            get { return _norm; }
            set
            {
                _norm = value;
                // Setting Norm only sets the minimum embedment depths. The maximum effective bond
                // lengths are set by the calculation constructor and taken over by the copy
                // constructor.
                switch (_norm)
                {
                    case TaRegulation.Zulassung:
                        AbsMinEinbindetiefeVs = 60;
                        AbsMinEinbindetiefeTs = 60;
                        break;

                    case TaRegulation.International:
                        AbsMinEinbindetiefeVs = 40;
                        AbsMinEinbindetiefeTs = 40;
                        break;

                    case TaRegulation.InternationalFachwerk:
                        AbsMinEinbindetiefeVs = 40;
                        AbsMinEinbindetiefeTs = 40;
                        break;

                    default:
                        // A regulation outside the three cases is rejected, but _norm has already
                        // taken the value by then.
                        throw new ArgumentOutOfRangeException("_norm");
                }
            }
        }

        protected double AussenDurchmesser { get; } = 13.5;

        [XmlIgnore]
        internal Wandaufbau Wand { get; set; }

        [XmlIgnore]
        public Einwirkung Belastung { get; set; }
        [DataMember]
        public KreisQuerschnitt Querschnitt { get; set; }
        [DataMember]
        public CombarMat Material { get; set; }
        [XmlIgnore]
        public TaKind Typ { get; protected set; }
        [DataMember]
        public bool EinbindetiefeManuell { get; set; }
        [DataMember]
        public string Bezeichnung { get; set; }
        [DataMember]
        public double Schnittwinkel { get; set; }
        [DataMember]
        public int Einbauwinkel { get; set; }
        [DataMember]
        public int Laenge { get; set; }
        [DataMember]
        public double VerbundlaengeVs { get; set; }
        [DataMember]
        public double VerbundlaengeTs { get; set; }
        [DataMember]
        public int AnzahlErforderlichStueck { get; set; }
        [DataMember]
        public int AnzahlVorhandenStueck
        {
            // Counts computed and constructive positions together, so it always follows the two
            // lists and has no setter.
            get { return Positionen.Count + PositionenKonstruktiv.Count; }
        }
        [DataMember]
        public double AnzahlErforderlichProM2 { get; set; }
        [DataMember]
        public double AnzahlVorhandenProM2
        {
            get
            {
                // The facing area is divided by 1000 twice, e.g. an area of 2,000,000 with 5
                // positions gives 5/2 = 2.5; an area within PunktS.Toleranz of zero yields 0
                // instead of a division by it.
                return Math.Abs(Wand.FlaecheVorsatz) < PunktS.Toleranz ? 0 : (Positionen.Count + PositionenKonstruktiv.Count)/(Wand.FlaecheVorsatz/1000/1000);
            }
        }
        [DataMember]
        public List<PunktS> Positionen { get; set; } = new List<PunktS>();
        [DataMember]
        public List<PunktS> PositionenKonstruktiv { get; set; } = new List<PunktS>();
        [DataMember]
        public double WiderstandZug { get; set; }
        [DataMember]
        public double WiderstandDruck { get; set; }
        [DataMember]
        public double WiderstandZugBauzustand { get; set; }
        [DataMember]
        public double EinwirkungZugEnd { get; set; }
        [DataMember]
        public double EinwirkungDruckEnd { get; set; }
        [DataMember]
        public double EinwirkungZugBauzustand { get; set; }
        [DataMember]
        public double AuslastungEndZug { get; set; }
        [DataMember]
        public double AuslastungEndDruck { get; set; }
        [DataMember]
        public double AuslastungBauzustand { get; set; }
        /// <summary>
        /// Defaults to 0.5 until set; the copy constructor carries it over.
        /// </summary>
        [DataMember]
        public double WiderstandVerformungTorsion { get; set; } = 0.5;

        [XmlIgnore]
        public double MaxAuslastungEndZug { get; protected set; }
        [XmlIgnore]
        public double MaxAuslastungEndDruck { get; protected set; }
        [XmlIgnore]
        public double MaxAuslastungBauzustand { get; protected set; }
        [DataMember]
        public bool StatusEndzustand { get; set; }
        [DataMember]
        public bool StatusBauzustand { get; set; }
        [DataMember]
        public bool StatusVerteilung { get; set; }
        [DataMember]
        public bool StatusAuskragung { get; set; }
        internal bool StatusInterneSicherheit { get; set; }

        #endregion

        #region Methods

        protected Thermoanker() // Deserializer kommt hierhin!
        {
        }

        /// <summary>
        /// Sets up a new anchor for a calculation run; the regulation, wall and load come from
        /// calcTa, while the diameter and the two angles come from the caller.
        /// </summary>
        protected Thermoanker(CalcMain calcTa, TaKind ankerTyp, int durchmesser, int schnittwinkel, int einbauwinkel)
        {
            Typ = ankerTyp;
            Schnittwinkel = schnittwinkel;
            Einbauwinkel = einbauwinkel;
            Querschnitt = new KreisQuerschnitt(durchmesser);
            Material = new CombarMat();
            Belastung = calcTa.Belastung;
            Norm = calcTa.Norm;
            Wand = calcTa.Wand;

            // Any positive wall depth on either side marks the depths as user-entered; otherwise
            // the flag keeps its default of false.
            if ((Wand.EinbindetiefeVs > 0) || (Wand.EinbindetiefeTs > 0))
            {
                EinbindetiefeManuell = true;
            }

            // The end state, construction state and distribution flags start as passed.
            StatusBauzustand = true;
            StatusEndzustand = true;
            StatusVerteilung = true;

            // Repeats the minimums the Norm setter has just written and adds the maximum bond
            // lengths, which that setter leaves alone.
            switch (Norm)
            {
                case TaRegulation.Zulassung:
                    AbsMinEinbindetiefeVs = 60;
                    AbsMinEinbindetiefeTs = 60;
                    AbsMaxEffVerbundlaengeVs = 100;
                    AbsMaxEffVerbundlaengeTs = 100;
                    break;

                case TaRegulation.International:
                    AbsMinEinbindetiefeVs = 40;
                    AbsMinEinbindetiefeTs = 40;
                    AbsMaxEffVerbundlaengeVs = 100;
                    AbsMaxEffVerbundlaengeTs = 100;
                    break;

                case TaRegulation.InternationalFachwerk:
                    AbsMinEinbindetiefeVs = 40;
                    AbsMinEinbindetiefeTs = 40;
                    AbsMaxEffVerbundlaengeVs = 100;
                    AbsMaxEffVerbundlaengeTs = 100;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Norm");
            }
        }

        /// <summary>
        /// Konstruktor für copy
        /// </summary>
        /// <param name="muster"></param>
        protected Thermoanker(Thermoanker muster)
        {
            Typ = muster.Typ;
            EinbindetiefeManuell = muster.EinbindetiefeManuell;
            Schnittwinkel = muster.Schnittwinkel;
            Einbauwinkel = muster.Einbauwinkel;
            // The cross-section is rebuilt from the diameter alone and the material is created
            // fresh, so only the pattern's diameter is carried over.
            Querschnitt = new KreisQuerschnitt(muster.Querschnitt.Durchmesser);
            Material = new CombarMat();
            // The Norm setter runs here and writes the regulation's minimums, which the last lines
            // then replace with the pattern's own values.
            Norm = muster.Norm;
            // Wall and load are built through their own constructors from the pattern's objects
            // rather than assigned by reference.
            Wand = new Wandaufbau(muster.Wand);
            Belastung = new Einwirkung(muster.Belastung);
            // Positions are not taken over; a copy starts with empty lists, so
            // AnzahlVorhandenStueck and AnzahlVorhandenProM2 are 0 until positions are added.
            Positionen = new List<PunktS>();
            PositionenKonstruktiv = new List<PunktS>();

            Bezeichnung = muster.Bezeichnung;
            Laenge = muster.Laenge;
            VerbundlaengeVs = muster.VerbundlaengeVs;
            VerbundlaengeTs = muster.VerbundlaengeTs;
            WiderstandDruck = muster.WiderstandDruck;
            WiderstandVerformungTorsion = muster.WiderstandVerformungTorsion;
            WiderstandZug = muster.WiderstandZug;
            WiderstandZugBauzustand = muster.WiderstandZugBauzustand;
            EinwirkungDruckEnd = muster.EinwirkungDruckEnd;
            EinwirkungZugEnd = muster.EinwirkungZugEnd;
            EinwirkungZugBauzustand = muster.EinwirkungZugBauzustand;
            AuslastungEndZug = muster.AuslastungEndZug;
            AuslastungEndDruck = muster.AuslastungEndDruck;
            AuslastungBauzustand = muster.AuslastungBauzustand;
            StatusVerteilung = muster.StatusVerteilung;
            StatusBauzustand = muster.StatusBauzustand;
            StatusEndzustand = muster.StatusEndzustand;
            MaxAuslastungEndZug = muster.MaxAuslastungEndZug;
            MaxAuslastungEndDruck = muster.MaxAuslastungEndDruck;
            MaxAuslastungBauzustand = muster.MaxAuslastungBauzustand;
            AbsMinEinbindetiefeVs = muster.AbsMinEinbindetiefeVs;
            AbsMinEinbindetiefeTs = muster.AbsMinEinbindetiefeTs;
            AbsMaxEffVerbundlaengeVs = muster.AbsMaxEffVerbundlaengeVs;
            AbsMaxEffVerbundlaengeTs = muster.AbsMaxEffVerbundlaengeTs;
        }

        /// <summary>
        /// Clears designation, cross-section, material, length, bond lengths and positions;
        /// resistances, actions, utilisations, status flags, wall and regulation stay as they were.
        /// </summary>
        public void Zuruecksetzen()
        {
            Bezeichnung = "";
            Querschnitt = new KreisQuerschnitt();
            Material = new CombarMat();
            Laenge = 0;
            VerbundlaengeVs = 0;
            VerbundlaengeTs = 0;
            Positionen = new List<PunktS>();
            PositionenKonstruktiv=new List<PunktS>();
        }

        /// <summary>
        /// Runs the subclass steps in a fixed order: bond lengths from the wall's sandwich flag,
        /// then designation, then all resistances.
        /// </summary>
        public void SetAlleEigenschaften()
        {
            SetVerbundLaengen(Wand.IstSandwich);
            SetBezeichnung();
            SetAlleWiderstaende();
        }

        internal abstract void SetBezeichnung();
        public abstract void SetVerbundLaengen(bool istSandwich);
        public abstract void SetAlleWiderstaende();

        protected virtual void SetWiderstandDruck()
        {
            // Compression resistance depends only on insulation thickness, with 200 as the last
            // value for the higher figure: 200 gives 13100 and 201 gives 11600. Subclasses may
            // override this.
            WiderstandDruck = Wand.DickeDaemmung <= 200 ? 13100 : 11600;
        }

        protected abstract void SetWiderstandZug();

        /// <summary>
        /// Sets the manual flag from the wall's current depths and, only when depths were entered,
        /// writes clamped values back into Wand and appends one code per correction to
        /// eingabeWarnListe.
        /// </summary>
        internal void DatenCheck(List<string> eingabeWarnListe)
        {
            // Prüfen, ob Einbindetiefe manuell eingegeben wurde.
            if (Wand.EinbindetiefeTs <= 0 && Wand.EinbindetiefeVs <= 0)
            {
                EinbindetiefeManuell = false;
            }
            if (Wand.EinbindetiefeTs > 0 || Wand.EinbindetiefeVs > 0)
            {
                EinbindetiefeManuell = true;
            }

            // Objektbezogener Eingabe-Check

            if (EinbindetiefeManuell)
            {
                // For sandwich walls the Ts depth is raised to the minimum first and then capped
                // at the load-bearing layer less 10, so the cap wins when both apply: with minimum
                // 60 and DickeTragFt 65, a depth of 50 becomes 60 (I-011) and then 55 (I-012).
                if ((Wand.IstSandwich & (Wand.EinbindetiefeTs < AbsMinEinbindetiefeTs)))
                {
                    Wand.EinbindetiefeTs = AbsMinEinbindetiefeTs;
                    // Meldung schreiben in EingabeWarnListe.cs
                    eingabeWarnListe.Add("I-011");
                }

                if ((Wand.IstSandwich & (Wand.EinbindetiefeTs > (Wand.DickeTragFt - 10))))
                {
                    Wand.EinbindetiefeTs = Wand.DickeTragFt - 10;
                        // 1cm kleiner als Tragschicht
                    // Meldung schreiben in EingabeWarnListe.cs
                    eingabeWarnListe.Add("I-012");
                }

                // For non-sandwich walls and anchors other than TaD, the minimum counts from
                // beyond the in-situ concrete, e.g. DickeOrtbeton 70 with minimum 40 raises any Ts
                // depth below 110 to 110; TaD on such a wall skips both Ts checks.
                if ((!Wand.IstSandwich & (Typ != TaKind.TaD)) &&
                    (Wand.EinbindetiefeTs < (Wand.DickeOrtbeton + AbsMinEinbindetiefeTs)))
                    // Mindestverankerung einhalten, sonst Warnung
                {
                    Wand.EinbindetiefeTs = Wand.DickeOrtbeton + AbsMinEinbindetiefeTs;
                        // Einbindung kleiner als Mindestmaß, somit auf Mindesteinbindung im Betonkern setzen
                    // Meldung schreiben in EingabeWarnListe.cs
                    eingabeWarnListe.Add("I-011");
                }

                // Caps the Ts depth at the load-bearing layer plus the in-situ concrete; it runs
                // after the minimum, so it wins if the two limits cross.
                if ((!Wand.IstSandwich & (Typ != TaKind.TaD)) && (Wand.EinbindetiefeTs > (Wand.DickeTragFt + Wand.DickeOrtbeton)))
                    // Es darf nur so tief eingebunden werden wie TA lang ist
                {
                    Wand.EinbindetiefeTs = Wand.DickeTragFt + Wand.DickeOrtbeton;
                    // Meldung schreiben in EingabeWarnListe.cs
                    eingabeWarnListe.Add("I-012");
                }

                // The Vs depth is clamped the same way for every wall and anchor type, minimum
                // first and then the facing thickness, e.g. facing 50 with minimum 60 ends at 50
                // with both I-014 and I-015 added.
                if (Wand.EinbindetiefeVs < AbsMinEinbindetiefeVs)
                {
                    Wand.EinbindetiefeVs = AbsMinEinbindetiefeVs;
                    // Meldung schreiben in EingabeWarnListe.cs
                    eingabeWarnListe.Add("I-014");
                }

                if (Wand.EinbindetiefeVs > Wand.DickeVorsatz)
                {
                    Wand.EinbindetiefeVs = Wand.DickeVorsatz;
                    // Meldung schreiben in EingabeWarnListe.cs
                    eingabeWarnListe.Add("I-015");
                }
            }
        }

        /// <summary>
        /// Subclasses decide which utilisation and which internal safety value govern.
        /// </summary>
        internal abstract double GetMassgebendeAuslastung();
        internal abstract double GetMassgebendeInterneSicherheit();

        /// <summary>
        /// Passes only when the end state, construction state, distribution and cantilever flags
        /// are all true; StatusInterneSicherheit is not consulted here.
        /// </summary>
        internal virtual bool PruefeStatus()
        {
            // true = ok alle nachweise erfüllt
            // false= Nachweis nicht erfüllt

            if (StatusEndzustand == false)
            {
                return false;
            }
            if (StatusBauzustand == false)
            {
                return false;
            }
            if (StatusVerteilung == false)
            {
                return false;
            }
            if (StatusAuskragung == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets all five status flags back to passed, including StatusInterneSicherheit, which
        /// PruefeStatus does not read.
        /// </summary>
        internal virtual void AlleStatusZurueckSetzen()
        {
            StatusEndzustand = true;
            StatusBauzustand = true;
            StatusVerteilung = true;
            StatusAuskragung = true;
            StatusInterneSicherheit = true;
        }

        #endregion
    }
}
