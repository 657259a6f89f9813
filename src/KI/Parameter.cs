/*
 * Groups adjustable float settings into two nested objects, each created with its default values
 * along with every Parameter; all fields are public and can be changed by callers.
 */
namespace RTRSP2.KI
{
    public class Parameter
    {
        public Raketenabwehr raketenabwehr = new Raketenabwehr();
        public Mine mine = new Mine();

        public class Raketenabwehr
        {
            public float startwert = 800;
            public float pro_runde = 100;
            public float angekommene_raketen = 50;
            public float durchgekommene_raketen = 100;
            public float geschützt = .5f;
        }
        public class Mine
        {
            public float start_solleinkommen = 1000;
            public float solleinkommen_pro_runde = 10;
        }
    }
}
