using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Ixlavio.Common.Geometrie
{
    /// <summary>
    /// Polygon in mm: äußerer Ring (offen oder geschlossen, beliebiger Drehsinn) mit Aussparungen und Dicke.
    /// Gleichheit nach Referenz.
    /// </summary>
    [DataContract]
    public partial class PolygonS
    {
        /// <summary>
        /// Äußerer Ring.
        /// </summary>
        [DataMember]
        public List<PunktS> Punkte { get; set; } = new List<PunktS>();

        /// <summary>
        /// Löcher (als Vereinigung zu lesen; sie dürfen sich überlappen und über den Rand reichen).
        /// </summary>
        [DataMember]
        public List<PolygonS> Aussparungen { get; set; } = new List<PolygonS>();

        /// <summary>
        /// Dicke in mm.
        /// </summary>
        [DataMember]
        public double Dicke { get; set; }

        /// <summary>
        /// Randkanten eines Triangulationsstücks (nur zur Laufzeit).
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public List<LinieS> Randkanten { get; set; } = new List<LinieS>();

        public PolygonS()
        {
        }

        /// <summary>
        /// Polygon aus den Punkten (neue Liste, gleiche Punkte), ohne Löcher.
        /// </summary>
        public PolygonS(List<PunktS> punkte)
        {
            Punkte = new List<PunktS>(punkte);
        }

        /// <summary>
        /// Tiefe Kopie mit eigenen Punkten, Löchern und Randkanten.
        /// </summary>
        public PolygonS(PolygonS muster)
        {
            Punkte = muster.Punkte.Select(p => new PunktS(p)).ToList();
            Aussparungen = muster.Aussparungen.Select(a => new PolygonS(a)).ToList();
            Dicke = muster.Dicke;
            Randkanten = muster.Randkanten.Select(k => new LinieS(new PunktS(k.Punkt1!), new PunktS(k.Punkt2!))).ToList();
        }

        /// <summary>
        /// Ist der äußere Ring geschlossen (letzter Punkt gleich dem ersten)?
        /// </summary>
        public bool IstGeschlossen()
        {
            return Punkte.Count >= 2 && Punkte[0] == Punkte[Punkte.Count - 1];
        }

        /// <summary>
        /// Ist der äußere Ring offen? Auch wahr für ein leeres Polygon.
        /// </summary>
        public bool IstOffen()
        {
            return !IstGeschlossen();
        }

        /// <summary>
        /// Schließt den äußeren Ring durch eine Kopie des ersten Punktes am Ende, falls er offen ist.
        /// </summary>
        public void Schliesse()
        {
            if (Punkte.Count > 0 && IstOffen())
            {
                Punkte.Add(new PunktS(Punkte[0]));
            }
        }

        /// <summary>
        /// Öffnet den äußeren Ring durch Entfernen des wiederholten letzten Punktes, falls er geschlossen ist.
        /// </summary>
        public void Oeffne()
        {
            if (IstGeschlossen())
            {
                Punkte.RemoveAt(Punkte.Count - 1);
            }
        }

        /// <summary>
        /// Schneiden oder berühren sich zwei nicht benachbarte Kanten des äußeren Rings, oder überlappen
        /// zwei benachbarte Kanten (Spitze)? Kanten der Länge 0 werden übersprungen; Löcher werden nicht geprüft.
        /// </summary>
        public bool SchneidetSichSelbst()
        {
            List<PunktS> ring = OffenerRing(Punkte);
            EntferneFolgeDuplikate(ring);
            int n = ring.Count;
            if (n < 2)
            {
                return false;
            }
            // Benachbarte Kanten: überlappen sie sich, kehrt der Ring an der gemeinsamen Ecke um.
            for (int i = 0; i < n; i++)
            {
                PunktS vor = ring[(i + n - 1) % n];
                PunktS ecke = ring[i];
                PunktS nach = ring[(i + 1) % n];
                if (OperationenPunktS.AufLinie(nach, vor, ecke) || OperationenPunktS.AufLinie(vor, ecke, nach))
                {
                    return true;
                }
            }
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 2; j < n; j++)
                {
                    if (i == 0 && j == n - 1)
                    {
                        continue;
                    }
                    if (StreckenBeruehrenSich(ring[i], ring[(i + 1) % n], ring[j], ring[(j + 1) % n]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Bereinigt den äußeren Ring und jedes Loch für sich, ohne die Fläche zu ändern: entfernt
        /// aufeinanderfolgende doppelte Punkte und Punkte, die zwischen ihren Nachbarn auf deren Verbindung liegen.
        /// Löcher mit weniger als 3 Punkten oder ohne Fläche entfallen. Ein geschlossener Ring bleibt geschlossen.
        /// </summary>
        /// <exception cref="InvalidOperationException">Der äußere Ring hat danach weniger als 3 Punkte.</exception>
        public void VereinfacheGeometrie()
        {
            bool geschlossen = IstGeschlossen();
            List<PunktS> ring = OffenerRing(Punkte);
            BereinigeRing(ring);
            if (ring.Count < 3)
            {
                throw new InvalidOperationException("Der äußere Ring hat weniger als 3 verschiedene Punkte.");
            }
            if (geschlossen)
            {
                ring.Add(new PunktS(ring[0]));
            }
            Punkte = ring;

            foreach (PolygonS loch in Aussparungen.ToList())
            {
                bool lochGeschlossen = loch.IstGeschlossen();
                List<PunktS> lochRing = OffenerRing(loch.Punkte);
                BereinigeRing(lochRing);
                if (lochRing.Count < 3 || Math.Abs(OperationenPolygonS.SignierteFlaeche(lochRing)) <= PunktS.Toleranz * OperationenPolygonS.Umfang(lochRing))
                {
                    Aussparungen.Remove(loch);
                    continue;
                }
                if (lochGeschlossen)
                {
                    lochRing.Add(new PunktS(lochRing[0]));
                }
                loch.Punkte = lochRing;
            }
        }

        /// <summary>
        /// Ordnet die Punkte nach ihrem Winkel um das Zentrum gegen den Uhrzeigersinn (ab -180°), bei gleichem
        /// Winkel nach Abstand. Ein geschlossener Ring bleibt geschlossen. Ohne Zentrum oder mit weniger als 3 Punkten geschieht nichts.
        /// </summary>
        public void SortGegenUhrzeigersinn(PunktS? zentrum)
        {
            if (zentrum == null)
            {
                return;
            }
            bool geschlossen = IstGeschlossen();
            List<PunktS> ring = OffenerRing(Punkte);
            if (ring.Count < 3)
            {
                return;
            }
            ring = ring.OrderBy(p => Math.Atan2(p.Y - zentrum.Y, p.X - zentrum.X))
                .ThenBy(p => OperationenPunktS.AbstandZu(p, zentrum)).ToList();
            if (geschlossen)
            {
                ring.Add(new PunktS(ring[0]));
            }
            Punkte = ring;
        }

        /// <summary>
        /// Entfernt jeden Punkt, der einem früheren Punkt der Liste gleicht (auch den wiederholten Schlusspunkt).
        /// </summary>
        public void EntferneDuplikate()
        {
            var eindeutig = new List<PunktS>(Punkte.Count);
            foreach (PunktS p in Punkte)
            {
                if (!eindeutig.Any(q => q == p))
                {
                    eindeutig.Add(p);
                }
            }
            Punkte = eindeutig;
        }

        /// <summary>
        /// Entfernt wiederholt jeden Punkt, der echt zwischen seinen (zyklischen) Listennachbarn auf deren
        /// Verbindungsstrecke liegt. Die Randkanten bleiben unverändert.
        /// </summary>
        public void EntferneKollinearePunkte()
        {
            bool geschlossen = IstGeschlossen();
            List<PunktS> ring = OffenerRing(Punkte);
            EntferneZwischenPunkte(ring);
            if (geschlossen && ring.Count > 0)
            {
                ring.Add(new PunktS(ring[0]));
            }
            Punkte = ring;
        }

        /// <summary>
        /// Räumt die Randkanten auf: entfernt zu kurze Kanten, fasst doppelte und kollineare, sich überlappende
        /// oder berührende Kanten zusammen und kürzt jede Kante auf die äußersten Polygonpunkte, die auf ihr liegen.
        /// Kanten mit weniger als 2 Polygonpunkten entfallen.
        /// </summary>
        public void RandKantenAufRaeumen()
        {
            List<LinieS> kanten = Randkanten
                .Where(k => k.Punkt1 != null && k.Punkt2 != null && OperationenPunktS.AbstandZu(k.Punkt1, k.Punkt2) > PunktS.Toleranz)
                .Select(k => new LinieS(k.Punkt1!, k.Punkt2!)).ToList();

            bool zusammengefasst = true;
            while (zusammengefasst)
            {
                zusammengefasst = false;
                for (int i = 0; i < kanten.Count && !zusammengefasst; i++)
                {
                    for (int j = i + 1; j < kanten.Count; j++)
                    {
                        LinieS? vereint = Vereinige(kanten[i], kanten[j]);
                        if (vereint != null)
                        {
                            kanten[i] = vereint;
                            kanten.RemoveAt(j);
                            zusammengefasst = true;
                            break;
                        }
                    }
                }
            }

            var ergebnis = new List<LinieS>();
            foreach (LinieS k in kanten)
            {
                List<PunktS> aufKante = Punkte.Where(p => OperationenPunktS.AufLinie(p, k.Punkt1!, k.Punkt2!)).ToList();
                if (aufKante.Count < 2)
                {
                    continue;
                }
                List<PunktS> entlang = aufKante.OrderBy(p => Parameter(p, k.Punkt1!, k.Punkt2!)).ToList();
                PunktS anfang = entlang[0];
                PunktS ende = entlang[entlang.Count - 1];
                if (anfang != ende)
                {
                    ergebnis.Add(new LinieS(new PunktS(anfang), new PunktS(ende)));
                }
            }
            Randkanten = ergebnis;
        }

        /// <summary>
        /// Sorgt dafür, dass die Punkte auf einem Randkantenzug in der zyklischen Reihenfolge zusammenhängend und
        /// entlang des Zuges geordnet liegen (Richtung passend zum Gegenuhrzeigersinn). Jeder Lauf steht an der
        /// Stelle seines ersten Punktes; es werden keine Punkte hinzugefügt oder entfernt.
        /// </summary>
        public void HalteRandpunkteZusammen()
        {
            bool geschlossen = IstGeschlossen();
            List<PunktS> ring = OffenerRing(Punkte);
            List<List<LinieS>> zuege = BildeKantenzuege();
            if (zuege.Count == 0 || ring.Count < 3)
            {
                return;
            }

            // Zug und Lage entlang des Zuges für jeden Randpunkt.
            var zugVon = new int[ring.Count];
            var lage = new double[ring.Count];
            for (int i = 0; i < ring.Count; i++)
            {
                zugVon[i] = -1;
                for (int z = 0; z < zuege.Count && zugVon[i] < 0; z++)
                {
                    double laenge = 0;
                    foreach (LinieS k in zuege[z])
                    {
                        if (OperationenPunktS.AufLinie(ring[i], k.Punkt1!, k.Punkt2!))
                        {
                            zugVon[i] = z;
                            lage[i] = laenge + OperationenPunktS.AbstandZu(k.Punkt1!, ring[i]);
                            break;
                        }
                        laenge += OperationenPunktS.AbstandZu(k.Punkt1!, k.Punkt2!);
                    }
                }
            }

            List<int> ordnung = Enumerable.Range(0, ring.Count).ToList();
            for (int z = 0; z < zuege.Count; z++)
            {
                List<int> glieder = ordnung.Where(i => zugVon[i] == z).ToList();
                if (glieder.Count < 2)
                {
                    continue;
                }
                List<int> ohneLauf = ordnung.Where(i => zugVon[i] != z).ToList();
                int stelle = ordnung.TakeWhile(i => i != glieder[0]).Count(i => zugVon[i] != z);
                List<int> lauf = glieder.OrderBy(i => lage[i]).ToList();
                List<int> vorwaerts = new List<int>(ohneLauf);
                vorwaerts.InsertRange(stelle, lauf);
                lauf.Reverse();
                List<int> rueckwaerts = new List<int>(ohneLauf);
                rueckwaerts.InsertRange(stelle, lauf);
                ordnung = OperationenPolygonS.SignierteFlaeche(rueckwaerts.Select(i => ring[i]).ToList())
                    > OperationenPolygonS.SignierteFlaeche(vorwaerts.Select(i => ring[i]).ToList()) ? rueckwaerts : vorwaerts;
            }
            ring = ordnung.Select(i => ring[i]).ToList();

            if (geschlossen)
            {
                ring.Add(new PunktS(ring[0]));
            }
            Punkte = ring;
        }

        /// <summary>
        /// Rundet alle Punkte des äußeren Rings und der Löcher (neue Punktobjekte).
        /// </summary>
        public void RundeAllePunkte(int stellen = 0)
        {
            Punkte = Punkte.Select(p => p.Round(stellen)).ToList();
            foreach (PolygonS loch in Aussparungen)
            {
                loch.RundeAllePunkte(stellen);
            }
        }

        /// <summary>
        /// Kopie der Punktliste ohne den wiederholten Schlusspunkt.
        /// </summary>
        private static List<PunktS> OffenerRing(List<PunktS> punkte)
        {
            return punkte.GetRange(0, OperationenPolygonS.AnzahlEcken(punkte));
        }

        /// <summary>
        /// Entfernt zyklisch aufeinanderfolgende gleiche Punkte.
        /// </summary>
        private static void EntferneFolgeDuplikate(List<PunktS> ring)
        {
            for (int i = ring.Count - 1; i >= 1; i--)
            {
                if (ring[i] == ring[i - 1])
                {
                    ring.RemoveAt(i);
                }
            }
            while (ring.Count >= 2 && ring[0] == ring[ring.Count - 1])
            {
                ring.RemoveAt(ring.Count - 1);
            }
        }

        /// <summary>
        /// Entfernt wiederholt Punkte, die echt zwischen ihren zyklischen Nachbarn auf deren Verbindung liegen.
        /// </summary>
        private static void EntferneZwischenPunkte(List<PunktS> ring)
        {
            bool entfernt = true;
            while (entfernt && ring.Count >= 3)
            {
                entfernt = false;
                for (int i = 0; i < ring.Count; i++)
                {
                    PunktS vor = ring[(i + ring.Count - 1) % ring.Count];
                    PunktS p = ring[i];
                    PunktS nach = ring[(i + 1) % ring.Count];
                    if (p != vor && p != nach && OperationenPunktS.AufLinie(p, vor, nach))
                    {
                        ring.RemoveAt(i);
                        entfernt = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt doppelte und kollineare Zwischenpunkte eines offenen Rings.
        /// </summary>
        private static void BereinigeRing(List<PunktS> ring)
        {
            EntferneFolgeDuplikate(ring);
            EntferneZwischenPunkte(ring);
            EntferneFolgeDuplikate(ring);
        }

        /// <summary>
        /// Berühren oder schneiden sich die Strecken [a1, a2] und [b1, b2]?
        /// </summary>
        private static bool StreckenBeruehrenSich(PunktS a1, PunktS a2, PunktS b1, PunktS b2)
        {
            if (OperationenPunktS.AufLinie(a1, b1, b2) || OperationenPunktS.AufLinie(a2, b1, b2)
                || OperationenPunktS.AufLinie(b1, a1, a2) || OperationenPunktS.AufLinie(b2, a1, a2))
            {
                return true;
            }
            // Kein Endpunkt liegt nahe der anderen Strecke, also reicht ein echter Schnitt über die Vorzeichen.
            return OperationenPolygonS.KreuzenSichEcht(a1, a2, b1, b2);
        }

        /// <summary>
        /// Lage von p entlang der Richtung a→b (Skalarprodukt, nicht normiert).
        /// </summary>
        private static double Parameter(PunktS p, PunktS a, PunktS b)
        {
            return (p.X - a.X) * (b.X - a.X) + (p.Y - a.Y) * (b.Y - a.Y);
        }

        /// <summary>
        /// Vereinigung zweier kollinearer Kanten, die sich überlappen oder berühren; sonst null.
        /// </summary>
        private static LinieS? Vereinige(LinieS k1, LinieS k2)
        {
            PunktS a = k1.Punkt1!, b = k1.Punkt2!, c = k2.Punkt1!, d = k2.Punkt2!;
            double laenge = OperationenPunktS.AbstandZu(a, b);
            // Kollinear: c und d liegen höchstens um die Toleranz neben der Geraden durch a und b.
            if (Math.Abs(OperationenPolygonS.GetKollinearFaktor(a, b, c)) / laenge > PunktS.Toleranz || Math.Abs(OperationenPolygonS.GetKollinearFaktor(a, b, d)) / laenge > PunktS.Toleranz)
            {
                return null;
            }
            if (!OperationenPunktS.AufLinie(c, a, b) && !OperationenPunktS.AufLinie(d, a, b)
                && !OperationenPunktS.AufLinie(a, c, d) && !OperationenPunktS.AufLinie(b, c, d))
            {
                return null;
            }
            List<PunktS> entlang = new List<PunktS> { a, b, c, d }.OrderBy(p => Parameter(p, a, b)).ToList();
            PunktS anfang = entlang[0];
            PunktS ende = entlang[3];
            return new LinieS(new PunktS(anfang), new PunktS(ende));
        }

        /// <summary>
        /// Zerlegt die Randkanten in zusammenhängende Kantenzüge; jede Kante ist in Laufrichtung des Zuges ausgerichtet.
        /// </summary>
        private List<List<LinieS>> BildeKantenzuege()
        {
            List<LinieS> offen = Randkanten
                .Where(k => k.Punkt1 != null && k.Punkt2 != null && k.Punkt1 != k.Punkt2).ToList();
            var zuege = new List<List<LinieS>>();
            while (offen.Count > 0)
            {
                // Anfang an einem freien Ende suchen; bei einem geschlossenen Zug irgendwo anfangen.
                LinieS start = offen[0];
                PunktS anfang = start.Punkt1!;
                foreach (LinieS k in offen)
                {
                    if (!offen.Any(m => m != k && (m.Punkt1 == k.Punkt1 || m.Punkt2 == k.Punkt1)))
                    {
                        start = k;
                        anfang = k.Punkt1!;
                        break;
                    }
                    if (!offen.Any(m => m != k && (m.Punkt1 == k.Punkt2 || m.Punkt2 == k.Punkt2)))
                    {
                        start = k;
                        anfang = k.Punkt2!;
                        break;
                    }
                }
                PunktS ende = start.Punkt1 == anfang ? start.Punkt2! : start.Punkt1!;
                var zug = new List<LinieS> { new LinieS(anfang, ende) };
                offen.Remove(start);
                LinieS? naechste;
                while ((naechste = offen.FirstOrDefault(m => m.Punkt1 == ende || m.Punkt2 == ende)) != null)
                {
                    PunktS weiter = naechste.Punkt1 == ende ? naechste.Punkt2! : naechste.Punkt1!;
                    zug.Add(new LinieS(ende, weiter));
                    offen.Remove(naechste);
                    ende = weiter;
                }
                zuege.Add(zug);
            }
            return zuege;
        }

        [OnDeserializing]
        private void BeimDeserialisieren(StreamingContext context)
        {
            Punkte = new List<PunktS>();
            Aussparungen = new List<PolygonS>();
            Randkanten = new List<LinieS>();
        }
    }
}
