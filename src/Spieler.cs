using System;
using System.Collections.Generic;
using System.Drawing;

namespace RTRSP2
{
    /// <summary>
    /// Holds one player's own map, its views of the other players' maps in Karten, the rockets it
    /// sends out, the rockets it received, and the defence models computed from them.
    /// </summary>
    public class Spieler
    {
        /// <summary>
        /// Alle Züge des Spielers werden in der Wiederholung hintereinander gespeichert.
        /// </summary>
        private Wiederholungen wiederholungen;

        /// <summary>
        /// Die Karte des Spielers.
        /// </summary>
        private Karte karte = new Karte();

        /// <summary>
        /// Die Karten der Spieler. (Bei Karte[i] muss die spielerid=i, sonst nicht sicher erreichbar)
        /// </summary>
        private List<Karte> karten = new List<Karte>();

        /// <summary>
        /// Die Informationen über den Spieler.
        /// </summary>
        private Spielerinformationen spielerinformationen = new Spielerinformationen();

        /// <summary>
        /// Alle Objekte, die von diesem Spieler nach seinem letzten Zug an die entsprechenden Spieler gesendet werden.
        /// </summary>
        private List<Angriffsobjekt> angriffsobjektliste = new List<Angriffsobjekt>();

        /// <summary>
        /// Eine Liste aller Abwehrmodelle dieser Spielrunde.
        /// </summary>
        private List<Abwehrmodell> abwehr_Modelle = new List<Abwehrmodell>();

        /// <summary>
        /// Eine Liste der Abwehrmodelle vergangener Runden.
        /// </summary>
        private List<List<Abwehrmodell>> abwehr_Modelle_Historie = new List<List<Abwehrmodell>>();

        /// <summary>
        /// Alle Objekte, die von anderen Spielern empfangen wurden.
        /// </summary>
        private List<Angriffsobjekt> empfangene_angriffsobjektliste = new List<Angriffsobjekt>();

        /// <summary>
        /// Die Spielklasse des Spielers, damit der Spieler Quarz, Spielerinfos, Gebäudetypen, Netzwerkestuff u.s.w. manipulieren kann.
        /// </summary>
        private Spiellogik spiellogik;

        public Wiederholungen Wiederholungen
        {
            get { return wiederholungen; }
            set { wiederholungen = value; }
        }

        public Karte Karte
        {
            get { return karte; }
            set { karte = value; }
        }

        /// <summary>
        /// Replaces Karte and records the load in Wiederholungen, which the constructor creates.
        /// </summary>
        public void lade_karte(string kartenname)
        {
            Karte = new Karte(Spiellogik.Dateisystem, kartenname, this);

            Wiederholungen.neue_aktion(new Karte_laden_Aktion(this.Karte));
        }

        public List<Karte> Karten
        {
            get { return karten; }
            set { karten = value; }
        }

        public Spielerinformationen Spielerinformationen
        {
            get { return spielerinformationen; }
            set { spielerinformationen = value; }
        }

        public List<Angriffsobjekt> Angriffsobjektliste
        {
            get { return angriffsobjektliste; }
            set { angriffsobjektliste = value; }
        }

        public List<Abwehrmodell> Abwehr_Modelle
        {
            get { return abwehr_Modelle; }
            set { abwehr_Modelle = value; }
        }

        public List<List<Abwehrmodell>> Abwehr_Modelle_Historie
        {
            get { return abwehr_Modelle_Historie; }
            set { abwehr_Modelle_Historie = value; }
        }

        public List<Angriffsobjekt> Empfangene_angriffsobjektliste
        {
            get { return empfangene_angriffsobjektliste; }
            set { empfangene_angriffsobjektliste = value; }
        }

        public Spiellogik Spiellogik
        {
            get { return spiellogik; }
            set { spiellogik = value; }
        }

        public void menü_befehl_hinzufügen(string gebäudename, int bildnr, string infotext, EventHandler ausführen)
        {
            Spiellogik.menü_befehl_hinzufügen(gebäudename, bildnr, infotext, ausführen);
        }

