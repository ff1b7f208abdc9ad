/*
 * A plain holder for a row and column pair, with no behaviour beyond its two properties.
 */
using UnityEngine;

namespace Match3
{
    public class ItemInfo
    {
        public ItemInfo()
        {

        }
        
        public int Column { get; set; }
        public int Row { get; set; }
    }
}
