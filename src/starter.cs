/*
 * Bootstrap kept across scene loads. On Awake it seeds Random, reads the config file, sets time
 * scale from GameSpeed and marks the game Init. On Start it applies the screen-sleep setting,
 * shows UI_Start and looks up the device id.
 */
using UnityEngine;
using DG.Tweening;

using System;

public class Starter : MonoBehaviour
{
    public void Awake()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);//保持一个启动器
        UnityEngine.Random.InitState(Environment.TickCount);//初始化随机数种子
        // ReadConfigFile runs before GameSpeed is read on the next line and before the Setting
        // value used in Start.
        GameDefine.ReadConfigFile();
        // For example, GameSpeed 2 runs game time twice as fast.
        Time.timeScale = (1.0f*GameDefine.GameSpeed);
        //初始化游戏
        Globals.GameState = Globals.EGameState.Init;
    }

    void Start()
    {
        if(GameDefine.Setting_KeepBirght)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        PlayStartMovie(); //播放视频
        SDKSender.GetDeviceId();
    }

    void PlayStartMovie()
    {
        Globals.MUIManager.AddUI<UI_Start>(null);
    }
}
