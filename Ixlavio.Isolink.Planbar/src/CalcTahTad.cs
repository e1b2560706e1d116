/*
 * Moves the values of a DtoGui into the settings of the TA2.CalcMain object kept in Bemessung.
 * ReceiveInputsFrom turns integer selector codes into TA2 enum values and flags, using a fixed
 * fallback for unknown codes. Load values and anchor distribution distances are copied as given.
 * error_List starts empty.
 */
using System;

using System.Windows.Forms;

using TA2;
using Ixlavio.Isolink.Forms;

namespace Ixlavio.Isolink.Planbar {
    public class CalcTahTad {
        /// <summary>
        /// Created once per instance, so repeated ReceiveInputsFrom calls overwrite settings on the
        /// same calculation object instead of starting a fresh one.
        /// </summary>
        internal CalcMain Bemessung = new TA2.CalcMain();
        public System.Collections.Generic.List<string> error_List { get; set; } = new System.Collections.Generic.List<string>();

        public CalcTahTad() {
        }

        /// <summary>
        /// Only writes settings; it runs no calculation and does no range checks, so zero or
        /// negative inputs pass through unchanged.
        /// </summary>
        internal void ReceiveInputsFrom(DtoGui dto) {

            // ****************
            // Project Settings
            // Norm
            switch (dto.RegulationType) {
                case 0: // ETA Zulassung
                    Bemessung.Norm = TA2.TaRegulation.Zulassung;
                    break;
                case 1: // ETA Bemessung
                    Bemessung.Norm = TA2.TaRegulation.International;
                    break;
                case 2: // ETA Günstig
                    Bemessung.Norm = TA2.TaRegulation.InternationalFachwerk;
                    break;
                default: // ETA Zulassung
                    Bemessung.Norm = TA2.TaRegulation.Zulassung;
                    break;
            }
            // Tragkonsole
            Bemessung.Wand.IstGestuetzt = dto.SupportType == 0; // sonst False = 1
            // Type of Anchor
            switch (dto.AnchorType) {
                case 0: // Isolink® THA10/THM10 I
                    Bemessung.TaH.EinbindetiefeManuell = true;
                    Bemessung.Wand.EinbindetiefeTs = dto.StrucLayerBonding;
                    Bemessung.Wand.EinbindetiefeVs = dto.CoverLayerBonding;
                    break;
                case 1: // Isolink® THA10/THM10 II
                    Bemessung.TaH.EinbindetiefeManuell = false;
                    Bemessung.Wand.EinbindetiefeTs = 0;
                    Bemessung.Wand.EinbindetiefeVs = 0;
                    break;
                default: // Isolink® THA10/THM10 II
                    Bemessung.TaH.EinbindetiefeManuell = false;
                    Bemessung.Wand.EinbindetiefeTs = 0;
                    Bemessung.Wand.EinbindetiefeVs = 0;
                    break;
            }

            // ***** Panel Action *****
            // ***********************
            Bemessung.Belastung.Winddruck = dto.WindPressure;
            Bemessung.Belastung.Windsog = dto.WindSuction;
            Bemessung.Belastung.Temperaturdifferenz = dto.TempDifference;
            Bemessung.Belastung.TemperaturdifferenzLinear = dto.TempLinear;
            Bemessung.Belastung.Eigengewicht = dto.DeadLoad;
            Bemessung.Belastung.Auflast = dto.Load;
            Bemessung.Belastung.Erddruck = dto.GroundPressure;
            Bemessung.Belastung.Frischbetondruck = dto.FreshConcretePressure;
            Bemessung.Belastung.GewichtBekleidung = dto.FacadeCladding;
            // An Overhang of 0 enables the overhang option; any nonzero value disables it.
            Bemessung.Belastung.AuskragungBeruecksichtigen = dto.Overhang == 0; // .Overhang == 0 => "alle Anker außerhalb der Auskragung" eingestellt

            // ***** Distribution *****
            // ***********************
            switch (dto.DistributionType) {
                case 0: // GP AUTO
                    Bemessung.Ankerverteilung.PassRaster = TA2.RasterTyp.AutoExakt;
                    break;
                case 1: // CUSTOM QUAD
                    Bemessung.Ankerverteilung.PassRaster = TA2.RasterTyp.AutoAngepasst;
                    break;
                case 2: // CUSTOM RING
                    Bemessung.Ankerverteilung.PassRaster = TA2.RasterTyp.VorgabeAbstand;
                    break;
                case 3: // CUSTOM RING VARIABLE
                    Bemessung.Ankerverteilung.PassRaster = TA2.RasterTyp.VorgabeFelder;
                    break;
                default: // GP AUTO
                    Bemessung.Ankerverteilung.PassRaster = TA2.RasterTyp.AutoExakt;
                    break;
            }
            // Spacings, field counts and minimum distances are copied for every raster type,
            // including ones that may not use them.
            Bemessung.Ankerverteilung.Xgd = dto.AnchorSpacingHoriz;
            Bemessung.Ankerverteilung.Ygd = dto.AnchorSpacingVert;
            Bemessung.Ankerverteilung.NFelderX = dto.FieldsHorizontal;
            Bemessung.Ankerverteilung.NFelderY = dto.FieldsVertical;
            Bemessung.Ankerverteilung.MinAbstTaH = dto.AxialHorizMin;
            Bemessung.Ankerverteilung.MinAbstTaD = dto.AxialDiagMin;
            Bemessung.Ankerverteilung.MinYedU = dto.BottomEdgeMin;
            Bemessung.Ankerverteilung.MinXedL = dto.LeftEdgeMin;
            Bemessung.Ankerverteilung.MinYedO = dto.TopEdgeMin;
            Bemessung.Ankerverteilung.MinXedR = dto.RightEdgeMin;
        }
    }
}
