// Tests of TA2Tri, the stand-in for the outside triangulation library used by Verlegung,
// written from its callers. They check the conventions Verlegung relies on.
using System;
using System.Collections.Generic;
using System.Linq;
using TA2Tri;
using Xunit;

namespace Tests
{
    public class TriangulationTests
    {
        private static List<PolygonPoint> Ring(params double[] xy) =>
            Enumerable.Range(0, xy.Length / 2).Select(i => new PolygonPoint(xy[2 * i], xy[2 * i + 1])).ToList();

        private static double Flaeche(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c) =>
            ((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X)) / 2;

        /// <summary>True if d lies clearly inside the circumcircle of t.</summary>
        private static bool ImUmkreis(DelaunayTriangle t, TriangulationPoint d)
        {
            var dx = t.Points.Select(p => p.X - d.X).ToArray();
            var dy = t.Points.Select(p => p.Y - d.Y).ToArray();
            double det = 0, skala = 0;
            for (int i = 0; i < 3; i++)
            {
                int j = (i + 1) % 3, k = (i + 2) % 3;
                double l = dx[i] * dx[i] + dy[i] * dy[i];
                det += l * (dx[j] * dy[k] - dx[k] * dy[j]);
                skala += l * (Math.Abs(dx[j] * dy[k]) + Math.Abs(dx[k] * dy[j]));
            }
            return det > 1e-9 * skala;
        }

