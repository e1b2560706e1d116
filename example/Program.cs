// The host's part, as a precast CAD program plays it: it reads wall elements from a JSON file, lets
// the plug-in edit their settings ("gui") and design them, prints what it reads back and writes the
// elements back to the file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Ixlavio.Isolink.Planbar;
using Nemetschek.NemAll_PrecastUtility_API;

namespace Beispiel
{
    /// <summary>
    /// Element in der Datei: Schichten von außen nach innen, Koordinaten in mm als [x, y].
    /// </summary>
    [DataContract]
    public class ElementDatei
    {
        [DataMember] public string HorizontalConnectionDescription;
        [DataMember] public string PrecastElementType;
        [DataMember] public string OuterLayerSupportType;
        [DataMember] public string AppLanguage;
        [DataMember] public bool InSituConcreteLayer;
        [DataMember] public bool SupplementaryLayer;
        /// <summary>
        /// A null value in the file becomes an empty string in NachHost, and the value the plug-in
        /// leaves here is written back to the file.
        /// </summary>
        [DataMember] public string GUI_String;
        /// <summary>
        /// Layers run from outside to inside, and their order is kept. ZurueckInDatei pairs
        /// Layers[i] with IPrecastLayers[i] by index.
        /// </summary>
        [DataMember] public List<SchichtDatei> Layers;
        /// <summary>
        /// NachHost never reads this field. It is only filled from the element after calculation.
        /// </summary>
        [DataMember] public string[] Error_Strings;
    }