        public void menü_leeren()
        {
            Spiellogik.menü_leeren();
        }

        /// <summary>
        /// Returns true for an empty object list.
        /// </summary>
        public bool hat_keine_haupthäuser_mehr()
        {
            foreach (RTRSP2.Kartenobjekt k in this.Karte.Objektliste.Values)
                if (k is RTRSP2.Haupthaus)
                    return false;

            return true;
        }

        /// <summary>
        /// Baut ein Gebäude, falls möglich, auf die angegebene Position.
        /// </summary>
        public void baue_gebäude(Gebäude gebäude_typ, Point pos)
        {
            // A null type is ignored silently.
            if (gebäude_typ != null)
            {
                // While initial main houses remain, any requested type places a Haupthaus at no
                // Quarz cost. kann_gebaut_werden and the cleared area still use gebäude_typ.
                if (Spielerinformationen.Noch_zu_setzende_Haupthäuser > 0) // erstes Haupthaus setzen
                {
                    if (gebäude_typ.kann_gebaut_werden(this, pos))
                    {
                        objekte_im_baubereich_entfernen(gebäude_typ, pos);
                        Haupthaus h = (Haupthaus)Spiellogik.Objekttypen["Haupthaus"].erzeugen();
                        h.Spieler = this;
                        h.Position = pos;
                        Karte.objekt_eintragen(h);
                        Spielerinformationen.Noch_zu_setzende_Haupthäuser--;
                    }
                }
                else
                    if (gebäude_typ.kann_gebaut_werden(this, pos) && Quarz >= gebäude_typ.Kosten) //in den folgenden Runden
                    {
                        objekte_im_baubereich_entfernen(gebäude_typ, pos);
                        Baustelle b;
                        // Only sizes 1 and 2 are supported. Any other size throws after the area
                        // has already been cleared but before Quarz is charged.
                        if (gebäude_typ.Größe == 1) //kleine Baustelle
                        {
                            b = (Kleine_Baustelle)Spiellogik.Objekttypen["Kleine_Baustelle"].erzeugen();
                        }
                        else if (gebäude_typ.Größe == 2) //große Baustelle
                        {
                            b = (Große_Baustelle)Spiellogik.Objekttypen["Große_Baustelle"].erzeugen();
                        }
                        else
                        {
                            throw new ArgumentException("Gebäudegröße wird nicht unterstützt");
                        }
                        b.Spieler = this;
                        b.Position = pos;
                        Karte.objekt_eintragen(b);
                        b.setze_typ((Gebäude)gebäude_typ.erzeugen());
                        Quarz -= gebäude_typ.Kosten;
                    }
            }
        }

        /// <summary>
        /// Entfernt alle Objekte auf der Karte in einem Gebäudebereich.
        /// </summary>
        private void objekte_im_baubereich_entfernen(Gebäude gebäude_typ, Point pos)
        {
            // Felder is indexed directly, without bounds checks. pos plus Größe-1 must lie on the
            // map; for example Größe 2 at (5,7) touches (5,7), (6,7), (5,8) and (6,8).
            for (int x = 0; x < gebäude_typ.Größe; x++)
                for (int y = 0; y < gebäude_typ.Größe; y++)
                    if (Karte.Felder[pos.X + x][pos.Y + y].Objekt != null)
                    {
                        Kartenobjekt k = Karte.Felder[pos.X + x][pos.Y + y].Objekt;
                        Karte.objekt_entfernen(k);
                    }
        }

        /// <summary>
        /// Places a new object only on an empty field on the map. Otherwise, or for a null type,
        /// nothing happens. Spieler is not set on the object.
        /// </summary>
        public void setze_objekt(Kartenobjekt objekt_typ, Point pos)
        {
            if (objekt_typ != null)
                if (Karte.ist_feld_auf_karte(pos))
                    if (Karte.Felder[pos.X][pos.Y].Objekt == null)
                    {
                        Kartenobjekt k = objekt_typ.kartenobjekt_erzeugen();
                        k.Position = pos;
                        karte.objekt_eintragen(k);
                    }
        }

