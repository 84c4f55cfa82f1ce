/*
 * Serializable wrapper so the Inspector can edit an array of outfit objects.
 */
using System;
using UnityEngine;

namespace Amnesia
{
    [Serializable]
    public class GameObjectList
    {
        public GameObject[] outfit;
    }
}
