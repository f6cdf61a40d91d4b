/*
 * Holds a module's ID, its name and three integer values, one of which is returned according to
 * the requested edition.
 */
namespace ZENVEVIO_Installer {
    class Modul_leight {
        public int ID { get; private set; }
        public string Name { get; private set; }
        private int nonValue, eurocodeValue, classicValue;

        public Modul_leight(int id, string name, int nV, int eV, int cV) {
            ID = id;
            Name = name;
            nonValue = nV;
            eurocodeValue = eV;
            classicValue = cV;
        }

        /// <summary>
        /// "EUROCODE" or "EC" returns the eurocode value and "CLASSIC" or "CE" the classic value,
        /// ignoring case; any other text returns the non value.
        /// </summary>
        public int GetValue(string type = "non") {
            switch(type.ToUpper()) {
                case "EUROCODE":
                case "EC":
                    return eurocodeValue;
                case "CLASSIC":
                case "CE":
                    return classicValue;
                default:
                    return nonValue;
            }
        }

        public override string ToString() {
            return Name;
        }
    }
}
