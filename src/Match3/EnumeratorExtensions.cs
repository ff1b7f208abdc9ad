using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    public static class EnumeratorExtensions
    {
        /// <summary>
        /// Picks one key at random, each with the chance its weight gives among the total.
        /// </summary>
        public static T ChooseByChance<T>(params KeyValuePair<T, double>[] choices)
        {
            double total = 0;
            foreach (var choice in choices) total += choice.Value;

            var roll = Random.value * total;
            foreach (var choice in choices)
            {
                if (roll < choice.Value) return choice.Key;
                roll -= choice.Value;
            }

            return choices[choices.Length - 1].Key;
        }
    }
}
