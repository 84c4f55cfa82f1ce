/*
 * Holds the game's shared enums for story item kinds, chapter states, actor roles, emotions and
 * hairstyles, plus a helper that maps an enum member name to its position.
 */
using System;
using UnityEngine;

namespace Amnesia
{

    public static class GlobalEnum
    {


        /// <summary>
        /// Compares the text case-sensitively against Enum.GetNames, which lists names in value
        /// order. For these enums, numbered from 0 without gaps, the position equals the value:
        /// "Smile" with ActorEmotion gives 1. An unknown name logs an error and returns the name
        /// count, one past the last valid value, such as 21 for ActorEmotion.
        /// </summary>
        public static int GetEnumType(string type, Type enumType)
        {
            string[] names = Enum.GetNames(enumType);
            int indexA = 0;
            foreach (string s in names)
            {
                if (s == type)
                {
                    return indexA;
                }
                indexA++;
            }
            Debug.LogError("GetEnumType : _" + type + "_");
            return indexA;
        }

        public enum StoryItemType
        {
            Narator = 0,
            StoryLine = 1,
            Choices = 2,
            Response = 3,
            ChoicesQuest = 4,
            TheEnd = 5
        }

        public enum ChapterStatus
        {
            Unlock = 0,
            FreeToUnlock = 1,
            Lock = 2,
            End = 3,
            Promotion = 4
        }

        public enum ActorType
        {
            Narator = 0,
            Me = 1,
            Other = 2
        }


        public enum ActorEmotion
        {
            Neutral = 0,
            Smile = 1,
            Laugh = 2,
            Joy = 3,
            Kawaii = 4,
            Silly = 5,
            Shocked = 6,
            Pissed = 7,
            Sad = 8,
            Cry = 9,
            Spoiled = 10,
            Determined = 11,
            Angry = 12,
            Surprise = 13,
            Shy = 14,
            Fear = 15,
            Relief = 16,
            Dance = 17,
            Contempt = 18,
            Upset = 19,
            Confused = 20
        }


        public enum HairType
        {
            Straight = 0,
            Braid = 1,
            Curls = 2,
            Ponytail = 3,
            Loose = 4
        }



    }
}
