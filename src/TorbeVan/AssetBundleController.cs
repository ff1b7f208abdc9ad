/*
 * Loads an asset bundle that holds scenes and switches to the first scene in it. Start calls
 * callback_loadScene, which runs LoadSceneFromUri with the bundle name "scenes". The bundle is
 * fetched from StreamingAssets/AssetBundles only while the static cache is null, so later calls
 * reuse it. LoadFromFile and LoadFromUri load other bundles on their own and keep no reference to
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

namespace TorbeVan {
    public class AssetBundleController : MonoBehaviour {

        public static AssetBundleController Instance;

        /// <summary>
        /// Being static, it outlives this component and the scene change, which is what lets a
        /// repeat call skip the download.
        /// </summary>
        private static AssetBundle myLoadedAssetBundle_scene;

        public AssetBundleController() {
            Instance = this;
        }

        void Start() {
            callback_loadScene();
        }

        public void LoadFromFile() {
            // LoadFromFile is synchronous and returns null on failure, in which case the method
            // logs and returns without instantiating anything.
            var windowPath = Path.Combine(Application.streamingAssetsPath, "testassetbundle.testassetbundle11");
            AssetBundle myLoadedAssetBundle = AssetBundle.LoadFromFile(windowPath);
            if (myLoadedAssetBundle == null) {
                Debug.Log("=====Failed to load AssetBundle!");
                return;
            }
            Debug.Log("======Succeeded in loading AssetBundle!");

            var prefab = myLoadedAssetBundle.LoadAsset<GameObject>("MyObject");
            Instantiate(prefab);

        }
        IEnumerator LoadSceneFromUri(string assetBundleName, string scenename) {

            //check if this asset bundle is already present
            if (myLoadedAssetBundle_scene == null) {

                string uri = Application.streamingAssetsPath + "/AssetBundles/" + assetBundleName;

                var request = UnityEngine.Networking.UnityWebRequestAssetBundle.GetAssetBundle(uri);
                // The coroutine waits here until the request finishes; GetContent then takes the
                // bundle from the download handler.
                yield return request.Send();

                myLoadedAssetBundle_scene = UnityEngine.Networking.DownloadHandlerAssetBundle.GetContent(request);
            }

            // Only streamed-scene bundles are handled; for any other bundle the coroutine ends
            // with no scene change.
            if (myLoadedAssetBundle_scene.isStreamedSceneAssetBundle) {
                string[] scenePaths = myLoadedAssetBundle_scene.GetAllScenePaths();

                // Uses the first scene path's file name without its extension, so
                // Assets/Scenes/Main.unity gives Main.
                string sceneName = System.IO.Path.GetFileNameWithoutExtension(scenePaths[0]);

                SceneManager.LoadScene(sceneName);
                // The handler is added after LoadScene and never removed, so it also runs on every
                // later scene load, each call adding another one. The scene's DALVORIXController
                // launches the game with the session's lives, so the handler does not launch it again.
                SceneManager.sceneLoaded += (Scene arg0, LoadSceneMode arg1) => {
                    GameController _gameController = FindObjectOfType<GameController>();
                };
            }
        }

        IEnumerator LoadFromUri(string assetBundleName) {
            // Builds a file URI under the application's data folder rather than under
            // StreamingAssets.
            string uri = "file:///" + Application.dataPath + "/AssetBundles/" + assetBundleName;
            var request = UnityEngine.Networking.UnityWebRequestAssetBundle.GetAssetBundle(uri);
            yield return request.Send();
            AssetBundle myLoadedAssetBundle = UnityEngine.Networking.DownloadHandlerAssetBundle.GetContent(request);
            if (myLoadedAssetBundle == null) {
                Debug.Log("=====Failed to load AssetBundle : " + assetBundleName);
                // Stops every coroutine on this component, including a LoadSceneFromUri that may
                // still be running.
                StopAllCoroutines();
            } else {
                Debug.Log("======Succeeded in loading AssetBundle : " + assetBundleName);
            }
        }

        /// <summary>
        /// Returns the first loaded bundle whose name equals the argument, or null if none does.
        /// </summary>
        AssetBundle getIfAlreadyPresent(string assetBundleName) {
            IEnumerable<AssetBundle> assets = AssetBundle.GetAllLoadedAssetBundles();
            foreach (AssetBundle eachBundle in assets) {

                // This log prints the name being searched for, not the bundle currently being
                // checked.
                Debug.Log("=====AssetBundle last iterated : " + assetBundleName);
                if (eachBundle.name == assetBundleName) {
                    Debug.Log("=====AssetBundle you are searching is present : " + assetBundleName);
                    return eachBundle;
                }
            }
            return null;
        }

        public void callback_loadScene() {
            // Each call starts a new coroutine; after the first load, the cached bundle means no
            // download is needed.
            StartCoroutine(LoadSceneFromUri("scenes", "MainScene"));
        }
    }
}