        /// <summary>
        /// Erstellt einen neue, zuschickende Rakete. Die Position steht noch nicht fest. Die wird danach festgelegt.
        /// </summary>
        public void rakete_erstellen(Gebäude geb, string angriffstyp, int stabilität)
        {
            // angriffstyp must be a key of Objekttypen whose entry is an Angriffsobjekt; otherwise
            // the lookup or the cast throws. Zielposition is not set here.
            Angriffsobjekt rakete = ((RTRSP2.Angriffsobjekt)Spiellogik.Objekttypen[angriffstyp]).angriffsobjekt_erzeugen();
            rakete.Angreifer = this;
            rakete.Gebäude = geb;
            rakete.Stabilität = stabilität;
            Angriffsobjektliste.Add(rakete);

            // The event is raised after Add, so handlers find the new rocket as the last list
            // entry, which is what Spielfeld.letze_rakete_holen relies on.
            if (Neue_Rakete_hinzugefügt != null)
                Neue_Rakete_hinzugefügt(this, new Neue_Rakete_hinzugefügt_Args(rakete));
        }

        /// <summary>
        /// Führt alle Befehle, die am Ende einer Runde durchgeführt werden sollen, durch.
        /// </summary>
        public void ende_der_runde()
        {
            // The action is recorded first, then each building ends its round.
            // Karte.ändere_objektliste is called only after the enumeration of Objektliste has
            // finished.
            Wiederholungen.neue_aktion(new Ende_der_Runde_Aktion(this.Karte));
            foreach (RTRSP2.Kartenobjekt ko in Karte.Objektliste.Values)
            {
                if (ko is Gebäude)
                    ((Gebäude)ko).ende_der_runde();
            }

            Karte.ändere_objektliste();

        }

        /// <summary>
        /// The balance lives in Spielerinformationen, so assigning new Spielerinformationen also
        /// replaces the Quarz.
        /// </summary>
        public int Quarz
        {
            get { return Spielerinformationen.Quarz; }
            set { Spielerinformationen.Quarz = value; }
        }

        public Spieler(Spiellogik spiellogik)
        {
            this.Spiellogik = spiellogik;
            // Created after Spiellogik is set, since Wiederholungen receives this player.
            wiederholungen = new Wiederholungen(this);
        }

        /// <summary>
        /// Gibt den Spielfeldeintrag an der angegebenen Position in der Karte aus. Falls es nicht auf der Karte ist wird null zurückgegeben.
        /// </summary>
        public Feld hole_feld(Point feld)
        {
            if (karte.ist_feld_auf_karte(feld))
                return karte.Felder[feld.X][feld.Y];
            else
                return null;
        }

        public event EventHandler<Neue_Rakete_hinzugefügt_Args> Neue_Rakete_hinzugefügt;

        public class Neue_Rakete_hinzugefügt_Args : EventArgs
        {
            private Angriffsobjekt rakete;

            public Neue_Rakete_hinzugefügt_Args(Angriffsobjekt rakete)
            {
                this.Rakete = rakete;
            }

            public Angriffsobjekt Rakete
            {
                get { return rakete; }
                set { rakete = value; }
            }
        }

        /// <summary>
        /// Gibt die auf dem Feld befindliche Rakete zurück.
        /// </summary>
        /// <param name="feld">Gibt an, auf welchem Feld die Rakete sein muss.</param>
        /// <returns>null, falls sich auf dem Feld keine Rakete befindet.</returns>
        public Angriffsobjekt hole_rakete_auf_feld(Point feld)
        {
            // Returns the first rocket, in creation order, whose target equals feld.
            foreach (Angriffsobjekt rakete in Angriffsobjektliste)
            {
                if (rakete.Zielposition == feld)
                {
                    return rakete;
                }
            }
            return null;
        }

        Karte zusuchende_karte;

