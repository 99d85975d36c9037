/*
 * Holds data classes that describe one level as read through Newtonsoft.Json. The level carries
 * per-color generator weights, a field of cell entries, a list of tasks, numeric settings and a
 * system block. Nullable members stay null when a level leaves them out, so readers must test
 * HasValue or null before use.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace ObroMex.Match3
{
    public class LevelData
    {
        /// <summary>
        /// Declaration order fixes each member's integer value. Inserting a member anywhere but the
        /// end renumbers the ones after it, which changes the meaning of any level data stored as
        /// numbers.
        /// </summary>
        public enum ElementType
        {
            Chip,
            RandChip,
            Tile,
            Bomb,
            Dirt,
            Treasure,
            Sun,
            DirtDecorator,
            RopeDecorator,
            IceDecorator,
            BoxDecorator,
            Rock,
            Trash,
            Shell,
            Plague,
            Screw,
            Float,
            RandFloat,
            PlagueFactory,
            Stone,
            RainbowFloor,
            Flower,
            RandFlower,
            DropBucket,
        }

        public enum TaskType
        {
            CollectFloorTilesTask,
            CollectTypeTask,
            CollectMarkedChipsTask,
            CollectFloorStonesTask,
            CollectChipsTask,
        }

        public class Cell
        {
            public bool IsEmitter { get; set; }
            public bool IsClosed { get; set; }
            public bool IsProtected { get; set; }
            public bool IsProtectedOnStart { get; set; }
            public bool IsFloatEmitter { get; set; }
            public bool IsWater { get; set; }

            public Element Element { get; set; }
            public Floor Floor { get; set; }
            /// <summary>
            /// Null when the cell has no portal; otherwise a grid coordinate.
            /// </summary>
            public Vector2Int? Portal { get; set; }

            public int Walls { get; set; }

        }

        public class Element
        {
            public ElementType Type { get; set; }
            public ElementData Data { get; set; }
        }

        public class ElementData
        {
            public int? Level { get; set; }//Плесень, Мусор, Декоратор коробки
            public int[] Types { get; set; }//Встречающиесяся фишки
            public bool? Mark { get; set; }//Закрашенная
            public bool? Reversed { get; set; }//Реверс
            public int? Type { get; set; }//Тип тайла
            /// <summary>
            /// Nested element, so one element description can hold another inside it.
            /// </summary>
            public Element Element { get; set; }
        }

        public class Floor
        {
            public ElementType Type { get; set; }
            public FloorData Data { get; set; }
        }

        public class FloorData
        {
            public int Level { get; set; }
        }

        public class SettingsData
        {
            public int Moves { get; set; }
            public int ArrowScore { get; set; }
            public int ColorSeed { get; set; }
            public int TrashLimit { get; set; }
            public int TrashChance { get; set; }
            public int TrashMaxLevel { get; set; }
            public int ScrewFrequency { get; set; }
            public int ScrewDistance { get; set; }
            public int MarksLimit { get; set; }
            public int MarksChance { get; set; }
            public int FloatsFrequency { get; set; }
            public int FloatsLimit { get; set; }
        }

        public class Task
        {
            public TaskType Type { get; set; }
            public TaskData Data { get; set; }
        }

        public class TaskData
        {
            public int Amount { get; set; }
            /// <summary>
            /// Nullable, so a task can omit an element type and leave it null.
            /// </summary>
            public ElementType? Type { get; set; }
        }

        /// <summary>
        /// Each field entry holds either a Cell object or a plain integer. Both are kept here so
        /// either form can be read, with the other left null.
        /// </summary>
        public class CellUnionData
        {
            public Cell CellClass { get; set; }
            public int? Integer { get; set; }
        }

        public class FieldData
        {
            public int Width { get; set; }
            public int Height { get; set; }
            /// <summary>
            /// A jagged array of entries. Width and Height are stored separately, and nothing here
            /// checks them against the array lengths.
            /// </summary>
            public CellUnionData[][] Cells { get; set; }
        }

        public class SystemData
        {
            /// <summary>
            /// A public field rather than a property; Json.NET fills public fields as well.
            /// </summary>
            public int Time;
        }



        public int[] Generator { get; set; }
        public FieldData Field { get; set; }
        public Task[] Tasks { get; set; }
        public SettingsData Settings { get; set; }
        public SystemData System { get; set; }
    }
}
