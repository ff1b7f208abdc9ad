/*
 * Sets this object's SpriteRenderer to a sprite picked by PickRandom from Sprites whenever
 * RandomizeSprite is called.
 */
using System.Collections.Generic;
using Support.Extensions;
using UnityEngine;

namespace FruitSalad.Gameplay
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class FS_RandomSpriteFromList : MonoBehaviour
    {
        public List<Sprite> Sprites;

        /// <summary>
        /// Fetched anew with GetComponent on every access.
        /// </summary>
        private SpriteRenderer SpriteRenderer
        {
            get
            {
                return GetComponent<SpriteRenderer>();
            }
        }

        public void RandomizeSprite()
        {
            if (SpriteRenderer)
                SpriteRenderer.sprite = Sprites.PickRandom();
        }
    }
}
