using System;
using System.Collections.Generic;

namespace RTRSP2.NETZWERK
{
    /// <summary>
    /// Diese Klasse dient zur verständlichen Verarbeitung aller ankommenden Befhele. 
    /// </summary>
    public class Befehlinterpreter
    {
        private Dictionary<String, Befehl> befehle = new Dictionary<string, Befehl>();

        /// <summary>
        /// Die Klasse enthält einige Klassen für Befehle, die vom Server oder Client gesendet und empfangen werden.
        /// </summary>
        public class Befehl
        {
            private EventHandler<Ausführen_Args> ausführen_ereignis;

            /// <summary>
            /// Die Klasse dient zur Übergabe der Parameter bei ausgeführtem Befehl
            /// </summary>
            public class Ausführen_Args : EventArgs
            {
                private String befehl;

                /// <summary>
                /// der auszuführende Befehl
                /// </summary>
                public String Befehl
                {
                    get { return befehl; }
                    set { befehl = value; }
                }

                private String[] parameter;

                /// <summary>
                /// die einzelnen Parameter
                /// </summary>
                public String[] Parameter
                {
                    get { return parameter; }
                    set { parameter = value; }
                }
                private String alleparameter;
                /// <summary>
                /// alle Parameter des Befehls
                /// </summary>
                public String Alleparameter
                {
                    get { return alleparameter; }
                    set { alleparameter = value; }
                }


                /// <summary>
                /// Der Konstruktor der Klasse
                /// </summary>
                /// <param name="befehl">der ausgeführte Befehl</param>
                /// <param name="parameter">die einzelnen Parameter des Befehls</param>
                /// <param name="alleparameter">alle Parameter des Befehls zusammen</param>
                public Ausführen_Args(String befehl, String[] parameter, String alleparameter)
                {
                    Befehl = befehl;
                    Parameter = parameter;
                    Alleparameter = alleparameter;
                }
            }
            /// <summary>
            ///  Wenn der Befehl ausgeführt wird
            /// </summary>
            public event EventHandler<Ausführen_Args> Ausführen
            {
                add { ausführen_ereignis += value; }
                remove { ausführen_ereignis -= value; }
            }

            /// <summary>
            /// Konstruktor der Klasse
            /// </summary>
            /// <param name="ausführen">EventHandler: "void ausführen_funktion(object sender, Befehl.Ausführen_Args args)</param>
            public Befehl(EventHandler<Ausführen_Args> ausführen)
            {
                ausführen_ereignis = ausführen;
            }

            /// <summary>
            /// führt den Befehl aus
            /// </summary>
            /// <param name="befehl">die einzelnen Parameter des Befehls, die im Args zurrückgegegen werden</param>
            public void ausführen(String[] befehl)
            {
                // befehl[0] is the name; the rest are parameters. For example, "nachricht hallo
                // welt" gives name "nachricht", parameters ["hallo", "welt"] and allesamt "hallo
                // welt".
                String befehlsname = befehl[0];
                String[] parameter = new String[(befehl.Length - 1)];

                String allesamt = "";

                // With a one-element array, parameter is empty and allesamt stays "".
                System.Array.Copy(befehl, 1, parameter, 0, befehl.Length - 1);

                foreach (String einzelparameter in parameter)
                {
                    // Parameters are joined with single spaces. An empty parameter at the front
                    // leaves allesamt empty, so it vanishes; for example, "a  b" yields allesamt
                    // "b".
                    if (allesamt == "")
                    {
                        allesamt += einzelparameter;
                    }
                    else
                    {
                        allesamt += " " + einzelparameter;
                    }
                }

                // With no handler attached, the command is silently dropped.
                if (ausführen_ereignis != null)
                {
                    ausführen_ereignis(this, new Ausführen_Args(befehlsname, parameter, allesamt));
                }

            }
        }

        /// <summary>
        /// Diese Methode zerlegt den Befehl in den Befehl und die Parameter
        /// und führt ihn in Abhängigkeit vom Befehl aus
        /// </summary>
        /// <param name="befehl">der Befehl mit der Syntax: "[Befehl] [Parameter] [Parameter ...]</param>
        public void ausführen(String befehl)
        {
            // Splitting on single spaces means double spaces produce empty parameters. Names match
            // case-sensitively, and unknown commands are ignored.
            String[] stringaufsplitten = befehl.Split(" ".ToCharArray());
            if (befehle.ContainsKey(stringaufsplitten[0])) befehle[stringaufsplitten[0]].ausführen(stringaufsplitten);

        }

        /// <summary>
        /// fügt einen neuen Befehl hinzu, sodass er mit ausführen ausgeführt werden kann
        /// </summary>
        /// <param name="name">der Befehl ("login", "nachricht", etc.)</param>
        /// <param name="ausführen">der Event-Handler</param>
        public void neuer_befehl(String name, EventHandler<Befehl.Ausführen_Args> ausführen)
        {
            // Registering the same name twice throws ArgumentException.
            befehle.Add(name, new Befehl(ausführen));
        }
    }
}
