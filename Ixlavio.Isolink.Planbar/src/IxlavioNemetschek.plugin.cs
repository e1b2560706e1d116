/*
 * Bridges a precast-element host and the anchor design engine. Calculation reads one wall
 * element's layers and stored settings into the shared Calc object, designs each outline of the
 * facing shell in turn, and writes anchor positions, lengths, labels, messages and refreshed
 * settings back onto the element. GUI gathers the stored settings of several elements into DTOs
 * and shows one dialog. Values common to all elements are prefilled there and differing ones are
 * left blank. It then copies back only what the user filled in. Settings travel as JSON text in
 * each element's GUI_String, and most messages are kept as resource codes until they are turned
 * into text for Error_Strings.
 */
using Ixlavio.Common.Geometrie;
using TA2;
using Ixlavio.Isolink.Forms;
using Nemetschek.NemAll_PrecastUtility_API;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using System.Globalization;
using System.Threading;
using Strings = Ixlavio.Isolink.Planbar.Strings;
using System.Windows.Forms;

namespace Ixlavio.Isolink.Planbar
{
    /// <summary>
    /// Results leave the class only through the element attributes passed by reference. GUI does
    /// not use the Calc object.
    /// </summary>
    public class IxlavioNemetscheck
    {
        /// <summary>
        /// Reused by every Calculation call. error_List is replaced at the start of each call, and
        /// Bemessung is refilled by ReceiveInputsFrom and by the layer values set afterwards.
        /// </summary>
        public CalcTahTad Calc = new CalcTahTad();

