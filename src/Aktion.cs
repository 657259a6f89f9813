namespace RTRSP2
{
    /// <summary>
    /// Objekt bzw. Stream, welches bzw. welcher Veränderungen an der Spiellogik, bzw. ausführbare Funktionen enthält.
    /// </summary>
    public class Aktion
    {
        private Spieler spieler;


        /// <summary>
        /// Spieler, der diese Aktion ausgelöst hat.
        /// </summary>
        public Spieler Spieler
        {
            get { return spieler; }
            set { spieler = value; }
        }

        /// <summary>
        /// Name dieser Aktion (Name der Klasse).
        /// </summary>
        public string Name
        {
            // Uses the runtime type, so every subclass reports its own class name without
            // overriding this.
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Schreibe den Name ein.
        /// </summary>
        internal virtual void schreibe_in_stream(StreamUtil u)
        {
            // Only the type name is written here; the player is not part of the stream.
            u.schreibe_string_unicode(Name);
        }

        /// <summary>
        /// Erzeuge Objekt dieses Typs (Polymorphismus)
        /// </summary>
       public virtual Aktion erzeugen()
        {
            // Subclasses must override this, or the new instance is a plain Aktion instead of
            // their own type.
            return new Aktion();
        }

        /// <summary>
        /// Lese aus dem Stream diese Daten aus.
        /// </summary>
        internal virtual void lese_aus_stream(StreamUtil u, int v)
        {
        }

        /// <summary>
        /// Führe diese Aktion aus
        /// </summary>
        public virtual void ausführen()
        {
        }
    }
}
