/*
 * Pairs a clothing id with a name; the default uses id "0", matching the fallback id of avatar
 * option lookups.
 */
namespace Amnesia
{
    public class ClothesType
    {
        public string idClothes;
        public string name;

        public ClothesType()
        {
            this.idClothes = "0";
            this.name = "Crimson";
        }

        public ClothesType(string idC, string n)
        {
            this.idClothes = idC;
            this.name = n;
        }

    }
}
