/*
 * On Awake, stores the latest instance in the static Instance and forces portrait orientation.
 * _GameSceneObj holds one of two GameScene values set in the inspector.
 */
using UnityEngine;

public class JSceneHandler : MonoBehaviour
{

    public GameScene _GameSceneObj;

    public static JSceneHandler Instance;

    public enum GameScene
    {
        MainScene,
        GamePlayScene
    }


    void Awake()
    {
        Instance = this;


        Screen.orientation = ScreenOrientation.Portrait;

    }
    void Update()
    {

    }


}