        /// <summary>
        /// Runs a design only when several conditions hold. The horizontal connection description
        /// must name one of the two accepted anchor families, and the element must be a precast or
        /// monolithic wall with at least three layers. A bearing layer must also follow the one
        /// used as facing shell. Each early exit writes the collected messages to Error_Strings and
        /// leaves GUI_String unchanged.
        /// </summary>
        public void Calculation(ref INmPrecastElementAttributes nemElement)
        {
            // A fresh list per call, so messages from an earlier element never carry over into
            // this one.
            Calc.error_List = new List<string>();
            // This exit reports only I-016 and leaves the layer results as they were.
            if (!nemElement.HorizontalConnectionDescription.Contains("TA-H") && !nemElement.HorizontalConnectionDescription.Contains("C-"))
            {
                Calc.error_List.Add(Strings.ResourceManager.GetString("I-016"));
                nemElement.Error_Strings = Calc.error_List.ToArray();
                return;
            }

            var indexStratum = -1;        //Sonderschicht mit geringer Bedeutung (weich, rissanfänlich) -> keine statische Funktion (Dampfsperre, Auftragsschichten, Sonnenschutz, ...)
            var indexOuterLayer = -1;     //äußere Schicht -> Vorsatzschale / Bekleidung
            var indexThermalInsulation = -1; //Wärmedämmung
            var indexSupportLayer = -1;   //innere tragende Schale

            // An unreadable GUI_String does not stop the design. Default values are used, warnings
            // are reported, and the run continues.
            DtoGui dataFromGui;
            try
            {
                dataFromGui = DtoGui.DeserializeMeFromJsonString(nemElement.GUI_String);
            }
            catch (Exception)
            {
                dataFromGui = DtoGui.DefaultValuesFromCalculation();

                // Settings text that holds both markers gets the extra I-023 warning in addition
                // to I-063.
                if (nemElement.GUI_String.Contains("#Norm=") && nemElement.GUI_String.Contains("#PassRaster="))
                {
                    Calc.Bemessung.EingabeWarnListe.Add(Strings.ResourceManager.GetString("I-023"));
                }
            
                Calc.Bemessung.EingabeWarnListe.Add(Strings.ResourceManager.GetString("I-063"));
                // These entries are already resource texts. Codes added to the same lists later
                // are looked up through the resource manager before being copied.
                Calc.error_List.AddRange(Calc.Bemessung.EingabeWarnListe);
                nemElement.Error_Strings = Calc.error_List.ToArray();
            }

            // Must run before the layer values below, which are written into the same Bemessung
            // object afterwards.
            Calc.ReceiveInputsFrom(dataFromGui);

            // && binds tighter than ||. So this rejects any element that is neither wall type, and
            // also any wall with fewer than three layers.
            if (nemElement.PrecastElementType != NmPrecastElementType.NmPETPrecastWall && nemElement.PrecastElementType != NmPrecastElementType.NmPETMonoliteWall || nemElement.IPrecastLayers.Length < 3)
            {
                Calc.Bemessung.EingabeFehlerListe.Add(Strings.ResourceManager.GetString("I-023"));
                // indexOuterLayer is still -1 here, so this call returns without touching the
                // layers.
                ResetResults(ref nemElement, indexOuterLayer);
                Calc.error_List.AddRange(Calc.Bemessung.EingabeFehlerListe);
                nemElement.Error_Strings = Calc.error_List.ToArray();
                return;
            }

            // Only the first auxiliary layer is taken as the extra stratum. Its weight per area is
            // applied as cladding load inside the outline loop.
            if (nemElement.SupplementaryLayer)
            {
                for (var i = 0; i < nemElement.IPrecastLayers.Length; i++)
                {
                    if (nemElement.IPrecastLayers[i].MaterialType == NmPrecastLayerMaterialType.NmLMAuxiliary)
                    {
                        indexStratum = i;
                        break;
                    }
                }
            }

            // GetIndexOuterLayer returns the first bearing layer, and that layer is treated as the
            // facing shell. Its thickness is rounded to a whole number, e.g. 69.6 becomes 70.
            indexOuterLayer = GetIndexOuterLayer(nemElement.IPrecastLayers);
            Calc.Bemessung.Wand.DickeVorsatz = (int)Math.Round(nemElement.IPrecastLayers[indexOuterLayer].ThicknessOfLayer);
         
            // Maps the characteristic strength to the class whose lower bound it reaches. For
            // example, f_ck 32 lies in [30, 35) and gives C3037. Values below 20 keep the default
            // Beton(), and every value of 50 or more gives C5060.
            var betonVorsatz = new Beton();
            var fckVorsatz = nemElement.IPrecastLayers[indexOuterLayer].f_ck;
            if (fckVorsatz >= 20 && fckVorsatz < 25) betonVorsatz = new Beton(Concrete.C2025);
            if (fckVorsatz >= 25 && fckVorsatz < 30) betonVorsatz = new Beton(Concrete.C2530);
            if (fckVorsatz >= 30 && fckVorsatz < 35) betonVorsatz = new Beton(Concrete.C3037);
            if (fckVorsatz >= 35 && fckVorsatz < 40) betonVorsatz = new Beton(Concrete.C3545);
            if (fckVorsatz >= 40 && fckVorsatz < 45) betonVorsatz = new Beton(Concrete.C4050);
            if (fckVorsatz >= 45 && fckVorsatz < 50) betonVorsatz = new Beton(Concrete.C4555);
            if (fckVorsatz >= 50) betonVorsatz = new Beton(Concrete.C5060);
            Calc.Bemessung.Wand.BetonVorsatz = betonVorsatz;
            Calc.Bemessung.Belastung.Eigengewicht = nemElement.IPrecastLayers[indexOuterLayer].SpecificDensity;
            // Every support type other than cantilever counts as supported.
            Calc.Bemessung.Wand.IstGestuetzt = nemElement.OuterLayerSupportType != NmOuterLayerSupportType.NmOLSTCantilever;

            // The first thermal insulation layer supplies the insulation thickness. It is used
            // both in the design and for shifting the inclined anchor positions after each
            // outline.
            for (var i = 0; i < nemElement.IPrecastLayers.Length; i++)
            {
                if (nemElement.IPrecastLayers[i].MaterialType == NmPrecastLayerMaterialType.NmLMThermalInsulation)
                {
                    indexThermalInsulation = i;
                    break;
                }
            }
            Calc.Bemessung.Wand.DickeDaemmung = (int)Math.Round(nemElement.IPrecastLayers[indexThermalInsulation].ThicknessOfLayer);
            
            // Sandwich defaults: no in-situ layer and a C2025 class. They are overwritten only for
            // a monolithic wall that has an in-situ concrete layer.
            Calc.Bemessung.Wand.DickeOrtbeton = 0;
            Calc.Bemessung.Wand.IstSandwich = true;
            Calc.Bemessung.Wand.BetonOrtbeton = new Beton(Concrete.C2025);
            

            if (nemElement.PrecastElementType == NmPrecastElementType.NmPETMonoliteWall && nemElement.InSituConcreteLayer)
            {
                Calc.Bemessung.Wand.IstSandwich = false;

                // Takes the first on-site concrete layer and maps its strength like the facing
                // shell's. If none is found, IstSandwich is still false and the in-situ thickness
                // stays zero.
                for (var i = 0; i < nemElement.IPrecastLayers.Length; i++)
                {
                    if (nemElement.IPrecastLayers[i].MaterialType == NmPrecastLayerMaterialType.NmLMOnSiteConcrete)
                    {
                        var indexInSituConcrete = i;
                        Calc.Bemessung.Wand.DickeOrtbeton = (int)Math.Round(nemElement.IPrecastLayers[indexInSituConcrete].ThicknessOfLayer);

                        var betonOrtbeton = new Beton();
                        var fckOrtbeton = nemElement.IPrecastLayers[indexInSituConcrete].f_ck;
                        if (fckOrtbeton >= 20 && fckOrtbeton < 25) betonOrtbeton = new Beton(Concrete.C2025);
                        if (fckOrtbeton >= 25 && fckOrtbeton < 30) betonOrtbeton = new Beton(Concrete.C2530);
                        if (fckOrtbeton >= 30 && fckOrtbeton < 35) betonOrtbeton = new Beton(Concrete.C3037);
                        if (fckOrtbeton >= 35 && fckOrtbeton < 40) betonOrtbeton = new Beton(Concrete.C3545);
                        if (fckOrtbeton >= 40 && fckOrtbeton < 45) betonOrtbeton = new Beton(Concrete.C4050);
                        if (fckOrtbeton >= 45 && fckOrtbeton < 50) betonOrtbeton = new Beton(Concrete.C4555);
                        if (fckOrtbeton >= 50) betonOrtbeton = new Beton(Concrete.C5060);
                        Calc.Bemessung.Wand.BetonOrtbeton = betonOrtbeton;
                        break;
                    }
                }

                // A manually given embedment depth is extended by the in-situ thickness, e.g. 60
                // plus a 150 thick in-situ layer gives 210.
                if (Calc.Bemessung.TaH.EinbindetiefeManuell)
                {
                    Calc.Bemessung.Wand.EinbindetiefeTs += Calc.Bemessung.Wand.DickeOrtbeton;
                }

            }

            // There is no break, so the last bearing layer after the facing shell becomes the
            // supporting layer. A wall whose only bearing layer is the facing shell keeps -1 and
            // ends with I-006 below.
            for (var i = indexOuterLayer + 1; i < nemElement.IPrecastLayers.Length; i++)
            {
                if (nemElement.IPrecastLayers[i].MaterialType == NmPrecastLayerMaterialType.NmLMBearing)
                {
                    indexSupportLayer = i;
                }
            }

            // Only one supporting layer geometry is accepted. A missing or split bearing layer
            // stops the calculation with I-006.
            if (indexSupportLayer < 0 || nemElement.IPrecastLayers[indexSupportLayer].GeometryOfLayer.Length > 1)
            {
                Calc.Bemessung.EingabeFehlerListe.Add(Strings.ResourceManager.GetString("I-006"));
                ResetResults(ref nemElement, indexOuterLayer);
                Calc.error_List.AddRange(Calc.Bemessung.EingabeFehlerListe);
                nemElement.Error_Strings = Calc.error_List.ToArray();
                return;
            }

            // Same strength-to-class mapping as for the facing shell.
            var betonTrag = new Beton();
            var fckTrag = nemElement.IPrecastLayers[indexSupportLayer].f_ck;
            if (fckTrag >= 20 && fckTrag < 25) betonTrag = new Beton(Concrete.C2025);
            if (fckTrag >= 25 && fckTrag < 30) betonTrag = new Beton(Concrete.C2530);
            if (fckTrag >= 30 && fckTrag < 35) betonTrag = new Beton(Concrete.C3037);
            if (fckTrag >= 35 && fckTrag < 40) betonTrag = new Beton(Concrete.C3545);
            if (fckTrag >= 40 && fckTrag < 45) betonTrag = new Beton(Concrete.C4050);
            if (fckTrag >= 45 && fckTrag < 50) betonTrag = new Beton(Concrete.C4555);
            if (fckTrag >= 50) betonTrag = new Beton(Concrete.C5060);
            Calc.Bemessung.Wand.BetonTrag = betonTrag;

            Calc.Bemessung.Wand.DickeTragFt = (int)Math.Round(nemElement.IPrecastLayers[indexSupportLayer].ThicknessOfLayer);

            // The supporting layer is built once from its single outline. The facing shell may
            // have several outlines, and each is designed separately in the loop below against
            // this same supporting polygon.
            Calc.Bemessung.TragSchichtPoly = AdoptGeometryByLayer(nemElement.IPrecastLayers[indexSupportLayer], 0);
            var nGeometries = nemElement.IPrecastLayers[indexOuterLayer].GeometryOfLayer.Length;

            var allTHPositions = new List<PunktS>();
            var allTDPositions = new List<PunktS>();

            // For each facing outline, the loop builds the polygon, runs the input check and the
            // design, and then collects the anchor positions. A failure in one outline skips only
            // that outline.
            for (var i = 0; i < nGeometries; i++)
            {
                Calc.Bemessung.VorsatzSchichtPoly = AdoptGeometryByLayer(nemElement.IPrecastLayers[indexOuterLayer], i);
                // Cladding load is density times thickness of the extra stratum, e.g. 20 times
                // 0.05 gives 1.0. The values are the same for every outline.
                if (indexStratum > -1)
                {
                    Calc.Bemessung.Belastung.GewichtBekleidung = nemElement.IPrecastLayers[indexStratum].SpecificDensity *
                                                                 nemElement.IPrecastLayers[indexStratum].ThicknessOfLayer;
                }

                try
                {
                    Calc.Bemessung.EingabenCheck(false);
                
                    // Input errors skip the design and the anchor positions of this outline only.
                    // The loop goes on with the next outline.
                    if (Calc.Bemessung.EingabeFehlerListe.Count > 0)
                    {
                        Calc.error_List.AddRange(Calc.Bemessung.EingabeFehlerListe.Select(meldung => Strings.ResourceManager.GetString(meldung)));
                        continue; 
                    }

                    // With warnings suppressed, both warning lists are emptied before the input
                    // warnings are copied, so none reach Error_Strings.
                    if (dataFromGui.SuppressWarnings == 1)
                    {
                        Calc.Bemessung.EingabeWarnListe.Clear();
                        Calc.Bemessung.AusgabeWarnListe.Clear();
                    }
                    Calc.error_List.AddRange(Calc.Bemessung.EingabeWarnListe.Select(meldung => Strings.ResourceManager.GetString(meldung)));

                    Calc.Bemessung.Berechnen();
                }
                catch (Exception)
                {
                    // If the design of one geometry throws, I-002 is reported, the written results
                    // are cleared and the loop moves on. The code in the output errors keeps the
                    // failed results from being written after the loop. Anchor points already
                    // collected from earlier geometries remain in the lists.
                    Calc.Bemessung.AusgabeFehlerListe.Add("I-002");
                    Calc.error_List.Add(Strings.ResourceManager.GetString("I-002"));
                    ResetResults(ref nemElement, indexOuterLayer);
                    continue;
                }
                // Compares the grid the engine used with the one requested in the settings. A
                // spacing that differs by more than PunktS.Toleranz in either direction adds
                // O-032, and a different field count in either direction adds O-079. Other raster
                // types are not compared.
                switch (Calc.Bemessung.Ankerverteilung.PassRaster)
                {
                    case RasterTyp.VorgabeAbstand:
                        if (Math.Abs(dataFromGui.AnchorSpacingHoriz - Calc.Bemessung.Ankerverteilung.Xgd) > PunktS.Toleranz ||
                            Math.Abs(dataFromGui.AnchorSpacingVert - Calc.Bemessung.Ankerverteilung.Ygd) > PunktS.Toleranz)
                        {
                            Calc.Bemessung.AusgabeWarnListe.Add("O-032");
                        }

                        break;
                    case RasterTyp.VorgabeFelder:
                        if (dataFromGui.FieldsHorizontal != Calc.Bemessung.Ankerverteilung.NFelderX ||
                            dataFromGui.FieldsVertical != Calc.Bemessung.Ankerverteilung.NFelderY)
                        {
                            Calc.Bemessung.AusgabeWarnListe.Add("O-079");
                        }

                        break;
                }

                // Cleared a second time because O-032 and O-079 are added after the first
                // clearing.
                if (dataFromGui.SuppressWarnings == 1)
                {
                    Calc.Bemessung.EingabeWarnListe.Clear();
                    Calc.Bemessung.AusgabeWarnListe.Clear();
                }
                Calc.error_List.AddRange(Calc.Bemessung.AusgabeWarnListe.Select(meldung => Strings.ResourceManager.GetString(meldung)));
                Calc.error_List.AddRange(Calc.Bemessung.AusgabeFehlerListe.Select(meldung => Strings.ResourceManager.GetString(meldung)));

                // Regular and constructive horizontal anchors of this outline are appended to
                // those of earlier outlines. The combined list is then re-sorted with the default
                // ordering of PunktS.
                allTHPositions = allTHPositions.Concat(Calc.Bemessung.TaH.Positionen.Concat(Calc.Bemessung.TaH.PositionenKonstruktiv).ToList()).ToList();
                allTHPositions.Sort();

                // Moves each inclined anchor down in Y by the insulation thickness plus the
                // facing-side bond length, e.g. 100 and 50 lower Y by 150. This changes the point
                // objects held in TaD.Positionen itself.
                foreach (var p in Calc.Bemessung.TaD.Positionen)
                {
                    p.Y -= Calc.Bemessung.Wand.DickeDaemmung + Calc.Bemessung.TaD.VerbundlaengeVs;
                }
                // Inclined positions are appended in outline order and are not sorted.
                allTDPositions = allTDPositions.Concat(Calc.Bemessung.TaD.Positionen).ToList();
            }
           
            // Cover, length and labels come from the last outline designed. Cover is facing
            // thickness minus bond length, e.g. 70 minus 45 gives 25.
            nemElement.IPrecastLayers[indexOuterLayer].HorizontalConnection_ConcreteCover = Calc.Bemessung.Wand.DickeVorsatz - Calc.Bemessung.TaH.VerbundlaengeVs;
            nemElement.IPrecastLayers[indexOuterLayer].HorizontalConnection_Length = Calc.Bemessung.TaH.Laenge;
            nemElement.IPrecastLayers[indexOuterLayer].HorizontalConnection_Points = allTHPositions.ToListPointF();

            // Error_Strings is final here. The reset below touches only the connection fields.
            nemElement.Error_Strings = Calc.error_List.ToArray();
            // The label array holds two fixed labels, the type code, the designation and the
            // length as current-culture text. ResetResults writes the same shape with the last two
            // entries empty.
            nemElement.IPrecastLayers[indexOuterLayer].HorizontalConnection_Strings = new[]{ "Schöck", "Isolink®", "C-H", Calc.Bemessung.TaH.Bezeichnung, Calc.Bemessung.TaH.Laenge.ToString() };

            nemElement.IPrecastLayers[indexOuterLayer].InclinedConnection_ConcreteCover = Calc.Bemessung.Wand.DickeVorsatz - Calc.Bemessung.TaD.VerbundlaengeVs;
            nemElement.IPrecastLayers[indexOuterLayer].InclinedConnection_Length = Calc.Bemessung.TaD.Laenge;
            nemElement.IPrecastLayers[indexOuterLayer].InclinedConnection_Points = allTDPositions.ToListPointF();
            nemElement.IPrecastLayers[indexOuterLayer].InclinedConnection_Strings = new[] { "Schöck", "Isolink®", "C-D", Calc.Bemessung.TaD.Bezeichnung, Calc.Bemessung.TaD.Laenge.ToString() };
            // Any entry in the output error list replaces all connection results written above
            // with the placeholders from ResetResults.
            if (Calc.Bemessung.AusgabeFehlerListe.Count > 0) ResetResults(ref nemElement, indexOuterLayer);

            // The DTO is rebuilt from the design state, so GUI_String reflects the values actually
            // used. The suppress-warnings choice read from the input is then copied back onto it.
            var suppressWarningsValue = dataFromGui.SuppressWarnings;
            dataFromGui = new DtoGui(Calc.Bemessung);
        
            dataFromGui.SuppressWarnings = suppressWarningsValue;
            nemElement.GUI_String = DtoGui.SerializeAsJson(dataFromGui);
        }

