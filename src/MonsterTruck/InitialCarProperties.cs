using UnityEngine;

namespace MonsterTruck
{
    /// <summary>The seven trucks, in the order of the menu's ring (Truck1 … Truck7).</summary>
    public enum CarType { AirborneRazer = 0, BluePet = 1, BigRedBeast = 2, HammerSlam = 3, GreenNinja = 4, WhiteRhino = 5, FreeTruck = 6 }

    /// <summary>
    /// Each truck's status ("On" bought or unlocked, "Off" locked) and the levels of its four stats,
    /// kept in PlayerPrefs. A stat is stored as level + 2 × truck index; every stat starts at level 1
    /// and stops at 5. Only the free truck is unlocked at the start.
    /// </summary>
    public static class InitialCarProperties
    {
        public static Object TimerObject;

        public static CarType CarOnScreen
        {
            get { return (CarType)PlayerPrefs.GetInt("CarOnScreen"); }
            set { PlayerPrefs.SetInt("CarOnScreen", (int)value); }
        }

        public static string GetCurCarStatus(CarType car) { return PlayerPrefs.GetString("CarStatus" + car, car == CarType.FreeTruck ? "On" : "Off"); }
        public static void SetCurCarStatus(CarType car, string status) { PlayerPrefs.SetString("CarStatus" + car, status); }

        public static int GetCurFuelCapacity(CarType car) { return Get("FuelCapacity", car); }
        public static void SetCurFuelCapacity(CarType car, int value) { PlayerPrefs.SetInt("FuelCapacity" + car, value); }
        public static int GetCurStuntMultiplier(CarType car) { return Get("StuntMultiplier", car); }
        public static void SetCurStuntMultiplier(CarType car, int value) { PlayerPrefs.SetInt("StuntMultiplier" + car, value); }
        public static int GetCurDamageResistance(CarType car) { return Get("DamageResistance", car); }
        public static void SetCurDamageResistance(CarType car, int value) { PlayerPrefs.SetInt("DamageResistance" + car, value); }
        public static int GetCurScoreMultiplier(CarType car) { return Get("ScoreMultiplier", car); }
        public static void SetCurScoreMultiplier(CarType car, int value) { PlayerPrefs.SetInt("ScoreMultiplier" + car, value); }

        static int Get(string stat, CarType car) { return PlayerPrefs.GetInt(stat + car, 1 + 2 * (int)car); }
    }

    /// <summary>
    /// Coin prices of the stat upgrades: the next level of a stat costs 500 × level, more for the
    /// later trucks (+10 % a truck index); level 5 is full and its price is 0.
    /// </summary>
    public static class UpgradeCast
    {
        public static int CarUpgradeFuelCost(CarType car, int level) { return Cost(car, level, 500); }
        public static int CarUpgradeStuntMuntiplerCost(CarType car, int level) { return Cost(car, level, 600); }
        public static int CarUpgradeDamageResistanceCost(CarType car, int level) { return Cost(car, level, 550); }
        public static int CarUpgradeScoreMultplierCost(CarType car, int level) { return Cost(car, level, 650); }

        static int Cost(CarType car, int level, int basePrice)
        {
            if (level >= 5) return 0;
            return basePrice * level * (10 + (int)car) / 10;
        }

        /// <summary>All upgrades of a truck from level 1 to 5.</summary>
        public static int TruckFullyUpgradeCost(CarType car)
        {
            int sum = 0;
            for (int level = 1; level < 5; level++)
                sum += CarUpgradeFuelCost(car, level) + CarUpgradeStuntMuntiplerCost(car, level) + CarUpgradeDamageResistanceCost(car, level) + CarUpgradeScoreMultplierCost(car, level);
            return sum;
        }

        /// <summary>Fuel share below which the HUD shows the refuel offer: lower for a bigger tank.</summary>
        public static float FuelIndicatorValue(CarType car)
        {
            int level = InitialCarProperties.GetCurFuelCapacity(car) - 2 * (int)car;
            return 0.3f - 0.03f * (level - 1);
        }
    }
}
