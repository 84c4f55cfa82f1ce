/*
 * Ties a color id to a Unity Color and an optional shader name, converting 0–255 channel integers
 * to the 0–1 floats Color uses, always fully opaque.
 */
using UnityEngine;

namespace Amnesia
{
    public class MyColor
    {
        public string idCol;
        public string shader;
        public Color col;

        public MyColor()
        {
            this.idCol = "0";
            this.shader = "null";
            col = Color.white;
        }

        public MyColor(string idC, int r, int g, int b)
        {
            this.idCol = idC;
            // Example: 255, 128, 0 gives roughly (1, 0.502, 0, 1).
            col = new Color(r / 255.0f, g / 255.0f, b / 255.0f, 1);
        }

        public MyColor(string idC, int r, int g, int b, string s)
        {
            this.idCol = idC;
            this.shader = s;
            col = new Color(r / 255.0f, g / 255.0f, b / 255.0f, 1);
        }

    }
}
