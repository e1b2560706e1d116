/*
 * Drives IxlavioNemetscheck through its host entry points: Calculation on one sample element and
 * GUI on several. Beispielwand builds a three-layer element whose GUI_String holds default
 * settings as JSON, and Einstellungen reads them back, so tests compare settings before and after
 * each call. MitDialog runs the modal GUI call on its own STA thread and lets a callback fill in
 * and close the dialog. Any failure from that thread is rethrown on the test thread.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Ixlavio.Isolink.Forms;
using Ixlavio.Isolink.Planbar;
using Nemetschek.NemAll_PrecastUtility_API;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Das Plug-in, wie der Host es aufruft: Bemessung eines Wandelements und Einstellungsdialog
    /// für mehrere Elemente. Eine Sammlung mit DialogTests: libgdiplus verträgt unter Mono keine
    /// Fenster in zwei Threads zugleich (Absturz beim Textmessen).
    /// </summary>
    [Collection("Fenster")]
    public class PluginTests
    {
        [Theory]
        [InlineData(NmOuterLayerSupportType.NmOLSTSupported, false)]
        [InlineData(NmOuterLayerSupportType.NmOLSTCantilever, true)]
        public void BeispielwandErhaeltAnkerpunkte(NmOuterLayerSupportType lagerung, bool schraeganker)
        {
            // Supported facing shells are expected to get no diagonal anchors, cantilevered ones
            // some.
            INmPrecastElementAttributes wand = Beispielwand();
            wand.OuterLayerSupportType = lagerung;

            new IxlavioNemetscheck().Calculation(ref wand);

            // Index 0 is the 70 mm bearing layer, and the anchor results are read from its point
            // and string arrays.
            INmPrecastLayerAttributes vorsatz = wand.IPrecastLayers[0];
            Assert.True(vorsatz.HorizontalConnection_Points.Length > 1);
            Assert.StartsWith("C-", vorsatz.HorizontalConnection_Strings[3]);
            Assert.Equal(schraeganker, vorsatz.InclinedConnection_Points.Length > 0);
            // Die Meldungstexte sind mehrdeutig (O-086 und I-063 lauten gleich), daher: gar keine Meldung.
            Assert.Empty(wand.Error_Strings);
        }

        [Fact]
        public void EinstellungenGehenUeberDieBerechnungUnveraendertZurueck()
        {
            INmPrecastElementAttributes wand = Beispielwand();
            DtoGui einstellungen = Einstellungen(wand);
            // Each changed field goes into GUI_String before Calculation and must come out of
            // GUI_String unchanged afterwards.
            einstellungen.RegulationType = 1;
            einstellungen.DistributionType = 2;
            einstellungen.AnchorSpacingHoriz = 600;
            einstellungen.AnchorSpacingVert = 500;
            einstellungen.SuppressWarnings = 1;
            wand.GUI_String = DtoGui.SerializeAsJson(einstellungen);

            new IxlavioNemetscheck().Calculation(ref wand);

            DtoGui zurueck = Einstellungen(wand);
            // Packing the values into arrays makes one failure message show all of them.
            Assert.Equal(new[] { 1, 2, 1 }, new[] { zurueck.RegulationType, zurueck.DistributionType, zurueck.SuppressWarnings });
            Assert.Equal(new[] { 600.0, 500.0 }, new[] { zurueck.AnchorSpacingHoriz, zurueck.AnchorSpacingVert });
        }

        [Theory]
        [InlineData("TA-X", new[] { 0, 1, 2 }, "I-016")]
        [InlineData("C-H", new[] { 0 }, "I-023")]
        [InlineData("C-H", new[] { 0, 1, 1 }, "I-006")] // keine Tragschale hinter der Vorsatzschale
        public void UngeeignetesElementErhaeltNurDieMeldung(string beschreibung, int[] schichten, string code)
        {
            INmPrecastElementAttributes wand = Beispielwand();
            wand.HorizontalConnectionDescription = beschreibung;
            // The layer array is rebuilt from index lists: { 0, 1, 2 } keeps all three, { 0 } only
            // the first, and { 0, 1, 1 } puts the insulation in place of the 180 mm layer.
            wand.IPrecastLayers = schichten.Select(i => wand.IPrecastLayers[i]).ToArray();

            new IxlavioNemetscheck().Calculation(ref wand);

            // The expected text is looked up in the resources by code and must be the only entry
            // in Error_Strings.
            string text = Strings.ResourceManager.GetString(code);
            Assert.NotNull(text);
            Assert.Equal(new[] { text }, wand.Error_Strings);
        }

        [Theory]
        [InlineData(nameof(DtoGui.WindSuction), 1.2, "WindSuctionTB")]
        [InlineData(nameof(DtoGui.DistributionType), 2, "DistributionTypeCBX")]
        public void DialogZeigtNurDasAbweichendeFeldLeer(string feld, object wert, string steuerelement)
        {
            // The two walls differ only in the named field of the second. Exactly that control
            // must show empty (a TextBox with no text, a ComboBox with index -1), and every other
            // control must be filled.
            INmPrecastElementAttributes[] waende = { Beispielwand(), Beispielwand() };
            DtoGui abweichend = Einstellungen(waende[1]);
            FieldInfo info = typeof(DtoGui).GetField(feld);
            // Convert.ChangeType turns the boxed inline value into the field's type before
            // reflection assigns it.
            info.SetValue(abweichend, Convert.ChangeType(wert, info.FieldType));
            waende[1].GUI_String = DtoGui.SerializeAsJson(abweichend);
            Control[] leer = null;

            MitDialog(waende, dialog =>
            {
                // The inspection runs inside the callback while the dialog is still open, and
                // Cancel then closes it.
                leer = Eingabefelder(dialog).Where(c => c is TextBox t ? t.Text == "" : ((ComboBox)c).SelectedIndex == -1).ToArray();
                return DialogResult.Cancel;
            });

            // Only control names are compared, so the expected strings must match the names of the
            // dialog's controls.
            Assert.Equal(new[] { steuerelement }, leer.Select(c => c.Name));
        }

        [Theory]
        [InlineData(DialogResult.OK)]
        [InlineData(DialogResult.Cancel)]
        public void DialogUebernimmtGeaendertesFeldNurMitOk(DialogResult ergebnis)
        {
            DtoGui standard = DtoGui.DefaultValuesFromCalculation();
            INmPrecastElementAttributes[] waende = { Beispielwand(), Beispielwand() };
            DtoGui abweichend = Einstellungen(waende[1]);
            abweichend.WindSuction = 1.2;
            waende[1].GUI_String = DtoGui.SerializeAsJson(abweichend);

            MitDialog(waende, dialog =>
            {
                dialog.WindPressureTB.Text = "1.25";
                dialog.LoadTB.Text = "2,5"; // Dezimalkomma der Kultur "de"
                return ergebnis;
            });

            // With OK both elements get the typed values, and with Cancel both keep their
            // defaults.
            double winddruck = ergebnis == DialogResult.OK ? 1.25 : standard.WindPressure;
            Assert.Equal(new[] { winddruck, winddruck }, waende.Select(w => Einstellungen(w).WindPressure));
            double auflast = ergebnis == DialogResult.OK ? 2.5 : standard.Load;
            Assert.Equal(new[] { auflast, auflast }, waende.Select(w => Einstellungen(w).Load));
            // Das leer angezeigte Feld behält in jedem Element seinen eigenen Wert.
            Assert.Equal(new[] { standard.WindSuction, 1.2 }, waende.Select(w => Einstellungen(w).WindSuction));
        }

        [Fact]
        public void ElementOhneTragschichtBehaeltNichtDieEinstellungenDesNaechsten()
        {
            INmPrecastElementAttributes[] waende = { Beispielwand(), Beispielwand() };
            // The first element keeps only index 1, the insulation, so it has no bearing layer.
            // After Cancel the second element's WindSuction must still read 1.2 from its own
            // GUI_String.
            waende[0].IPrecastLayers = new[] { waende[0].IPrecastLayers[1] };
            DtoGui abweichend = Einstellungen(waende[1]);
            abweichend.WindSuction = 1.2;
            waende[1].GUI_String = DtoGui.SerializeAsJson(abweichend);

            MitDialog(waende, dialog => DialogResult.Cancel);

            Assert.Equal(1.2, Einstellungen(waende[1]).WindSuction);
        }

        private static DtoGui Einstellungen(INmPrecastElementAttributes wand) => DtoGui.DeserializeMeFromJsonString(wand.GUI_String);

        /// <summary>
        /// Recurses through containers and collects every TextBox and ComboBox at any depth, in
        /// control order.
        /// </summary>
        private static Control[] Eingabefelder(Control c) =>
            c.Controls.Cast<Control>().SelectMany(k => k is TextBox || k is ComboBox ? new[] { k } : Eingabefelder(k)).ToArray();

        /// <summary>
        /// Ruft GUI in einem eigenen Thread auf (dessen Kultur das Plug-in umstellt). Ein Timer in
        /// diesem Thread findet den modalen Dialog, lässt den Test ihn bedienen und schließt ihn mit
        /// dem gelieferten Ergebnis.
        /// </summary>
        private static void MitDialog(INmPrecastElementAttributes[] waende, Func<IxlavioDialog, DialogResult> imDialog)
        {
            // fehler is written on the worker thread and read after Join, which orders the write
            // before the read.
            ExceptionDispatchInfo fehler = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    // A WinForms timer ticks on the thread that created it once a message loop
                    // runs there. Here that is the modal loop of the dialog opened by GUI, so the
                    // callback may use the dialog directly.
                    using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
                    {
                        timer.Tick += (s, a) =>
                        {
                            // Ticks before a dialog is visible return early. The first visible
                            // IxlavioDialog stops the timer, so the callback runs once.
                            IxlavioDialog dialog = Application.OpenForms.OfType<IxlavioDialog>().FirstOrDefault(d => d.Visible);
                            if (dialog == null) return;
                            timer.Stop();
                            try
                            {
                                // Setting DialogResult on a modal form closes it and ends its
                                // modal loop with that value.
                                dialog.DialogResult = imDialog(dialog);
                            }
                            catch (Exception e)
                            {
                                fehler = ExceptionDispatchInfo.Capture(e);
                                // On a callback failure the dialog is closed with Abort so GUI can
                                // return and the thread can end, and the exception is kept for
                                // rethrow.
                                dialog.DialogResult = DialogResult.Abort;
                            }
                        };
                        timer.Start();
                        new IxlavioNemetscheck().GUI(ref waende);
                    }
                }
                catch (Exception e)
                {
                    // An exception captured in the callback takes precedence over a later one from
                    // GUI, so the first cause is reported.
                    fehler = fehler ?? ExceptionDispatchInfo.Capture(e);
                }
            }) { IsBackground = true };
            // WinForms dialogs need an STA thread, and IsBackground keeps a hung thread from
            // holding the process open after the timeout.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            Assert.True(thread.Join(TimeSpan.FromSeconds(30)), "Der Dialog wurde nicht geschlossen.");
            // ExceptionDispatchInfo rethrows on the test thread with the original stack trace.
            fehler?.Throw();
        }

        private static INmPrecastElementAttributes Beispielwand()
        {
            // This is a local PointF version of the rectangle, with the same corner order as
            // GeometrieTests.Rechteck.
            PointF[] Rechteck(float x0, float y0, float x1, float y1) =>
                new[] { new PointF(x0, y0), new PointF(x1, y0), new PointF(x1, y1), new PointF(x0, y1) };
            // Only bearing layers get f_ck 30 and density 25, and insulation gets 0 for both.
            // Every layer has the 3000 × 2500 outline with the window 1000..2000 × 800..2000, the
            // same wall as EngineTests.Wand.
            NmPrecastLayerAttributes Schicht(NmPrecastLayerMaterialType material, double dicke) => new NmPrecastLayerAttributes
            {
                MaterialType = material,
                ThicknessOfLayer = dicke,
                f_ck = material == NmPrecastLayerMaterialType.NmLMBearing ? 30 : 0,
                SpecificDensity = material == NmPrecastLayerMaterialType.NmLMBearing ? 25 : 0,
                GeometryOfLayer = new[] { Rechteck(0, 0, 3000, 2500) },
                OpeningsOfLayer = new[] { Rechteck(1000, 800, 2000, 2000) }
            };

            // GUI_String starts with the calculation defaults as JSON, so Einstellungen can read
            // any element built here.
            return new NmPrecastElementAttributes
            {
                HorizontalConnectionDescription = "C-H",
                PrecastElementType = NmPrecastElementType.NmPETPrecastWall,
                OuterLayerSupportType = NmOuterLayerSupportType.NmOLSTSupported,
                AppLanguage = "de",
                GUI_String = DtoGui.SerializeAsJson(DtoGui.DefaultValuesFromCalculation()),
                IPrecastLayers = new INmPrecastLayerAttributes[]
                {
                    Schicht(NmPrecastLayerMaterialType.NmLMBearing, 70),
                    Schicht(NmPrecastLayerMaterialType.NmLMThermalInsulation, 120),
                    Schicht(NmPrecastLayerMaterialType.NmLMBearing, 180)
                }
            };
        }
    }
}
