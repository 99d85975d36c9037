/*
 * Maps the StartWithSun, StartWithBombs, StartWithSunAndBombs and Shovel booster types to a slogan
 * text fetched through T.GetString and to an icon name, as extension methods on BoosterType.
 */
using System;

namespace ObroMex.Match3 {
    public static class BoosterHelpers {
        /// <summary>
        /// The slogan keys contain their own line breaks; any type without a case here throws, so a
        /// new booster needs one before its slogan is asked for.
        /// </summary>
        public static string GetBoosterSloganTextByBoosterType(this BoosterType boosterType) {
            if (boosterType == BoosterType.StartWithSun) {
                return T.GetString("Start the game with\na sun on the field!");
            }

            if (boosterType == BoosterType.StartWithBombs) {
                return T.GetString("Start the game with\n2 bundles of dynamite!");
            }
            
            if (boosterType == BoosterType.StartWithSunAndBombs) {
                return T.GetString("Start the game with a sun\nand cannonball on the field!");
            }

            if (boosterType == BoosterType.Shovel) {
                return T.GetString("A shovel lets you clear\nany tile you want.");
            }

            throw new Exception("Unknown booster type");
        }

        /// <summary>
        /// Returns a fixed lowercase key per type and throws for any type without a case.
        /// </summary>
        public static string GetBoosterIconNameByBoosterType(this BoosterType boosterType) {
            if (boosterType == BoosterType.StartWithSun) {
                return "start_with_sun";
            }

            if (boosterType == BoosterType.StartWithBombs) {
                return "start_with_bombs";
            }
            
            if (boosterType == BoosterType.StartWithSunAndBombs) {
                return "start_with_sun_and_bombs";
            }

            if (boosterType == BoosterType.Shovel) {
                return "shovel";
            }

            throw new Exception("Unknown booster type");
        }
    }
}
