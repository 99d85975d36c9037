/*
 * Builds new elements for the match-3 field. A random source, seeded per level or left unseeded,
 * picks a color from a weighted color table. Get rolls once per call to choose trash, a marked
 * chip or a plain chip, and refuses the first two once the field holds their allowed number.
 * Initialize must run before any color or element is requested. PostInitialize must run after the
 * game's task list exists, so the limits can take collection tasks into account.
 */
using UnityEngine;
using System;
using System.Linq;

namespace ObroMex.Match3
{
    public class Generator
    {
        private ElementColor[] _availableColors;
        /// <summary>
        /// Each color appears here as many times as its weight, so a uniform index gives a weighted
        /// pick. _availableColors holds each color with positive weight once.
        /// </summary>
        private ElementColor[] _colorsMap;

        private readonly Game _game;
        private System.Random _random;
        private ITask _collectMarkedChipsTask;
        private ITask _collectFloatsTask;

        public Generator(Game game)
        {
            _game = game;
        }

        public void Initialize(int[] weights)
        {
            // A seed of 0 gives an unseeded generator. Any other seed repeats the same sequence of
            // rolls for the level.
            _random = _game.LevelSettings.ColorSeed == 0 ? new System.Random() : new System.Random(_game.LevelSettings.ColorSeed);

            var colors = Enum.GetValues(typeof(ElementColor)).Cast<ElementColor>();
            var availableColors = new System.Collections.Generic.List<ElementColor>();
            var colorsMap = new System.Collections.Generic.List<ElementColor>();

            foreach (var color in colors)
            {
                int colorValue = (int)color;
                // A color whose integer value lies past the end of weights gets weight 0 and is
                // left out. For example, weights [0,3,1] give a map with three copies of color 1
                // and one of color 2, so color 1 comes up 3 times in 4.
                int colorWeight = colorValue >= weights.Length ? 0 : weights[colorValue];
                if (colorWeight > 0)
                {
                    availableColors.Add(color);
                    colorsMap.AddRange(Enumerable.Repeat(color, colorWeight));
                }
            }

            _availableColors = availableColors.ToArray();
            _colorsMap = colorsMap.ToArray();
        }

        public void PostInitialize()
        {
            _collectMarkedChipsTask = _game.Tasks.FirstOrDefault(task => task is CollectMarkedChipsTask);
            _collectFloatsTask = _game.Tasks.FirstOrDefault(task => task is CollectFloatsTask);
        }

        public ElementColor GetRandomColor()
        {
            // With an empty map, Next(0,0) returns 0 and the index throws.
            return _colorsMap[_random.Next(0, _colorsMap.Length)];
        }

        public int GetAvailableColorsCount()
        {
            return _availableColors.Length;
        }

        public Chip GetChip()
        {
            return new Chip(GetRandomColor());
        }

        public MarkedChip GetMarkedChip()
        {
            return new MarkedChip(GetRandomColor());
        }

        public Trash GetTrash()
        {
            // Next(0, max) + 1 gives trash levels 1..TrashMaxLevel.
            return new Trash(_random.Next(0, _game.LevelSettings.TrashMaxLevel) + 1);
        }

        public int GetFloatsLimit()
        {
            return GetElementsLimit<Float>(_game.LevelSettings.FloatsLimit, _collectFloatsTask);
        }

        /// <summary>
        /// Returns how many more T may be placed. A limit of 0 with no task means unlimited and
        /// returns int.MaxValue. A task turns the unlimited case off and caps the limit at its
        /// remaining amount. Each T on the field, seen through any decorator, uses up one unit. For
        /// example, a limit of 5 with 2 trash on the field returns 3. The result never goes below
        /// 0.
        /// </summary>
        private int GetElementsLimit<T>(int limit, ITask task = null)
        {
            bool ignoreLimit = limit == 0;
            if (task != null)
            {
                ignoreLimit = false;
                limit = Math.Min(limit, task.RemainingAmount);
            }
            if (ignoreLimit)
            {
                return int.MaxValue;
            }
            if (limit == 0)
            {
                return 0;
            }
            foreach (var slot in _game.Field)
            {
                if (slot?.Element != null)
                {
                    var element = slot.Element;
                    if (element is IDecorator decorator)
                    {
                        element = decorator.GetPrimaryElement();
                    }
                    if (element is T)
                    {
                        if (--limit <= 0)
                        {
                            break;
                        }
                    }
                }
            }
            return limit;
        }

        public IElement Get()
        {
            // The roll is 0..99. Trash takes rolls 0..TrashChance, then the roll is shifted down
            // by TrashChance for the marks check. For example, chances 10 and 5 give trash on
            // 0..10 and marks on 11..15. If trash is refused by its limit, the shifted roll is
            // negative and still passes the marks check.
            int roll = _random.Next(0, 100);
            {
                int chance = _game.LevelSettings.TrashChance;
                if (chance > 0 && roll <= chance && GetElementsLimit<Trash>(_game.LevelSettings.TrashLimit) > 0)
                {
                    return GetTrash();
                }
                roll -= chance;
            }
            {
                int chance = _game.LevelSettings.MarksChance;
                if (chance > 0 && roll <= chance && GetElementsLimit<MarkedChip>(_game.LevelSettings.MarksLimit, _collectMarkedChipsTask) > 0)
                {
                    return GetMarkedChip();
                }
            }
            return GetChip();
        }
    }
}
