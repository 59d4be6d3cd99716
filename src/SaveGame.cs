/*
 * Loads game data from a bundled JSON resource, keeps it across scene loads, and tracks location
 * names plus a one-shot level-load callback.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class SaveGame : Singleton<SaveGame>
{
    public JSONNode gameInfo;

    public string lastLoaction;
    public string needLoadLevelName;
    public Action LoadLevelEvent;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Intelis();

    }
    void Update()
    {

        
    }
    public void Intelis()
    {
        TextAsset t = Resources.Load("test") as TextAsset;
        
        gameInfo = JSON.Parse(t.text);
       
    }
    public void SaveGameInfo()
    { 
    
    }
    public void SetLocation(string nameLoc)
    {
        lastLoaction = nameLoc;
    }
    public void StartGame()
    {
        if (LoadLevelEvent != null)
        {
            LoadLevelEvent();
            // Clearing it makes each queued callback run once; later calls do nothing until a new
            // one is assigned.
            LoadLevelEvent = null;
        }
    }
    public void StartLoadLevel()
    {
        // Set needLoadLevelName before calling this.
        Singleton<SwitchLocation>.GetSingleton().SwitchLoc(needLoadLevelName, null);
    }
}
