/*
 * Builds the game state from the loaded level. It copies the id, moves and settings, initializes
 * the generator, creates a slot for each cell with its element and floor, links portals, creates
 * tasks and finally updates each slot's side and exit nodes. The order matters: the generator is
 * initialized before cells because random chips and floats are drawn from it, and portals are
 * linked only after every slot exists. Node updates wait until the whole field is filled and
 * linked. Element, floor and task types with no mapping come back as null and are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class LoadLevelDataCommand : ICommand {
        [Inject] private Game _game;
        [Inject] private Generator _generator;

        public void Execute() {
            // The level is dereferenced without a check, so LevelData has to be set first, for
            // example by GenerateRandomLevelDataCommand.
            var level = _game.LevelData;

            _game.Level = level.Id;
            _game.Moves = level.Data.Settings.Moves;
            // Resizing with null leaves positions empty until a cell fills them, so positions
            // without a cell stay null; the loops below and other commands skip null slots.
            _game.Field.Resize(new Vector2Int(level.Data.Field.Width, level.Data.Field.Height), null);

            _game.LevelSettings.Moves = level.Data.Settings.Moves;
            _game.LevelSettings.ArrowScore = level.Data.Settings.ArrowScore;
            _game.LevelSettings.ColorSeed = level.Data.Settings.ColorSeed;
            _game.LevelSettings.TrashLimit = level.Data.Settings.TrashLimit;
            _game.LevelSettings.TrashChance = level.Data.Settings.TrashChance;
            _game.LevelSettings.TrashMaxLevel = level.Data.Settings.TrashMaxLevel;
            _game.LevelSettings.ScrewFrequency = level.Data.Settings.ScrewFrequency;
            _game.LevelSettings.ScrewDistance = level.Data.Settings.ScrewDistance;
            _game.LevelSettings.MarksLimit = level.Data.Settings.MarksLimit;
            _game.LevelSettings.MarksChance = level.Data.Settings.MarksChance;
            _game.LevelSettings.FloatsFrequency = level.Data.Settings.FloatsFrequency;
            _game.LevelSettings.FloatsLimit = level.Data.Settings.FloatsLimit;

            // This has to come before the cell loop, since RandChip, RandFloat and marked random
            // chips call the generator.
            _generator.Initialize(level.Data.Generator);

            var portalsMap = new Dictionary<Slot, Vector2Int>();

            // Each cell is a three-part union: x at index 0, y at index 1 and the cell class at
            // index 2. A missing coordinate becomes 0.
            foreach (var union in level.Data.Field.Cells) {
                var x = union[0].Integer ?? 0;
                var y = union[1].Integer ?? 0;
                var cellData = union[2].CellClass;
                var position = new Vector2Int(x, y);
                var slot = new Slot() {
                    Position = position,
                    Field = _game.Field,
                    Emitter = cellData.IsEmitter,
                    FloatEmitter = cellData.IsFloatEmitter,
                    Closed = cellData.IsClosed,
                    Protected = cellData.IsProtected,
                    ProtectedOnStart = cellData.IsProtectedOnStart,
                    Water = cellData.IsWater,
                    Walls = (WallType) cellData.Walls
                };

                _game.Field[position] = slot;

                if (cellData.Portal != null) {
                    var portalPosition = cellData.Portal.Value;

                    // The target's y is flipped against the field height: with height 8, a portal
                    // y of 2 maps to 8 - 2 - 1 = 5.
                    portalsMap.Add(slot, new Vector2Int(portalPosition.x, _game.Field.Size.y - portalPosition.y - 1));
                }

                if (cellData.Element != null) {
                    var element = DeserializeElement(cellData.Element);

                    // An element type with no mapping yields null and leaves the slot without an
                    // element.
                    if (element != null) slot.SetElement(element);
                }

                if (cellData.Floor != null) {
                    var floor = DeserializeFloor(cellData.Floor);

                    if (floor != null) slot.SetFloor(floor);
                }
            }

            // Targets are resolved in a second pass because a target slot may come later in the
            // cell list.
            foreach (var kvp in portalsMap) {
                kvp.Key.Portal = _game.Field[kvp.Value];
            }

            foreach (var taskData in level.Data.Tasks) {
                var task = DeserializeTask(taskData);

                if (task != null) _game.Tasks.Add(task);
            }

            _generator.PostInitialize();

            // Node updates run only after every slot exists and portals are linked. Null positions
            // are skipped.
            foreach (var slot in _game.Field) {
                if (slot == null) continue;

                slot.UpdateSideNodes();
                slot.UpdateExitNodes();
            }
        }

        /// <summary>
        /// Maps one element record to a game element. Decorator types call this recursively for the
        /// element they wrap, so nesting follows the data, and a missing level defaults to 0.
        /// </summary>
        private IElement DeserializeElement(LevelData.Element elementData) {
            switch (elementData.Type) {
                case LevelData.ElementType.Chip:
                    // Mark is nullable, so only an explicit true makes a marked chip.
                    return elementData.Data.Mark == true
                        ? (IElement) new MarkedChip((ElementColor) elementData.Data.Type)
                        : new Chip((ElementColor) elementData.Data.Type);
                case LevelData.ElementType.RandChip:
                    return elementData.Data.Mark == true
                        ? (IElement) _generator.GetMarkedChip()
                        : _generator.GetChip();
                case LevelData.ElementType.Float:
                    return new Float((ElementColor) elementData.Data.Type);
                case LevelData.ElementType.RandFloat:
                    return new Float(_generator.GetRandomColor());
                case LevelData.ElementType.Bomb:
                    return new Bomb(elementData.Data.Level ?? 0);
                case LevelData.ElementType.Sun:
                    return new Sun();
                case LevelData.ElementType.RopeDecorator:
                    return new RopeDecorator(elementData.Data.Level ?? 0) {
                        Element = DeserializeElement(elementData.Data.Element)
                    };
                case LevelData.ElementType.BoxDecorator:
                    return new BoxDecorator(elementData.Data.Level ?? 0) {
                        Element = DeserializeElement(elementData.Data.Element)
                    };
                case LevelData.ElementType.IceDecorator:
                    return new IceDecorator(elementData.Data.Level ?? 0) {
                        Element = DeserializeElement(elementData.Data.Element)
                    };
                case LevelData.ElementType.Trash:
                    return new Trash(elementData.Data.Level ?? 0);
                case LevelData.ElementType.Dirt:
                    return new Dirt(elementData.Data.Level ?? 0);
                case LevelData.ElementType.Treasure:
                    return new Treasure(elementData.Data.Level ?? 0);
                case LevelData.ElementType.DirtDecorator:
                    return new DirtDecorator(elementData.Data.Level ?? 0) {
                        Element = DeserializeElement(elementData.Data.Element)
                    };
                case LevelData.ElementType.Rock:
                    return new Rock(elementData.Data.Level ?? 0);
                case LevelData.ElementType.Shell:
                    return new Shell(elementData.Data.Level ?? 0);
                case LevelData.ElementType.Plague:
                    return new Plague();
                case LevelData.ElementType.PlagueFactory:
                    return new PlagueFactory();
                case LevelData.ElementType.Screw:
                    // A missing Reversed flag means a screw that is not reversed.
                    return new Screw(elementData.Data.Reversed ?? false);
            }

            // Unmapped types return null, and a decorator wrapping one gets a null Element.
            return null;
        }

        /// <summary>
        /// Only Tile floors are recognized, and every other type gives null.
        /// </summary>
        private static IFloor DeserializeFloor(LevelData.Floor floorData) {
            switch (floorData.Type) {
                case LevelData.ElementType.Tile:
                    return new Tile(floorData.Data.Level);
            }

            return null;
        }

        /// <summary>
        /// Maps a task record to a task. CollectTypeTask picks its class from the collected element
        /// type (Treasure, Shell or Float), and any other type, including none, falls through to
        /// null.
        /// </summary>
        private static ITask DeserializeTask(LevelData.Task taskData) {
            switch (taskData.Type) {
                case LevelData.TaskType.CollectFloorTilesTask:
                    return new CollectFloorTilesTask(taskData.Data.Amount);
                case LevelData.TaskType.CollectTypeTask:
                    if (taskData.Data.Type == LevelData.ElementType.Treasure && taskData.Data.Type != null) {
                        return new CollectTreasuresTask(taskData.Data.Amount);
                    }

                    if (taskData.Data.Type == LevelData.ElementType.Shell && taskData.Data.Type != null) {
                        return new CollectShellsTask(taskData.Data.Amount);
                    }

                    if (taskData.Data.Type == LevelData.ElementType.Float && taskData.Data.Type != null) {
                        return new CollectFloatsTask(taskData.Data.Amount);
                    }

                    break;
                case LevelData.TaskType.CollectMarkedChipsTask:
                    return new CollectMarkedChipsTask(taskData.Data.Amount);
            }

            return null;
        }
    }
}
