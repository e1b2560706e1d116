/*
 * Collects the load inputs and partial safety factors for the wall and turns them into forces,
 * moments and deformations for the anchors. The default constructor fills typical values and the
 * copy constructor duplicates another instance. DatenCheck raises any partial factor below 1 to 1
 * and records a warning, and Zuruecksetzen zeroes the loads while leaving the factors.
 * SetGewichtResultierende writes shared state: it stores the factored self-weight resultant in
 * this object and the load centroid on the passed Wandaufbau. The other helpers only read
 * properties and arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixlavio.Common.Geometrie;

namespace TA2
{
    public class Einwirkung
    {
        public bool AuskragungBeruecksichtigen { get; set; }

        [Category("Einwirkung")]
        [Description("Max. Winddruckbelastung in kN/m²")]
        public double Winddruck { get; set; }

        [Category("Einwirkung")]
        [Description("Max. Windsogbelastung in kN/m²")]
        public double Windsog { get; set; }

        [Category("Einwirkung")]
        [Description("Max. Erddruckbelastung in kN/m²")]
        public double Erddruck { get; set; }

        [Category("Einwirkung")]
        [Description("Gewicht der Vorsatzschicht in kN/m³")]
        public double Eigengewicht { get; set; }

        [Category("Einwirkung")]
        [Description("Gewicht der Fassadenbekleidung auf der Vorsatzschicht in kN/m²")]
        public double GewichtBekleidung { get; set; }

        [Category("Einwirkung")]
        [Description("Belastung aus einer Auflast auf die Vorsatzschicht (Wirkung in der Schwerachse) in kN/m")]
        public double Auflast { get; set; }

        [Category("Einwirkung")]
        [Description("Resultierende aus einer Auflast auf die Vorsatzschicht (Wirkung in der Schwerachse) in kN")]
        internal double AuflastResultierende { get; set; }

        [Category("Einwirkung")]
        [Description("Resultierende aus Eigengewicht in kN")]
        internal double EigengewichtResultierende { get; set; }

        [Category("Einwirkung")]
        [Description("Einwirkung im Bauzustand Ortbetondruck in kN/m² - sigma_hk")]
        public double Frischbetondruck { get; set; }

        [Category("Einwirkung")]
        [Description("Max. Temperaturdifferenz der Vorsatzschich zwischen Sommer und Winter in Kelvin")]
        public double Temperaturdifferenz { get; set; }

        [Category("Einwirkung")]
        [Description("Lineare Temperaturdifferenz in der Vorsatzschich zwischen Innen- und Aussenfläche in Kelvin")]
        public double TemperaturdifferenzLinear { get; set; }

        [Category("Einwirkung")]
        [Description("Teilsicherheitsbeiwert ständige Einwirkungen")]
        public double GammaG { get; set; }

        [Category("Einwirkung")]
        [Description("Teilsicherheitsbeiwert Einwirkung für Winddruck")]
        public double GammaQ { get; set; }

        [Category("Einwirkung")]
        [Description("Teilsicherheitsbeiwert Einwirkung für Winddruck")]
        public double GammaWinddruck { get; set; }

        [Category("Einwirkung")]
        [Description("Teilsicherheitsbeiwert Einwirkung für Windsog")]
        public double GammaWindsog { get; set; }

        [Category("Einwirkung")]
        [Description("Teilsicherheitsbeiwert Einwirkung für Erddruck")]
        public double GammaErddruck { get; set; }

        [Category("Einwirkung")]
        [Description("Teilsicherheitsbeiwert Einwirkung für Eigengewicht")]
        public double GammaEigengewicht { get; set; }

        [Category("Einwirkung")]
        [Description("Teilsicherheitsbeiwert Einwirkung für Ortbetondruck")]
        public double GammaOrtbetondruck { get; set; }

        [Category("Einwirkung")]
        [Description("Teilsicherheitsbeiwert Einwirkung für Temperaturdifferenz")]
        public double GammaTemperaturdifferenz { get; set; }

        [Category("Einwirkung")]
        [Description("Teilsicherheitsbeiwert Einwirkung für lineare Temperaturdifferenz")]
        public double GammaTemperaturdifferenzLinear { get; set; }

        /// <summary>
        /// Lower bound for every partial factor, enforced by DatenCheck.
        /// </summary>
        private readonly double _minGamma = 1;

        public Einwirkung()
        {
            AuskragungBeruecksichtigen = true;
            GewichtBekleidung = 0;
            Eigengewicht = 25;
            Frischbetondruck = 25;
            Winddruck = 0.8;
            Windsog = 0.88;
            Erddruck = 0;
            Auflast = 0;
            AuflastResultierende = 0;
            EigengewichtResultierende = 0;
            Temperaturdifferenz = 50;
            TemperaturdifferenzLinear = 5;
            GammaWinddruck = 1.5;
            GammaWindsog = 1.5;
            GammaErddruck= 1.35;
            GammaEigengewicht = 1.35;
            GammaOrtbetondruck = 1.5;
            GammaTemperaturdifferenz = 1;
            GammaTemperaturdifferenzLinear = 1.5;
            GammaG = 1.35;
            GammaQ = 1.5;
        }

        /// <summary>
        /// Copies each value one by one; a property added to the class must also be copied here, or
        /// the copy keeps the type's default value.
        /// </summary>
        public Einwirkung(Einwirkung muster)
        {
            AuskragungBeruecksichtigen = muster.AuskragungBeruecksichtigen;
            GewichtBekleidung = muster.GewichtBekleidung;
            Eigengewicht = muster.Eigengewicht;
            Frischbetondruck = muster.Frischbetondruck;
            Winddruck = muster.Winddruck;
            Windsog = muster.Windsog;
            Erddruck = muster.Erddruck;
            Auflast = muster.Auflast;
            AuflastResultierende = muster.AuflastResultierende;
            EigengewichtResultierende = muster.EigengewichtResultierende;
            Temperaturdifferenz = muster.Temperaturdifferenz;
            TemperaturdifferenzLinear = muster.TemperaturdifferenzLinear;
            GammaWinddruck = muster.GammaWinddruck;
            GammaWindsog = muster.GammaWindsog;
            GammaErddruck = muster.GammaErddruck;
            GammaEigengewicht = muster.GammaEigengewicht;
            GammaOrtbetondruck = muster.GammaOrtbetondruck;
            GammaTemperaturdifferenz = muster.GammaTemperaturdifferenz;
            GammaTemperaturdifferenzLinear = muster.GammaTemperaturdifferenzLinear;
            GammaG = muster.GammaG;
            GammaQ = muster.GammaQ;
        }

        internal double NormalKraftAusTemperatur(double dickeVorsatz, Thermoanker anker, double xDist, double yDist)
        {
            // a is the axial stiffness E·A of the anchor over a length of the insulation thickness
            // plus two bar diameters.
            double a = anker.Material.Emodulus * anker.Querschnitt.Ata / (anker.Wand.DickeDaemmung + 2 * anker.Querschnitt.Durchmesser);
            // d and e each take the reciprocal of a sum of two terms, one from the facing
            // concrete's Ecm and thickness and one from the anchor stiffness a; e is d with xDist
            // and yDist swapped.
            double d = 1 / (8 * yDist / (anker.Wand.BetonVorsatz.Ecm * xDist * Math.Pow(dickeVorsatz, 2)) + 2 * dickeVorsatz / (a * Math.Pow(yDist, 2)));
            double e = 1 / (8 * xDist / (anker.Wand.BetonVorsatz.Ecm * yDist * Math.Pow(dickeVorsatz, 2)) + 2 * dickeVorsatz / (a * Math.Pow(xDist, 2)));
            // The force grows linearly with the linear temperature difference and its factor; with
            // TemperaturdifferenzLinear = 0, as after Zuruecksetzen, it is 0.
            return anker.Wand.BetonVorsatz.Alpha * TemperaturdifferenzLinear * GammaTemperaturdifferenzLinear * (d + e);
        }

        internal double NormalKraftAusTemperatur(double dickeVorsatz, Thermoanker anker, double flaeche)
        {
            // Treats the area as a square, so flaeche = 1 000 000 gives xDist = yDist = 1000 and
            // makes d and e equal; otherwise the same as the overload above.
            double xDist = Math.Sqrt(flaeche); double yDist = xDist;
            double a = anker.Material.Emodulus * anker.Querschnitt.Ata / (anker.Wand.DickeDaemmung + 2 * anker.Querschnitt.Durchmesser);
            double d = 1 / (8 * yDist / (anker.Wand.BetonVorsatz.Ecm * xDist * Math.Pow(dickeVorsatz,2)) + 2 * dickeVorsatz / (a * Math.Pow(yDist,2)));
            double e = 1 / (8 * xDist / (anker.Wand.BetonVorsatz.Ecm * yDist * Math.Pow(dickeVorsatz,2)) + 2 * dickeVorsatz / (a * Math.Pow(xDist,2)));
            return anker.Wand.BetonVorsatz.Alpha * TemperaturdifferenzLinear * GammaTemperaturdifferenzLinear * (d + e);
        }

        internal double VerformungAusTemperaturDifferenz(double maxAbstand, Beton mat)
        {
            // Uses the seasonal Temperaturdifferenz, not the linear one, and
            // GammaTemperaturdifferenz does not enter the result.
            return mat.Alpha * Temperaturdifferenz * maxAbstand * 1;
        }

        internal double NormalKraftAusSpannung(double spannung, double xDist, double yDist)
        {
            // Distances are divided by 1000 and the product multiplied by 1000: spannung = 0.8, a
            // 1000 by 1000 field and GammaQ = 1.5 give 0.8 · 1 · 1 · 1.5 · 1000 = 1200. GammaQ is
            // used whatever pressure is passed in.
            return spannung * xDist / 1000 * yDist / 1000 * GammaQ * 1000;
        }

        internal double NormalKraftAusSpannung(double spannung, double flaeche)
        {
            // Same as the overload above with the area given directly; 1 000 000 here becomes 1
            // before the factors.
            return spannung * flaeche / 1000 / 1000 * GammaQ * 1000;
        }

        internal void SetGewichtResultierende(double auflastLinie, Wandaufbau wand, PolygonS vorsatzSchichtPoly,
            List<PolygonS> verstaerkungen)
        {
            // Area and thickness are scaled by 1000 per length: FlaecheVorsatz = 2 000 000,
            // DickeVorsatz = 70, Eigengewicht = 25 and GammaG = 1.35 give 2 · 0.07 · 25 · 1.35 =
            // 4.725. This assignment overwrites any earlier value, so repeated calls do not
            // accumulate.
            EigengewichtResultierende = wand.FlaecheVorsatz / 1000 / 1000 * wand.DickeVorsatz / 1000 * Eigengewicht * GammaG;
            // AuflastResultierende is only reassigned when Auflast is positive; otherwise it keeps
            // what it held before.
            if (Auflast > 0) {
                AuflastResultierende = Auflast * auflastLinie / 1000;
                EigengewichtResultierende += AuflastResultierende * GammaQ;
            }

            if (GewichtBekleidung > 0) {
                EigengewichtResultierende += GewichtBekleidung * GammaG * wand.FlaecheVorsatz / 1000 / 1000;
            }
            // Facing weight, Auflast and cladding are all taken at the centroid of
            // vorsatzSchichtPoly; its coordinates are divided by 1000 like the other lengths.
            double momentY = EigengewichtResultierende * OperationenPolygonS.SchwerPunkt(vorsatzSchichtPoly).X / 1000;
            double momentZ = EigengewichtResultierende * OperationenPolygonS.SchwerPunkt(vorsatzSchichtPoly).Y / 1000;
            // Each reinforcement polygon adds its own factored weight, and moments about its own
            // centroid, so the combined centroid moves towards heavy reinforcements.
            foreach (var ausPoly in verstaerkungen) {
                EigengewichtResultierende += OperationenPolygonS.Flaeche(ausPoly) / 1000 / 1000 * ausPoly.Dicke / 1000 * Eigengewicht * GammaG;
                momentY += OperationenPolygonS.Flaeche(ausPoly) / 1000 / 1000 * ausPoly.Dicke / 1000 * Eigengewicht * OperationenPolygonS.SchwerPunkt(ausPoly).X /1000 * GammaG;
                momentZ += OperationenPolygonS.Flaeche(ausPoly) / 1000 / 1000 * ausPoly.Dicke / 1000 * Eigengewicht * OperationenPolygonS.SchwerPunkt(ausPoly).Y / 1000 * GammaG;
            }

            // Summed moments over total weight give the combined centroid; with no weight at all
            // this is 0/0. The next line uses the plain polygon centroid whenever Eigengewicht is
            // not positive.
            double schwPtX = momentY / EigengewichtResultierende;
            double schwPtZ = momentZ / EigengewichtResultierende;
            // The centroid is scaled back by 1000 before it is stored on the passed wand.
            wand.SchwerpunktLast = Eigengewicht > 0 ? new PunktS(schwPtX * 1000, schwPtZ * 1000) : OperationenPolygonS.SchwerPunkt(vorsatzSchichtPoly);
            // Scaling by 1000 comes after the centroid step; the centroid ratio does not depend on
            // that scale.
            EigengewichtResultierende *= 1000;
        }

        internal double MomentAusEigengewicht(double dickeVorsatz, double dickeDaemmung, KreisQuerschnitt querschnitt, double querkraft)
        {
            // The lever arm is half the insulation thickness plus one bar diameter: insulation 100
            // and diameter 12 give 62, times querkraft, then divided by 10.
            return querkraft * (dickeDaemmung / 2 + querschnitt.Durchmesser) / 10;
        }

        internal double VerformungAusEigengewicht(double dickeVorsatz, double dickeDaemmung, CombarMat material, KreisQuerschnitt querschnitt, double querkraft)
        {
            // The factored shear is divided by GammaEigengewicht before the deformation is
            // computed, so the deformation carries no partial factor.
            querkraft = querkraft / GammaEigengewicht;
            // V·L³/(12·E·I) is the end displacement of a bar clamped at both ends, with L the
            // insulation thickness plus two diameters; insulation 100 and diameter 12 give L =
            // 124.
            return Math.Pow(dickeDaemmung + 2 * querschnitt.Durchmesser, 3) / (12 * material.Emodulus * querschnitt.Ita) * querkraft;
        }

        public void DatenCheck(List<string> warnungsListe)
        {
            if(GammaTemperaturdifferenz < _minGamma || GammaEigengewicht < _minGamma || GammaErddruck < _minGamma || GammaG < _minGamma || GammaOrtbetondruck < _minGamma || 
                GammaQ < _minGamma || GammaTemperaturdifferenzLinear < _minGamma || GammaWinddruck < _minGamma || GammaWindsog < _minGamma)
            {
                // One warning code is added, however many factors are too small.
                warnungsListe.Add("I-023");
            }
            // The factors are clamped in place: after DatenCheck every factor is at least 1, so a
            // GammaQ of 0.9 becomes 1 and NormalKraftAusSpannung then uses 1.
            GammaEigengewicht = Math.Max(GammaEigengewicht, _minGamma);
            GammaErddruck = Math.Max(GammaErddruck, _minGamma);
            GammaG = Math.Max(GammaG, _minGamma);
            GammaOrtbetondruck = Math.Max(GammaOrtbetondruck, _minGamma);
            GammaQ = Math.Max(GammaQ, _minGamma);
            GammaTemperaturdifferenz = Math.Max(GammaTemperaturdifferenz, _minGamma);
            GammaTemperaturdifferenzLinear = Math.Max(GammaTemperaturdifferenzLinear, _minGamma);
            GammaWinddruck = Math.Max(GammaWinddruck, _minGamma);
            GammaWindsog = Math.Max(GammaWindsog, _minGamma);
        }

        public void Zuruecksetzen()
        {
            // Only load values are zeroed; the partial factors and AuskragungBeruecksichtigen keep
            // their values.
            Auflast = 0;
            AuflastResultierende = 0;
            EigengewichtResultierende = 0;
            Eigengewicht = 0;
            Erddruck = 0;
            Frischbetondruck = 0;
            GewichtBekleidung = 0;
            Temperaturdifferenz = 0;
            TemperaturdifferenzLinear = 0;
            Winddruck = 0;
            Windsog = 0;
        }
    }
}
