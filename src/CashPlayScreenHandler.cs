/*
 * GUI screen with a close button and a play-for-cash button. Clicks count only once the inherited
 * animation state is Settled. Play-for-cash resets the run's shared state, removes the current car
 * and this screen, then starts a cash-play session.
 */
using UnityEngine;
using MonsterTruck;

public class CashPlayScreenHandler : GUIItemsHandler
{
    void Start()
    {

        Init();
    }

    public override void OnSelectedEvent(GameObject item)
    {
        // Clicks made while the screen is still animating are dropped.
        if (meState == ObjectAnimationState.Settled)
        {
            switch (item.name)
            {
                case "BtnCross":
                    Destroy(gameObject);
                    break;
                case "BtnPlayForCash":
                    // All resets happen first: path, data, score, boost, fuel and car health. The
                    // car and the screen are destroyed after that. Unity defers Destroy to the end
                    // of the frame, so StartSession still runs within this call.
                    PathHandlerNew.Instance.ResetPath();
                    DataHadler.OnGameRestart();
                    ScoreHandler.Instance.ResetScore();
                    BoostHandler.Instance.ResetBoost();
                    FuelHandler.Instance.ResetFuel();
                    CarDamageHandler.Instance.ResetCarHealth();
                    DataHadler.AnimationSettled = true;
                    Destroy(CarController.Inctance.gameObject);
                    Destroy(gameObject);
                    CashPlayHandler.Instance.StartSession();
                    break;
            }
        }
    }
}