    [DataContract]
    public class SchichtDatei
    {
        [DataMember] public string MaterialType;
        [DataMember] public double ThicknessOfLayer;
        [DataMember] public double f_ck;
        [DataMember] public double SpecificDensity;
        /// <summary>
        /// Each ring is a list of [x, y] pairs, and Ring reads only the first two entries of each
        /// pair. A null value is treated as an empty list of rings.
        /// </summary>
        [DataMember] public double[][][] GeometryOfLayer;
        [DataMember] public double[][][] OpeningsOfLayer;
        /// <summary>
        /// This is an output field, overwritten by ZurueckInDatei. It becomes null when the element
        /// carries no points.
        /// </summary>
        [DataMember] public double[][] HorizontalConnection_Points;
        [DataMember] public double[][] InclinedConnection_Points;
    }

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                // A missing file argument ends the run with exit code 2, while a normal run
                // returns 0.
                Console.Error.WriteLine("Aufruf: Example <elemente.json> [gui]");
                return 2;
            }
            // One serializer reads and writes the same List<ElementDatei> shape, so fields the
            // plug-in does not touch are written back unchanged.
            var serializer = new DataContractJsonSerializer(typeof(List<ElementDatei>));
            List<ElementDatei> datei;
            using (var stream = File.OpenRead(args[0]))
            {
                datei = (List<ElementDatei>)serializer.ReadObject(stream);
            }
            // datei is kept because results are copied back into its objects. elemente[i] belongs
            // to datei[i].
            var elemente = datei.Select(NachHost).ToArray();

            var plugin = new IxlavioNemetscheck();
            // The dialog opens only when the second argument is exactly "gui". It runs before any
            // calculation, so the edited settings reach Calculation.
            if (args.Length > 1 && args[1] == "gui")
            {
                plugin.GUI(ref elemente);
            }
            for (var i = 0; i < elemente.Length; i++)
            {
                // Each element is calculated, then printed, then copied back. Both the printout
                // and the file show the state after Calculation.
                plugin.Calculation(ref elemente[i]);
                Ausgeben(i, elemente[i]);
                ZurueckInDatei(elemente[i], datei[i]);
            }

            // File.Create truncates the input file, so the result replaces it. The writer owns the
            // stream and indents its output.
            using (var stream = File.Create(args[0]))
            using (var writer = JsonReaderWriterFactory.CreateJsonWriter(stream, Encoding.UTF8, true, true))
            {
                serializer.WriteObject(writer, datei);
            }
            return 0;
        }

        /// <summary>
        /// Enum.Parse is case-sensitive and throws on unknown names. For example,
        /// "NmPETPrecastWall" parses, but "nmpetprecastwall" fails.
        /// </summary>
        private static INmPrecastElementAttributes NachHost(ElementDatei d)
        {
            return new NmPrecastElementAttributes
            {
                HorizontalConnectionDescription = d.HorizontalConnectionDescription,
                PrecastElementType = (NmPrecastElementType)Enum.Parse(typeof(NmPrecastElementType), d.PrecastElementType),
                OuterLayerSupportType = (NmOuterLayerSupportType)Enum.Parse(typeof(NmOuterLayerSupportType), d.OuterLayerSupportType),
                AppLanguage = d.AppLanguage,
                InSituConcreteLayer = d.InSituConcreteLayer,
                SupplementaryLayer = d.SupplementaryLayer,
                GUI_String = d.GUI_String ?? "",
                IPrecastLayers = d.Layers.Select(s => (INmPrecastLayerAttributes)new NmPrecastLayerAttributes
                {
                    MaterialType = (NmPrecastLayerMaterialType)Enum.Parse(typeof(NmPrecastLayerMaterialType), s.MaterialType),
                    ThicknessOfLayer = s.ThicknessOfLayer,
                    f_ck = s.f_ck,
                    SpecificDensity = s.SpecificDensity,
                    GeometryOfLayer = (s.GeometryOfLayer ?? new double[0][][]).Select(Ring).ToArray(),
                    OpeningsOfLayer = (s.OpeningsOfLayer ?? new double[0][][]).Select(Ring).ToArray()
                }).ToArray()
            };
        }

        /// <summary>
        /// Coordinates are narrowed to float. A value like 123456.789 keeps only about seven
        /// significant digits.
        /// </summary>
        private static PointF[] Ring(double[][] punkte) => punkte.Select(p => new PointF((float)p[0], (float)p[1])).ToArray();

        /// <summary>
        /// A null input gives null, so the file shows null rather than an empty list. Floats are
        /// widened back to double.
        /// </summary>
        private static double[][] Punkte(PointF[] punkte) => punkte?.Select(p => new double[] { p.X, p.Y }).ToArray();

        /// <summary>
        /// Only results are copied back: GUI_String, Error_Strings and the two point lists of each
        /// layer. The other fields in the file stay as they were read.
        /// </summary>
        private static void ZurueckInDatei(INmPrecastElementAttributes e, ElementDatei d)
        {
            d.GUI_String = e.GUI_String;
            d.Error_Strings = e.Error_Strings;
            for (var i = 0; i < d.Layers.Count; i++)
            {
                d.Layers[i].HorizontalConnection_Points = Punkte(e.IPrecastLayers[i].HorizontalConnection_Points);
                d.Layers[i].InclinedConnection_Points = Punkte(e.IPrecastLayers[i].InclinedConnection_Points);
            }
        }

        private static void Ausgeben(int nummer, INmPrecastElementAttributes e)
        {
            // The printed number is one-based, so index 0 appears as "Element 1".
            Console.WriteLine($"Element {nummer + 1}: {e.HorizontalConnectionDescription}");
            // A null message array prints nothing. Each message is trimmed before printing.
            foreach (var meldung in e.Error_Strings ?? new string[0])
            {
                Console.WriteLine($"  Meldung: {meldung?.Trim()}");
            }
            // Layers without horizontal strings are skipped. A listed layer prints both its
            // horizontal and inclined results.
            foreach (var s in e.IPrecastLayers.Where(s => s.HorizontalConnection_Strings != null))
            {
                Console.WriteLine($"  {string.Join(" | ", s.HorizontalConnection_Strings)}: Länge {s.HorizontalConnection_Length}, Betondeckung {s.HorizontalConnection_ConcreteCover}, {s.HorizontalConnection_Points.Length} Punkte");
                Console.WriteLine("    " + string.Join(" ", s.HorizontalConnection_Points.Select(p => $"({p.X};{p.Y})")));
                Console.WriteLine($"  {string.Join(" | ", s.InclinedConnection_Strings)}: Länge {s.InclinedConnection_Length}, Betondeckung {s.InclinedConnection_ConcreteCover}, {s.InclinedConnection_Points.Length} Punkte");
                Console.WriteLine("    " + string.Join(" ", s.InclinedConnection_Points.Select(p => $"({p.X};{p.Y})")));
            }
        }
    }
}
