/*
 * Drives a test flow between a launcher scene and the 3x3 slot scene, branching on the active
 * scene's name at Start. In the launcher it keeps MonoSingletionRoot alive across loads and wires
 * two buttons. Each button sets UISwitchManager.sceneType to 11 or 12, loads the preset bundles
 * and the 3x3 bundle, initialises ResourcesEx with it, and then loads "Slot33_2"; Update shows the
 * download progress meanwhile. In the slot scene it wires the back button to the launcher, and
 * OnDestroy releases ResourcesEx.
 */
namespace import3x3slot.client
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;
    using UnityEngine.Events;


    public class TestOpenSlots3x3 : MonoBehaviour
    {
        public Text progressTxt;

        private Load3x3Bundle load3X3Bundle;

        private void Start()
        {
            string name = SceneManager.GetActiveScene().name;
            if (name == "TestOpenSlots3x3")
            {
                progressTxt.text = string.Empty;
                InitForClient();
            }
            else if (name == "Slot33_2")
            {
                InitForSlot();
            }
        }

        private void LoadBundle(System.Action onComplete)
        {
            GameContext.PresetBundles.Load(new string[] { EvdeNor.PresetGameAssetBundle.mall.ToString(), EvdeNor.PresetGameAssetBundle.slotmenus.ToString() });
            load3X3Bundle = new Load3x3Bundle();
            load3X3Bundle.Load((bundle) => {
                // ResourcesEx is initialised before the callback, so the slot scene can load its
                // assets through it.
                ResourcesEx.Instance.Init(bundle);
                onComplete();
            }, this);
        }

        private void ReleaseBundle()
        {
            ResourcesEx.Instance.Release();
        }

        private void OnDestroy()
        {
            string name = SceneManager.GetActiveScene().name;
            // The active scene's name is read at destroy time, so only the slot scene releases the
            // bundle.
            if (name == "Slot33_2")
            {
                ReleaseBundle();
            }
        }

        private void Update()
        {
            if (load3X3Bundle != null)
            {
                // The progress value is shown as its raw ToString text.
                progressTxt.text = load3X3Bundle.www.progress.ToString();
            }
        }

        private void InitForSlot()
        {
            GameObject.Find("Canvas/Top/back").GetComponent<Button>().onClick.AddListener(()=> {
                SceneManager.LoadScene("TestOpenSlots3x3");
            });
        }

        private void InitForClient()
        {
            GameObject go = GameObject.Find("MonoSingletionRoot");
            // Kept across scene loads so sceneType set here is still there in the slot scene.
            DontDestroyOnLoad(go);
            UISwitchManager ui = go.GetComponent<UISwitchManager>();
            transform.Find("Diamond").GetComponent<Button>().onClick.AddListener(()=> {
                ui.sceneType = 11;
                LoadBundle(()=> {
                    SceneManager.LoadScene("Slot33_2");
                });
            });

            transform.Find("Chairsmas").GetComponent<Button>().onClick.AddListener(() => {
                ui.sceneType = 12;
                LoadBundle(() => {
                    SceneManager.LoadScene("Slot33_2");
                });
            });
        }
    }

}
