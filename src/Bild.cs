using System.Windows.Forms;
using System.Xml.Serialization;

using System.Collections.Generic;
namespace RTRSP2
{
	/// <summary>
	/// Beschreibt ein Bild, das innerhalb eines Darstellungselements dargestellt wir. Für Karten ist das
	/// zum Beispiel die grünen Kästchen. Für den Raketen-Trainer sind aber auch Bilder denkbar.
	/// </summary>
	public class Bild
	{
        private List<Kästchenbild> kästchenbilder;

        public List<Kästchenbild> Kästchenbilder
        {
            // Created on first access, so the getter never returns null, even after null was
            // assigned.
            get
            {
                if (kästchenbilder == null)
                {
                    kästchenbilder = new List<Kästchenbild>();
                }
                return kästchenbilder;
            }
            set { kästchenbilder = value; }
        }

		public Bild()
		{
		}
	}
}
