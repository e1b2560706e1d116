namespace Ixlavio.Isolink.Planbar {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixlavio.Isolink.Planbar.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler gefunden. Keine Ergebnisse verfügbar {0} ähnelt.
        /// </summary>
        internal static string I_002 {
            get {
                return ResourceManager.GetString("I-002", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error found. Not available results {0} ähnelt.
        /// </summary>
        internal static string I_003 {
            get {
                return ResourceManager.GetString("I-003", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verschiebung quer. {0} ähnelt.
        /// </summary>
        internal static string I_004 {
            get {
                return ResourceManager.GetString("I-004", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transverse displacement. {0} ähnelt.
        /// </summary>
        internal static string I_005 {
            get {
                return ResourceManager.GetString("I-005", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übernehmen {0} ähnelt.
        /// </summary>
        internal static string I_006 {
            get {
                return ResourceManager.GetString("I-006", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Apply {0} ähnelt.
        /// </summary>
        internal static string I_007 {
            get {
                return ResourceManager.GetString("I-007", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen {0} ähnelt.
        /// </summary>
        internal static string I_008 {
            get {
                return ResourceManager.GetString("I-008", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Settings {0} ähnelt.
        /// </summary>
        internal static string I_009 {
            get {
                return ResourceManager.GetString("I-009", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wandaufbau{0} Randbedingungen{0} ähnelt.
        /// </summary>
        internal static string I_010 {
            get {
                return ResourceManager.GetString("I-010", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Panel Constructive{0} Conditions{0} ähnelt.
        /// </summary>
        internal static string I_011 {
            get {
                return ResourceManager.GetString("I-011", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Montagewiderstand {0} ähnelt.
        /// </summary>
        internal static string I_012 {
            get {
                return ResourceManager.GetString("I-012", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Montagewiderstand {0} ähnelt.
        /// </summary>
        internal static string I_013 {
            get {
                return ResourceManager.GetString("I-013", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standard-Einbindetiefe{0} ähnelt.
        /// </summary>
        internal static string I_014 {
            get {
                return ResourceManager.GetString("I-014", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standard embedment depth{0} ähnelt.
        /// </summary>
        internal static string I_015 {
            get {
                return ResourceManager.GetString("I-015", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ETA-Zulassung {0} ähnelt.
        /// </summary>
        internal static string I_016 {
            get {
                return ResourceManager.GetString("I-016", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ETA-approval {0} ähnelt.
        /// </summary>
        internal static string I_017 {
            get {
                return ResourceManager.GetString("I-017", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ETA-Bemessung {0} ähnelt.
        /// </summary>
        internal static string I_018 {
            get {
                return ResourceManager.GetString("I-018", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ETA dimensioning {0} ähnelt.
        /// </summary>
        internal static string I_019 {
            get {
                return ResourceManager.GetString("I-019", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ETA-Bonus {0} ähnelt.
        /// </summary>
        internal static string I_020 {
            get {
                return ResourceManager.GetString("I-020", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ETA-bonus {0} ähnelt.
        /// </summary>
        internal static string I_021 {
            get {
                return ResourceManager.GetString("I-021", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gültig für den folgenden Abmessungen (Wärmedämmplatte) {0} PS 300 AB 35 Höhe {0} Höhe 200 mm ähnelt.
        /// </summary>
        internal static string I_022 {
            get {
                return ResourceManager.GetString("I-022", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Valid for the following dimensions (Insulation)  {0}PS 300 AB 35 height {0} height 200 mm ähnelt.
        /// </summary>
        internal static string I_023 {
            get {
                return ResourceManager.GetString("I-023", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Isolink THA 10 / THM 10 - I {0} 4 Anker erforderlich ähnelt.
        /// </summary>
        internal static string I_024 {
            get {
                return ResourceManager.GetString("I-024", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Isolink THA 10 / THM 10 - I {0} 4 required Anchor ähnelt.
        /// </summary>
        internal static string I_025 {
            get {
                return ResourceManager.GetString("I-025", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Isolink THA 10 / THM 10 - II {0} 4 Anker erforderlich ähnelt.
        /// </summary>
        internal static string I_026 {
            get {
                return ResourceManager.GetString("I-026", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Isolink THA 10 / THM 10 - II {0} 4 required Anchor ähnelt.
        /// </summary>
        internal static string I_027 {
            get {
                return ResourceManager.GetString("I-027", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beliebige TA Inserts {0} ähnelt.
        /// </summary>
        internal static string I_028 {
            get {
                return ResourceManager.GetString("I-028", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Any TA Inserts {0} ähnelt.
        /// </summary>
        internal static string I_029 {
            get {
                return ResourceManager.GetString("I-029", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sowohl die einstellbare Winkelausgleichsfolie wird {0} folgende für die Montage verwendet: {0} 0 ° bis +20 ° Differenzwinkel {0} Nivellierung Schraube gelöst{0}{0} -20 ° bis 0 ° {0} +20 ° bis 0 ° Differenzwinkel Schraube nachgestellt ähnelt.
        /// </summary>
        internal static string I_030 {
            get {
                return ResourceManager.GetString("I-030", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Either the adjustable angular compensation strip is {0} used in the assembly as follows: {0} 0° to +20° angular difference {0} loosen the levelling screw{0}{0} -20° to 0° {0} +20° to 0° angular difference tighten the Screw ähnelt.
        /// </summary>
        internal static string I_031 {
            get {
                return ResourceManager.GetString("I-031", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_063 {
            get {
                return ResourceManager.GetString("I-063", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_064 {
            get {
                return ResourceManager.GetString("I-064", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_065 {
            get {
                return ResourceManager.GetString("I-065", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_066 {
            get {
                return ResourceManager.GetString("I-066", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_067 {
            get {
                return ResourceManager.GetString("I-067", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_068 {
            get {
                return ResourceManager.GetString("I-068", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_069 {
            get {
                return ResourceManager.GetString("I-069", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_070 {
            get {
                return ResourceManager.GetString("I-070", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_071 {
            get {
                return ResourceManager.GetString("I-071", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_072 {
            get {
                return ResourceManager.GetString("I-072", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_073 {
            get {
                return ResourceManager.GetString("I-073", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_074 {
            get {
                return ResourceManager.GetString("I-074", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_075 {
            get {
                return ResourceManager.GetString("I-075", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_076 {
            get {
                return ResourceManager.GetString("I-076", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_078 {
            get {
                return ResourceManager.GetString("I-078", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_081 {
            get {
                return ResourceManager.GetString("I-081", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_088 {
            get {
                return ResourceManager.GetString("I-088", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_089 {
            get {
                return ResourceManager.GetString("I-089", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_090 {
            get {
                return ResourceManager.GetString("I-090", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_091 {
            get {
                return ResourceManager.GetString("I-091", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_092 {
            get {
                return ResourceManager.GetString("I-092", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_093 {
            get {
                return ResourceManager.GetString("I-093", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_094 {
            get {
                return ResourceManager.GetString("I-094", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_095 {
            get {
                return ResourceManager.GetString("I-095", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_096 {
            get {
                return ResourceManager.GetString("I-096", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_097 {
            get {
                return ResourceManager.GetString("I-097", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_098 {
            get {
                return ResourceManager.GetString("I-098", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_099 {
            get {
                return ResourceManager.GetString("I-099", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string I_100 {
            get {
                return ResourceManager.GetString("I-100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bemessung THA/THM - Ergebnisse{0} ähnelt.
        /// </summary>
        internal static string O_001 {
            get {
                return ResourceManager.GetString("O-001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Betonwand nach EN 1992-1-1 / EC2{0} ähnelt.
        /// </summary>
        internal static string O_032 {
            get {
                return ResourceManager.GetString("O-032", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Concrete wall to EN 1992-1-1 / EC2{0} ähnelt.
        /// </summary>
        internal static string O_033 {
            get {
                return ResourceManager.GetString("O-033", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einbindetiefe{0} ähnelt.
        /// </summary>
        internal static string O_034 {
            get {
                return ResourceManager.GetString("O-034", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Embedment depth{0} ähnelt.
        /// </summary>
        internal static string O_035 {
            get {
                return ResourceManager.GetString("O-035", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die bei h{0} ähnelt.
        /// </summary>
        internal static string O_036 {
            get {
                return ResourceManager.GetString("O-036", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die von h {0} ähnelt.
        /// </summary>
        internal static string O_037 {
            get {
                return ResourceManager.GetString("O-037", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die auf{0} ähnelt.
        /// </summary>
        internal static string O_038 {
            get {
                return ResourceManager.GetString("O-038", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die At{0} ähnelt.
        /// </summary>
        internal static string O_039 {
            get {
                return ResourceManager.GetString("O-039", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Betonfestigkeit{0} ähnelt.
        /// </summary>
        internal static string O_040 {
            get {
                return ResourceManager.GetString("O-040", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Concrete class{0} ähnelt.
        /// </summary>
        internal static string O_041 {
            get {
                return ResourceManager.GetString("O-041", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Montagewiderstand{0} ähnelt.
        /// </summary>
        internal static string O_042 {
            get {
                return ResourceManager.GetString("O-042", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Montagewiderstand{0} ähnelt.
        /// </summary>
        internal static string O_043 {
            get {
                return ResourceManager.GetString("O-043", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Widerstand der einzelnen Anker{0} ähnelt.
        /// </summary>
        internal static string O_044 {
            get {
                return ResourceManager.GetString("O-044", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Resistance of each individual anchor{0} ähnelt.
        /// </summary>
        internal static string O_045 {
            get {
                return ResourceManager.GetString("O-045", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Montagewiderstand{0} ähnelt.
        /// </summary>
        internal static string O_046 {
            get {
                return ResourceManager.GetString("O-046", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Montagewiderstand{0} ähnelt.
        /// </summary>
        internal static string O_047 {
            get {
                return ResourceManager.GetString("O-047", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Typ Net{0} ähnelt.
        /// </summary>
        internal static string O_048 {
            get {
                return ResourceManager.GetString("O-048", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Net type{0} ähnelt.
        /// </summary>
        internal static string O_049 {
            get {
                return ResourceManager.GetString("O-049", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler der Anker - XEd{0} ähnelt.
        /// </summary>
        internal static string O_050 {
            get {
                return ResourceManager.GetString("O-050", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anchors error - XEd{0} ähnelt.
        /// </summary>
        internal static string O_051 {
            get {
                return ResourceManager.GetString("O-051", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufnehmbare Last Versorgungskapazität{0} ähnelt.
        /// </summary>
        internal static string O_052 {
            get {
                return ResourceManager.GetString("O-052", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allowable Load provision capacity{0} ähnelt.
        /// </summary>
        internal static string O_053 {
            get {
                return ResourceManager.GetString("O-053", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bedingung für nicht konstruktiven Streß{0} ähnelt.
        /// </summary>
        internal static string O_054 {
            get {
                return ResourceManager.GetString("O-054", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Condition is not met Construction stress{0} ähnelt.
        /// </summary>
        internal static string O_055 {
            get {
                return ResourceManager.GetString("O-055", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GLZ © ähnelt.
        /// </summary>
        internal static string O_056 {
            get {
                return ResourceManager.GetString("O-056", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GLZ © ähnelt.
        /// </summary>
        internal static string O_057 {
            get {
                return ResourceManager.GetString("O-057", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nachweis ohne GLZ © ähnelt.
        /// </summary>
        internal static string O_058 {
            get {
                return ResourceManager.GetString("O-058", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Without GLZ © ähnelt.
        /// </summary>
        internal static string O_059 {
            get {
                return ResourceManager.GetString("O-059", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Isolink THA 10 / THM 10 - I{0}{0} ähnelt.
        /// </summary>
        internal static string O_060 {
            get {
                return ResourceManager.GetString("O-060", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Isolink THA 10 / THM 10 - I{0}{0} ähnelt.
        /// </summary>
        internal static string O_061 {
            get {
                return ResourceManager.GetString("O-061", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Isolink THA 10 / THM 10 - II{0}{0} ähnelt.
        /// </summary>
        internal static string O_062 {
            get {
                return ResourceManager.GetString("O-062", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_077 {
            get {
                return ResourceManager.GetString("O-077", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_079 {
            get {
                return ResourceManager.GetString("O-079", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_080 {
            get {
                return ResourceManager.GetString("O-080", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_082 {
            get {
                return ResourceManager.GetString("O-082", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_083 {
            get {
                return ResourceManager.GetString("O-083", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_084 {
            get {
                return ResourceManager.GetString("O-084", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_085 {
            get {
                return ResourceManager.GetString("O-085", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_086 {
            get {
                return ResourceManager.GetString("O-086", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_087 {
            get {
                return ResourceManager.GetString("O-087", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sudas{0} ähnelt.
        /// </summary>
        internal static string O_088 {
            get {
                return ResourceManager.GetString("O-088", resourceCulture);
            }
        }
    }
}