        private bool ist_karte_gleich_aktuelle_karte(Karte karte)
        {
            return karte == zusuchende_karte;
        }

        /// <summary>
        /// Gibt den gegnerischen Kartenindex [können normal abgerufen werden: this.Karten[gegnerischer_Kartenindex]] der mitgegebenne Karte zurück. Falls nicht gefunden wird -1 zurückgegeben.
        /// </summary>
        public int hole_gegnerischen_kartenindex(Karte karte)
        {
            // The predicate compares against this field, so it must be set right before FindIndex.
            // The comparison is by reference, and the result is -1 if the map is not found.
            zusuchende_karte = karte;
            return Karten.FindIndex(ist_karte_gleich_aktuelle_karte);
        }

        /// <summary>
        /// Berechnet die toten Gebäude und die sichtbaren Gebäude und den Schaden, ... eigentlich alles.
        /// </summary>
        public void abwehrmodell_berechnen()
        {
            // generiere Karteliste, die den Verteidiger den Schaden anzeigt, den er genommen hat. (Verteidiger des Angriffsobjekts ist Spieler auf den die Rakete ankommt)
            Dictionary<Point, Kartenobjekt> schadensliste = new Dictionary<Point, Kartenobjekt>();

            // generiere Abwehrmodelle aus den empfangenen Angriffsobjekten
            foreach (Angriffsobjekt empf_rakete in this.Empfangene_angriffsobjektliste)
            { // für alle empfangenen Raketen
                Abwehrmodell neues_Abwehrmodell = new Abwehrmodell();
                neues_Abwehrmodell.Angriffsobjekt = empf_rakete;
                // The models are appended to the current Abwehr_Modelle; only abwehrmodelle_leeren
                // starts a new list.
                Abwehr_Modelle.Add(neues_Abwehrmodell);
            }

            // empfangene Angriffsobjektliste kann gelöscht werden, da Informationen in Abwehrmodelle.Angriffsobjekt ist
            Empfangene_angriffsobjektliste.Clear();

            // füge Abwehrobjekte aus der Karte in die Abwehrmodelle ein
            foreach (Kartenobjekt k in Karte.Objektliste.Values)
            { // für alle Objekte in der Karte
                // Each building may add its selected defences to the models here; this has to
                // happen before the calculation loop reads Ausgewählte_Abwehrraketen.
                if (k is Gebäude) // Das Kartenobjekt ist ein Gebäude?
                    ((Gebäude)k).rakete_abwehren(Abwehr_Modelle);
            }

            // A fresh Random is made on each call, not Zufall, so the outcomes do not follow the
            // shared Zufall sequence.
            Random rand = new Random();

            // führe Sichtabfrage, Abwehrberechnung und Schadensberechnung an allen Spielfeldern in den Abwehrmodellen durch
            foreach (Abwehrmodell a_modell in Abwehr_Modelle)
            { // für alle Abwehrmodelle im ursprünglichen Abwehrmodelle
                // Only rockets aimed at this player are computed; other models in the list stay
                // untouched.
                if (a_modell.Angriffsobjekt.Verteidiger == this) // Ist die ankommende Rakete von diesem Spieler?
                {
                    int rakete_übrige_stabilität = a_modell.Angriffsobjekt.Stabilität; // setze Variable auf initiale Stabilität der Rakete

                    // berechne ausgewählten Abwehrraketen
                    foreach (Ausgewählte_Abwehrrakete abwehr in a_modell.Ausgewählte_Abwehrraketen)
                    {
                        // Once stability drops to 0 or below, the remaining selected defences are
                        // skipped and not recorded. Example: stability 5 and two defences of
                        // Stärke 3: both hit gives 5, 2, -1, and the rocket is stopped; if the
                        // first one misses, 2 remain and the rocket gets through.
                        if (rakete_übrige_stabilität > 0)
                        {
                            // Wahrscheinlichkeitsprüfung
                            bool ist_abgewehrt = rand.NextDouble() < abwehr.Wahrscheinlichkeit;
                            // ziehe Abwehrstärke von Rakete ab
                            if (ist_abgewehrt)
                                rakete_übrige_stabilität -= abwehr.Stärke;
                            // füge den Rest zu Berechneten Abwehrraketen hinzu
                            a_modell.Berechnete_Abwehrraketen.Add(new Berechnete_Abwehrrakete(abwehr.Stärke, abwehr.Typ, ist_abgewehrt, a_modell.Abwehrobjektliste.Count));
                            // füge das abwehrende Gebäude der Abwehrobjektliste hinzu
                            a_modell.Abwehrobjektliste.Add(abwehr.Gebäude);
                        }
                    }
                    // errechne ob die Stabilität noch größer Null ist
                    a_modell.Kommt_durch = rakete_übrige_stabilität > 0;

                    // füge alle sichtbaren Kartenfelder der Sichtobjektliste hinzu und alle betroffenen Kartenfelder der Schadensobjektliste, falls die Rakete durch kommt
                    if (a_modell.Kommt_durch)
                    {
                        // Covers a square of side 2*Radius+1 around the target; Radius 1 gives 9
                        // fields. sieht and macht_schaden take the offset from the target.
                        for (int x = -a_modell.Angriffsobjekt.Radius; x <= a_modell.Angriffsobjekt.Radius; x++) // für X-Richtung
                        {
                            for (int y = -a_modell.Angriffsobjekt.Radius; y <= a_modell.Angriffsobjekt.Radius; y++) // für Y-Richtung
                            {
                                Point feldpos = new Point(a_modell.Angriffsobjekt.Zielposition.X + x, a_modell.Angriffsobjekt.Zielposition.Y + y);

                                if (this.Karte.ist_feld_auf_karte(feldpos)) // Feld auf Karte?
                                    if (this.Karte.hole_feld(feldpos).Objekt != null)
                                    { // das akt. Feld ist auf der Karte
                                        Kartenobjekt aktuelles_karten_objekt = this.Karte.hole_feld(feldpos).Objekt;

                                        #region Sichtobjektliste-Zeug

                                        // Sight snapshots are keyed by the object's Position, not
                                        // by the field, so an object covering several fields is
                                        // recorded only once. The snapshot is taken before this
                                        // rocket's damage to the object, so it shows the state
                                        // left by earlier rockets only.
                                        if (a_modell.Angriffsobjekt.sieht(x, y)
                                            && !a_modell.Sichtobjekte.ContainsKey(aktuelles_karten_objekt.Position)) // sieht die Rakete das Karten-Objekt und wurde das Objekt noch nicht in die Sichtobjektliste eingetragen?
                                        {
                                            //Angriffsobjekt(z.B. Abwehrrakete,Raketen) aber auch Abwehrscriptobjekt(appliziert an Gebäude; [je nach Abwehrrakete]),
                                            //Gebäude tragen die Bilder in die Karte ein

                                            Kartenobjekt immernoch_sichtbares_karten_objekt;
                                            if (schadensliste.ContainsKey(aktuelles_karten_objekt.Position))
                                                // hole das aktuelle Objekt aus der Schadensliste, um seine Stabilität abzurufen
                                                immernoch_sichtbares_karten_objekt = schadensliste[aktuelles_karten_objekt.Position].kopieren();
                                            else
                                                // hole das aktuelle aus der Karte, da es noch die Stabilität hat
                                                immernoch_sichtbares_karten_objekt = aktuelles_karten_objekt.kopieren();
                                            //füge Objekt der Sichtobjektliste hinzu
                                            a_modell.Sichtobjekte.Add(immernoch_sichtbares_karten_objekt.Position, immernoch_sichtbares_karten_objekt);
                                        }

                                        #endregion

                                        #region Schadensliste-Zeug

                                        // mache dem aktuellen Feld Schaden, falls schon mal Schaden an dem Feld gemacht wurde, wird das Objekt aus der Liste abgerufen
                                        int schaden = a_modell.Angriffsobjekt.macht_schaden(x, y);
                                        // Every field of the radius that holds the same object
                                        // adds damage to the same entry. A size-2 building fully
                                        // inside the radius, with 2 damage per field, loses 8.
                                        if (schaden > 0)
                                        {
                                            if (schadensliste.ContainsKey(aktuelles_karten_objekt.Position))
                                            {
                                                schadensliste[aktuelles_karten_objekt.Position].schaden_nehmen(schaden); //ziehe den Schaden ab
                                            }
                                            else
                                            {
                                                Kartenobjekt betroffenes_karten_objekt;

                                                // hole das betroffene Objekt aus der Karte, da es noch die Stabilität hat
                                                betroffenes_karten_objekt = aktuelles_karten_objekt.kopieren();
                                                betroffenes_karten_objekt.schaden_nehmen(schaden); //ziehe den Schaden ab


                                                schadensliste.Add(betroffenes_karten_objekt.Position, betroffenes_karten_objekt);
                                            }

                                            // Each model keeps its own copy, refreshed to the
                                            // accumulated Stabilität. schaden_nehmen(0) lets the
                                            // object update whatever it derives from Stabilität
                                            // without dealing further damage.
                                            if (a_modell.Schadensobjekte.ContainsKey(aktuelles_karten_objekt.Position))
                                            {
                                                Kartenobjekt abgerufenes_objekt = a_modell.Schadensobjekte[aktuelles_karten_objekt.Position];
                                                abgerufenes_objekt.Stabilität = schadensliste[aktuelles_karten_objekt.Position].Stabilität;
                                                abgerufenes_objekt.schaden_nehmen(0);
                                            }
                                            else
                                            {
                                                Kartenobjekt abgerufenes_objekt = schadensliste[aktuelles_karten_objekt.Position].kopieren();
                                                a_modell.Schadensobjekte.Add(abgerufenes_objekt.Position, abgerufenes_objekt);
                                            }
                                        }

                                        #endregion
                                    }
                                    else if (this.Karte.ist_feld_auf_karte(feldpos) && a_modell.Angriffsobjekt.sieht(x, y)) // objekt von aktuellem feld ist null
                                    {
                                        // da auf dem Feld kein Kartenobjekt liegt, das übertragen werden kann,
                                        // muss in diesem Fall ein leeres Kartenobjekt erstellt werden

                                        if (!a_modell.Sichtobjekte.ContainsKey(new Point(a_modell.Angriffsobjekt.Zielposition.X + x, a_modell.Angriffsobjekt.Zielposition.Y + y))) // überprüft ob die Objekt schon im Sichtfeld drin ist oder nicht

                                            a_modell.Sichtobjekte.Add(new Point(a_modell.Angriffsobjekt.Zielposition.X + x, a_modell.Angriffsobjekt.Zielposition.Y + y), new Leer(a_modell.Angriffsobjekt.Zielposition.X + x, a_modell.Angriffsobjekt.Zielposition.Y + y));
                                    }
                            }
                        }
                    }

                    // leere ausgewählte (abgeschickte) Abwehrraketen da die Informationen in Abwehrmodell.Berechnete_Abwehrraketen (At the END of the process)
                    a_modell.Ausgewählte_Abwehrraketen.Clear();

                }
            }
        }
        /// <summary>
        /// Gibt zurück, ob dieser Client auf diesem Spieler spielt.
        /// </summary>
        public bool ist_lokaler_spieler(bool ist_server)
        {
            // Local players are always played here, AI players only on the server, network hosts
            // only on the server, and every other type never.
            if (Spielerinformationen.Typ.Typ == Spielertyp.Konstanten.lokaler_spieler)
                return true;
            else if (Spielerinformationen.Typ.Typ == Spielertyp.Konstanten.künstliche_intelligenz && ist_server)
                return true;
            else if (Spielerinformationen.Typ.Typ == Spielertyp.Konstanten.netzwerk_host)
                return ist_server;
            else
                return false;
        }

