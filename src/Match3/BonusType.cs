using System;

namespace Match3
{
    /// <summary>
    /// The bonus a piece carries, or the bonus that hit it. Flags, so a match can hold several;
    /// the values also order the removal groups.
    /// </summary>
    [Flags]
    public enum BonusType
    {
        None = 0,
        DestroyWholeRow = 1,
        DestroyWholeColumn = 2,
        Bomb = 4,
        ColorBuster = 8,
        AfterAction = 16
    }

    public static class BonusTypeExtensions
    {
        public static bool ContainsDestroyWholeRow(this BonusType bonusType)
        {
            return (bonusType & BonusType.DestroyWholeRow) == BonusType.DestroyWholeRow;
        }

        public static bool ContainsDestroyWholeColumn(this BonusType bonusType)
        {
            return (bonusType & BonusType.DestroyWholeColumn) == BonusType.DestroyWholeColumn;
        }

        public static bool ContainsBomb(this BonusType bonusType)
        {
            return (bonusType & BonusType.Bomb) == BonusType.Bomb;
        }

        public static bool ContainsColorBuster(this BonusType bonusType)
        {
            return (bonusType & BonusType.ColorBuster) == BonusType.ColorBuster;
        }
    }

    public static class BonusTypeUtilities
    {
        public static bool ContainsAnyBonus(BonusType bonusType)
        {
            return bonusType != BonusType.None;
        }
    }

    /// <summary>
    /// A bonus found in a match and the piece that carries it.
    /// </summary>
    public class BonusItem
    {
        public BonusType Bonustype;
        public ItemData Item;

        public BonusItem(BonusType bonusType, ItemData item)
        {
            Bonustype = bonusType;
            Item = item;
        }
    }
}
