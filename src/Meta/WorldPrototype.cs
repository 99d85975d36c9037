/*
 * Serializable world definition with ids, name and star requirement.
 */
using System;
using UnityEngine;

namespace ObroMex.Meta {

    [Serializable]
    public class WorldPrototype {

        public string Sid;
        public int Id;
        public string Name;
        public int NeedStars;
    }
}
