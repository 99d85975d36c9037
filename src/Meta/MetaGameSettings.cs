/*
 * Serializable configuration for world size, world prototypes and decoration prototypes.
 */
using System;
using UnityEngine;

namespace ObroMex.Meta {

    [Serializable]
    public class MetaGameSettings {
        
        public Vector2 WorldSize;
        public WorldPrototype[] Worlds;
        public DecorationPrototype[] Decorations;
    }
}