        /// <summary>
        /// Edits the stored settings of several elements at once. The array's elements are changed
        /// in place, and nothing is designed here.
        /// </summary>
        public void GUI(ref INmPrecastElementAttributes[] nemElements)
        {
            try
            {
                // The first element's language sets both cultures. If the array is null or empty,
                // or the name is not a valid culture, this throws and German is used instead.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(nemElements[0].AppLanguage);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(nemElements[0].AppLanguage);
            }
            catch (Exception)
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
            }

            var window = new IxlavioDialog();

            var data = new List<DtoGui>(nemElements?.Length ?? 0);
            // With no elements, the dialog shows defaults only, its result is discarded, and
            // nothing is written.
            if (nemElements == null || nemElements.Length == 0)
            {
                window.LoadDefault = true;
                window.ShowDialog();
                return;
            }

            // Builds exactly one DTO per element in the same order. The write-back loop at the end
            // relies on this by index.
            foreach (var nemElement in nemElements)
            {
                try
                {
                    // The entry is added only once it is complete, so an element that fails here
                    // gets just the default entry below.
                    var gelesen = DtoGui.DeserializeMeFromJsonString(nemElement.GUI_String);
                    // Support type and dead load are overwritten from the element itself, so the
                    // dialog shows the current layer setup instead of the stored values.
                    gelesen.SupportType = (int)nemElement.OuterLayerSupportType;
                    gelesen.DeadLoad = nemElement.IPrecastLayers[GetIndexOuterLayer(nemElement.IPrecastLayers)].SpecificDensity;
                    data.Add(gelesen);
                }
                catch (Exception)
                {
                    // One unreadable element switches the whole dialog to defaults. The support
                    // type box then shows the type of the last element that failed.
                    data.Add(DtoGui.DefaultValuesFromCalculation());
                    window.LoadDefault = true;
                    window.SupportTypeCBX.SelectedIndex = (int)nemElement.OuterLayerSupportType;
                }
            }