        /// <summary>
        /// errechnet für alle ausgewählten Kartenobjekte (Kartenobjekt.Sichtbar)
        /// und die Kartenobjekte mit Schaden, den aktuellen Zustand und setzt ihn in die Karte
        /// </summary>
        public void eigene_karte_aktualisieren()
        {
            // Writes the accumulated Stabilität back to the live object on the saved position; the
            // field there is expected to hold an object.
            foreach (Abwehrmodell a_modell in Abwehr_Modelle)
            {
                if (a_modell.Angriffsobjekt.Verteidiger == this)
                {
                    foreach (Kartenobjekt schaden_k in a_modell.Schadensobjekte.Values)
                    {
                        Kartenobjekt k = Karte.hole_feld(schaden_k.Position).Objekt;
                        k.Stabilität = schaden_k.Stabilität;
                        k.schaden_nehmen(0);
                    }
                }
            }
        }

        /// <summary>
        /// errechnet für alle ausgewählten Kartenobjekte (Kartenobjekt.Sichtbar)
        /// und die Kartenobjekte mit Schaden, den aktuellen Zustand und setzt ihn in die Karte
        /// 
        /// Im Versenden der Abwehrmodelle ist der "Angreifer" der Spieler, von dem die Karten aktualisiert werden sollen
        /// also bekommt der Client ein Abwehmodell von einer Rakete, die ihm gehört, aber nicht von ihm geschickt wurde.
        /// </summary>
        public void gegnerische_karten_aktualisieren()
        {
            Karte gegnerkarte;
            foreach (Abwehrmodell aw_m in Abwehr_Modelle)
            {
                if (aw_m.Angriffsobjekt.Angreifer == this)
                { // ist dieser Client der Schütze der Rakete, unter die zu untersuchenden Abwehrmodelle
                    // Karten is indexed by Spielerid, so Karten[i] must belong to the player with
                    // id i.
                    gegnerkarte = Karten[aw_m.Angriffsobjekt.Verteidiger.Spielerinformationen.Spielerid];


                    // trage Abwehrscriptobjekte (Gebäude) ein
                    foreach (Kartenobjekt k in aw_m.Abwehrobjektliste)
                    {
                        gebäude_in_karte_eintragen(gegnerkarte, k);
                    }

                    foreach (Kartenobjekt k in aw_m.Sichtobjekte.Values)
                    {
                        gebäude_in_karte_eintragen(gegnerkarte, k);
                    }
                    foreach (Kartenobjekt k in aw_m.Schadensobjekte.Values)
                    {
                        gebäude_in_karte_eintragen(gegnerkarte, k);
                    }
                }
            }
        }

