using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TA2
{
    /// <summary>
    /// Concrete with grade, fck, elastic modulus and thermal coefficient. Fck and Ecm are set only
    /// through the BetonKlasse setter.
    /// </summary>
    public class Beton
    {
        #region properties

        /// <summary>
        /// Bezeichnung (C20/25, B25, C25_30, c25_30, etc.)
        /// </summary>
        [Category("Material")]
        [Description("Bezeichnung des Betons")]
        public string Bezeichnung { get; set; }

        private Concrete _betonKlasse;

        /// <summary>
        /// Enum für interne Zahlenzuweisung
        /// Alle Eingabenstrings dürfen übersestzt werden über die Betoninterne Eingabenroutine.
        /// </summary>
        [Category("Material")]
        [Description("Betonfestigkeitsklasse")]
        public Concrete BetonKlasse
        {
            get { return this._betonKlasse; }
            set
            {
                // Classes below C20/25 or above C50/60 are clamped to the nearest bound.
                this._betonKlasse = value;
                if (value < Concrete.C2025)
                {
                    this._betonKlasse = Concrete.C2025;
                }

                if (value > Concrete.C5060)
                {
                    this._betonKlasse = Concrete.C5060;
                }

                switch (this._betonKlasse)
                {
                    case Concrete.C2025:
                        Fck = 20;
                        break;
                    case Concrete.C2530:
                        Fck = 25;
                        break;
                    case Concrete.C3037:
                        Fck = 30;
                        break;
                    case Concrete.C3545:
                        Fck = 35;
                        break;
                    case Concrete.C4050:
                        Fck = 40;
                        break;
                    case Concrete.C4555:
                        Fck = 45;
                        break;
                    case Concrete.C5060:
                        Fck = 50;
                        break;
                    default:
                        Fck = 00;
                        break;
                }
                // Berechnung von  Ecm Elastizitätsmodul für Beton (N/mm²) 
                // die Formel ist aus EN 1992-1-1:2004; E.q.(3.5)
                this.Ecm = 22000 * Math.Pow((Fck + 8) / 10, 0.3);
            }
        }

        /// <summary>
        /// charakteristischer Wert der Betondruckfestigkeit fck (N/mm²)
        /// </summary>
        [Category("Material")]
        [Description("charakteristischer Wert der Betondruckfestigkeit fck (N/mm²)")]
        public double Fck { get; set; }

        /// <summary>
        /// Wärmeausdehnungszahl α (1/K).
        /// </summary>
        [Category("Material")]
        [Description("Therm. Coefficient of Elongation α (1/K)")]
        public double Alpha { get; set; }

        /// <summary>
        /// Elastizitätsmodul Ecm.
        /// </summary>
        [Category("02 material")]
        [Description("Flexural  Value of Tension - E- Modulus (N/mm²)")]
        public double Ecm { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Empty ctor for JSON
        /// </summary>
        public Beton()
        {
        }

        /// <summary>
        /// Construct with fields set.
        /// </summary>
        /// <param name="bezeichnung"></param>
        public Beton(string bezeichnung)
        {
            this.Bezeichnung = bezeichnung;

            // 1e-5 per kelvin. This constructor leaves BetonKlasse at its default enum value, so
            // Bezeichnung and the class usually disagree until EingabenCheck resolves them.
            this.Alpha = 1 * Math.Pow(10, -5);
        }

        /// <summary>
        /// Einen neuen Beton auf Basis der Betonklasse initialisieren.
        /// </summary>
        /// <param name="bezeichnung">Betonfestigkeitsklasse</param>
        public Beton(Concrete bezeichnung)
        {
            this.BetonKlasse = bezeichnung;
            // Bezeichnung is set to the enum name, so EingabenCheck and
            // UebersetzeBezeichnungEingabeCheckMinMax return at once for objects built this way.
            this.Bezeichnung = this.BetonKlasse.ToString();
            this.Alpha = 1 * Math.Pow(10, -5);
        }

        /// <summary>
        /// Copy ctor.
        /// </summary>
        /// <param name="muster"></param>
        public Beton(Beton muster)
        {
            // Goes through the setter, so Fck and Ecm are recomputed from the class rather than
            // copied.
            this.BetonKlasse = muster.BetonKlasse;
            this.Bezeichnung = muster.Bezeichnung;
            this.Alpha = 1 * Math.Pow(10, -5);
        }

        #endregion constructors

        #region methods
        /// <summary>
        /// Sorgt für Rückwärtskompatibilität, löst den Betonnamen im Textstring zum korrekten Enum auf.
        /// </summary>
        /// <param name="hinweisListe"></param>
        public void EingabenCheck(List<String> hinweisListe)
        {
            // A text that already equals the enum name needs no parsing.
            if (this.BetonKlasse.ToString() == this.Bezeichnung)
            {
                return;
            }
            // Fallback: BetonKlasse (enum) scheint nicht gesetzt worden zu sein denn im Text-String _Bezeichnung_ steht was anderes. 
            // versuchen Bezeichnung zu parsen und in Enum zu laden
            var enumAlt = (Concrete)new int();
            bool success = true;
            try
            {
                // Separators are stripped so names like "C25/30", "c25_30" or "C25-30 WU" become
                // "C2530" before parsing. A null Bezeichnung throws here, and the catch below
                // turns that into the I-013 fallback.
                var betonKlasseRgxBereinigt = System.Text.RegularExpressions.Regex.Replace(this.Bezeichnung, @"[^0-9a-zA-Z]+",
         "");  // nur zahlen und buchstaben behalten
                betonKlasseRgxBereinigt = betonKlasseRgxBereinigt.ToUpper();
                betonKlasseRgxBereinigt = betonKlasseRgxBereinigt.Replace("WU", "");
                // Enum.Parse also accepts digit strings and maps them to the numeric enum value;
                // a number that names no class counts as not parsed. Old "B" names only parse if
                // the enum has members with those names.
                enumAlt = (Concrete)Enum.Parse(typeof(Concrete), betonKlasseRgxBereinigt, true);
                success = Enum.IsDefined(typeof(Concrete), enumAlt);
            }
            catch (Exception)
            {
                success = false;
            }

            if (success)
            {
                BetonKlasse = enumAlt;
            }
            else
            {
                // Wenn das nicht funktioniert haben wir ein Problem.
                hinweisListe.Add("I-013");
                // An unparseable name falls back to C20/25 with notice I-013. Bezeichnung keeps
                // the original text.
                this.BetonKlasse = Concrete.C2025;
            }
            return;
        }

        /// <summary>
        /// Gegeben eine Eingabe, die das System des DINs entspricht, wird eine den Max und Mins entsprechende Expansion in eine Enum vollzogen.
        /// </summary>
        /// <param name="hinweisListe"></param>
        /// <param name="hinweisMin"></param>
        /// <param name="hinweisMax"></param>
        public void UebersetzeBezeichnungEingabeCheckMinMax(List<String> hinweisListe, string hinweisMin, string hinweisMax)
        {
            if (this.BetonKlasse.ToString() == this.Bezeichnung)
            {
                return;
            }

            if (Bezeichnung == null)
            {
                return;
            }

            // Uses the same normalisation as EingabenCheck, so keys below are in stripped,
            // upper-case form.
            var bereinigt = System.Text.RegularExpressions.Regex.Replace(this.Bezeichnung, @"[^0-9a-zA-Z]+",
                   "");  // nur zahlen und buchstaben behalten
            bereinigt = bereinigt.ToUpper();
            bereinigt =
                bereinigt.Replace("WU",
                    "");  // von weiß und wasserundurchlässig entfernen, ansonsten wird nicht erkannt.

            // Old B grades and classes outside the handled range map to a class name. Names not
            // listed return without change or notice.
            Dictionary<String, String> expansion = new Dictionary<string, string>
            {
                {"B10", "C8/10"},
                {"B15", "C12/15"},
                {"B20", "C16/20"},
                {"B25", "C20/25"},
                {"B30", "C25/30"},
                {"B35", "C30/37"},
                {"B45", "C35/45"},
                {"B50", "C40/50"},
                {"B55", "C45/55"},
                {"B60", "C50/60"},
                {"B65", "C55/67"},
                {"B75", "C60/75"},
                {"B85", "C70/85"},
                {"B95", "C80/95"},

                {"C810", "C8/10"},
                {"C1215", "C12/15"},
                {"C1620", "C16/20"},
                {"C2835", "C28/35"},
                {"C5365", "C53/65"},
                {"C5567", "C55/67"},
                {"C6075", "C60/75"},
                {"C7085", "C70/85"},
                {"C8095", "C80/95"},
                {"C90105", "C90/105"},
                {"C100115", "C100/115"},
                {"CONCRETEUNDEFINED", "C20/25"}
            };

            if (!expansion.ContainsKey(bereinigt))
            {
                return;
            }

            int wertHoechst;
            // Only the digits are kept for comparison. Example: "C8/10" becomes 810 and "C90/105"
            // becomes 90105.
            var ziffern = System.Text.RegularExpressions.Regex.Replace(expansion[bereinigt], @"[^0-9]+", "");

            // kann das wert geparst werden?
            bool success = int.TryParse(ziffern, out wertHoechst);

            if (!success)
            {
                return;
            }

            // The digit concatenation is not monotone with strength. "C8/10" gives 810 and counts
            // as low, while "C100/115" gives 100115 and counts as high, which matches their order
            // here.
            if (wertHoechst > 5060)
            {
                this.BetonKlasse = Concrete.C5060;
                this.Bezeichnung = this.BetonKlasse.ToString();
                hinweisListe.Add(hinweisMax);
                return;
            }

            // Low names are lifted to C20/25 with the caller's hinweisMin. Names in range, such as
            // B30 giving 2530, are left unchanged and get no notice.
            if (wertHoechst < 2025)
            {
                this.BetonKlasse = Concrete.C2025;
                this.Bezeichnung = this.BetonKlasse.ToString();
                hinweisListe.Add(hinweisMin);
            }
        }

        #region static

        /// <summary>
        /// Gibt den Bestzulässigen (geringsten) Beton von zweien zurück.
        /// </summary>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <returns></returns>
        public static Beton Minimum(Beton b1, Beton b2)
        {
            // A null on either side returns the other one, so null only comes back when both are
            // null.
            if (b1 == null && b2 == null)
            {
                return null;
            }
            if (b1 == null)
            {
                return b2;
            }
            if (b2 == null)
            {
                return b1;
            }

            // The comparison is by Fck alone. When the values are equal, b1 is returned.
            return b1.Fck > b2.Fck ? b2 : b1;
        }

        /// <summary>
        /// Gibt den höheren von zweien zurück, nimmt den ersten bei gleicher Festigkeit (Fck-wert setzt)
        /// </summary>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <returns></returns>
        public static Beton Maximum(Beton b1, Beton b2)
        {
            // Unlike Minimum, this method has no null handling, so a null argument throws
            // NullReferenceException.
            return b1.Fck < b2.Fck ? b2 : b1;
        }

        #endregion
        

        #endregion methods
    }
}
