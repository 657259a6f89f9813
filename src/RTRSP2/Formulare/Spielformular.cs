namespace RTRSP2.Formulare
{
    public class Spielformular : Unterformular
    {
        public Spiel Spiel { get; set; }

        public void initialisieren()
        {
        }

        public void aktualisiere_form()
        {
        }

        public void animieren()
        {
        }

        public void vorschau_gebäude_entfernen()
        {
        }
    }
}