        /// <summary>
        /// k itself is entered, not a copy. Only the object on k.Position is removed first.
        /// </summary>
        static private void gebäude_in_karte_eintragen(Karte karte, Kartenobjekt k)
        {
            // auf dem aktuellen Feld liegt schon ein Objekt (Gebäude), dass das Objekt löschen auf der Client Seite gefixt (s. Kartenobjekt.löschen)
            if (karte.hole_feld(k.Position).Objekt != null)
            {
                karte.objekt_entfernen(karte.hole_feld(k.Position).Objekt); // schmeiß das alte Objekt aus der Karte
                karte.objekt_eintragen(k); // hole das neue Objekt in die Karte
            }
            else
                // einfach eintragen
                karte.objekt_eintragen(k);
        }

        public void beginne_runde()
        {
        }

        public void ändere_gebäudentyp_in(Gebäude typ, Gebäude geb)
        {
            this.karte.gebäudetyp_ändern(geb, typ);
        }

        public Random Zufall
        {
            get { return Spiellogik.Zufall; }
        }

        /// <summary>
        /// The current list object is moved into the history and a new list is started; existing
        /// references to the old list now point at the history entry.
        /// </summary>
        public void abwehrmodelle_leeren()
        {
            Abwehr_Modelle_Historie.Add(Abwehr_Modelle);
            Abwehr_Modelle = new List<Abwehrmodell>();
        }
    }
}
