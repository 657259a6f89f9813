/*
 * Wraps a player kind and converts it to and from a one-letter code: L for local, N for network
 * player, K for computer player, H for network host. The string constructor and nach_kürzel are
 * inverses of each other for these four codes, so a kind survives a round trip through its code.
 */
namespace RTRSP2
{
    public class Spielertyp
    {
        public enum Konstanten { lokaler_spieler, netzwerk_host, netzwerk_spieler, künstliche_intelligenz};
        private Konstanten typ;

        public string nach_kürzel()
        {
            switch (typ)
            {
                case Konstanten.lokaler_spieler:
                    return "L";
                case Konstanten.netzwerk_spieler:
                    return "N";
                case Konstanten.künstliche_intelligenz:
                    return "K";
                case Konstanten.netzwerk_host:
                    return "H";
            }
            // Reached only for a value outside the four enum members.
            return null;
        }

        public Spielertyp() { }
        
        public Spielertyp(Konstanten typ)
        {
            Typ = typ;
        }

        public Spielertyp(string kürzel)
        {
            // An unknown code or null matches no case and leaves typ at its default,
            // lokaler_spieler.
            switch(kürzel)
            {
                case "L":
                    typ = Konstanten.lokaler_spieler;
                    break;
                case "N":
                    typ = Konstanten.netzwerk_spieler;
                    break;
                case "K":
                    typ = Konstanten.künstliche_intelligenz;
                    break;
                case "H":
                    typ = Konstanten.netzwerk_host;
                    break;
            }
        }

        public Konstanten Typ
        {
            get
            {
                return typ;
            }
            set
            {
                typ = value;
            }
        }

        public static Spielertyp Lokaler_spieler
        {
            get
            {
                // Each read returns a new instance, so two reads are different objects; compare
                // their Typ values, not the references.
                return new Spielertyp(Konstanten.lokaler_spieler);
            }
            // The setter discards the assigned value; the same holds for the other three static
            // properties.
            set
            {
            }
        }

        public static Spielertyp Netzwerk_host
        {
            get
            {
                return new Spielertyp(Konstanten.netzwerk_host);
            }
            set
            {
            }
        }

        public static Spielertyp Netzwerk_spieler
        {
            get
            {
                return new Spielertyp(Konstanten.netzwerk_spieler);
            }
            set
            {
            }
        }

        public static Spielertyp Künstliche_intelligenz
        {
            get
            {
                return new Spielertyp(Konstanten.künstliche_intelligenz);
            }
            set
            {
            }
        }
    }
}
