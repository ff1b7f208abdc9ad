/*
 * Forwards a road cell to init on every CoinController listed in this coin set.
 */
using UnityEngine;

public class CoinSetController : MonoBehaviour {

	public CoinController[] coins;

    public void init(RoadCell cell)
    {
        // loop through coins and init

        foreach (CoinController controller in coins)
        {
            controller.init(cell);
        }
    }
}
