namespace RTRSP2
{
    /// <summary>
    ///	In diesem Beispiel ist eine Aktion zu sehen, bei welcher statt der verzauberten Objekte alle Objekte untereinander ausgetauscht werden.
    ///	</summary>
    public class Ende_der_Runde_Aktion : Aktion
    {
        private System.IO.MemoryStream alle_objekte = new System.IO.MemoryStream();

        /// <summary>
        ///Legt dia Objekte als Informationen hinein
        /// </summary>
        public Ende_der_Runde_Aktion(Karte k)
            : base()
        {
            // The map objects are captured at construction. Later changes to the map are not
            // included.
            StreamUtil su = new StreamUtil(Alle_Objekte);
            k.schreibe_objekte_in_stream(su);
        }

        public Ende_der_Runde_Aktion()
            : base()
        {
        }

        /// <summary>
        /// Alle Objekte eines Spielers.
        /// </summary>
        public System.IO.MemoryStream Alle_Objekte
        {
            get { return alle_objekte; }
            set { alle_objekte = value; }
        }

        /// <summary>
        /// Erzeuge Wechselobjekt, welches alle Objekte tauscht (leere Duplikation von "Aktion")
        /// </summary>
        public override Aktion erzeugen()
        {
            return new Ende_der_Runde_Aktion();
        }

        /// <summary>
        /// Schreibe die zu tauschenden Objekte in den angegebenen Stream.
        /// </summary>
        internal override void schreibe_in_stream(StreamUtil u)
        {
            base.schreibe_in_stream(u);

            // Written after the base fields. lese_aus_stream must read in the same order.
            u.schreibe_stream(Alle_Objekte);
        }

        /// <summary>
        /// Lese die zu tauschenden Objekte aus dem angegebenen Kommunikationsobjekt.
        /// </summary>
        internal override void lese_aus_stream(StreamUtil u, int v)
        {
            base.lese_aus_stream(u, v);

            // Fills the stream of the fresh object created by erzeugen.
            u.lese_stream(Alle_Objekte);
        }

        /// <summary>
        /// Tausche alle Objekte.
        /// </summary>
        public override void ausführen()
        {
            base.ausführen();

            // The old objects are removed first, so reading does not add the objects on top of
            // them.
            Spieler.Karte.entferne_alle_objekte();  //Die alten Objekte entfernen.
            StreamUtil s=new StreamUtil(Alle_Objekte);
            // Rewinds, because writing the stream left its position at the end.
            s.Position = 0;
            // Reads with format version 3 as a fixed value.
            Spieler.Karte.lese_objekte_aus_stream(s, 3, Spieler);      //Die andereren hineinlesen.
        }

    }
}
