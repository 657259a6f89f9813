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
    }
}