        /// <summary>
        /// Triangulates twice and checks every invariant Verlegung relies on: runtime type and fresh list,
        /// triangle count T = B + 2S + 2h − 2, net area, CCW order, symmetric neighbours, constrained edges
        /// exactly on the rings (⇔ no neighbour), CW/CCW/opposite-point conventions, empty circumcircles,
        /// and the vertex set being exactly the ring points and in-domain Steiner points (same instances).
        /// </summary>
        private static void PruefeTriangulation(List<PolygonPoint> umriss, List<List<PolygonPoint>> loecher,
            List<PolygonPoint> steinerInnen, List<PolygonPoint> steinerAussen, double nettoFlaeche)
        {
            var polygon = new Polygon(umriss);
            foreach (var p in steinerInnen.Concat(steinerAussen)) polygon.AddSteinerPoint(p);
            foreach (var loch in loecher) polygon.AddHole(new Polygon(loch));
            polygon.Prepare(new DTSweepContext());
            P2T.Triangulate(polygon);
            var erste = polygon.Triangles;
            P2T.Triangulate(polygon);
            Assert.NotSame(erste, polygon.Triangles);
            var dreiecke = Assert.IsType<List<DelaunayTriangle>>(polygon.Triangles);
            Assert.Equal(erste.Count, dreiecke.Count);

            var ringe = new[] { umriss }.Concat(loecher).ToList();
            Assert.Equal(ringe.Sum(r => r.Count) + 2 * steinerInnen.Count + 2 * loecher.Count - 2, dreiecke.Count);
            Assert.Equal(nettoFlaeche, dreiecke.Sum(t => Flaeche(t.Points[0], t.Points[1], t.Points[2])), 9);

            var randKanten = new HashSet<(TriangulationPoint, TriangulationPoint)>();
            foreach (var r in ringe)
                for (int i = 0; i < r.Count; i++)
                {
                    randKanten.Add((r[i], r[(i + 1) % r.Count]));
                    randKanten.Add((r[(i + 1) % r.Count], r[i]));
                }
            int gefundeneRandKanten = 0;
            foreach (var t in dreiecke)
            {
                Assert.True(t.IsInterior);
                Assert.True(Flaeche(t.Points[0], t.Points[1], t.Points[2]) > 0, "counter-clockwise");
                Assert.Equal(3, t.Neighbors.Count);
                for (int i = 0; i < 3; i++)
                {
                    TriangulationPoint p = t.Points[i], a = t.Points[(i + 1) % 3], c = t.Points[(i + 2) % 3];
                    Assert.Same(a, t.PointCCWFrom(p));
                    Assert.Same(c, t.PointCWFrom(p));
                    bool rand = randKanten.Contains((a, c));
                    Assert.Equal(rand, t.EdgeIsConstrained[i]);
                    Assert.Equal(rand, t.Neighbors[i] == null);
                    if (rand)
                    {
                        gefundeneRandKanten++;
                        continue;
                    }
                    var n = t.Neighbors[i];
                    var fern = n.Points.First(q => !t.Contains(q));
                    Assert.Same(t, n.Neighbors[n.Points.IndexOf(fern)]);
                    Assert.Same(p, t.OppositePoint(n, fern));
                    Assert.False(ImUmkreis(t, fern), "unconstrained edge is not Delaunay");
                }
            }
            Assert.Equal(randKanten.Count / 2, gefundeneRandKanten);
            var ecken = new HashSet<TriangulationPoint>(dreiecke.SelectMany(t => t.Points));
            Assert.True(ecken.SetEquals(ringe.SelectMany(r => r).Concat(steinerInnen)), "vertices are exactly the in-domain input points");
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Rechteck_mit_Steinergitter(bool mitLotfusspunkten)
        {
            var steiner = new List<PolygonPoint>();
            foreach (double x in new[] { 10.0, 20.0, 30.0 })
                foreach (double y in new[] { 7.5, 15.0, 22.5 })
                    steiner.Add(new PolygonPoint(x, y));
            // With feet: every straight edge carries a run of collinear vertices, as Verlegung builds it.
            var umriss = mitLotfusspunkten
                ? Ring(0, 0, 10, 0, 20, 0, 30, 0, 40, 0, 40, 7.5, 40, 15, 40, 22.5, 40, 30,
                    30, 30, 20, 30, 10, 30, 0, 30, 0, 22.5, 0, 15, 0, 7.5)
                : Ring(0, 0, 40, 0, 40, 30, 0, 30);

            PruefeTriangulation(umriss, new List<List<PolygonPoint>>(), steiner, new List<PolygonPoint>(), 1200);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Rechteck_mit_Loch_im_Uhrzeigersinn(bool umrissImUhrzeigersinn)
        {
            var umriss = Ring(0, 0, 40, 0, 40, 30, 0, 30);
            if (umrissImUhrzeigersinn) umriss.Reverse();
            var loch = Ring(15, 10, 15, 20, 25, 20, 25, 10);
            var innen = Ring(7, 15, 33, 15, 20, 5, 20, 25);
            // One Steiner point in the hole and one outside the outline: both are dropped.
            var aussen = Ring(20, 15, 50, 15);

            PruefeTriangulation(umriss, new List<List<PolygonPoint>> { loch }, innen, aussen, 1200 - 100);
        }

        [Fact]
        public void Schraege_Kante_mit_berechnetem_Lotfusspunkt_bleibt_Ecke()
        {
            // The foot of the perpendicular from the anchor onto the slanted edge is computed, so it is
            // collinear only up to rounding; it must still become a boundary vertex without a sliver.
            double ax = 50, ay = 0, bx = 40, by = 30, sx = 30.3, sy = 12.7;
            double t = ((sx - ax) * (bx - ax) + (sy - ay) * (by - ay)) / ((bx - ax) * (bx - ax) + (by - ay) * (by - ay));
            var umriss = Ring(0, 0, 30.3, 0, ax, ay, ax + t * (bx - ax), ay + t * (by - ay), bx, by, 0, 30);
            double flaeche = 0;
            for (int i = 0; i < umriss.Count; i++)
                flaeche += Flaeche(new TriangulationPoint(0, 0), umriss[i], umriss[(i + 1) % umriss.Count]);

            PruefeTriangulation(umriss, new List<List<PolygonPoint>>(), Ring(sx, sy), new List<PolygonPoint>(), flaeche);
        }

        [Fact]
        public void Kreuzende_Randkanten_werfen()
        {
            var polygon = new Polygon(Ring(0, 0, 10, 0, 10, 10, 0, 10));
            polygon.AddHole(new Polygon(Ring(5, 5, 15, 5, 15, 6, 5, 6)));

            Assert.ThrowsAny<Exception>(() => P2T.Triangulate(polygon));
        }
    }
}
