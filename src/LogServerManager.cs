/*
 * Sends gameplay analytics to a log server as JSON POST requests. Each public Log method writes
 * shared fields such as the event name, value or stage, then starts a coroutine. The coroutine
 * copies those fields into a NeedSend or Stage record before its first yield, resets the counters,
 * stores the record under one key, serializes it with Json.NET and posts it. The device id and app
 * version are filled in Start, so events logged before Start send the uid "null" and a null
 * version.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class LogServerManager : MonoSingleton<LogServerManager>
{
    /// <summary>
    /// Read once, when the field is initialized; later changes to the config value do not reach
    /// this instance.
    /// </summary>
    private string url = NetEngine.Config.LOGSERVERURL;
    // Start is called before the first frame update
    //数据展示键
    Dictionary<string, NeedSend> EventDic = new Dictionary<string, NeedSend>();
    Dictionary<string, Stage> StageDic = new Dictionary<string, Stage>();

    string EventName;
    string PhoneUid = "null";
    string PhoneUid_Field = "adid";
    string App_name = "Zombie Defense Force";
    string Phone_Platform = "android";
    /// <summary>
    /// Init sets EventValue and EventIncome back to 0 after every send. No shown code assigns
    /// EventIncome anything else, so income is sent as 0.
    /// </summary>
    int EventValue;
    int EventIncome;
    string Version;
    string StageLevel;
    int levelTime;
    
    void Start()
    {
        PhoneUid = SystemInfo.deviceUniqueIdentifier;
        Version = Application.version;
    }
    //发送信息
    IEnumerator Post(string url)
    {
        // StartCoroutine runs this body up to the first yield straight away, so these copies hold
        // the values the calling Log method just set.
        var name = this.EventName;
        var uid = this.PhoneUid;
        var uid_field = this.PhoneUid_Field;
        var app_name = this.App_name;
        var phone_platform = this.Phone_Platform;
        var value = this.EventValue;
        var income = this.EventIncome;
        var version = Version;
        // Unix time in whole UTC seconds: the tick difference is divided by 10,000,000 ticks per
        // second, and the integer division drops the fraction.
        NeedSend obj = new NeedSend(name, uid, uid_field, app_name, phone_platform, value, income, version,(DateTime.Now.ToUniversalTime().Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond);
        // Reset after the snapshot so that a value meant for one event does not carry over into
        // the next.
        Init();
        EventDic["event"] = obj;
        string str = JsonConvert.SerializeObject(EventDic);
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        // UTF-8 encoding keeps the Chinese event names intact in the body.
        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(str);

        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.SendWebRequest();
        Debug.Log("Status Code: " + request.responseCode);
        request.Dispose();
        yield return null;
    }

    //发送关卡通关信息
    IEnumerator PostLevel(string url)
    {
        // Whole seconds since MediumManager.Instance.LastEnterTime, truncated by the int cast;
        // 95.7 s becomes 95.
        levelTime = (int)System.DateTime.Now.Subtract(MediumManager.Instance.LastEnterTime).TotalSeconds;
        // EventValue goes into the result field, and the empty ZiDingYi serializes as {}.
        Stage obj = new Stage(StageLevel, PhoneUid, App_name, PhoneUid_Field, (DateTime.Now.ToUniversalTime().Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond, Phone_Platform, Version, levelTime, EventValue,new ZiDingYi());
        Init();
        // Cleared after the record has copied it, so the field holds 0 between level posts.
        levelTime = 0;
        StageDic["stage"] = obj;
        string str = JsonConvert.SerializeObject(StageDic);
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(str);

        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.SendWebRequest();
        // Nothing reads the response; the request is disposed once it is done.
        request.Dispose();
        yield return null;
    }
    void Init()
    {
        EventValue = 0;
        EventIncome = 0;
    }
    //发送请求
    void SendUrlLevelMessage()
    {
        StartCoroutine(PostLevel(url));
    }
    void SendUrlMessage()
    {
        StartCoroutine(Post(url));
    }

    //启动
    public void LogEnterFirst()
    {
        EventName ="启动";
        SendUrlMessage();
    }
    //转圈结束
    public void LogZhuanQuan()
    {
        EventName = "转圈结束";
        SendUrlMessage();
    }

    //点击开始
    public void LogClickStart()
    {
        EventName = "点击开始";
        SendUrlMessage();
    }

    //进入关卡列表
    public void LogEnterSelect()
    {
        EventName = "进入关卡列表";
        SendUrlMessage();
    }

    //点击关卡详情
    public void LogClickSelectInfo()
    {
        EventName = "点击关卡详情";
        SendUrlMessage();
    }

    //点击宝箱
    public void LogClickBox()
    {
        EventName = "点击宝箱";
        SendUrlMessage();
    }

    public void LogStartGame()
    {
        EventName = "点击开始游戏";
        SendUrlMessage();
    }

    public void LogEnterFirstLevel()
    {
        EventName = "进入第一关";
        SendUrlMessage();
    }

    //关卡通关
    public void LogMissionPassEvent(string stage,int value)
    {
        // The pass value is sent as the stage record's result, not as an event value.
        StageLevel = stage;
        EventValue = value;
        SendUrlLevelMessage();
    }

    //解锁
    public void LogLockGun(string name)
    {
        // The gun name is appended with no separator.
        EventName ="解锁枪"+ name;
        SendUrlMessage();
    }

    //复活
    public void LogReviveEvent()
    {
        EventName ="复活币复活";
        SendUrlMessage();
    }
    //视频复活
    public void LogReviveVideo()
    {
        EventName = "视频复活";
        SendUrlMessage();
    }

    //视频奖励
    public void LogRewardVideo()
    {
        EventName = "视频奖励";
        SendUrlMessage();
    }

    //进入关卡
    public void LogEnterLevel()
    {
        EventName = "进入关卡";
        SendUrlMessage();
    }

    //帮助点击
    public void LogHelpSkill()
    {
        EventName = "帮助技能";
        SendUrlMessage();
    }

    //选择技能
    public void LogChoiceSkill(string skill)
    {
        // The skill name follows the "技能名:" prefix directly.
        EventName ="技能名:"+ skill;
        SendUrlMessage();
    }

    public void LogMissionEvent(string stage)
    {
        // The stage string itself becomes the event name and goes through the event path, not the
        // stage path.
        EventName = stage;
        SendUrlMessage();
    }

    [System.Serializable]
    public class Serialization<T>
    {
        [SerializeField]
        List<T> target;
        public List<T> ToList()
        {
            return target;
        }

        public Serialization(List<T> target)
        {
            this.target = target;
        }
    }


    /// <summary>
    /// Json.NET uses these public field names as the JSON keys, so renaming a field changes the
    /// payload.
    /// </summary>
    private class NeedSend
    {
        public string name;
        public string uid;
        public string uid_field;
        public string app_name;
        public string phone_platform;
        public int value;
        public int income;
        public string version;
        public long created;

        public NeedSend(string v1, string v2, string v3, string v4, string v5, int v6, int v7, string v8,long v9)
        {
            name = v1;
            uid = v2;
            uid_field = v3;
            app_name = v4;
            phone_platform = v5;
            value = v6;
            income = v7;
            version = v8;
            created = v9;
        }
    }

    /// <summary>
    /// Sent under the "stage" key; time is the level duration in seconds and result is the value
    /// passed to LogMissionPassEvent.
    /// </summary>
    private class Stage
    {
        public string sid;
        public string uid;
        public string app_name;
        public string uid_field;
        public long created;
        public string phone_platform;
        public string stage_version;
        public int time;
        public int result;
        public ZiDingYi custom;
        public Stage(string v1, string v2, string v3, string v4, long v5, string v6, string v7, int v8, int v9,ZiDingYi v10)
        {
            sid = v1;
            uid = v2;
            app_name = v3;
            uid_field = v4;
            created = v5;
            phone_platform = v6;
            stage_version = v7;
            time = v8;
            result = v9;
            custom = v10;
        }
    }

    /// <summary>
    /// Has no members, so it serializes as an empty object for the custom field.
    /// </summary>
    private class ZiDingYi
    {
        public ZiDingYi()
        {

        }

    }

    public JsonType msg= new JsonType();


    public class JsonType
    {
        public string str;
    }



}
