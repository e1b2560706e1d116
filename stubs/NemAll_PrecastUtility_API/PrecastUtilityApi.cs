// Stand-in for the precast CAD host's utility API that loads the plug-in (Ixlavio.Isolink.Planbar).
// The host itself is not rebuilt: this file holds only the interfaces, enums and plain element and layer
// classes that the plug-in reads and writes, so that the plug-in can be built and run by the example host.
using System.Drawing;

namespace Nemetschek.NemAll_PrecastUtility_API
{
    /// <summary>
    /// Art des Fertigteilelements.
    /// </summary>
    public enum NmPrecastElementType
    {
        NmPETPrecastWall,
        NmPETMonoliteWall
    }

    /// <summary>
    /// Material einer Schicht.
    /// </summary>
    public enum NmPrecastLayerMaterialType
    {
        NmLMBearing,
        NmLMThermalInsulation,
        NmLMOnSiteConcrete,
        NmLMAuxiliary
    }

    /// <summary>
    /// Lagerung der Vorsatzschicht: 0 = gestützt, 1 = nicht gestützt (Kragarm).
    /// </summary>
    public enum NmOuterLayerSupportType
    {
        NmOLSTSupported = 0,
        NmOLSTCantilever = 1
    }

    /// <summary>
    /// Schicht eines Elements (Maße in mm).
    /// </summary>
    public interface INmPrecastLayerAttributes
    {
        NmPrecastLayerMaterialType MaterialType { get; set; }
        double ThicknessOfLayer { get; set; }
        double f_ck { get; set; }
        double SpecificDensity { get; set; }
        PointF[][] GeometryOfLayer { get; set; }
        PointF[][] OpeningsOfLayer { get; set; }
        double HorizontalConnection_ConcreteCover { get; set; }
        double HorizontalConnection_Length { get; set; }
        PointF[] HorizontalConnection_Points { get; set; }
        string[] HorizontalConnection_Strings { get; set; }
        double InclinedConnection_ConcreteCover { get; set; }
        double InclinedConnection_Length { get; set; }
        PointF[] InclinedConnection_Points { get; set; }
        string[] InclinedConnection_Strings { get; set; }
    }

    /// <summary>
    /// Element, das der Host dem Plug-in übergibt; Schichten von außen nach innen.
    /// </summary>
    public interface INmPrecastElementAttributes
    {
        string HorizontalConnectionDescription { get; set; }
        string[] Error_Strings { get; set; }
        string GUI_String { get; set; }
        NmPrecastElementType PrecastElementType { get; set; }
        INmPrecastLayerAttributes[] IPrecastLayers { get; set; }
        bool SupplementaryLayer { get; set; }
        NmOuterLayerSupportType OuterLayerSupportType { get; set; }
        bool InSituConcreteLayer { get; set; }
        string AppLanguage { get; set; }
    }

    /// <summary>
    /// Schicht, wie der Host sie füllt.
    /// </summary>
    public class NmPrecastLayerAttributes : INmPrecastLayerAttributes
    {
        public NmPrecastLayerMaterialType MaterialType { get; set; }
        public double ThicknessOfLayer { get; set; }
        public double f_ck { get; set; }
        public double SpecificDensity { get; set; }
        public PointF[][] GeometryOfLayer { get; set; } = new PointF[0][];
        public PointF[][] OpeningsOfLayer { get; set; } = new PointF[0][];
        public double HorizontalConnection_ConcreteCover { get; set; }
        public double HorizontalConnection_Length { get; set; }
        public PointF[] HorizontalConnection_Points { get; set; }
        public string[] HorizontalConnection_Strings { get; set; }
        public double InclinedConnection_ConcreteCover { get; set; }
        public double InclinedConnection_Length { get; set; }
        public PointF[] InclinedConnection_Points { get; set; }
        public string[] InclinedConnection_Strings { get; set; }
    }

    /// <summary>
    /// Element, wie der Host es füllt.
    /// </summary>
    public class NmPrecastElementAttributes : INmPrecastElementAttributes
    {
        public string HorizontalConnectionDescription { get; set; }
        public string[] Error_Strings { get; set; }
        public string GUI_String { get; set; }
        public NmPrecastElementType PrecastElementType { get; set; }
        public INmPrecastLayerAttributes[] IPrecastLayers { get; set; } = new INmPrecastLayerAttributes[0];
        public bool SupplementaryLayer { get; set; }
        public NmOuterLayerSupportType OuterLayerSupportType { get; set; }
        public bool InSituConcreteLayer { get; set; }
        public string AppLanguage { get; set; }
    }
}
