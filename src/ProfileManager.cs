/*
 * Keeps the player's settings in a persistent singleton, loads them from Profile.xml under the
 * persistent data path at startup and writes them back on Save. Awake gathers the allowed screen
 * resolutions before Load, because both SetDefaults and SetScreenResolution index that list.
 * Graphics values reach the engine only through ApplyGraphicsSettings, which also opens a short
 * window in which Update ignores fullscreen changes. Separately, error log messages are appended
 * to ErrorLog.txt, one message line and one stack trace line per entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;

/// <summary>
/// One recorded error: the log message and its stack trace, written and read back as two
/// consecutive lines of ErrorLog.txt.
/// </summary>
public class ErrorLog
{
    public string Error;
    public string StackTrace;

    public ErrorLog(string E, string ST)
    {
        Error = E;
        StackTrace = ST;
    }

}

public class ProfileManager : MonoBehaviour
{

    public enum ControlType
    {
        PointAndClick = 0,
        Controller = 1,
        PointAndClickAndGestures = 2
    }

    public enum HelpType
    {
        Reminder = 0,
        Advisor = 1,
        Both = 2,
        None = 3
    }

    protected static ProfileManager Instance;

    protected ControlType CurrentControls;
    protected HelpType CurrentHelp;
    protected bool ShowSubtitles;

    protected float VoiceVolume;
    protected float EffectsVolume;
    protected float MusicVolume;

    protected bool Windowed;
    protected int ScreenResolutionX;
    protected int ScreenResolutionY;
    protected bool VSync;
    protected int Quality;

    /// <summary>
    /// True while a graphics change is settling; MonitorFullscreen skips its check then, so the
    /// engine's own pending fullscreen switch is not read as a user toggle.
    /// </summary>
    protected bool bPreventFullscreenSwitchback;

    /// <summary>
    /// Screen resolutions at least 600 pixels tall, filled by GatherAvailableResolutions;
    /// SetDefaults and SetScreenResolution assume it holds at least one entry.
    /// </summary>
    protected Resolution[] Res;

    /// <summary>
    /// Null until the first Error log arrives, when LoadErrors fills it from disk before the new
    /// entry is added.
    /// </summary>
    protected List<ErrorLog> Errors;

    void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog); 
    }

    void OnDisable()
    {

        Application.RegisterLogCallback(HandleLog);
    }

    void LoadErrors()
    {
        string Path = Application.persistentDataPath;
        Path += "/ErrorLog.txt";
        Errors = new List<ErrorLog>();

        if (File.Exists(Path))
        {
            StreamReader S = new StreamReader(Path);
            // Entries are read two lines at a time, so the file must hold message and stack trace
            // pairs; an odd final line becomes an entry with a null stack trace.
            while (!S.EndOfStream)
            {
                string E = S.ReadLine();
                string ST = S.ReadLine();
                Errors.Add(new ErrorLog(E, ST));
            }

            S.Close();
        }


    }
    void SaveErrors()
    {
        string Path = Application.persistentDataPath;
        Path += "/ErrorLog.txt";

        // Rewrites the whole file from the in-memory list on every call, so HandleLog's cost grows
        // with the number of stored errors.
        StreamWriter S = new StreamWriter(Path);

        foreach (ErrorLog E in Errors)
        {
            S.WriteLine(E.Error);
            S.WriteLine(E.StackTrace);
        }

        S.Close();
    }

    void HandleLog(string logString, string stackTrace, LogType Type)
    {
        // Warnings, exceptions and other log types are ignored; only LogType.Error is recorded.
        // The list is loaded before the two message filters run, so even a filtered message
        // triggers the first load.
        if (Type == LogType.Error)
        {
            if (Errors == null)
                LoadErrors();

            if (logString.Contains("add it manually"))
                return;

            if (logString.Contains("Could not find GameObject"))
                return;

            Errors.Add(new ErrorLog(logString, stackTrace));
            SaveErrors();
        }
    }

    void Awake()
    {
        // A second ProfileManager removes only its own component; the first stays the instance and
        // keeps its loaded settings across scene loads.
        if (Instance != null)
        {
            DestroyImmediate(this);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);

            GatherAvailableResolutions();
            Load();
        }
    }


    void Update()
    {
        MonitorFullscreen();
    }

    void MonitorFullscreen()
    {
        // Screen.fullScreen should equal !Windowed; when they disagree, for example fullScreen
        // true while Windowed is true, the screen changed outside this class, so Windowed adopts
        // the new state, is saved and reapplied.
        if (!bPreventFullscreenSwitchback && Screen.fullScreen != !GetInstance().GetWindowed())
        {
            Windowed = !Screen.fullScreen;
            Save();
            ApplyGraphicsSettings();

        }
    }

    public static ProfileManager GetInstance()
    {
        if (Instance == null)
        {
            // In the editor a missing instance is created on the spot; AddComponent runs Awake,
            // which loads the profile. In a player build callers get null.
            if (Application.isEditor)
            {
                Debug.LogWarning("ProfileManager DOES NOT EXIST yet! We're in the editor so I'll just make one for now!");
                GameObject Go = new GameObject("ProfileManager");
                ProfileManager P = Go.AddComponent<ProfileManager>();
                Instance = P;
                return Instance;
            }
            else
            {
                Debug.LogError("ProfileManager DOES NOT EXIST yet!");
                return null;
            }
        }

        return Instance;
    }

    #region Controls
    public ControlType GetControls()
    {
        return CurrentControls;
    }

    /// <summary>
    /// Setters only change the in-memory value; nothing reaches disk until Save, and graphics
    /// values take effect only after ApplyGraphicsSettings. SetControls and SetQuality also
    /// broadcast the new value.
    /// </summary>
    public void SetControls(ControlType C)
    {
        CurrentControls = C;
        Messenger<ControlType>.Broadcast(MessengerMessageType.NewControlMethodSet, C);
    }
    #endregion

    #region Help
    public HelpType GetHelp()
    {
        return CurrentHelp;
    }

    public void SetHelp(HelpType H)
    {
        CurrentHelp = H;
    }
    #endregion

    #region Subtitles
    public bool GetShowSubtitles()
    {
        return ShowSubtitles;
    }

    public void SetShowSubtitles(bool b)
    {
        ShowSubtitles = b;
    }
    #endregion

    #region Audio

    public float GetEffectsVolume()
    {
        return EffectsVolume;
    }

    public void SetEffectsVolume(float fV)
    {
        EffectsVolume = fV;
    }

    public float GetVoiceVolume()
    {
        return VoiceVolume;
    }

    public void SetVoiceVolume(float fV)
    {
        VoiceVolume = fV;
    }

    public float GetMusicVolume()
    {
        return MusicVolume;
    }

    public void SetMusicVolume(float fV)
    {
        MusicVolume = fV;
    }
    #endregion

    #region Graphics
    public bool GetWindowed()
    {
        return Windowed;
    }

    public void SetWindowed(bool bWin)
    {
        Windowed = bWin;
    }

    public void GetResolution(out int X, out int Y)
    {
        X = ScreenResolutionX;
        Y = ScreenResolutionY;
    }

    public void SetResolution(int X, int Y)
    {
        Debug.Log("ProfileManager->Set Resolution");
        ScreenResolutionX = X;
        ScreenResolutionY = Y;
    }

    public bool GetVSync()
    {
        return VSync;
    }

    public void SetVSync(bool vS)
    {
        VSync = vS;
    }

    public int GetQuality()
    {
        return Quality;
    }

    public void SetQuality(int iQ)
    {
        Quality = iQ;
        Messenger<int>.Broadcast(MessengerMessageType.QualitySettingsChanged, iQ);
    }
    #endregion

    public void Load()
    {
        string Path = Application.persistentDataPath;
        Path += "/Profile.xml";

        // If the file exists but any read or parse step throws, defaults replace whatever was
        // read; those defaults are applied but not saved, so the file on disk stays as it is until
        // the next Save.
        if (File.Exists(Path))
        {
            try
            {
                LoadProper(Path);
            }
            catch (System.Exception)
            {
                SetDefaults();
            }
            ApplyGraphicsSettings();
        }
        else
        {
            SetDefaults();
            Save();
            ApplyGraphicsSettings();
        }
    }

    void SetScreenResolution(int iX, int iY, bool bF)
    {
        // A request matching the last entry of Res is made fullscreen whatever bF says; every
        // other size uses bF.
        Resolution R = Res[Res.Length - 1];

        if (iX == R.width && iY == R.height)
        {
            Screen.SetResolution(iX, iY, true); // Adding true here helps it switch on Windows
        }
        else
        {
            Screen.SetResolution(iX, iY, bF);
        }
    }

    public void ApplyGraphicsSettings()
    {
        // Remembers whether suppression was already on, so only the outermost call starts the
        // coroutine that clears it 2.5 seconds later; repeat calls within that window do not
        // extend it.
        bool B = bPreventFullscreenSwitchback;
        bPreventFullscreenSwitchback = true;

        SetScreenResolution(ScreenResolutionX, ScreenResolutionY, !Windowed);

        Messenger<Vector2>.Broadcast(MessengerMessageType.ResolutionChanged, new Vector2(ScreenResolutionX, ScreenResolutionY));

        QualitySettings.SetQualityLevel(Quality);

        if (VSync)
            QualitySettings.vSyncCount = 1;
        else
            QualitySettings.vSyncCount = 0;

        if (!B)
        {
            StartCoroutine(PreventFullscreenSwitchback());
        }
    }

    IEnumerator PreventFullscreenSwitchback()
    {
        yield return new WaitForSeconds(2.5f);
        bPreventFullscreenSwitchback = false;
    }

    void GatherAvailableResolutions()
    {
        List<Resolution> ResBuffer = new List<Resolution>(Screen.resolutions);
        List<Resolution> DeleteResBuffer = new List<Resolution>();

        // Collects removals first and deletes them in a second pass, since removing from ResBuffer
        // while enumerating it would throw.
        foreach (Resolution R in ResBuffer)
        {
            if (R.height < 600)
                DeleteResBuffer.Add(R);
        }

        foreach (Resolution R in DeleteResBuffer)
        {
            ResBuffer.Remove(R);
        }

        Res = ResBuffer.ToArray();
    }

    public void SetDefaults()
    {
        CurrentControls = ControlType.PointAndClick;
        CurrentHelp = HelpType.Both;
        ShowSubtitles = true;

        EffectsVolume = 1.0f;
        MusicVolume = 0.3f;
        VoiceVolume = 1.0f;

        Windowed = true;

        bool bFound = false;
        int index = 0;

        // Picks the first resolution whose aspect ratio is within 0.01 of 16:9: 1920x1080 gives
        // 1.7778 and matches, while 1920x1200 gives 1.6 and does not. Without a match the first
        // entry of Res is used.
        while (!bFound && index <= Res.Length - 1)
        {
            Resolution R = Res[index];

            float Ratio = (float)R.width / R.height;

            if (Mathf.Abs(Ratio - (16.0f / 9.0f)) < 0.01f)
            {
                bFound = true;
            }
            else
            {
                index++;
            }
        }

        if (!bFound)
        {
            Debug.LogWarning("No valid widescreen resolutions found!");
            index = 0;
        }


        ScreenResolutionX = Res[index].width;
        ScreenResolutionY = Res[index].height;

        VSync = true;
        Quality = 3; // We'll up from here when the defaults sort themselves out
    }

    public void LoadProper(string Filename)
    {
        // Reads settings as attributes of the root element. Unrecognised Controls or Help strings
        // leave the current value unchanged, while a missing or malformed bool, float or int
        // attribute throws, and Load then falls back to its defaults.
        XmlReader X = XmlReader.Create(Filename);
        X.MoveToContent();

        // Controls
        string S;

        S = X.GetAttribute("Controls");
        switch (S)
        {
            case "PointAndClick":
                CurrentControls = ControlType.PointAndClick;
                break;
            case "Controller":
                CurrentControls = ControlType.Controller;
                break;
            case "PointAndClickAndGestures":
                CurrentControls = ControlType.PointAndClickAndGestures;
                break;
        }


        string H = X.GetAttribute("Help");
        switch (H)
        {
            case "Reminder":
                CurrentHelp = HelpType.Reminder;
                break;
            case "Advisor":
                CurrentHelp = HelpType.Advisor;
                break;
            case "Both":
                CurrentHelp = HelpType.Both;
                break;
            case "None":
                CurrentHelp = HelpType.None;
                break;
        }

        ShowSubtitles = bool.Parse(X.GetAttribute("Subtitles"));

        EffectsVolume = float.Parse(X.GetAttribute("EffectsVolume"));
        VoiceVolume = float.Parse(X.GetAttribute("VoiceVolume"));
        MusicVolume = float.Parse(X.GetAttribute("MusicVolume"));

        Windowed = bool.Parse(X.GetAttribute("Windowed"));
        ScreenResolutionX = int.Parse(X.GetAttribute("ResolutionX"));
        ScreenResolutionY = int.Parse(X.GetAttribute("ResolutionY"));
        VSync = bool.Parse(X.GetAttribute("VSync"));
        Quality = int.Parse(X.GetAttribute("Quality"));

        X.Close();
    }

    public void Save()
    {
        string Path = Application.persistentDataPath;
        Path += "/Profile.xml";

        XmlWriter X = XmlWriter.Create(Path);

        XmlDocument D = new XmlDocument();

        // Attribute names here must match those LoadProper reads; bool values are written as True
        // or False, which bool.Parse accepts.
        XmlElement El = D.CreateElement("Profile");

        switch (CurrentControls)
        {
            case ControlType.PointAndClick:
                El.SetAttribute("Controls", "PointAndClick");
                break;
            case ControlType.Controller:
                El.SetAttribute("Controls", "Controller");
                break;
            case ControlType.PointAndClickAndGestures:
                El.SetAttribute("Controls", "PointAndClickAndGestures");
                break;
        }

        switch (CurrentHelp)
        {
            case HelpType.Reminder:
                El.SetAttribute("Help", "Reminder");
                break;
            case HelpType.Advisor:
                El.SetAttribute("Help", "Advisor");
                break;
            case HelpType.Both:
                El.SetAttribute("Help", "Both");
                break;
            case HelpType.None:
                El.SetAttribute("Help", "None");
                break;
        }

        El.SetAttribute("Subtitles", ShowSubtitles.ToString());

        El.SetAttribute("EffectsVolume", EffectsVolume.ToString());
        El.SetAttribute("VoiceVolume", VoiceVolume.ToString());
        El.SetAttribute("MusicVolume", MusicVolume.ToString());

        El.SetAttribute("Windowed", Windowed.ToString());
        El.SetAttribute("ResolutionX", ScreenResolutionX.ToString());
        El.SetAttribute("ResolutionY", ScreenResolutionY.ToString());
        El.SetAttribute("VSync", VSync.ToString());
        El.SetAttribute("Quality", Quality.ToString());

        D.AppendChild(El);
        
        // XmlWriter.Create overwrites any existing Profile.xml, so each Save replaces the whole
        // file.
        D.Save(X);
        X.Close();
    }

}
