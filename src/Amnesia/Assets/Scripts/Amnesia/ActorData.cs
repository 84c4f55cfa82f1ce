/*
 * Holds one story actor's display settings: name, texture sheet, emotion, clothes, hair and two
 * display flags, plus two empty dictionaries for per-emotion parameters and names. Both
 * constructors start from the same defaults. The second constructor also takes a name and a
 * texture and converts two integer flags to booleans.
 */
using System.Collections.Generic;
using UnityEngine;
using static Amnesia.GlobalEnum;

namespace Amnesia
{

    public class ActorData
    {
        public string name;
        public string texture;//Texture
        public ActorEmotion emotion;
        public string clothes;
        public string hair;
        public bool isAnima2D;  //Anim
        public bool isTextOnMe;  //Text
        public Dictionary<string, List<string>> dicEmoParameter;
        public Dictionary<string, string> dicNames;

        public ActorData()
        {
            name = "Me";
            texture = "actor_0";
            emotion = ActorEmotion.Neutral;
            clothes = "Default";
            hair = "Straight";
            isAnima2D = false;
            isTextOnMe = false;

            dicEmoParameter = new Dictionary<string, List<string>>();
            dicNames = new Dictionary<string, string>();
        }

        public ActorData(string name, string texture, int isAnim, int isText)
        {
            this.name = name;
            this.texture = texture;
            emotion = ActorEmotion.Neutral;
            clothes = "Default";
            hair = "Straight";
            // A flag is on only for exactly 1: isAnim 1 gives true, while 0, 2 or -1 all give
            // false.
            isAnima2D = isAnim == 1;
            isTextOnMe = isText == 1;

            dicEmoParameter = new Dictionary<string, List<string>>();
            dicNames = new Dictionary<string, string>();
        }
    }
}
