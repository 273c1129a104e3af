using UnityEngine;
using System;



[AddComponentMenu("H2/Utility/Console")]
public class H2Console : MonoBehaviour
{
    string strCommnad = string.Empty;
    [HideInInspector]
    public string strConsoleText = string.Empty;

    Vector2 vecScrollView = Vector2.zero;
    [HideInInspector]
    public bool consoleVisible = false;
    
    private static H2Console _inst = null;

    public void OnGUI()
    {
        if (consoleVisible)
        {
            GUI.BeginGroup(new Rect(0.0f, 0.0f, Screen.width, Screen.height));
            GUI.SetNextControlName("TF");
            strCommnad = GUI.TextField(new Rect(0, 0, Screen.width, 40), strCommnad);
            
            this.vecScrollView = GUI.BeginScrollView(new Rect(0, 45, Screen.width, Screen.height - 45), this.vecScrollView, new Rect(0, 0, Screen.width, Screen.height * 100-25));
            
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height * 100-25), strConsoleText);
						
            GUI.EndScrollView();
            GUI.EndGroup();
            GUI.FocusControl("TF");
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.BackQuote))
        {
            consoleVisible = !consoleVisible;
        }
        if (consoleVisible)
        {
            if ((Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Return)))
            {
                try
                {
                    ParseCommand(strCommnad);
                }
                catch (FormatException)
                {
                    AddLine("Command error");
                }
                catch (ArgumentException)
                {
                    AddLine("Command error");
                }
            }
        }
    }

    public void ParseCommand(string cmd)
    {
        if (cmd.Trim().ToLower().StartsWith("clear"))
        {
            strConsoleText = string.Empty;
        }
        else if (cmd.Trim().ToLower().StartsWith("getq"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                int value = H2Quest.Get(strArr[1]);
                strConsoleText += string.Format("Quest: {0}  Stage: {1}\r\n", strArr[1], value);
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("setq"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 3)
            {
                H2Quest.Set(strArr[1], int.Parse(strArr[2]));
                int value = H2Quest.Get(strArr[1]);
                strConsoleText += string.Format("Quest: {0}  Stage: {1}\r\n", strArr[1], value);
            }
            else strConsoleText += "Command error\n";
            
        }
        else if (cmd.Trim().ToLower().StartsWith("getgm"))
        {
            GameMode gm = Globals.Instance.GetH2GameMode();
            
            strConsoleText += string.Format("Game Mode: {0}\n", gm);
            strConsoleText += string.Format("Old Game ModeL {0}\n", Globals.GetGameMode());
        }
        else if (cmd.Trim().ToLower().StartsWith("setgm"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                GameMode gmTemp = (GameMode)Enum.Parse(typeof(GameMode), strArr[1]);
                Globals.Instance.SetH2GameMode(gmTemp);
                gmTemp = Globals.Instance.GetH2GameMode();
                strConsoleText += string.Format("Game Mode: {0}\n", gmTemp);
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("si"))
        {
            H2Inventory inv = H2Inventory.Instance;
            if (inv)
            {
                StartCoroutine(inv.ShowInventory());
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("hi"))
        {
            H2Inventory inv = H2Inventory.Instance;
            if (inv)
            {
                StartCoroutine(inv.HideInventory());
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("mg"))
        {
            if (Application.loadedLevelName == "Scene7_Garden")
            {
                PictureMiniGameManager pmgm = PictureMiniGameManager.Instance;
                if (pmgm.actionWhenWin != null)
                    pmgm.actionWhenWin.Invoke();
            }
            else if (Application.loadedLevelName == "Scene7_Garage")
            {
                MagicSquareManager msm = MagicSquareManager.Instance;
                if (msm && msm.actionWhenWhinOccured != null)
                    msm.actionWhenWhinOccured.Invoke();
            }
            else if (Application.loadedLevelName == "Scene7_Fountain")
            {
                GearGameManager ggm = GearGameManager.Instance;
                if(ggm && ggm.actionWhenWin!=null)
                    ggm.actionWhenWin.Invoke();
            }
            else if (Application.loadedLevelName == "Scene7_Fence")
            {
                BallMiniGameManager bmgm = BallMiniGameManager.Instance;
                if (bmgm && bmgm.actionWhenWin != null)
                    bmgm.actionWhenWin.Invoke();
            }
            else if (Application.loadedLevelName == "Scene7_Benches")
            {
                FiguresMiniGameManager fmgm = FiguresMiniGameManager.Instance;
                if (fmgm && fmgm.actionWhenWin!=null)
                    fmgm.actionWhenWin.Invoke();
            }
            else if (Application.loadedLevelName == "Scene7_Arbor")
            {
                FlipMiniGameManager ffmg = FlipMiniGameManager.Instance;
                if (ffmg && ffmg.actionWhenWin != null)
                    ffmg.actionWhenWin.Invoke();
            }
            else if (Application.loadedLevelName == "Scene8_Kitchen_Sideboard")
            {
                CircleManagerNew cm = Globals.FindObjectOfType<CircleManagerNew>();
                if (cm && cm.actionWhenWin != null)
                    cm.actionWhenWin.Invoke();
            }
			else if (Application.loadedLevelName == "Scene61_Crypt_Fence_Zoom1")
			{
				S61MGManager s61m = S61MGManager.Instance;
				if (s61m && s61m.actionWhenWin != null)
					s61m.actionWhenWin.Invoke();
			}
			else if (Application.loadedLevelName == "Scene17_Table")
			{
				HanoiGameManager hanoiGameManager = HanoiGameManager.Instance;
				if (hanoiGameManager && hanoiGameManager.actionWhenWin != null)
					hanoiGameManager.actionWhenWin.Invoke();
			}
			else if (Application.loadedLevelName == "Scene28_Closet")
			{
				Scene28_Closet_Manager gameManager = Scene28_Closet_Manager.Instance;
				if (gameManager && gameManager.actionWhenWin != null)
					gameManager.actionWhenWin.Invoke();
			}
			else if (Application.loadedLevelName == "Scene61_Park_InHut")
			{
				PictureMiniGameManager pic = PictureMiniGameManager.Instance;
				if (pic && pic.actionWhenWin != null)
					pic.actionWhenWin.Invoke();
			}
        }
        else if (cmd.Trim().ToLower().StartsWith("icount"))
        {
            System.Object[] objs = GameObject.FindObjectsOfType(typeof(H2Inventory));
			strConsoleText += "Inventories count: " + objs.Length + "\n";
        }
        else if (cmd.Trim().ToLower().StartsWith("sg") && Application.loadedLevelName == "Scene7")
        {
            Globals.Instance.SetH2GameMode(GameMode.MiniGame);
            SlideSignManager.Instance.Init();
        }
        else if (cmd.Trim().ToLower().StartsWith("adi"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length >= 2)
            {
                for (int i = 1; i < strArr.Length; i++)
                {
                    H2Inventory.Instance.AddToInventory(strArr[i]);
                }
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("ri"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                H2Inventory.Instance.RemoveInventoryElement(strArr[1]);
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("geti"))
        {
            strConsoleText += "\n" + H2Inventory.Instance.GetResourceString();
        }
        else if (cmd.Trim().ToLower().StartsWith("setll"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                H2Inventory.Instance.lastLevel = strArr[1];
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("sethint"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                H2HintBar hp = Globals.FindObjectOfType<H2HintBar>();
                if (hp)
                    hp.timeToFill = float.Parse(strArr[1]);

                HintBar hp2 = Globals.FindObjectOfType<HintBar>();
                if (hp2)
                    hp2.timeToFill = float.Parse(strArr[1]);
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("go"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                Application.LoadLevel(strArr[1]);
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("setuser"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                Globals.currentUserName = strArr[1];
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("getuser"))
        {
            AddLine("Current User Name: " + Globals.currentUserName);
        }
        else if (cmd.Trim().ToLower().StartsWith("setsound"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                Globals.SetSound(float.Parse(strArr[1]));
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("getsound"))
        {
            AddLine("Sound volume: " + Globals.GetSound());
        }
        else if (cmd.Trim().ToLower().StartsWith("setmusic"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                Globals.SetMusic(float.Parse(strArr[1]));
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("getmusic"))
        {
            AddLine("Music volume: " + Globals.GetMusic());
        }
        else if (cmd.Trim().ToLower().StartsWith("setcurrentprofile"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2 && HGSaver.Instance)
            {
                HGSaver.currentProfileNumber = int.Parse(strArr[1]);
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("getcurrentprofile"))
        {
            AddLine("Current profile number: " + HGSaver.currentProfileNumber.ToString());
        }
        else if (cmd.Trim().ToLower().StartsWith("save"))
        {
            if (HGSaver.Instance)
                HGSaver.Instance.Save();
        }
        else if (cmd.Trim().ToLower().StartsWith("load"))
        {
            if (HGSaver.Instance)
            {
                HGSaver.Instance.Load();
                Application.LoadLevel(Globals.savedLevelName);
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("smg"))
		{
			H2CommonTextSearchManager cts = Globals.FindObjectOfType<H2CommonTextSearchManager>();
				if (cts && cts.actionWhenItemsCollected != null)
					cts.actionWhenItemsCollected.Invoke();

            if (Application.loadedLevelName == "Scene61_Crypt")
            {
                Scene61_Crypt_Universal s = Globals.FindObjectOfType<Scene61_Crypt_Universal>();
                s.mg_start();
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("settag"))
        {
            string[] strArr = cmd.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length == 2)
            {
                H2Inventory.Instance.tag = int.Parse(strArr[1]);
            }
        }
        else if (cmd.Trim().ToLower().StartsWith("gettag"))
        {
            strConsoleText += "\nInventory tag: "+H2Inventory.Instance.tag;
        }
		else if (cmd.Trim().ToLower().StartsWith("gui"))
		{
			H2Inventory.Instance.SetGUILayer();
		}
        else if (cmd.Trim().ToLower().StartsWith("level"))
        {
            strConsoleText += "\n" + Application.loadedLevelName;
        }
    }

    public static H2Console Instance{
        get {
            if (!_inst) _inst = Globals.FindObjectOfType<H2Console>();
            return _inst;
        }
    }

    public void AddLine(string str)
    {
        strConsoleText += str + "\n";
    }

}
