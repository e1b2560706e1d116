// Stand-in for the outside triangulation library used by Verlegung, written from its callers.
// Only the members Verlegung uses exist; the algorithm is in CdtKern.cs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TA2Tri
{
    /// <summary>
    /// A point of the triangulation. The coordinates are kept exactly as given, never scaled or snapped.
    /// </summary>
    public class TriangulationPoint
    {
        /// <summary>Creates a point at (x, y).</summary>
        public TriangulationPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>X coordinate as given.</summary>
        public double X { get; }

        /// <summary>Y coordinate as given.</summary>
        public double Y { get; }
    }

    /// <summary>A vertex of a polygon ring, or a Steiner point.</summary>
    public class PolygonPoint : TriangulationPoint
    {
        /// <summary>Creates a point at (x, y).</summary>
        public PolygonPoint(double x, double y) : base(x, y) { }
    }

    /// <summary>Context passed to <see cref="Polygon.Prepare"/>. It carries no state.</summary>
    public class DTSweepContext { }

    /// <summary>
    /// An outline ring (open or closed, either orientation) with holes and Steiner points, and the
    /// triangles of its last triangulation.
    /// </summary>
    public class Polygon
    {
        internal readonly List<PolygonPoint> Punkte;
        internal readonly List<Polygon> Loecher = new List<Polygon>();
        internal readonly List<TriangulationPoint> SteinerPunkte = new List<TriangulationPoint>();

        /// <summary>Creates a polygon from its ring; the list is copied.</summary>
        public Polygon(IList<PolygonPoint> punkte)
        {
            Punkte = new List<PolygonPoint>(punkte ?? throw new ArgumentNullException(nameof(punkte)));
        }

        /// <summary>
        /// The triangles inside the outline and outside every hole. At run time this is always a
        /// <c>List&lt;DelaunayTriangle&gt;</c>, replaced by a fresh list on every triangulation.
        /// </summary>
        public IList<DelaunayTriangle> Triangles { get; internal set; } = new List<DelaunayTriangle>();

        /// <summary>Adds a point that becomes a vertex if it lies in the domain; otherwise it is dropped.</summary>
        public void AddSteinerPoint(TriangulationPoint punkt) =>
            SteinerPunkte.Add(punkt ?? throw new ArgumentNullException(nameof(punkt)));

        /// <summary>Adds a hole; only its ring is used.</summary>
        public void AddHole(Polygon loch) => Loecher.Add(loch ?? throw new ArgumentNullException(nameof(loch)));

        /// <summary>Kept for the caller's call sequence; the triangulation needs no preparation.</summary>
        public void Prepare(DTSweepContext tcx) { }
    }

    /// <summary>Entry point of the triangulation.</summary>
    public static class P2T
    {
        /// <summary>
        /// Computes the constrained Delaunay triangulation of the polygon and stores it in
        /// <see cref="Polygon.Triangles"/>. Throws on crossing or degenerate rings.
        /// </summary>
        public static void Triangulate(Polygon polygon)
        {
            if (polygon == null) throw new ArgumentNullException(nameof(polygon));
            polygon.Triangles = new List<DelaunayTriangle>();
            polygon.Triangles = CdtKern.Trianguliere(polygon.Punkte, polygon.Loecher.Select(l => l.Punkte), polygon.SteinerPunkte);
        }
    }

    /// <summary>
    /// A triangle of the result. Points are counter-clockwise; edge i lies opposite Points[i], and
    /// Neighbors[i] and EdgeIsConstrained[i] refer to that edge.
    /// </summary>
    public class DelaunayTriangle
    {
        internal readonly TriangulationPoint[] Ecken;
        internal readonly DelaunayTriangle[] Nachbarn = new DelaunayTriangle[3];
        internal readonly bool[] Randkante = new bool[3];

        internal DelaunayTriangle(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c)
        {
            Ecken = new[] { a, b, c };
            Points = Array.AsReadOnly(Ecken);
            Neighbors = Array.AsReadOnly(Nachbarn);
            EdgeIsConstrained = Array.AsReadOnly(Randkante);
        }

        /// <summary>The three vertices, counter-clockwise; shared with the adjacent triangles.</summary>
        public ReadOnlyCollection<TriangulationPoint> Points { get; }

        /// <summary>The neighbour across each edge; null across outline and hole edges.</summary>
        public ReadOnlyCollection<DelaunayTriangle> Neighbors { get; }

        /// <summary>True for each edge that is a (sub)segment of the outline or of a hole.</summary>
        public ReadOnlyCollection<bool> EdgeIsConstrained { get; }

        /// <summary>Always true: only triangles of the domain are returned.</summary>
        public bool IsInterior => true;

        /// <summary>The vertex following <paramref name="p"/> counter-clockwise.</summary>
        public TriangulationPoint PointCCWFrom(TriangulationPoint p) => Ecken[(IndexVon(p) + 1) % 3];

        /// <summary>The vertex following <paramref name="p"/> clockwise.</summary>
        public TriangulationPoint PointCWFrom(TriangulationPoint p) => Ecken[(IndexVon(p) + 2) % 3];

        /// <summary>
        /// The vertex of this triangle that is not on the edge shared with <paramref name="t"/>;
        /// <paramref name="p"/> (the far vertex of t) is not needed.
        /// </summary>
        public TriangulationPoint OppositePoint(DelaunayTriangle t, TriangulationPoint p)
        {
            if (t == null) throw new ArgumentNullException(nameof(t));
            var frei = Ecken.Where(q => !t.Contains(q)).ToList();
            if (frei.Count != 1) throw new ArgumentException("The triangles do not share exactly one edge.", nameof(t));
            return frei[0];
        }

        /// <summary>A new point at the centroid.</summary>
        public TriangulationPoint Centroid() => new TriangulationPoint(
            (Ecken[0].X + Ecken[1].X + Ecken[2].X) / 3, (Ecken[0].Y + Ecken[1].Y + Ecken[2].Y) / 3);

        /// <summary>True if <paramref name="p"/> is a vertex, by reference or by exact coordinates.</summary>
        public bool Contains(TriangulationPoint p) => Suche(p) >= 0;

        private int Suche(TriangulationPoint p)
        {
            if (p == null) return -1;
            for (int i = 0; i < 3; i++) if (ReferenceEquals(Ecken[i], p)) return i;
            for (int i = 0; i < 3; i++) if (Ecken[i].X == p.X && Ecken[i].Y == p.Y) return i;
            return -1;
        }

        private int IndexVon(TriangulationPoint p)
        {
            int i = Suche(p);
            if (i < 0) throw new ArgumentException("The point is not a vertex of the triangle.", nameof(p));
            return i;
        }
    }
}
