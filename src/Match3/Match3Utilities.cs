using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    public static class Match3Utilities
    {
        /// <summary>
        /// Finds a swap of two neighbours that would line up three or more of one type, and returns
        /// the pieces of that line (the piece to move first); null when no swap makes a match.
        /// </summary>
        public static List<GameObject> GetPotentialMatches(ItemsArray items)
        {
            for (var row = 0; row < 9; row++)
            {
                for (var column = 0; column < 7; column++)
                {
                    // Each piece is tried with its right and its upper neighbour.
                    var match = MatchAfterSwap(items, row, column, row, column + 1)
                                ?? MatchAfterSwap(items, row, column, row + 1, column);
                    if (match != null) return match;
                }
            }

            return null;
        }

        private static List<GameObject> MatchAfterSwap(ItemsArray items, int r1, int c1, int r2, int c2)
        {
            if (r2 >= 9 || c2 >= 7 || items[r1, c1] == null || items[r2, c2] == null) return null;
            return LineThrough(items, r1, c1, r2, c2) ?? LineThrough(items, r2, c2, r1, c1);
        }

        // The line the piece at (fromRow, fromColumn) would make once moved to (toRow, toColumn).
        private static List<GameObject> LineThrough(ItemsArray items, int fromRow, int fromColumn, int toRow, int toColumn)
        {
            var moved = items[fromRow, fromColumn];
            var type = moved.GetComponent<ItemData>().Type;
            foreach (var direction in new[] { new Vector2Int(0, 1), new Vector2Int(1, 0) })
            {
                var line = new List<GameObject> { moved };
                foreach (var sign in new[] { -1, 1 })
                {
                    for (var step = 1; ; step++)
                    {
                        var r = toRow + sign * step * direction.y;
                        var c = toColumn + sign * step * direction.x;
                        if (r < 0 || r >= 9 || c < 0 || c >= 7) break;
                        // After the swap the moved piece's old cell holds the other piece.
                        var piece = r == fromRow && c == fromColumn ? items[toRow, toColumn] : items[r, c];
                        if (piece == null || piece.GetComponent<ItemData>().Type != type) break;
                        line.Add(piece);
                    }
                }

                if (line.Count >= 3) return line;
            }

            return null;
        }

        /// <summary>
        /// Fades the hinted pieces out to 30% and back in.
        /// </summary>
        public static IEnumerator AnimatePotentialMatches(List<GameObject> potentialMatches)
        {
            for (var alpha = 1f; alpha >= 0.3f; alpha -= 0.1f)
            {
                SetAlpha(potentialMatches, alpha);
                yield return new WaitForSeconds(0.05f);
            }

            for (var alpha = 0.3f; alpha <= 1f; alpha += 0.1f)
            {
                SetAlpha(potentialMatches, alpha);
                yield return new WaitForSeconds(0.05f);
            }

            SetAlpha(potentialMatches, 1f);
        }

        private static void SetAlpha(List<GameObject> pieces, float alpha)
        {
            foreach (var piece in pieces)
            {
                if (piece == null) continue;
                var spriteRenderer = piece.GetComponent<SpriteRenderer>();
                var color = spriteRenderer.color;
                color.a = alpha;
                spriteRenderer.color = color;
            }
        }

        /// <summary>
        /// True when the two pieces sit side by side in a row or a column.
        /// </summary>
        public static bool AreVerticalOrHorizontalNeighbors(ItemData item1, ItemData item2)
        {
            return (item1.Column == item2.Column || item1.Row == item2.Row)
                   && Mathf.Abs(item1.Column - item2.Column) <= 1
                   && Mathf.Abs(item1.Row - item2.Row) <= 1;
        }
    }
}
