using System;

namespace RTRSP2
{
    /// <summary>
    /// Datenstruktur, die den Eintrag zu einem Gebäude verwaltet, der die reinen Gebäudedaten beinhaltet
    /// und keine Referenz des dazugehörigen Gebäudetyps; verwendet beim Aufbau der grafischen Oberfläche
    /// auf der der Spieler die Gebäude zuweisen kann
    /// 
    /// Bildnr: Verzeichnisnummer des Gebäudebildes
    /// Infotext: nennt das Gebäude und den Preis, um dieses zu errichten
    /// </summary>
    public class Gebäudebefehl_kurz
    {
        private int bildnr;
        private string gebäudename;
        private string infotext;

        public int Bildnr
        {
            get { return bildnr; }
            set { bildnr = value; }
        }
        public string Gebäudename
        {
            get { return gebäudename; }
            set { gebäudename = value; }
        }
        public string Infotext
        {
            get { return infotext; }
            set { infotext = value; }
        }

        /// <summary>
        /// der erste Parameter repräsentiert den NAMEN des Gebäudes, NICHT das Gebäude selbst
        /// </summary>
        public Gebäudebefehl_kurz(string gebäudename, int bildnr, string infotext, EventHandler ausführen)
        {
            Bildnr = bildnr;
            Ausführen = ausführen;
            Gebäudename = gebäudename;
            Infotext = infotext;
        }
        /// <summary>
        /// Stored as passed, with no null check.
        /// </summary>
        public EventHandler Ausführen;
    }
}
