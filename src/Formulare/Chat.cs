namespace RTRSP2.Formulare
{
    public class Chat : Unterformular
    {
        public void neue_chatzeile(string zeile)
        {
        }
    }
}