            // Prefilling happens only when every element was read.
            if (!window.LoadDefault) SendDataToGui(window, data);
            
            // Only these three results apply the dialog values. Any other result, such as Cancel,
            // leaves the DTOs as they were read.
            switch (window.ShowDialog())
            {
                case DialogResult.OK:
                case DialogResult.Retry:
                case DialogResult.Yes:
                    ReceiveDataFromGui(window, data);
                    break;
            }

            // Runs for every dialog result. So even a cancelled dialog rewrites GUI_String, with
            // support type and dead load refreshed and unreadable text replaced by defaults.
            for (var i = 0; i < nemElements.Length; i++)
            {
                nemElements[i].GUI_String = DtoGui.SerializeAsJson(data[i]);
            }
        }

        /// <summary>
        /// Shows a value only where all DTOs agree. Integers must be equal and doubles must lie
        /// within PunktS.Toleranz of the first one. Otherwise the text box is left empty or the
        /// combo box gets index -1, e.g. wind pressures 0.5 and 0.6 leave the box empty. Stored
        /// integers are used directly as combo box indices.
        /// </summary>
        private void SendDataToGui(IxlavioDialog window, List<DtoGui> data)
        {
            // From GUI the list is never empty here. An empty list switches the dialog to defaults
            // and receives a blank DTO.
            if (data.Count <= 0)
            {
                window.LoadDefault = true;
                data.Add(new DtoGui());
                return;
            }
            
            var firstElement = data.First();
            
            window.RegulationTypeCBX.SelectedIndex = data.Any(d => d.RegulationType != firstElement.RegulationType) ? -1 : firstElement.RegulationType;
            window.SuppressWarningsCBX.SelectedIndex = data.Any(d => d.SuppressWarnings != firstElement.SuppressWarnings) ? -1 : firstElement.SuppressWarnings;
            window.SupportTypeCBX.SelectedIndex = data.Any(d => d.SupportType != firstElement.SupportType) ? -1 : firstElement.SupportType;
            window.AnchorTypeCBX.SelectedIndex = data.Any(d => d.AnchorType != firstElement.AnchorType) ? -1 : firstElement.AnchorType;
            window.CoverLayerBondingTB.Text = data.Any(d => d.CoverLayerBonding != firstElement.CoverLayerBonding) ? "" : firstElement.CoverLayerBonding.ToString();
            window.StrucLayerBondingTB.Text = data.Any(d => d.StrucLayerBonding != firstElement.StrucLayerBonding) ? "" : firstElement.StrucLayerBonding.ToString();
            window.DistributionTypeCBX.SelectedIndex = data.Any(d => d.DistributionType != firstElement.DistributionType) ? -1 : firstElement.DistributionType;
            // Doubles are written with the invariant culture, i.e. with a dot. ReceiveDataFromGui
            // reads that back under any culture, because it parses invariant text.
            window.AnchorSpacingHorizontalTB.Text = data.Any(d => Math.Abs(d.AnchorSpacingHoriz - firstElement.AnchorSpacingHoriz) > PunktS.Toleranz) ? "" : firstElement.AnchorSpacingHoriz.ToString(CultureInfo.InvariantCulture);
            window.AnchorSpacingVerticalTB.Text = data.Any(d => Math.Abs(d.AnchorSpacingVert - firstElement.AnchorSpacingVert) > PunktS.Toleranz) ? "" : firstElement.AnchorSpacingVert.ToString(CultureInfo.InvariantCulture);
            window.FieldsHorizontalTB.Text = data.Any(d => d.FieldsHorizontal != firstElement.FieldsHorizontal) ? "" : firstElement.FieldsHorizontal.ToString();
            window.FieldsVerticalTB.Text = data.Any(d => d.FieldsVertical != firstElement.FieldsVertical) ? "" : firstElement.FieldsVertical.ToString();
            window.AxialDiagMinTB.Text = data.Any(d => Math.Abs(d.AxialDiagMin - firstElement.AxialDiagMin) > PunktS.Toleranz) ? "" : firstElement.AxialDiagMin.ToString(CultureInfo.InvariantCulture);
            window.AxialHorizMinTB.Text = data.Any(d => Math.Abs(d.AxialHorizMin - firstElement.AxialHorizMin) > PunktS.Toleranz) ? "" : firstElement.AxialHorizMin.ToString(CultureInfo.InvariantCulture);
            window.BottomEdgeMinTB.Text = data.Any(d => Math.Abs(d.BottomEdgeMin - firstElement.BottomEdgeMin) > PunktS.Toleranz) ? "" : firstElement.BottomEdgeMin.ToString(CultureInfo.InvariantCulture);
            window.TopEdgeMinTB.Text = data.Any(d => Math.Abs(d.TopEdgeMin - firstElement.TopEdgeMin) > PunktS.Toleranz) ? "" : firstElement.TopEdgeMin.ToString(CultureInfo.InvariantCulture);
            window.LeftEdgeMinTB.Text = data.Any(d => Math.Abs(d.LeftEdgeMin - firstElement.LeftEdgeMin) > PunktS.Toleranz) ? "" : firstElement.LeftEdgeMin.ToString(CultureInfo.InvariantCulture);
            window.RightEdgeMinTB.Text = data.Any(d => Math.Abs(d.RightEdgeMin - firstElement.RightEdgeMin) > PunktS.Toleranz) ? "" : firstElement.RightEdgeMin.ToString(CultureInfo.InvariantCulture);
            window.DeadLoadTB.Text = data.Any(d => Math.Abs(d.DeadLoad - firstElement.DeadLoad) > PunktS.Toleranz) ? "" : firstElement.DeadLoad.ToString(CultureInfo.InvariantCulture);
            window.FacadeCladdingTB.Text = data.Any(d => Math.Abs(d.FacadeCladding - firstElement.FacadeCladding) > PunktS.Toleranz) ? "" : firstElement.FacadeCladding.ToString(CultureInfo.InvariantCulture);
            window.WindPressureTB.Text = data.Any(d => Math.Abs(d.WindPressure - firstElement.WindPressure) > PunktS.Toleranz) ? "" : firstElement.WindPressure.ToString(CultureInfo.InvariantCulture);
            window.WindSuctionTB.Text = data.Any(d => Math.Abs(d.WindSuction - firstElement.WindSuction) > PunktS.Toleranz) ? "" : firstElement.WindSuction.ToString(CultureInfo.InvariantCulture);
            window.TempDifferenceTB.Text = data.Any(d => Math.Abs(d.TempDifference - firstElement.TempDifference) > PunktS.Toleranz) ? "" : firstElement.TempDifference.ToString(CultureInfo.InvariantCulture);
            window.TempLinearTB.Text = data.Any(d => Math.Abs(d.TempLinear - firstElement.TempLinear) > PunktS.Toleranz) ? "" : firstElement.TempLinear.ToString(CultureInfo.InvariantCulture);
            window.GroundPressureTB.Text = data.Any(d => Math.Abs(d.GroundPressure - firstElement.GroundPressure) > PunktS.Toleranz) ? "" : firstElement.GroundPressure.ToString(CultureInfo.InvariantCulture);
            window.FreshConcretePressureTB.Text = data.Any(d => Math.Abs(d.FreshConcretePressure - firstElement.FreshConcretePressure) > PunktS.Toleranz) ? "" : firstElement.FreshConcretePressure.ToString(CultureInfo.InvariantCulture);
            window.LoadTB.Text = data.Any(d => Math.Abs(d.Load - firstElement.Load) > PunktS.Toleranz) ? "" : firstElement.Load.ToString(CultureInfo.InvariantCulture);
            window.OverhangCBX.SelectedIndex = data.Any(d => d.Overhang != firstElement.Overhang) ? -1 : firstElement.Overhang;

        }

