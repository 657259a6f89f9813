using System;
using System.IO;
using Xunit;

// die Tests wechseln das Arbeitsverzeichnis und dürfen deshalb nicht gleichzeitig laufen
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RTRSP2.Tests
{
    /// <summary>
    /// Die Tests laufen in einem Ordner, in dem ./Data die Daten des Spiels sind.
    /// </summary>
    static class Daten
    {
        public static void ins_arbeitsverzeichnis()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Ein Spiel mit den Daten aus ./Data und den Objekttypen, wie beim Spielstart.
        /// </summary>
        public static Spiel neues_spiel()
        {
            ins_arbeitsverzeichnis();
            Spiel spiel = new Spiel();
            spiel.Dateisystem = new Kontainer("./Data/");
            spiel.Spiellogik.initialisieren();
            return spiel;
        }
    }
}
