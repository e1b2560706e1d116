/*
 * Checks the settings object DtoGui from several sides. It covers the JSON round trip, the
 * exception on unreadable JSON, the defaults against the loads of a fresh TA2 calculation, reading
 * values back from the dialog under two cultures, and passing the support type through CalcTahTad
 * and back. The Fenster collection keeps these window tests from running in parallel with
 * PluginTests.
 */
using System.Globalization;
using System.Runtime.Serialization;
using Ixlavio.Isolink.Forms;
using Ixlavio.Isolink.Planbar;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Einstellungen des Dialogs: JSON-Speicherung, Standardwerte und Übernahme aus dem Dialog.
    /// </summary>
    [Collection("Fenster")]
    public class DialogTests
    {
        [Fact]
        public void GeaenderteEinstellungUeberstehtJson()
        {
            DtoGui original = DtoGui.DefaultValuesFromCalculation();
            // Three fields are changed before the round trip, so the check covers values written
            // by the test and not only the defaults. DeadLoad stays at its default and is compared
            // against the original.
            original.WindSuction = 1.35;
            original.DistributionType = 3;
            original.FieldsVertical = 7;

            DtoGui gelesen = DtoGui.DeserializeMeFromJsonString(DtoGui.SerializeAsJson(original));

            Assert.Equal(1.35, gelesen.WindSuction);
            Assert.Equal(3, gelesen.DistributionType);
            Assert.Equal(7, gelesen.FieldsVertical);
            Assert.Equal(original.DeadLoad, gelesen.DeadLoad);
        }

        [Fact]
        public void FehlerhafterJsonTextWirftSerializationException()
        {
            // The text has no closing brace and an unquoted word. Assert.Throws demands exactly
            // SerializationException, not a derived or wrapping exception type.
            Assert.Throws<SerializationException>(() => DtoGui.DeserializeMeFromJsonString("{kein json"));
        }

        [Fact]
        public void StandardwerteKommenAusDerBerechnung()
        {
            DtoGui standard = DtoGui.DefaultValuesFromCalculation();
            // The expected values are read from the Belastung of a new CalcMain under
            // TaRegulation.Zulassung, and each DtoGui default must equal the matching field there.
            TA2.Einwirkung belastung = new TA2.CalcMain(TA2.TaRegulation.Zulassung).Belastung;

            Assert.Equal(0, standard.RegulationType);
            Assert.Equal(0, standard.DistributionType);
            Assert.Equal(belastung.Eigengewicht, standard.DeadLoad);
            Assert.Equal(belastung.GewichtBekleidung, standard.FacadeCladding);
            Assert.Equal(belastung.Winddruck, standard.WindPressure);
            Assert.Equal(belastung.Windsog, standard.WindSuction);
            Assert.Equal(belastung.Temperaturdifferenz, standard.TempDifference);
            Assert.Equal(belastung.TemperaturdifferenzLinear, standard.TempLinear);
            Assert.Equal(belastung.Erddruck, standard.GroundPressure);
            Assert.Equal(belastung.Frischbetondruck, standard.FreshConcretePressure);
            Assert.Equal(belastung.Auflast, standard.Load);
        }

        [Fact]
        public void DialogLiefertStandardwerteUndEingabenZurueck()
        {
            using (IxlavioDialog dialog = new IxlavioDialog())
            {
                dialog.LoadDefault = true;

                // Gleiche Werte ergeben den gleichen JSON-Text.
                Assert.Equal(DtoGui.SerializeAsJson(DtoGui.DefaultValuesFromCalculation()),
                    DtoGui.SerializeAsJson(new DtoGui(dialog)));

                // Both decimal separators are checked. The point is tried under the culture the
                // process runs in, then the comma under de, and both must give 1.25.
                dialog.WindPressureTB.Text = "1.25";
                Assert.Equal(1.25, new DtoGui(dialog).WindPressure);

                // The culture is saved and restored in finally, so a failing assertion does not
                // leave de set for later code on this thread.
                CultureInfo kultur = CultureInfo.CurrentCulture;
                CultureInfo.CurrentCulture = new CultureInfo("de");
                try
                {
                    dialog.WindPressureTB.Text = "1,25";
                    Assert.Equal(1.25, new DtoGui(dialog).WindPressure);
                }
                finally
                {
                    CultureInfo.CurrentCulture = kultur;
                }
            }
        }

        [Fact]
        public void LagerungUeberstehtDieUebergabeAnDieBerechnung()
        {
            DtoGui einstellungen = DtoGui.DefaultValuesFromCalculation();
            // One CalcTahTad serves both passes, so the second ReceiveInputsFrom must overwrite
            // the support type of the first rather than keep it.
            CalcTahTad calc = new CalcTahTad();
            foreach (int lagerung in new[] { 0, 1 })
            {
                einstellungen.SupportType = lagerung;
                calc.ReceiveInputsFrom(einstellungen);
                // SupportType is read back through calc.Bemessung into a new DtoGui, so the value
                // makes the full trip from settings to calculation and back.
                Assert.Equal(lagerung, new DtoGui(calc.Bemessung).SupportType);
            }
        }
    }
}
