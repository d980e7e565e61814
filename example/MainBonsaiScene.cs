using System.IO;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

// Plays Unity's part for the scene MainBonsai (also loaded as "Title"): builds its fixed objects
// and wires the GameManager to them, as the scene and the inspector would.
public static class MainBonsaiScene
{
    // A new start of the game with its saves in dataDir.
    public static void Boot(string dataDir)
    {
        Engine.Reset();
        Application.persistentDataPath = dataDir;
        PlayerPrefs.Reload();
        SaveData.Instance.Reload();
        Engine.SceneBuilder = Build;
        Engine.LoadScene("MainBonsai");
    }

    public static void Build(string level)
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();

        GameObject popupMenu = new GameObject("PopupMenu");
        Child(popupMenu, "0_Common");
        Child(popupMenu, "1_Top");
        GameObject play = Child(popupMenu, "2_Play");
        // Each row's x10 and x100 buttons, hidden until a run of level-ups shows them.
        int[] rows = { 1, 15, 12, 12 };
        for (int n = 1; n <= 4; n++)
        {
            for (int i = 0; i < rows[n - 1]; i++)
            {
                foreach (string menu in new[] { "UnLockMenu", "LockMenu" })
                {
                    GameObject panel = play.transform.Find("Menus/ScrollView_Type" + n + "/UIGrid/Item_" + i + "/" + menu).gameObject;
                    Child(panel, "Btn_Growth_Jump10_LvUp").SetActive(false);
                    Child(panel, "Btn_Growth_Jump100_LvUp").SetActive(false);
                }
            }
        }
        Child(popupMenu, "Popup_Switch").SetActive(false);

        GameObject cam3D = new GameObject("Camera3D");
        cam3D.AddComponent<Camera>();
        cam3D.AddComponent<Bloom>();
        GameObject camEvent3D = new GameObject("CameraEvent3D");
        camEvent3D.AddComponent<Camera>();
        GameObject observation = new GameObject("ObservationCamera");
        observation.AddComponent<ObservationCamera>();

        GameObject mainStage = new GameObject("MainStage");
        GameObject secondIsland = new GameObject("SecondIslandStage");
        GameObject thirdIsland = new GameObject("ThirdIslandStage");
        GameObject fourthIsland = new GameObject("FourthIslandStage");
        secondIsland.SetActive(false);
        thirdIsland.SetActive(false);
        fourthIsland.SetActive(false);
        GameObject particleStage = new GameObject("ParticleStage");
        GameObject lSystemGen = new GameObject("LSystemGenObj");
        lSystemGen.AddComponent<LSystemsGen>();
        GameObject googleVR = new GameObject("GoogleVR");
        googleVR.SetActive(false);

        manager.popupMenu = popupMenu;
        manager.cam3D = cam3D;
        manager.camEvent3D = camEvent3D;
        manager.camera3dObservationObj = observation;
        manager.mainStageObj = mainStage;
        manager.secondIslandStageObj = secondIsland;
        manager.thirdIslandStageObj = thirdIsland;
        manager.fourthIslandStageObj = fourthIsland;
        manager.particleStageObj = particleStage;
        manager.lSystemGenObj = lSystemGen;
        manager.googleVRObj = googleVR;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    // The game server stand-in, unless something already listens there.
    public static GameServer StartGameServer(string dataDir)
    {
        GameServer server = new GameServer(Constant.API_BASE_URL, Path.Combine(dataDir, "server"));
        return server.Start() ? server : null;
    }

    // The object at a path from the scene root, without making missing parts; null when none.
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        foreach (GameObject root in Engine.AllObjects())
        {
            if (root.transform.parent != null || root.name != parts[0])
            {
                continue;
            }
            Transform t = root.transform;
            for (int i = 1; i < parts.Length && t != null; i++)
            {
                Transform next = null;
                foreach (Transform child in t)
                {
                    if (child.gameObject.name == parts[i])
                    {
                        next = child;
                        break;
                    }
                }
                t = next;
            }
            if (t != null)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    // Presses the button at a path as a player would; the button is made when the scene has none.
    public static string Click(string path)
    {
        int slash = path.IndexOf('/');
        GameObject root = Find(slash < 0 ? path : path.Substring(0, slash));
        if (root == null)
        {
            return "no object " + path;
        }
        GameObject obj = slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
        UIButton button = obj.GetComponent<UIButton>();
        if (!obj.activeInHierarchy)
        {
            return "hidden: " + path;
        }
        if (!button.isEnabled)
        {
            return "disabled: " + path;
        }
        if (button.onClick.Count == 0)
        {
            button.onClick.Add(new EventDelegate(Object.FindObjectOfType<GameManager>(), "OnClick"));
        }
        button.Press();
        return null;
    }

    // Releases the mouse over the named active object (a path, or a name anywhere in the scene).
    public static string Touch(string name)
    {
        GameObject target = name.Contains("/") ? Find(name) : null;
        if (target == null)
        {
            foreach (GameObject obj in Engine.AllObjects())
            {
                if (obj.name == name && obj.activeInHierarchy)
                {
                    target = obj;
                    break;
                }
            }
        }
        if (target == null || !target.activeInHierarchy)
        {
            return "no active object " + name;
        }
        Input.Tap(target.transform.position);
        return null;
    }

    // Releases the mouse over empty space.
    public static void Tap()
    {
        Input.Tap(new Vector3(-100000f, -100000f, 0f));
    }
}
