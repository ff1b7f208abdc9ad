/*
 * Spawned bomb whose FS_Spawnables motion halts while the game is paused. Its state resets on
 * disable, and leaving the screen calls FS_GameManager.BombReachedGround.
 */
using FruitSalad.Gameplay.Spawnables;
using FruitSalad.Managers;
using Support.Extensions;
using UnityEngine;

namespace FruitSalad.Gameplay.Spawnables
{
    public class FS_Bomb : FS_Spawnables
    {
        public FS_Bomb()
        {
        }

        /// <summary>
        /// Write-only; it only sets IsCut.
        /// </summary>
        [HideInInspector]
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
            FS_GameManager.Instance.BombReachedGround();
        }
    }
}
