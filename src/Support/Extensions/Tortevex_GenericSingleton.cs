using UnityEngine;

namespace Support.Extensions
{
    /// <summary>
    /// The shared GenericSingleton under the name the FruitSalad scripts reach it by.
    /// </summary>
    public class Tortevex_GenericSingleton<T> : GenericSingleton<T> where T : Component
    {
    }
}
