namespace RTRSP2.Formulare
{
    public class Netzwerkbeitreten : Unterformular
    {
    }
}
