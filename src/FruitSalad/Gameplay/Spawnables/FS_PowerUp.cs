/*
 * Spawned power-up whose FS_Spawnables motion halts while the game is paused. It resets on disable
 * and does nothing when it leaves the screen.
 */
using System;
using FruitSalad.Gameplay.Spawnables;
using FruitSalad.Managers;
using Support.Extensions;
using UnityEngine;

namespace FruitSalad.Gameplay.Spawnables
{
    public class FS_PowerUp : FS_Spawnables
    {
        /// <summary>
        /// Parsed from the tag's name on every read; Enum.Parse throws if no PowerUpType member has
        /// that name.
        /// </summary>
        public PowerUpType PowerUpType
        {
            get => (PowerUpType) Enum.Parse(typeof(PowerUpType), SpawnableTag.ToString());
        }

        public Color ColorJuice;

        public FS_PowerUp()
        {
        }

        public bool isHit
        {
            set
            {
                IsCut = value;
            }
        }

        protected override void FixedUpdate()
        {
            if (FS_GameManager.Instance.IsGamePaused) return;
            base.FixedUpdate();
        }

        private void OnDisable()
        {
            ResetValues();
        }

        protected override void ObjectOutOfScreen()
        {
        }
    }
}
