/*
 * Maps tasks to display text and icon names in two parallel forms: one by the runtime class of an
 * ITask, the other by the LevelData.Task record a level is built from. The data form has a single
 * CollectTypeTask whose element type picks treasure, shell or float, matching the separate runtime
 * classes. Text goes through T.GetString, and anything unmapped throws an Exception with the
 * message Unknown task type.
 */
using System;

namespace ObroMex.Match3
{
    public static class TaskHelpers
    {
        /// <summary>
        /// Checks class by class with is, so the first match wins; a task of none of the five
        /// classes throws.
        /// </summary>
        public static string GetTaskDescriptionByTask(ITask task)
        {
            if (task is CollectFloorTilesTask)
            {
                return T.GetString("Clear all the grassy tiles");
            }

            if (task is CollectTreasuresTask)
            {
                return T.GetString("Collect all the chests");
            }

            if (task is CollectShellsTask)
            {
                return T.GetString("Collect all the chickens");
            }

            if (task is CollectMarkedChipsTask)
            {
                return T.GetString("Collect all the bubbles");
            }

            if (task is CollectFloatsTask)
            {
                return T.GetString("Collect all the ladybugs");
            }

            throw new Exception("Unknown task type");
        }

        /// <summary>
        /// Floor tiles read Cleared and every other task reads Collected; this method never throws.
        /// </summary>
        public static string GetTaskVerbByTask(ITask task)
        {
            if (task is CollectFloorTilesTask)
            {
                return T.GetString("Cleared");
            }

            return T.GetString("Collected");
        }

        /// <summary>
        /// Returns the same names as GetTaskIconByTaskData for the matching data form, e.g.
        /// CollectShellsTask and a CollectTypeTask with Shell both give task_shell.
        /// </summary>
        public static string GetTaskIconNameByTask(ITask task)
        {
            if (task is CollectFloorTilesTask)
            {
                return "task_grass";
            }

            if (task is CollectTreasuresTask)
            {
                return "task_treasure";
            }

            if (task is CollectShellsTask)
            {
                return "task_shell";
            }

            if (task is CollectMarkedChipsTask)
            {
                return "task_mark";
            }

            if (task is CollectFloatsTask)
            {
                return "task_float";
            }

            throw new Exception("Unknown task type");
        }

        public static string GetTaskDescriptionByTaskData(LevelData.Task task)
        {
            if (task.Type == LevelData.TaskType.CollectFloorTilesTask)
            {
                return T.GetString("Clear all the grassy tiles");
            }

            // A CollectTypeTask whose element type is not Treasure, Shell or Float falls past the
            // marked-chips check and throws.
            if (task.Type == LevelData.TaskType.CollectTypeTask)
            {
                if (task.Data.Type == LevelData.ElementType.Treasure)
                {
                    return T.GetString("Collect all the chests");
                }

                if (task.Data.Type == LevelData.ElementType.Shell)
                {
                    return T.GetString("Collect all the chickens");
                }

                if (task.Data.Type == LevelData.ElementType.Float)
                {
                    return T.GetString("Collect all the ladybugs");
                }
            }

            if (task.Type == LevelData.TaskType.CollectMarkedChipsTask)
            {
                return T.GetString("Collect all the bubbles");
            }

            throw new Exception("Unknown task type");
        }

        /// <summary>
        /// Same branches as GetTaskDescriptionByTaskData but returns icon names, with the same
        /// fall-through to the exception.
        /// </summary>
        public static string GetTaskIconByTaskData(LevelData.Task task)
        {
            if (task.Type == LevelData.TaskType.CollectFloorTilesTask)
            {
                return "task_grass";
            }

            if (task.Type == LevelData.TaskType.CollectTypeTask)
            {
                if (task.Data.Type == LevelData.ElementType.Treasure)
                {
                    return "task_treasure";
                }

                if (task.Data.Type == LevelData.ElementType.Shell)
                {
                    return "task_shell";
                }

                if (task.Data.Type == LevelData.ElementType.Float)
                {
                    return "task_float";
                }
            }

            if (task.Type == LevelData.TaskType.CollectMarkedChipsTask)
            {
                return "task_mark";
            }

            throw new Exception("Unknown task type");
        }
    }
}
