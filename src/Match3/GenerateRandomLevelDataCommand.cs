/*
 * Supplies a fallback level when no level data was set. It is a 10 by 8 field of random chips on
 * level 1 tiles, with emitters along the last row, a single floor tile task with amount 0, 20
 * moves and an ArrowScore of 5.
 */
using System.Linq;
using Zenject;

namespace ObroMex.Match3 {
    public class GenerateRandomLevelDataCommand : ICommand {
        [Inject] private Game _game;

        public void Execute() {
            // Level data that is already set, such as data from start options, is kept.
            if (_game.LevelData != null) return;

            _game.LevelData = GenerateLevelData(10, 8);
        }

        private Level GenerateLevelData(int width, int height) {
            // The level gets Id -1, cohort 0 and no tutorials.
            return new Level() {
                Id = -1,
                Cohort = 0,
                Tutorials = new TutorialData[0],

                Data = new LevelData() {
                    Generator = new[] {1, 1, 1, 1, 1},

                    Field = new LevelData.FieldData() {
                        Width = width,
                        Height = height,

                        Cells = Enumerable.
                            Range(0, width * height).
                            Select(index => {
                                // Cells are listed row by row: with width 10, index 23 gives x 3
                                // and y 2.
                                var x = index % width;
                                // With height 8, y runs from 0 to 7, and only cells with y 7 are
                                // marked as emitters.
                                var y = (index / width) % height;

                                // Each cell is a three-part union of x, y and the cell class, the
                                // layout LoadLevelDataCommand reads at indexes 0, 1 and 2.
                                return new LevelData.CellUnionData[] {
                                    new LevelData.CellUnionData() {Integer = x},
                                    new LevelData.CellUnionData() {Integer = y},
                                    new LevelData.CellUnionData() {
                                        CellClass = new LevelData.Cell() {
                                            IsEmitter = y == height - 1,

                                            Element = new LevelData.Element() {
                                                Type = LevelData.ElementType.RandChip,
                                                Data = new LevelData.ElementData()
                                            },

                                            Floor = new LevelData.Floor() {
                                                Type = LevelData.ElementType.Tile,

                                                Data = new LevelData.FloorData() {
                                                    Level = 1
                                                }
                                            }
                                        }
                                    }
                                };
                            }).
                            ToArray()
                    },

                    Tasks = new[] {
                        new LevelData.Task() {
                            Type = LevelData.TaskType.CollectFloorTilesTask,

                            Data = new LevelData.TaskData() {
                                Amount = 0
                            }
                        }
                    },

                    Settings = new LevelData.SettingsData() {
                        Moves = 20,
                        ArrowScore = 5
                    },

                    System = new LevelData.SystemData() {
                        Time = 0
                    }
                }
            };
        }
    }
}
