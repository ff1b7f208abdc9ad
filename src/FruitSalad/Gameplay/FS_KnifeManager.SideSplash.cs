namespace FruitSalad.Gameplay
{
    public partial class FS_KnifeManager
    {
        /// <summary>
        /// Takes the first side splash that is not playing and marks it playing; false when every
        /// one is in use.
        /// </summary>
        private bool GetFreeSideSplash(out SideSplash sideSplash, out int index)
        {
            for (index = 0; index < _sideSplash.Length; index++)
            {
                if (_sideSplash[index].IsPlaying) continue;
                _sideSplash[index].IsPlaying = true;
                sideSplash = _sideSplash[index];
                return true;
            }

            sideSplash = default;
            index = -1;
            return false;
        }
    }
}
