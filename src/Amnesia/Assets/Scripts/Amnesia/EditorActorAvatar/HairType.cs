/*
 * Describes a hairstyle as an id plus names for its back, front and side parts. The default uses
 * id "0" and, for the side, the text "null", which the sprite helpers treat as no name.
 */
using UnityEngine;

namespace Amnesia
{
    public class HairType
    {
        public string idHairType;
        public string back;
        public string front;
        public string side;

        public HairType()
        {
            this.idHairType = "0";
            this.back = "HairBack01";
            this.front = "HairFront1";
            this.side = "null";
        }

        public HairType(string idH, string b, string f, string s)
        {
            this.idHairType = idH;
            this.back = b;
            this.front = f;
            this.side = s;
        }

    }
}