        /// <summary>
        /// Writes each filled box or chosen entry into every DTO. An empty box or index -1 keeps
        /// each DTO's own value, so values that differ between elements survive unless the user
        /// enters a new one.
        /// </summary>
        private void ReceiveDataFromGui(IxlavioDialog fenster, List<DtoGui> daten)
        {
            // A comma typed under a German culture is a decimal comma, not a group separator.
            var dezimaltrenner = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            foreach (var dto in daten)
            {
                if (fenster.RegulationTypeCBX.SelectedIndex != -1)            dto.RegulationType = fenster.RegulationTypeCBX.SelectedIndex;
                if (fenster.SuppressWarningsCBX.SelectedIndex != -1)          dto.SuppressWarnings = fenster.SuppressWarningsCBX.SelectedIndex;
                if (fenster.SupportTypeCBX.SelectedIndex != -1)               dto.SupportType = fenster.SupportTypeCBX.SelectedIndex;
                if (fenster.AnchorTypeCBX.SelectedIndex != -1)                dto.AnchorType = fenster.AnchorTypeCBX.SelectedIndex;
                // The bonding values go through DtoGui.SafeParseInteger rather than int.Parse.
                if (fenster.CoverLayerBondingTB.Text != "")                   dto.CoverLayerBonding = DtoGui.SafeParseInteger(fenster.CoverLayerBondingTB.Text);
                if (fenster.StrucLayerBondingTB.Text != "")                   dto.StrucLayerBonding = DtoGui.SafeParseInteger(fenster.StrucLayerBondingTB.Text);
                if (fenster.DistributionTypeCBX.SelectedIndex != -1)          dto.DistributionType = fenster.DistributionTypeCBX.SelectedIndex;
                // The culture's decimal separator becomes a dot before invariant parsing, e.g. 2,5
                // under a German culture is read as 2.5.
                if (fenster.AnchorSpacingHorizontalTB.Text != "")             dto.AnchorSpacingHoriz = double.Parse(fenster.AnchorSpacingHorizontalTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.AnchorSpacingVerticalTB.Text != "")               dto.AnchorSpacingVert = double.Parse(fenster.AnchorSpacingVerticalTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                // Field counts are parsed with the current thread culture, unlike the doubles,
                // which are read as invariant text with the culture's decimal separator taken as
                // a dot.
                if (fenster.FieldsHorizontalTB.Text != "")                    dto.FieldsHorizontal = int.Parse(fenster.FieldsHorizontalTB.Text);
                if (fenster.FieldsVerticalTB.Text != "")                      dto.FieldsVertical = int.Parse(fenster.FieldsVerticalTB.Text);
                if (fenster.AxialDiagMinTB.Text != "")                        dto.AxialDiagMin = double.Parse(fenster.AxialDiagMinTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.AxialHorizMinTB.Text != "")                       dto.AxialHorizMin = double.Parse(fenster.AxialHorizMinTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.BottomEdgeMinTB.Text != "")                       dto.BottomEdgeMin = double.Parse(fenster.BottomEdgeMinTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.TopEdgeMinTB.Text != "")                          dto.TopEdgeMin = double.Parse(fenster.TopEdgeMinTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.LeftEdgeMinTB.Text != "")                         dto.LeftEdgeMin = double.Parse(fenster.LeftEdgeMinTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.RightEdgeMinTB.Text != "")                        dto.RightEdgeMin = double.Parse(fenster.RightEdgeMinTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.DeadLoadTB.Text != "")                            dto.DeadLoad = double.Parse(fenster.DeadLoadTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.FacadeCladdingTB.Text != "")                      dto.FacadeCladding = double.Parse(fenster.FacadeCladdingTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.WindPressureTB.Text != "")                        dto.WindPressure = double.Parse(fenster.WindPressureTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.WindSuctionTB.Text != "")                         dto.WindSuction = double.Parse(fenster.WindSuctionTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.TempDifferenceTB.Text != "")                      dto.TempDifference = double.Parse(fenster.TempDifferenceTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.TempLinearTB.Text != "")                          dto.TempLinear = double.Parse(fenster.TempLinearTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.GroundPressureTB.Text != "")                      dto.GroundPressure = double.Parse(fenster.GroundPressureTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.FreshConcretePressureTB.Text != "")               dto.FreshConcretePressure = double.Parse(fenster.FreshConcretePressureTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.LoadTB.Text != "")                                dto.Load = double.Parse(fenster.LoadTB.Text.Replace(dezimaltrenner, "."), CultureInfo.InvariantCulture);
                if (fenster.OverhangCBX.SelectedIndex != -1)                  dto.Overhang = fenster.OverhangCBX.SelectedIndex;
            }
        }

        /// <summary>
        /// Writes placeholders rather than empty arrays: a single point at the origin, zero cover
        /// and length, and labels with a blank designation and length. A negative index makes this
        /// a no-op, which is what the early exit before the facing shell is known relies on.
        /// </summary>
        private void ResetResults(ref INmPrecastElementAttributes nemElement, int indexOuterLayer)
        {
            if (indexOuterLayer < 0) return;

            nemElement.IPrecastLayers[indexOuterLayer].HorizontalConnection_ConcreteCover = 0;
            nemElement.IPrecastLayers[indexOuterLayer].HorizontalConnection_Length = 0.0;
            nemElement.IPrecastLayers[indexOuterLayer].HorizontalConnection_Points = new PointF[1]
            {
                new PointF(0.0f, 0.0f)
            };
            nemElement.IPrecastLayers[indexOuterLayer].HorizontalConnection_Strings = new[] { "Schöck", "Isolink®", "C-H", "", "" };

            nemElement.IPrecastLayers[indexOuterLayer].InclinedConnection_ConcreteCover = 0;
            nemElement.IPrecastLayers[indexOuterLayer].InclinedConnection_Length = 0.0;
            nemElement.IPrecastLayers[indexOuterLayer].InclinedConnection_Points = new PointF[1]
            {
                new PointF(0.0f, 0.0f)
            };
            nemElement.IPrecastLayers[indexOuterLayer].InclinedConnection_Strings = new[] { "Schöck", "Isolink®", "C-D", "", "" };
        }

        /// <summary>
        /// Builds the polygon for one outline of a layer. Every opening of the layer is attached to
        /// it, whichever outline the opening lies in, and RundeAllePunkte runs only after the
        /// openings are attached.
        /// </summary>
        private PolygonS AdoptGeometryByLayer(INmPrecastLayerAttributes layer, int idGeometryOfLayer)
        {
            var polygon = new PolygonS(layer.GeometryOfLayer[idGeometryOfLayer].ToListPunktS());
            foreach (var opening in layer.OpeningsOfLayer)
            {
                polygon.Aussparungen.Add(new PolygonS(opening.ToListPunktS()));
            }

            polygon.RundeAllePunkte();
            return polygon;
        }

        /// <summary>
        /// Returns the index of the first bearing layer, or -1 if there is none. Calculation and
        /// GUI index the layer array with the result directly.
        /// </summary>
        private int GetIndexOuterLayer(INmPrecastLayerAttributes[] nemElementPrecastLayers)
        {
            var index = -1;
            for (var i = 0; i < nemElementPrecastLayers.Length; i++)
            {
                if (nemElementPrecastLayers[i].MaterialType == NmPrecastLayerMaterialType.NmLMBearing)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }
    }
}
