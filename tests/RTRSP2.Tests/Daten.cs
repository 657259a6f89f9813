using System.IO;

namespace RTRSP2.Tests
{
    /// <summary>
    /// Die Tests laufen in einem Ordner, in dem ./Data die Daten des Spiels sind.
    /// </summary>
    static class Daten
    {
        public static void ins_arbeitsverzeichnis()
        {
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(Daten).Assembly.Location));
        }
    }
}
