/*
 * On Start, fetches the asset bundle named "scenes" from StreamingAssets/AssetBundles in a
 * coroutine, caches it in a static field and, if it holds scenes, loads the first scene it lists.
 * Other members load a prefab synchronously from a bundle file, load a bundle from the data folder
 * and log the outcome, or search the bundles already in memory by name. The static Instance is set
 * in the constructor, so it refers to the most recently constructed component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace DradaRen
{
    public class AssetBundleController : MonoBehaviour
    {

        public static AssetBundleController Instance;

        /// <summary>
        /// Static cache of the scene bundle, shared by every instance; once it is set,
        /// LoadSceneFromUri skips the download and reuses it.
        /// </summary>
        private static AssetBundle myLoadedAssetBundle_scene;


        public AssetBundleController()
        {
            Instance = this;
        }
        // Use this for initialization
        void Start()
        {
            callback_loadScene();
        }


        /// <summary>
        /// Blocking load: if the bundle file is missing or unreadable the result is null and
        /// nothing is instantiated; otherwise the prefab "MyObject" is spawned once per call.
        /// </summary>
        public void LoadFromFile()
        {
            var loadedAssetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "testassetbundle.testassetbundle11"));
            if (loadedAssetBundle == null)
            {
                Debug.Log("=====Failed to load AssetBundle!");
                return;
            }


            Debug.Log("======Succeeded in loading AssetBundle!");
            var prefab = loadedAssetBundle.LoadAsset<GameObject>("MyObject");
            Instantiate(prefab);
        }

        /// <summary>
        /// Passing 0 as the CRC skips the checksum test on the downloaded bundle.
        /// </summary>
        private IEnumerator LoadSceneFromUri(string assetBundleName, string scenename)
        {
            if (myLoadedAssetBundle_scene == null)
            {
                string uri = Application.streamingAssetsPath + "/AssetBundles/" + assetBundleName;
                var www = UnityWebRequestAssetBundle.GetAssetBundle(uri, 0);
                yield return www.Send();

                myLoadedAssetBundle_scene = DownloadHandlerAssetBundle.GetContent(www);
            }
            // Only bundles built from scenes pass this test; the first path's file name is used,
            // so "Assets/Scenes/MainScene.unity" loads "MainScene", and a bundle with no scenes
            // would fail at index 0.
            if (myLoadedAssetBundle_scene.isStreamedSceneAssetBundle)
            {
                string[] scenePaths = myLoadedAssetBundle_scene.GetAllScenePaths();
                string sceneName = Path.GetFileNameWithoutExtension(scenePaths[0]);
                SceneManager.LoadScene(sceneName);

                // The handler runs on every later scene load, not just this one, and only looks up
                // a GameManager.
                SceneManager.sceneLoaded += (Scene, LoadSceneMode) =>
                {
                    GameManager _GM = FindObjectOfType<GameManager>();

                };
            }
        }



        private IEnumerator LoadFromUri(string assetBundleName)
        {

            string uri = "file:///" + Application.dataPath + "/AssetBundles/" + assetBundleName;

            var www = UnityWebRequestAssetBundle.GetAssetBundle(uri, 0);
            yield return www.Send();

            var myLoadedAssetBundle = DownloadHandlerAssetBundle.GetContent(www);


            if (myLoadedAssetBundle == null)
            {
                Debug.Log("=====Failed to load AssetBundle : " + assetBundleName);
                // StopAllCoroutines stops every coroutine on this component, including a scene
                // load still in progress.
                StopAllCoroutines();
            }

            else
            {
                Debug.Log("======Succeeded in loading AssetBundle : " + assetBundleName);


            }
        }

        /// <summary>
        /// Returns the first loaded bundle whose name equals the argument exactly, or null when
        /// none matches.
        /// </summary>
        private AssetBundle getIfAlreadyPresent(string assetBundleName)
        {
            IEnumerable<AssetBundle> allBundles = AssetBundle.GetAllLoadedAssetBundles();

            foreach (AssetBundle a in allBundles)
            {
                Debug.Log("=====AssetBundle last iterated : " + assetBundleName);
                if (a.name == assetBundleName)
                {
                    Debug.Log("=====AssetBundle you are searching is present : " + assetBundleName);
                    return a;
                }

            }
            return null;
        }





        /// <summary>
        /// Public entry point that always requests the bundle named "scenes".
        /// </summary>
        public void callback_loadScene()
        {
            StartCoroutine(LoadSceneFromUri("scenes", "MainScene"));
        }


    }//class
}//namespace 
