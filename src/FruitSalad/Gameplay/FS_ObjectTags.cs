/*
 * Carries a SpawnableTags value on a GameObject as a public field.
 */
using FruitSalad.Gameplay.Spawnables;
using UnityEngine;

namespace FruitSalad.Gameplay
{
    public class FS_ObjectTags : MonoBehaviour
    {
        public SpawnableTags SpawnableTag;

        public FS_ObjectTags()
        {
        }
    }
}
