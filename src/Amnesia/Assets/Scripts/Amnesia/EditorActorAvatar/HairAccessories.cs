/*
 * Pairs an accessory id with a display name; the parameterless constructor gives id "0", the id
 * that avatar option lookups fall back to.
 */
namespace Amnesia
{
    public class HairAccessories
    {
        public string idAccessories;
        public string name;

        public HairAccessories()
        {
            this.idAccessories = "0";
            this.name = "Crimson";
        }

        public HairAccessories(string idA, string n)
        {
            this.idAccessories = idA;
            this.name = n;
        }

    }
}
