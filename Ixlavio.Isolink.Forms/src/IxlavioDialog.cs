using System.Globalization;
using System.Windows.Forms;

namespace Ixlavio.Isolink.Forms
{
    /// <summary>
    /// Dialog für die Eingaben der Ankerbemessung. Alle Steuerelemente sind öffentlich, weil DtoGui
    /// und das Plug-in sie direkt lesen und schreiben.
    /// </summary>
    public partial class IxlavioDialog : Form
    {
        private bool _loadDefault;

        /// <summary>
        /// Erzeugt den Dialog und füllt die Auswahllisten. Die Einträge müssen schon vor ShowDialog
        /// vorhanden sein, weil die Aufrufer SelectedIndex vorher setzen.
        /// </summary>
        public IxlavioDialog()
        {
            InitializeComponent();

            // Reihenfolge wie TaRegulation: Zulassung, International, InternationalFachwerk.
            RegulationTypeCBX.Items.AddRange(new object[] { "ETA-Zulassung", "ETA-Bemessung", "ETA-Bonus" });
            // Das Plug-in unterdrückt die Warnungen bei Index 1.
            SuppressWarningsCBX.Items.AddRange(new object[] { "Warnungen anzeigen", "Warnungen unterdrücken" });
            // Index 0 = gestützt, 1 = nicht gestützt (wie DtoGui und die Lagerungsart des Elements).
            SupportTypeCBX.Items.AddRange(new object[] { "gestützt", "nicht gestützt (Kragarm)" });
            // Nur bei Index 0 übernimmt DtoGui die Einbindetiefen aus den Textfeldern.
            AnchorTypeCBX.Items.AddRange(new object[] { "Einbindetiefe manuell", "Standard-Einbindetiefe" });
            // Reihenfolge wie RasterTyp 0..3; VorgabeAnker lässt sich hier nicht eingeben.
            DistributionTypeCBX.Items.AddRange(new object[]
            {
                "Automatisch in exakten Abständen und Rest am Rand",
                "Automatisch gleichmäßig verteilt",
                "Vorgabe Achsabstand",
                "Vorgabe Felderanzahl"
            });
            // Index 0 = Auskragung berücksichtigen (umgekehrt zum Wahrheitswert, siehe DtoGui).
            OverhangCBX.Items.AddRange(new object[] { "berücksichtigen", "nicht berücksichtigen" });
        }

        /// <summary>
        /// Wird true gesetzt, füllt der Setter sofort alle Felder mit den Standardwerten der
        /// Berechnung. Spätere Änderungen an den Feldern bleiben erhalten; der Getter liefert nur
        /// den zuletzt gesetzten Wert.
        /// </summary>
        public bool LoadDefault
        {
            get => _loadDefault;
            set
            {
                _loadDefault = value;
                if (value)
                {
                    StandardwerteLaden();
                }
            }
        }

        /// <summary>
        /// Überträgt DtoGui.DefaultValuesFromCalculation in die Steuerelemente.
        /// </summary>
        private void StandardwerteLaden()
        {
            DtoGui standard = DtoGui.DefaultValuesFromCalculation();

            RegulationTypeCBX.SelectedIndex = standard.RegulationType;
            SuppressWarningsCBX.SelectedIndex = standard.SuppressWarnings;
            SupportTypeCBX.SelectedIndex = standard.SupportType;
            AnchorTypeCBX.SelectedIndex = standard.AnchorType;
            DistributionTypeCBX.SelectedIndex = standard.DistributionType;
            OverhangCBX.SelectedIndex = standard.Overhang;

            CoverLayerBondingTB.Text = standard.CoverLayerBonding.ToString(CultureInfo.InvariantCulture);
            StrucLayerBondingTB.Text = standard.StrucLayerBonding.ToString(CultureInfo.InvariantCulture);
            AnchorSpacingHorizontalTB.Text = standard.AnchorSpacingHoriz.ToString(CultureInfo.InvariantCulture);
            AnchorSpacingVerticalTB.Text = standard.AnchorSpacingVert.ToString(CultureInfo.InvariantCulture);
            FieldsHorizontalTB.Text = standard.FieldsHorizontal.ToString(CultureInfo.InvariantCulture);
            FieldsVerticalTB.Text = standard.FieldsVertical.ToString(CultureInfo.InvariantCulture);
            AxialDiagMinTB.Text = standard.AxialDiagMin.ToString(CultureInfo.InvariantCulture);
            AxialHorizMinTB.Text = standard.AxialHorizMin.ToString(CultureInfo.InvariantCulture);
            BottomEdgeMinTB.Text = standard.BottomEdgeMin.ToString(CultureInfo.InvariantCulture);
            TopEdgeMinTB.Text = standard.TopEdgeMin.ToString(CultureInfo.InvariantCulture);
            LeftEdgeMinTB.Text = standard.LeftEdgeMin.ToString(CultureInfo.InvariantCulture);
            RightEdgeMinTB.Text = standard.RightEdgeMin.ToString(CultureInfo.InvariantCulture);
            DeadLoadTB.Text = standard.DeadLoad.ToString(CultureInfo.InvariantCulture);
            FacadeCladdingTB.Text = standard.FacadeCladding.ToString(CultureInfo.InvariantCulture);
            WindPressureTB.Text = standard.WindPressure.ToString(CultureInfo.InvariantCulture);
            WindSuctionTB.Text = standard.WindSuction.ToString(CultureInfo.InvariantCulture);
            TempDifferenceTB.Text = standard.TempDifference.ToString(CultureInfo.InvariantCulture);
            TempLinearTB.Text = standard.TempLinear.ToString(CultureInfo.InvariantCulture);
            GroundPressureTB.Text = standard.GroundPressure.ToString(CultureInfo.InvariantCulture);
            FreshConcretePressureTB.Text = standard.FreshConcretePressure.ToString(CultureInfo.InvariantCulture);
            LoadTB.Text = standard.Load.ToString(CultureInfo.InvariantCulture);
        }
    }
}
