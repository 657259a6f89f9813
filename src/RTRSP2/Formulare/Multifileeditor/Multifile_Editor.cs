using System.Windows.Forms;

namespace RTRSP2.Formulare.Multifileeditor
{
    public class Multifile_Editor : Unterformular
    {
        public TreeView ordner = new TreeView();
    }
}
