/*
 * Builds a flat record of integer choice indexes and double or integer input values, either from
 * the dialog's combo boxes and text boxes or from an existing calculation object, and turns that
 * record into a JSON string and back. Dialog text passes through the two parse helpers at the end,
 * so text that cannot be parsed becomes 0 instead of throwing. The calculation path maps enums and
 * booleans onto the same index numbering the dialog uses. Neither path depends on the other, and
 * the JSON methods work on whatever instance they receive.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using TA2;


namespace Ixlavio.Isolink.Forms
{
    /// <summary>
    /// Each member is a public field marked as a data member without a Name, so its JSON key is the
    /// field name itself and renaming a field changes the stored format.
    /// </summary>
    [DataContract]
    public class DtoGui
    {
        /// <summary>
        /// Regulation choice index: the calculation constructor maps Zulassung to 0, International
        /// to 1 and InternationalFachwerk to 2.
        /// </summary>
        [DataMember]
        public int RegulationType;
        [DataMember]
        public int SupportType;
        [DataMember]
        public int AnchorType;
        /// <summary>
        /// Only the dialog constructor sets this. From a calculation it stays at 0.
        /// </summary>
        [DataMember]
        public int SuppressWarnings;

        /// <summary>
        /// The dialog constructor forces both bonding values to 0 whenever AnchorType is not index
        /// 0.
        /// </summary>
        [DataMember]
        public int StrucLayerBonding;
        [DataMember]
        public int CoverLayerBonding;

        [DataMember]
        public double WindSuction;
        [DataMember]
        public double WindPressure;
        [DataMember]
        public double Load;
        [DataMember]
        public double FacadeCladding;
        [DataMember]
        public double DeadLoad;
        [DataMember]
        public double GroundPressure;
        [DataMember]
        public double FreshConcretePressure;
        [DataMember]
        public double TempLinear;
        [DataMember]
        public double TempDifference;
        /// <summary>
        /// Overhang choice index: 0 means the overhang is taken into account, 1 means it is not.
        /// </summary>
        [DataMember]
        public int Overhang;

        /// <summary>
        /// Grid choice index from 0 to 3. The calculation constructor shows the mapping to
        /// RasterTyp.
        /// </summary>
        [DataMember]
        public int DistributionType;
        [DataMember]
        public double AnchorSpacingVert;
        [DataMember]
        public double AnchorSpacingHoriz;
        [DataMember]
        public int FieldsVertical;
        [DataMember]
        public int FieldsHorizontal;
        [DataMember]
        public double BottomEdgeMin;
        [DataMember]
        public double TopEdgeMin;
        [DataMember]
        public double LeftEdgeMin;
        [DataMember]
        public double RightEdgeMin;
        [DataMember]
        public double AxialDiagMin;
        [DataMember]
        public double AxialHorizMin;

        /// <summary>
        /// Every member starts at zero here. The JSON reader fills members without running this
        /// constructor, so keys absent from the JSON also stay zero.
        /// </summary>
        public DtoGui()
        {

        }
        /// <summary>
        /// Copies each combo box SelectedIndex directly and parses each text box through
        /// SafeParseDouble or SafeParseInteger, so an empty or invalid entry is stored as 0.
        /// </summary>
        public DtoGui(IxlavioDialog window)
        {
            RegulationType = window.RegulationTypeCBX.SelectedIndex;
            SuppressWarnings = window.SuppressWarningsCBX.SelectedIndex;
            SupportType = window.SupportTypeCBX.SelectedIndex;
            AnchorType = window.AnchorTypeCBX.SelectedIndex;
            CoverLayerBonding = SafeParseInteger(window.CoverLayerBondingTB.Text);
            StrucLayerBonding = SafeParseInteger(window.StrucLayerBondingTB.Text);

            // Runs after the bonding text has been parsed, so the parsed values are overwritten.
            // For example, AnchorType 1 with "120" typed still gives 0 for both.
            if (AnchorType != 0)
            {
                CoverLayerBonding = 0;
                StrucLayerBonding = 0;
            }


            DistributionType = window.DistributionTypeCBX.SelectedIndex;

            AnchorSpacingHoriz = SafeParseDouble(window.AnchorSpacingHorizontalTB.Text);
            AnchorSpacingVert = SafeParseDouble(window.AnchorSpacingVerticalTB.Text);


            FieldsHorizontal = SafeParseInteger(window.FieldsHorizontalTB.Text);
            FieldsVertical = SafeParseInteger(window.FieldsVerticalTB.Text);
            AxialDiagMin = SafeParseDouble(window.AxialDiagMinTB.Text);
            AxialHorizMin = SafeParseDouble(window.AxialHorizMinTB.Text);
            BottomEdgeMin = SafeParseDouble(window.BottomEdgeMinTB.Text);
            TopEdgeMin = SafeParseDouble(window.TopEdgeMinTB.Text);
            LeftEdgeMin = SafeParseDouble(window.LeftEdgeMinTB.Text);
            RightEdgeMin = SafeParseDouble(window.RightEdgeMinTB.Text);


            DeadLoad = SafeParseDouble(window.DeadLoadTB.Text);
            FacadeCladding = SafeParseDouble(window.FacadeCladdingTB.Text);
            WindPressure = SafeParseDouble(window.WindPressureTB.Text);
            WindSuction = SafeParseDouble(window.WindSuctionTB.Text);
            TempDifference = SafeParseDouble(window.TempDifferenceTB.Text);
            TempLinear = SafeParseDouble(window.TempLinearTB.Text);
            GroundPressure = SafeParseDouble(window.GroundPressureTB.Text);
            FreshConcretePressure = SafeParseDouble(window.FreshConcretePressureTB.Text);
            Load = SafeParseDouble(window.LoadTB.Text);
            Overhang = window.OverhangCBX.SelectedIndex;
            return;
        }

        public DtoGui(CalcMain calculation)
        {
            // Any regulation not listed falls back to index 0, the same index as Zulassung.
            switch (calculation.Norm)
            {
                case TaRegulation.Zulassung:
                    RegulationType = 0;
                    break;
                case TaRegulation.International:
                    RegulationType = 1;
                    break;
                case TaRegulation.InternationalFachwerk:
                    RegulationType = 2;
                    break;
                default:
                    RegulationType = 0;
                    break;
            }

            // The boolean is inverted into an index: a supported wall gives 0 and an unsupported
            // one gives 1.
            SupportType = calculation.Wand.IstGestuetzt ? 0 : 1;
            // Manual embedding depth maps to index 0, in line with the dialog constructor, which
            // keeps bonding depths only for index 0.
            AnchorType = calculation.TaH.EinbindetiefeManuell ? 0 : 1;
            // Both bonding depths are copied whatever AnchorType is, unlike the dialog
            // constructor, which zeroes them for a nonzero index.
            StrucLayerBonding = calculation.Wand.EinbindetiefeTs;
            CoverLayerBonding = calculation.Wand.EinbindetiefeVs;


            WindPressure = calculation.Belastung.Winddruck;
            WindSuction = calculation.Belastung.Windsog;
            TempDifference = calculation.Belastung.Temperaturdifferenz;
            TempLinear = calculation.Belastung.TemperaturdifferenzLinear;
            DeadLoad = calculation.Belastung.Eigengewicht;
            Load = calculation.Belastung.Auflast;
            GroundPressure = calculation.Belastung.Erddruck;
            FreshConcretePressure = calculation.Belastung.Frischbetondruck;
            FacadeCladding = calculation.Belastung.GewichtBekleidung;
            // Inverted in the same way: considering the overhang gives index 0.
            Overhang = calculation.Belastung.AuskragungBeruecksichtigen ? 0 : 1;

            // VorgabeAnker and any unlisted grid share index 0 with AutoExakt, so reading the value
            // back cannot restore VorgabeAnker.
            switch (calculation.Ankerverteilung.PassRaster)
            {
                case RasterTyp.AutoExakt:
                    DistributionType = 0;
                    break;
                case RasterTyp.AutoAngepasst:
                    DistributionType = 1;
                    break;
                case RasterTyp.VorgabeAbstand:
                    DistributionType = 2;
                    break;
                case RasterTyp.VorgabeFelder:
                    DistributionType = 3;
                    break;
                case RasterTyp.VorgabeAnker:
                    DistributionType = 0;
                    break;
                default:
                    DistributionType = 0;
                    break;
            }

            AnchorSpacingHoriz = calculation.Ankerverteilung.Xgd;
            AnchorSpacingVert = calculation.Ankerverteilung.Ygd;

            FieldsHorizontal = calculation.Ankerverteilung.NFelderX;
            FieldsVertical = calculation.Ankerverteilung.NFelderY;
            AxialHorizMin = calculation.Ankerverteilung.MinAbstTaH;
            AxialDiagMin = calculation.Ankerverteilung.MinAbstTaD;
            BottomEdgeMin = calculation.Ankerverteilung.MinYedU;
            LeftEdgeMin = calculation.Ankerverteilung.MinXedL;
            TopEdgeMin = calculation.Ankerverteilung.MinYedO;
            RightEdgeMin = calculation.Ankerverteilung.MinXedR;
        }

        public static DtoGui DefaultValuesFromCalculation()
        {
            // Defaults always come from a fresh calculation under Zulassung, so RegulationType is 0
            // here.
            return new DtoGui(new CalcMain(TaRegulation.Zulassung))
            {
                SuppressWarnings = 0
            };
        }

        public static string SerializeAsJson(DtoGui inDto)
        {

            DataContractJsonSerializerSettings jsonSettings = new DataContractJsonSerializerSettings
            {
                SerializeReadOnlyTypes = true
            };

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(DtoGui),
                jsonSettings);

            byte[] utf8Representation;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The writer is disposed before ToArray runs, so its buffered output is flushed
                // into the stream and the byte array holds the complete JSON.
                using (XmlDictionaryWriter sWriter = JsonReaderWriterFactory.CreateJsonWriter(memoryStream))
                {
                    serializer.WriteObject(sWriter, inDto);
                }

                utf8Representation = memoryStream.ToArray();
            }

            // CreateJsonWriter without an encoding argument writes UTF-8, so decoding as UTF-8
            // gives back the same text.
            return Encoding.UTF8.GetString(utf8Representation, 0, utf8Representation.Length);

        }

        /// <summary>
        /// Malformed JSON makes ReadObject throw, and a null string throws when it is encoded.
        /// Fields whose keys are missing keep 0, and unknown keys are ignored.
        /// </summary>
        public static DtoGui DeserializeMeFromJsonString(string json)
        {

            DataContractJsonSerializerSettings jsonSettings = new DataContractJsonSerializerSettings
            {
                SerializeReadOnlyTypes = true
            };

            DataContractJsonSerializer jsonReader = new DataContractJsonSerializer(typeof(DtoGui),
                jsonSettings);

            DtoGui returnObject;
            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // The as-cast returns null rather than throwing if the read object is not a
                // DtoGui, so callers must handle a null result.
                returnObject = jsonReader.ReadObject(memoryStream) as DtoGui;
            }

            return returnObject;

        }

        /// <summary>
        /// The current culture's decimal separator is read as a dot, so "1,5" typed under a German
        /// culture gives 1.5, and the dot of the invariant text the dialog shows stays a decimal
        /// point. Unparsable or null text gives 0.
        /// </summary>
        public static double SafeParseDouble(string doubleString)
        {
            if (!double.TryParse(doubleString?.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."), System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out double returnValue))
            {
                returnValue = 0;
            }
            return returnValue;
        }

        public static int SafeParseInteger(string intString)
        {
            // Unlike SafeParseDouble, no culture separator is replaced here. Under
            // NumberStyles.Any with the invariant culture, "2.0" gives 2, but "2.5" fails because
            // its fractional part is not zero and so gives 0.
            if (!int.TryParse(intString, System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out int returnValue))
            {
                returnValue = 0;
            }
            return returnValue;
        }
    }
}
