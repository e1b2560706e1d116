namespace Ixlavio.Isolink.Forms
{
    partial class IxlavioDialog
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.RegulationTypeLBL = new System.Windows.Forms.Label();
            this.RegulationTypeCBX = new System.Windows.Forms.ComboBox();
            this.SuppressWarningsLBL = new System.Windows.Forms.Label();
            this.SuppressWarningsCBX = new System.Windows.Forms.ComboBox();
            this.SupportTypeLBL = new System.Windows.Forms.Label();
            this.SupportTypeCBX = new System.Windows.Forms.ComboBox();
            this.AnchorTypeLBL = new System.Windows.Forms.Label();
            this.AnchorTypeCBX = new System.Windows.Forms.ComboBox();
            this.CoverLayerBondingLBL = new System.Windows.Forms.Label();
            this.CoverLayerBondingTB = new System.Windows.Forms.TextBox();
            this.StrucLayerBondingLBL = new System.Windows.Forms.Label();
            this.StrucLayerBondingTB = new System.Windows.Forms.TextBox();
            this.OverhangLBL = new System.Windows.Forms.Label();
            this.OverhangCBX = new System.Windows.Forms.ComboBox();
            this.DistributionTypeLBL = new System.Windows.Forms.Label();
            this.DistributionTypeCBX = new System.Windows.Forms.ComboBox();
            this.AnchorSpacingHorizontalLBL = new System.Windows.Forms.Label();
            this.AnchorSpacingHorizontalTB = new System.Windows.Forms.TextBox();
            this.AnchorSpacingVerticalLBL = new System.Windows.Forms.Label();
            this.AnchorSpacingVerticalTB = new System.Windows.Forms.TextBox();
            this.FieldsHorizontalLBL = new System.Windows.Forms.Label();
            this.FieldsHorizontalTB = new System.Windows.Forms.TextBox();
            this.FieldsVerticalLBL = new System.Windows.Forms.Label();
            this.FieldsVerticalTB = new System.Windows.Forms.TextBox();
            this.AxialHorizMinLBL = new System.Windows.Forms.Label();
            this.AxialHorizMinTB = new System.Windows.Forms.TextBox();
            this.AxialDiagMinLBL = new System.Windows.Forms.Label();
            this.AxialDiagMinTB = new System.Windows.Forms.TextBox();
            this.BottomEdgeMinLBL = new System.Windows.Forms.Label();
            this.BottomEdgeMinTB = new System.Windows.Forms.TextBox();
            this.TopEdgeMinLBL = new System.Windows.Forms.Label();
            this.TopEdgeMinTB = new System.Windows.Forms.TextBox();
            this.LeftEdgeMinLBL = new System.Windows.Forms.Label();
            this.LeftEdgeMinTB = new System.Windows.Forms.TextBox();
            this.RightEdgeMinLBL = new System.Windows.Forms.Label();
            this.RightEdgeMinTB = new System.Windows.Forms.TextBox();
            this.DeadLoadLBL = new System.Windows.Forms.Label();
            this.DeadLoadTB = new System.Windows.Forms.TextBox();
            this.FacadeCladdingLBL = new System.Windows.Forms.Label();
            this.FacadeCladdingTB = new System.Windows.Forms.TextBox();
            this.WindPressureLBL = new System.Windows.Forms.Label();
            this.WindPressureTB = new System.Windows.Forms.TextBox();
            this.WindSuctionLBL = new System.Windows.Forms.Label();
            this.WindSuctionTB = new System.Windows.Forms.TextBox();
            this.TempDifferenceLBL = new System.Windows.Forms.Label();
            this.TempDifferenceTB = new System.Windows.Forms.TextBox();
            this.TempLinearLBL = new System.Windows.Forms.Label();
            this.TempLinearTB = new System.Windows.Forms.TextBox();
            this.GroundPressureLBL = new System.Windows.Forms.Label();
            this.GroundPressureTB = new System.Windows.Forms.TextBox();
            this.FreshConcretePressureLBL = new System.Windows.Forms.Label();
            this.FreshConcretePressureTB = new System.Windows.Forms.TextBox();
            this.LoadLBL = new System.Windows.Forms.Label();
            this.LoadTB = new System.Windows.Forms.TextBox();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CancelBTN = new System.Windows.Forms.Button();
            this.OkBTN = new System.Windows.Forms.Button();
            this.tableLayoutPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 106F));
            this.tableLayoutPanel.Controls.Add(this.RegulationTypeLBL, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.RegulationTypeCBX, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.SuppressWarningsLBL, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.SuppressWarningsCBX, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.SupportTypeLBL, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.SupportTypeCBX, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.AnchorTypeLBL, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.AnchorTypeCBX, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.CoverLayerBondingLBL, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.CoverLayerBondingTB, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.StrucLayerBondingLBL, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.StrucLayerBondingTB, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.OverhangLBL, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.OverhangCBX, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.DistributionTypeLBL, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.DistributionTypeCBX, 1, 7);
            this.tableLayoutPanel.Controls.Add(this.AnchorSpacingHorizontalLBL, 0, 8);
            this.tableLayoutPanel.Controls.Add(this.AnchorSpacingHorizontalTB, 1, 8);
            this.tableLayoutPanel.Controls.Add(this.AnchorSpacingVerticalLBL, 0, 9);
            this.tableLayoutPanel.Controls.Add(this.AnchorSpacingVerticalTB, 1, 9);
            this.tableLayoutPanel.Controls.Add(this.FieldsHorizontalLBL, 0, 10);
            this.tableLayoutPanel.Controls.Add(this.FieldsHorizontalTB, 1, 10);
            this.tableLayoutPanel.Controls.Add(this.FieldsVerticalLBL, 0, 11);
            this.tableLayoutPanel.Controls.Add(this.FieldsVerticalTB, 1, 11);
            this.tableLayoutPanel.Controls.Add(this.AxialHorizMinLBL, 0, 12);
            this.tableLayoutPanel.Controls.Add(this.AxialHorizMinTB, 1, 12);
            this.tableLayoutPanel.Controls.Add(this.AxialDiagMinLBL, 0, 13);
            this.tableLayoutPanel.Controls.Add(this.AxialDiagMinTB, 1, 13);
            this.tableLayoutPanel.Controls.Add(this.BottomEdgeMinLBL, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.BottomEdgeMinTB, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.TopEdgeMinLBL, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.TopEdgeMinTB, 3, 1);
            this.tableLayoutPanel.Controls.Add(this.LeftEdgeMinLBL, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.LeftEdgeMinTB, 3, 2);
            this.tableLayoutPanel.Controls.Add(this.RightEdgeMinLBL, 2, 3);
            this.tableLayoutPanel.Controls.Add(this.RightEdgeMinTB, 3, 3);
            this.tableLayoutPanel.Controls.Add(this.DeadLoadLBL, 2, 4);
            this.tableLayoutPanel.Controls.Add(this.DeadLoadTB, 3, 4);
            this.tableLayoutPanel.Controls.Add(this.FacadeCladdingLBL, 2, 5);
            this.tableLayoutPanel.Controls.Add(this.FacadeCladdingTB, 3, 5);
            this.tableLayoutPanel.Controls.Add(this.WindPressureLBL, 2, 6);
            this.tableLayoutPanel.Controls.Add(this.WindPressureTB, 3, 6);
            this.tableLayoutPanel.Controls.Add(this.WindSuctionLBL, 2, 7);
            this.tableLayoutPanel.Controls.Add(this.WindSuctionTB, 3, 7);
            this.tableLayoutPanel.Controls.Add(this.TempDifferenceLBL, 2, 8);
            this.tableLayoutPanel.Controls.Add(this.TempDifferenceTB, 3, 8);
            this.tableLayoutPanel.Controls.Add(this.TempLinearLBL, 2, 9);
            this.tableLayoutPanel.Controls.Add(this.TempLinearTB, 3, 9);
            this.tableLayoutPanel.Controls.Add(this.GroundPressureLBL, 2, 10);
            this.tableLayoutPanel.Controls.Add(this.GroundPressureTB, 3, 10);
            this.tableLayoutPanel.Controls.Add(this.FreshConcretePressureLBL, 2, 11);
            this.tableLayoutPanel.Controls.Add(this.FreshConcretePressureTB, 3, 11);
            this.tableLayoutPanel.Controls.Add(this.LoadLBL, 2, 12);
            this.tableLayoutPanel.Controls.Add(this.LoadTB, 3, 12);
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(6);
            this.tableLayoutPanel.RowCount = 14;
            this.tableLayoutPanel.Size = new System.Drawing.Size(820, 382);
            this.tableLayoutPanel.TabIndex = 0;
            this.RegulationTypeLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.RegulationTypeLBL.AutoSize = true;
            this.RegulationTypeLBL.Name = "RegulationTypeLBL";
            this.RegulationTypeLBL.Text = "Bemessungsgrundlage";
            this.RegulationTypeCBX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RegulationTypeCBX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RegulationTypeCBX.Name = "RegulationTypeCBX";
            this.RegulationTypeCBX.TabIndex = 1;
            this.SuppressWarningsLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.SuppressWarningsLBL.AutoSize = true;
            this.SuppressWarningsLBL.Name = "SuppressWarningsLBL";
            this.SuppressWarningsLBL.Text = "Warnungen";
            this.SuppressWarningsCBX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SuppressWarningsCBX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SuppressWarningsCBX.Name = "SuppressWarningsCBX";
            this.SuppressWarningsCBX.TabIndex = 2;
            this.SupportTypeLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.SupportTypeLBL.AutoSize = true;
            this.SupportTypeLBL.Name = "SupportTypeLBL";
            this.SupportTypeLBL.Text = "Lagerung der Vorsatzschicht";
            this.SupportTypeCBX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SupportTypeCBX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SupportTypeCBX.Name = "SupportTypeCBX";
            this.SupportTypeCBX.TabIndex = 3;
            this.AnchorTypeLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.AnchorTypeLBL.AutoSize = true;
            this.AnchorTypeLBL.Name = "AnchorTypeLBL";
            this.AnchorTypeLBL.Text = "Ankertyp";
            this.AnchorTypeCBX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AnchorTypeCBX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AnchorTypeCBX.Name = "AnchorTypeCBX";
            this.AnchorTypeCBX.TabIndex = 4;
            this.CoverLayerBondingLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CoverLayerBondingLBL.AutoSize = true;
            this.CoverLayerBondingLBL.Name = "CoverLayerBondingLBL";
            this.CoverLayerBondingLBL.Text = "Einbindetiefe Vorsatzschicht [mm]";
            this.CoverLayerBondingTB.Name = "CoverLayerBondingTB";
            this.CoverLayerBondingTB.TabIndex = 5;
            this.StrucLayerBondingLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.StrucLayerBondingLBL.AutoSize = true;
            this.StrucLayerBondingLBL.Name = "StrucLayerBondingLBL";
            this.StrucLayerBondingLBL.Text = "Einbindetiefe Tragschicht [mm]";
            this.StrucLayerBondingTB.Name = "StrucLayerBondingTB";
            this.StrucLayerBondingTB.TabIndex = 6;
            this.OverhangLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.OverhangLBL.AutoSize = true;
            this.OverhangLBL.Name = "OverhangLBL";
            this.OverhangLBL.Text = "Auskragung";
            this.OverhangCBX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OverhangCBX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.OverhangCBX.Name = "OverhangCBX";
            this.OverhangCBX.TabIndex = 7;
            this.DistributionTypeLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.DistributionTypeLBL.AutoSize = true;
            this.DistributionTypeLBL.Name = "DistributionTypeLBL";
            this.DistributionTypeLBL.Text = "Ankerverteilung";
            this.DistributionTypeCBX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DistributionTypeCBX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DistributionTypeCBX.Name = "DistributionTypeCBX";
            this.DistributionTypeCBX.TabIndex = 8;
            this.AnchorSpacingHorizontalLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.AnchorSpacingHorizontalLBL.AutoSize = true;
            this.AnchorSpacingHorizontalLBL.Name = "AnchorSpacingHorizontalLBL";
            this.AnchorSpacingHorizontalLBL.Text = "Achsabstand horizontal [mm]";
            this.AnchorSpacingHorizontalTB.Name = "AnchorSpacingHorizontalTB";
            this.AnchorSpacingHorizontalTB.TabIndex = 9;
            this.AnchorSpacingVerticalLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.AnchorSpacingVerticalLBL.AutoSize = true;
            this.AnchorSpacingVerticalLBL.Name = "AnchorSpacingVerticalLBL";
            this.AnchorSpacingVerticalLBL.Text = "Achsabstand vertikal [mm]";
            this.AnchorSpacingVerticalTB.Name = "AnchorSpacingVerticalTB";
            this.AnchorSpacingVerticalTB.TabIndex = 10;
            this.FieldsHorizontalLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.FieldsHorizontalLBL.AutoSize = true;
            this.FieldsHorizontalLBL.Name = "FieldsHorizontalLBL";
            this.FieldsHorizontalLBL.Text = "Felderanzahl horizontal";
            this.FieldsHorizontalTB.Name = "FieldsHorizontalTB";
            this.FieldsHorizontalTB.TabIndex = 11;
            this.FieldsVerticalLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.FieldsVerticalLBL.AutoSize = true;
            this.FieldsVerticalLBL.Name = "FieldsVerticalLBL";
            this.FieldsVerticalLBL.Text = "Felderanzahl vertikal";
            this.FieldsVerticalTB.Name = "FieldsVerticalTB";
            this.FieldsVerticalTB.TabIndex = 12;
            this.AxialHorizMinLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.AxialHorizMinLBL.AutoSize = true;
            this.AxialHorizMinLBL.Name = "AxialHorizMinLBL";
            this.AxialHorizMinLBL.Text = "Min. Achsabstand Horizontalanker [mm]";
            this.AxialHorizMinTB.Name = "AxialHorizMinTB";
            this.AxialHorizMinTB.TabIndex = 13;
            this.AxialDiagMinLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.AxialDiagMinLBL.AutoSize = true;
            this.AxialDiagMinLBL.Name = "AxialDiagMinLBL";
            this.AxialDiagMinLBL.Text = "Min. Achsabstand Diagonalanker [mm]";
            this.AxialDiagMinTB.Name = "AxialDiagMinTB";
            this.AxialDiagMinTB.TabIndex = 14;
            this.BottomEdgeMinLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.BottomEdgeMinLBL.AutoSize = true;
            this.BottomEdgeMinLBL.Name = "BottomEdgeMinLBL";
            this.BottomEdgeMinLBL.Text = "Min. Randabstand unten [mm]";
            this.BottomEdgeMinTB.Name = "BottomEdgeMinTB";
            this.BottomEdgeMinTB.TabIndex = 15;
            this.TopEdgeMinLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.TopEdgeMinLBL.AutoSize = true;
            this.TopEdgeMinLBL.Name = "TopEdgeMinLBL";
            this.TopEdgeMinLBL.Text = "Min. Randabstand oben [mm]";
            this.TopEdgeMinTB.Name = "TopEdgeMinTB";
            this.TopEdgeMinTB.TabIndex = 16;
            this.LeftEdgeMinLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.LeftEdgeMinLBL.AutoSize = true;
            this.LeftEdgeMinLBL.Name = "LeftEdgeMinLBL";
            this.LeftEdgeMinLBL.Text = "Min. Randabstand links [mm]";
            this.LeftEdgeMinTB.Name = "LeftEdgeMinTB";
            this.LeftEdgeMinTB.TabIndex = 17;
            this.RightEdgeMinLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.RightEdgeMinLBL.AutoSize = true;
            this.RightEdgeMinLBL.Name = "RightEdgeMinLBL";
            this.RightEdgeMinLBL.Text = "Min. Randabstand rechts [mm]";
            this.RightEdgeMinTB.Name = "RightEdgeMinTB";
            this.RightEdgeMinTB.TabIndex = 18;
            this.DeadLoadLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.DeadLoadLBL.AutoSize = true;
            this.DeadLoadLBL.Name = "DeadLoadLBL";
            this.DeadLoadLBL.Text = "Wichte Vorsatzschicht [kN/m³]";
            this.DeadLoadTB.Name = "DeadLoadTB";
            this.DeadLoadTB.TabIndex = 19;
            this.FacadeCladdingLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.FacadeCladdingLBL.AutoSize = true;
            this.FacadeCladdingLBL.Name = "FacadeCladdingLBL";
            this.FacadeCladdingLBL.Text = "Fassadenbekleidung [kN/m²]";
            this.FacadeCladdingTB.Name = "FacadeCladdingTB";
            this.FacadeCladdingTB.TabIndex = 20;
            this.WindPressureLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.WindPressureLBL.AutoSize = true;
            this.WindPressureLBL.Name = "WindPressureLBL";
            this.WindPressureLBL.Text = "Winddruck [kN/m²]";
            this.WindPressureTB.Name = "WindPressureTB";
            this.WindPressureTB.TabIndex = 21;
            this.WindSuctionLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.WindSuctionLBL.AutoSize = true;
            this.WindSuctionLBL.Name = "WindSuctionLBL";
            this.WindSuctionLBL.Text = "Windsog [kN/m²]";
            this.WindSuctionTB.Name = "WindSuctionTB";
            this.WindSuctionTB.TabIndex = 22;
            this.TempDifferenceLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.TempDifferenceLBL.AutoSize = true;
            this.TempDifferenceLBL.Name = "TempDifferenceLBL";
            this.TempDifferenceLBL.Text = "Temperaturdifferenz [K]";
            this.TempDifferenceTB.Name = "TempDifferenceTB";
            this.TempDifferenceTB.TabIndex = 23;
            this.TempLinearLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.TempLinearLBL.AutoSize = true;
            this.TempLinearLBL.Name = "TempLinearLBL";
            this.TempLinearLBL.Text = "Lineare Temperaturdifferenz [K]";
            this.TempLinearTB.Name = "TempLinearTB";
            this.TempLinearTB.TabIndex = 24;
            this.GroundPressureLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.GroundPressureLBL.AutoSize = true;
            this.GroundPressureLBL.Name = "GroundPressureLBL";
            this.GroundPressureLBL.Text = "Erddruck [kN/m²]";
            this.GroundPressureTB.Name = "GroundPressureTB";
            this.GroundPressureTB.TabIndex = 25;
            this.FreshConcretePressureLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.FreshConcretePressureLBL.AutoSize = true;
            this.FreshConcretePressureLBL.Name = "FreshConcretePressureLBL";
            this.FreshConcretePressureLBL.Text = "Frischbetondruck [kN/m²]";
            this.FreshConcretePressureTB.Name = "FreshConcretePressureTB";
            this.FreshConcretePressureTB.TabIndex = 26;
            this.LoadLBL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.LoadLBL.AutoSize = true;
            this.LoadLBL.Name = "LoadLBL";
            this.LoadLBL.Text = "Auflast [kN/m]";
            this.LoadTB.Name = "LoadTB";
            this.LoadTB.TabIndex = 27;
            // 
            // buttonPanel
            // 
            this.buttonPanel.AutoSize = true;
            this.buttonPanel.Controls.Add(this.CancelBTN);
            this.buttonPanel.Controls.Add(this.OkBTN);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Padding = new System.Windows.Forms.Padding(6);
            this.buttonPanel.TabIndex = 28;
            // 
            // CancelBTN
            // 
            this.CancelBTN.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBTN.Name = "CancelBTN";
            this.CancelBTN.Size = new System.Drawing.Size(100, 26);
            this.CancelBTN.TabIndex = 30;
            this.CancelBTN.Text = "Abbrechen";
            // 
            // OkBTN
            // 
            this.OkBTN.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkBTN.Name = "OkBTN";
            this.OkBTN.Size = new System.Drawing.Size(100, 26);
            this.OkBTN.TabIndex = 29;
            this.OkBTN.Text = "Übernehmen";
            // 
            // IxlavioDialog
            // 
            this.AcceptButton = this.OkBTN;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBTN;
            this.ClientSize = new System.Drawing.Size(820, 430);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IxlavioDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungen Ankerbemessung";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private System.Windows.Forms.Label RegulationTypeLBL;
        /// <summary>Bemessungsgrundlage; Index in der Reihenfolge von TaRegulation.</summary>
        public System.Windows.Forms.ComboBox RegulationTypeCBX;
        private System.Windows.Forms.Label SuppressWarningsLBL;
        /// <summary>Warnungen: 0 anzeigen, 1 unterdrücken.</summary>
        public System.Windows.Forms.ComboBox SuppressWarningsCBX;
        private System.Windows.Forms.Label SupportTypeLBL;
        /// <summary>Lagerung der Vorsatzschicht: 0 gestützt, 1 nicht gestützt (Kragarm).</summary>
        public System.Windows.Forms.ComboBox SupportTypeCBX;
        private System.Windows.Forms.Label AnchorTypeLBL;
        /// <summary>Ankertyp: 0 Einbindetiefe manuell, 1 Standard-Einbindetiefe.</summary>
        public System.Windows.Forms.ComboBox AnchorTypeCBX;
        private System.Windows.Forms.Label CoverLayerBondingLBL;
        /// <summary>Einbindetiefe in der Vorsatzschicht in mm (ganze Zahl).</summary>
        public System.Windows.Forms.TextBox CoverLayerBondingTB;
        private System.Windows.Forms.Label StrucLayerBondingLBL;
        /// <summary>Einbindetiefe in der Tragschicht in mm (ganze Zahl).</summary>
        public System.Windows.Forms.TextBox StrucLayerBondingTB;
        private System.Windows.Forms.Label OverhangLBL;
        /// <summary>Auskragung: 0 berücksichtigen, 1 nicht berücksichtigen.</summary>
        public System.Windows.Forms.ComboBox OverhangCBX;
        private System.Windows.Forms.Label DistributionTypeLBL;
        /// <summary>Ankerverteilung; Index in der Reihenfolge von RasterTyp 0..3.</summary>
        public System.Windows.Forms.ComboBox DistributionTypeCBX;
        private System.Windows.Forms.Label AnchorSpacingHorizontalLBL;
        /// <summary>Vorgegebener Achsabstand horizontal in mm.</summary>
        public System.Windows.Forms.TextBox AnchorSpacingHorizontalTB;
        private System.Windows.Forms.Label AnchorSpacingVerticalLBL;
        /// <summary>Vorgegebener Achsabstand vertikal in mm.</summary>
        public System.Windows.Forms.TextBox AnchorSpacingVerticalTB;
        private System.Windows.Forms.Label FieldsHorizontalLBL;
        /// <summary>Vorgegebene Felderanzahl horizontal (ganze Zahl).</summary>
        public System.Windows.Forms.TextBox FieldsHorizontalTB;
        private System.Windows.Forms.Label FieldsVerticalLBL;
        /// <summary>Vorgegebene Felderanzahl vertikal (ganze Zahl).</summary>
        public System.Windows.Forms.TextBox FieldsVerticalTB;
        private System.Windows.Forms.Label AxialHorizMinLBL;
        /// <summary>Minimaler Achsabstand der Horizontalanker in mm.</summary>
        public System.Windows.Forms.TextBox AxialHorizMinTB;
        private System.Windows.Forms.Label AxialDiagMinLBL;
        /// <summary>Minimaler Achsabstand der Diagonalanker in mm.</summary>
        public System.Windows.Forms.TextBox AxialDiagMinTB;
        private System.Windows.Forms.Label BottomEdgeMinLBL;
        /// <summary>Minimaler Randabstand unten in mm.</summary>
        public System.Windows.Forms.TextBox BottomEdgeMinTB;
        private System.Windows.Forms.Label TopEdgeMinLBL;
        /// <summary>Minimaler Randabstand oben in mm.</summary>
        public System.Windows.Forms.TextBox TopEdgeMinTB;
        private System.Windows.Forms.Label LeftEdgeMinLBL;
        /// <summary>Minimaler Randabstand links in mm.</summary>
        public System.Windows.Forms.TextBox LeftEdgeMinTB;
        private System.Windows.Forms.Label RightEdgeMinLBL;
        /// <summary>Minimaler Randabstand rechts in mm.</summary>
        public System.Windows.Forms.TextBox RightEdgeMinTB;
        private System.Windows.Forms.Label DeadLoadLBL;
        /// <summary>Wichte der Vorsatzschicht in kN/m³.</summary>
        public System.Windows.Forms.TextBox DeadLoadTB;
        private System.Windows.Forms.Label FacadeCladdingLBL;
        /// <summary>Gewicht der Fassadenbekleidung in kN/m².</summary>
        public System.Windows.Forms.TextBox FacadeCladdingTB;
        private System.Windows.Forms.Label WindPressureLBL;
        /// <summary>Winddruck in kN/m².</summary>
        public System.Windows.Forms.TextBox WindPressureTB;
        private System.Windows.Forms.Label WindSuctionLBL;
        /// <summary>Windsog in kN/m².</summary>
        public System.Windows.Forms.TextBox WindSuctionTB;
        private System.Windows.Forms.Label TempDifferenceLBL;
        /// <summary>Temperaturdifferenz Sommer/Winter in K.</summary>
        public System.Windows.Forms.TextBox TempDifferenceTB;
        private System.Windows.Forms.Label TempLinearLBL;
        /// <summary>Lineare Temperaturdifferenz zwischen Innen- und Außenfläche in K.</summary>
        public System.Windows.Forms.TextBox TempLinearTB;
        private System.Windows.Forms.Label GroundPressureLBL;
        /// <summary>Erddruck in kN/m².</summary>
        public System.Windows.Forms.TextBox GroundPressureTB;
        private System.Windows.Forms.Label FreshConcretePressureLBL;
        /// <summary>Frischbetondruck im Bauzustand in kN/m².</summary>
        public System.Windows.Forms.TextBox FreshConcretePressureTB;
        private System.Windows.Forms.Label LoadLBL;
        /// <summary>Auflast auf die Vorsatzschicht in kN/m.</summary>
        public System.Windows.Forms.TextBox LoadTB;
        private System.Windows.Forms.Button OkBTN;
        private System.Windows.Forms.Button CancelBTN;
    }
}
