// Stand-in for the outside triangulation library used by Verlegung, written from its callers.
// Constrained Delaunay triangulation: incremental insertion with Lawson flips, constraint recovery
// by flips, and classification by a parity flood fill. Every loop is bounded; there is no recursion.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TA2Tri
{
    /// <summary>
    /// The triangulation kernel. Vertices 0..2 form a super triangle; all other vertices are the
    /// merged input points. Predicates run on copies translated to the centre of the bounding box.
    /// </summary>
    internal sealed class CdtKern
    {
        /// <summary>Relative tolerance for "on the line": |orient(a, b, p)| ≤ eps·|ab|².</summary>
        private const double LinienEps = 1e-10;

        /// <summary>Relative tolerance of the incircle test, far above its rounding error.</summary>
        private const double KreisEps = 1e-12;

        /// <summary>Mesh triangle: vertex indices CCW, edge i opposite V[i].</summary>
        private sealed class Dreieck
        {
            public readonly int[] V;
            public readonly Dreieck[] N = new Dreieck[3];
            public readonly bool[] C = new bool[3];
            public bool Tot;
            public int Tiefe = -1;

            public Dreieck(int a, int b, int c) { V = new[] { a, b, c }; }

            public int Index(int v) => V[0] == v ? 0 : V[1] == v ? 1 : V[2] == v ? 2 : -1;
        }

        private readonly List<double> x = new List<double>(), y = new List<double>();
        private readonly List<TriangulationPoint> original = new List<TriangulationPoint>();
        private readonly List<Dreieck> anEcke = new List<Dreieck>();
        private readonly Dictionary<(double, double), int> nachKoordinaten = new Dictionary<(double, double), int>();
        private readonly List<Dreieck> alle = new List<Dreieck>();
        private readonly double mx, my;
        private Dreieck letztes;
        private long schritte, grenze;

        /// <summary>
        /// Triangulates the outline with its holes and Steiner points and returns the triangles of
        /// the domain, linked among each other.
        /// </summary>
        internal static List<DelaunayTriangle> Trianguliere(IList<PolygonPoint> umriss,
            IEnumerable<IList<PolygonPoint>> loecher, IEnumerable<TriangulationPoint> steiner)
        {
            var ringe = new List<List<TriangulationPoint>>
            {
                Bereinige(umriss) ?? throw new ArgumentException("The outline needs three points not on one line.")
            };
            ringe.AddRange(loecher.Select(Bereinige).Where(r => r != null));
            var steinerListe = steiner.ToList();
            var allePunkte = ringe.SelectMany(r => r).Concat(steinerListe).ToList();
            if (allePunkte.Any(p => double.IsNaN(p.X) || double.IsInfinity(p.X) || double.IsNaN(p.Y) || double.IsInfinity(p.Y)))
                throw new ArgumentException("Coordinates must be finite.");

            var kern = new CdtKern(allePunkte);
            var ringIndizes = ringe.Select(r => r.Select(kern.Registriere).ToList()).ToList();
            foreach (var p in steinerListe) kern.Registriere(p);
            long n = kern.x.Count + 10;
            kern.grenze = 50 * n * n;

            for (int i = 3; i < kern.x.Count; i++) kern.Einfuegen(i);
            foreach (var r in ringIndizes)
                for (int i = 0; i < r.Count; i++) kern.Erzwinge(r[i], r[(i + 1) % r.Count]);
            kern.Legalisiere(kern.alle.Where(t => !t.Tot).ToList());
            return kern.Ergebnis();
        }

        /// <summary>
        /// Drops consecutive duplicates and a repeated closing point; null if fewer than three points
        /// remain or all lie on one line. Self-intersecting rings are kept, so they throw later.
        /// </summary>
        private static List<TriangulationPoint> Bereinige(IList<PolygonPoint> ring)
        {
            var r = new List<TriangulationPoint>();
            foreach (var p in ring)
                if (r.Count == 0 || r[r.Count - 1].X != p.X || r[r.Count - 1].Y != p.Y) r.Add(p);
            while (r.Count > 1 && r[0].X == r[r.Count - 1].X && r[0].Y == r[r.Count - 1].Y) r.RemoveAt(r.Count - 1);
            bool flach = r.Count < 3 || r.All(p => (r[1].X - r[0].X) * (p.Y - r[0].Y) - (r[1].Y - r[0].Y) * (p.X - r[0].X) == 0);
            return flach ? null : r;
        }

        private CdtKern(List<TriangulationPoint> punkte)
        {
            double x0 = punkte.Min(p => p.X), x1 = punkte.Max(p => p.X);
            double y0 = punkte.Min(p => p.Y), y1 = punkte.Max(p => p.Y);
            mx = (x0 + x1) / 2;
            my = (y0 + y1) / 2;
            double m = Math.Max(x1 - x0, y1 - y0);
            if (!(m > 0) || double.IsInfinity(m)) throw new ArgumentException("The input has no usable extent.");
            var super = new Dreieck(0, 1, 2);
            foreach (var (sx, sy) in new[] { (-60.0, -40.0), (60.0, -40.0), (0.0, 60.0) })
            {
                x.Add(sx * m);
                y.Add(sy * m);
                original.Add(null);
                anEcke.Add(super);
            }
            alle.Add(super);
            letztes = super;
        }

        /// <summary>Returns the vertex index of p, merging points with equal coordinates.</summary>
        private int Registriere(TriangulationPoint p)
        {
            var schluessel = (p.X + 0.0, p.Y + 0.0); // + 0.0 turns -0.0 into 0.0, so both hash alike
            if (nachKoordinaten.TryGetValue(schluessel, out int i)) return i;
            i = x.Count;
            nachKoordinaten.Add(schluessel, i);
            x.Add(p.X - mx);
            y.Add(p.Y - my);
            original.Add(p);
            anEcke.Add(null);
            return i;
        }

        private void Schritt()
        {
            if (++schritte > grenze) throw new InvalidOperationException("Triangulation: iteration limit exceeded.");
        }

        private double Orient(int a, int b, int c) => (x[b] - x[a]) * (y[c] - y[a]) - (y[b] - y[a]) * (x[c] - x[a]);

        /// <summary>+1 if c lies left of a→b, −1 if right, 0 within the line tolerance.</summary>
        private int Seite(int a, int b, int c)
        {
            double o = Orient(a, b, c), dx = x[b] - x[a], dy = y[b] - y[a];
            double tol = LinienEps * (dx * dx + dy * dy);
            return o > tol ? 1 : o < -tol ? -1 : 0;
        }

        /// <summary>True if d lies clearly inside the circumcircle of the CCW triangle (a, b, c).</summary>
        private bool InKreis(int a, int b, int c, int d)
        {
            double adx = x[a] - x[d], ady = y[a] - y[d], bdx = x[b] - x[d], bdy = y[b] - y[d];
            double cdx = x[c] - x[d], cdy = y[c] - y[d];
            double al = adx * adx + ady * ady, bl = bdx * bdx + bdy * bdy, cl = cdx * cdx + cdy * cdy;
            double det = al * (bdx * cdy - cdx * bdy) + bl * (cdx * ady - adx * cdy) + cl * (adx * bdy - bdx * ady);
            double perm = al * (Math.Abs(bdx * cdy) + Math.Abs(cdx * bdy)) + bl * (Math.Abs(cdx * ady) + Math.Abs(adx * cdy))
                + cl * (Math.Abs(adx * bdy) + Math.Abs(bdx * ady));
            return det > KreisEps * perm;
        }

        /// <summary>
        /// Replaces the triangles <paramref name="alt"/> by <paramref name="neu"/>, which cover the same
        /// region: links the new triangles to each other and to the outer neighbours, keeping the
        /// constraint flags of the outer edges.
        /// </summary>
        private void Ersetze(IList<Dreieck> alt, IList<Dreieck> neu)
        {
            foreach (var t in neu)
                for (int k = 0; k < 3; k++)
                {
                    int u = t.V[(k + 1) % 3], w = t.V[(k + 2) % 3];
                    var innen = neu.FirstOrDefault(m => m != t && m.Index(w) >= 0 && m.V[(m.Index(w) + 1) % 3] == u);
                    if (innen != null)
                    {
                        t.N[k] = innen;
                        continue;
                    }
                    var o = alt.FirstOrDefault(m => m.Index(u) >= 0 && m.V[(m.Index(u) + 1) % 3] == w)
                        ?? throw new InvalidOperationException("Triangulation: inconsistent mesh.");
                    int ko = (o.Index(u) + 2) % 3;
                    t.N[k] = o.N[ko];
                    t.C[k] = o.C[ko];
                    if (o.N[ko] != null) o.N[ko].N[Array.IndexOf(o.N[ko].N, o)] = t;
                }
            foreach (var o in alt) o.Tot = true;
            foreach (var t in neu)
            {
                alle.Add(t);
                foreach (int v in t.V) anEcke[v] = t;
            }
            letztes = neu[0];
        }

        /// <summary>Inserts vertex p: 1→3 split inside a triangle, 2→4 split on an edge, then legalises.</summary>
        private void Einfuegen(int p)
        {
            var t = Finde(p, out int kante);
            var alt = new List<Dreieck> { t };
            if (kante >= 0) alt.Add(t.N[kante] ?? throw new InvalidOperationException("Triangulation: point on the super triangle."));
            var neu = new List<Dreieck>();
            foreach (var a in alt)
            {
                int aus = a == t ? kante : Array.IndexOf(a.N, t);
                for (int k = 0; k < 3; k++)
                    if (k != aus) neu.Add(new Dreieck(p, a.V[(k + 1) % 3], a.V[(k + 2) % 3]));
            }
            Ersetze(alt, neu);
            Legalisiere(neu);
        }

        /// <summary>Locates p by walking from the last triangle; falls back to a scan.</summary>
        private Dreieck Finde(int p, out int kante)
        {
            var t = letztes;
            for (int schritt = 0; t != null && schritt <= alle.Count; schritt++)
            {
                int raus = Lage(t, p, out kante);
                if (raus < 0) return t;
                t = t.N[raus];
            }
            foreach (var s in alle)
                if (!s.Tot && Lage(s, p, out kante) < 0) return s;
            throw new InvalidOperationException("Triangulation: point not located.");
        }

        /// <summary>
        /// −1 if p lies in t (then <paramref name="kante"/> is the edge p lies on, or −1);
        /// otherwise the index of an edge p lies beyond.
        /// </summary>
        private int Lage(Dreieck t, int p, out int kante)
        {
            kante = -1;
            for (int k = 0; k < 3; k++)
            {
                int s = Seite(t.V[(k + 1) % 3], t.V[(k + 2) % 3], p);
                if (s < 0) return k;
                if (s == 0 && kante < 0) kante = k;
            }
            return -1;
        }

        /// <summary>Lawson flips with an explicit stack, starting from the edges of the given triangles.</summary>
        private void Legalisiere(IEnumerable<Dreieck> start)
        {
            var stapel = new Stack<(Dreieck, int)>();
            foreach (var t in start)
                for (int k = 0; k < 3; k++) stapel.Push((t, k));
            while (stapel.Count > 0)
            {
                Schritt();
                var (t, k) = stapel.Pop();
                var n = t.N[k];
                if (t.Tot || t.C[k] || n == null || !InKreis(t.V[0], t.V[1], t.V[2], n.V[Array.IndexOf(n.N, t)])) continue;
                var neu = Kippe(t, k);
                if (neu != null)
                    foreach (var m in neu)
                        for (int j = 0; j < 3; j++) stapel.Push((m, j));
            }
        }

        /// <summary>
        /// Flips edge k of t if the quad is strictly convex. Returns the new triangles (c, a, d) and
        /// (c, d, b), whose shared edge c–d is the new diagonal, or null if the quad is not convex.
        /// </summary>
        private Dreieck[] Kippe(Dreieck t, int k)
        {
            var n = t.N[k];
            int c = t.V[k], a = t.V[(k + 1) % 3], b = t.V[(k + 2) % 3], d = n.V[Array.IndexOf(n.N, t)];
            if (Seite(c, a, d) <= 0 || Seite(c, d, b) <= 0) return null;
            var neu = new[] { new Dreieck(c, a, d), new Dreieck(c, d, b) };
            Ersetze(new[] { t, n }, neu);
            return neu;
        }

        /// <summary>The triangles around vertex v, walking across its edges.</summary>
        private List<Dreieck> Faecher(int v)
        {
            var f = new List<Dreieck>();
            var t = anEcke[v];
            do
            {
                f.Add(t);
                t = t.N[(t.Index(v) + 1) % 3];
            } while (t != null && t != anEcke[v] && f.Count <= alle.Count);
            return f;
        }

        /// <summary>A triangle with edge u–w and the index of that edge, or (null, −1).</summary>
        private (Dreieck, int) FindeKante(int u, int w)
        {
            foreach (var t in Faecher(u))
            {
                int i = t.Index(w);
                if (i >= 0) return (t, 3 - i - t.Index(u));
            }
            return (null, -1);
        }

        /// <summary>Marks edge a–b as constrained on both sides; false if it is not an edge.</summary>
        private bool Markiere(int a, int b)
        {
            var (t, k) = FindeKante(a, b);
            if (t == null) return false;
            t.C[k] = true;
            if (t.N[k] != null) t.N[k].C[Array.IndexOf(t.N[k].N, t)] = true;
            return true;
        }

        private bool AufStrecke(int a, int b, int p) => Seite(a, b, p) == 0
            && (x[p] - x[a]) * (x[b] - x[a]) + (y[p] - y[a]) * (y[b] - y[a]) > 0
            && (x[p] - x[b]) * (x[a] - x[b]) + (y[p] - y[b]) * (y[a] - y[b]) > 0;

        private bool Kreuzt(int a, int b, int c, int d) =>
            Seite(a, b, c) * Seite(a, b, d) < 0 && Seite(c, d, a) * Seite(c, d, b) < 0;

        /// <summary>
        /// Makes a–b an edge by flipping the edges it crosses (Sloan) and marks it constrained. A vertex
        /// on the open segment splits it; crossing an already constrained edge throws.
        /// </summary>
        private void Erzwinge(int a0, int b0)
        {
            var offen = new Stack<(int, int)>();
            offen.Push((a0, b0));
            while (offen.Count > 0)
            {
                Schritt();
                var (a, b) = offen.Pop();
                if (a == b || Markiere(a, b)) continue;

                // The triangle around a whose far edge p–q the segment crosses (p right, q left of a→b).
                int teil = -1, k = -1;
                Dreieck t = null;
                foreach (var f in Faecher(a))
                {
                    int i = f.Index(a), p = f.V[(i + 1) % 3], q = f.V[(i + 2) % 3];
                    if (AufStrecke(a, b, p)) teil = p;
                    else if (Seite(a, b, p) < 0 && Seite(a, b, q) > 0) { t = f; k = i; }
                }
                var gekreuzt = new Queue<(int, int)>();
                if (teil < 0)
                {
                    if (t == null) throw new InvalidOperationException("Triangulation: constraint cannot be traced.");
                    int p = t.V[(k + 1) % 3], q = t.V[(k + 2) % 3];
                    while (true)
                    {
                        Schritt();
                        if (t.C[k]) throw new InvalidOperationException("Triangulation: crossing constraints.");
                        gekreuzt.Enqueue((p, q));
                        var n = t.N[k] ?? throw new InvalidOperationException("Triangulation: constraint leaves the mesh.");
                        int r = n.V[Array.IndexOf(n.N, t)], s = Seite(a, b, r);
                        if (r == b) break;
                        if (s == 0) { teil = r; break; }
                        if (s < 0) { k = n.Index(p); p = r; }
                        else { k = n.Index(q); q = r; }
                        t = n;
                    }
                }
                if (teil >= 0)
                {
                    offen.Push((teil, b));
                    offen.Push((a, teil));
                    continue;
                }

                int ohneKippen = 0;
                while (gekreuzt.Count > 0)
                {
                    Schritt();
                    var (u, w) = gekreuzt.Dequeue();
                    var (e, ke) = FindeKante(u, w);
                    var neu = e == null ? throw new InvalidOperationException("Triangulation: inconsistent mesh.") : Kippe(e, ke);
                    if (neu == null)
                    {
                        gekreuzt.Enqueue((u, w));
                        if (++ohneKippen > gekreuzt.Count) throw new InvalidOperationException("Triangulation: constraint not recoverable.");
                        continue;
                    }
                    ohneKippen = 0;
                    if (Kreuzt(a, b, neu[0].V[0], neu[0].V[2])) gekreuzt.Enqueue((neu[0].V[0], neu[0].V[2]));
                }
                if (!Markiere(a, b)) throw new InvalidOperationException("Triangulation: constraint not recovered.");
            }
        }

        /// <summary>
        /// Classifies the triangles by the number of constrained edges crossed from the super triangle
        /// (odd = inside) and returns the inside ones; neighbours across constrained edges are null.
        /// </summary>
        private List<DelaunayTriangle> Ergebnis()
        {
            var lebend = alle.Where(t => !t.Tot).ToList();
            var ebene = lebend.Where(t => t.V.Any(v => v < 3)).ToList();
            for (int tiefe = 0; ebene.Count > 0 && tiefe <= lebend.Count; tiefe++)
            {
                var weiter = new List<Dreieck>();
                var stapel = new Stack<Dreieck>();
                foreach (var t in ebene)
                    if (t.Tiefe < 0) { t.Tiefe = tiefe; stapel.Push(t); }
                while (stapel.Count > 0)
                {
                    var t = stapel.Pop();
                    for (int k = 0; k < 3; k++)
                    {
                        var n = t.N[k];
                        if (n == null || n.Tiefe >= 0) continue;
                        if (t.C[k]) weiter.Add(n);
                        else { n.Tiefe = tiefe; stapel.Push(n); }
                    }
                }
                ebene = weiter;
            }

            var innen = lebend.Where(t => t.Tiefe % 2 == 1).ToList();
            var abbild = innen.ToDictionary(t => t, t => new DelaunayTriangle(original[t.V[0]], original[t.V[1]], original[t.V[2]]));
            foreach (var t in innen)
                for (int k = 0; k < 3; k++)
                {
                    abbild[t].Randkante[k] = t.C[k];
                    if (!t.C[k] && t.N[k] != null && abbild.TryGetValue(t.N[k], out var n)) abbild[t].Nachbarn[k] = n;
                }
            return innen.Select(t => abbild[t]).ToList();
        }
    }
}
