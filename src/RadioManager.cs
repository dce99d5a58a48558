/*
 * Tracks radio notification messages and the per-type settings they use. Init rebuilds
 * RadioMsgTypeState from RadioConfig, with one RadioMessageType per configured type byte, while
 * AllRadioMsg holds received messages by ID. The HasNew checks scan AllRadioMsg for unread
 * messages whose type is not muted, split by whether the type equals the system type 8. Delete,
 * mute and read operations change local state first and then report the change through NetSender.
 * RadioMessage builds its display title, body and jump target from its type's config text and its
 * Params array.
 */
using System.Collections.Generic;
using UnityEngine;

public class RadioManager : MonoBehaviour
{
    //消息源头的配置信息
    public Dictionary<byte, RadioMessageType> RadioMsgTypeState = new Dictionary<byte, RadioMessageType>();
    public Dictionary<int, RadioMessage> AllRadioMsg = new Dictionary<int, RadioMessage>();
    /// <summary>
    /// HasSystemMsgNew counts only this type and HasCommonMsgNew counts every other type, so HasNew
    /// is true exactly when one of the two is true.
    /// </summary>
    readonly int SYSTEMTYPE = 8;
    public void Init()
    {
        // Clearing both maps drops every received message and resets all mute flags, since each
        // new RadioMessageType starts with HasIngnore false.
        AllRadioMsg.Clear();
        RadioMsgTypeState.Clear();
        RadioConfig config = Globals.MDataTableManager.GetConfig<RadioConfig>();

        foreach (RadioConfig.RadioObject o in config._dictRadioObject.Values)
        {
            RadioMessageType type = new RadioMessageType();
            type.Type = o.Type;
            type.Title = o.Title;
            type.Content = o.Content;
            type.SHowFrame = o.ShowFrame;
            type.CanIngnore = o.CanIngnore > 0;
            // Indexed assignment means a later row with the same Type replaces the earlier one
            // instead of throwing.
            RadioMsgTypeState[o.Type] = type;
        }
    }

    //系统消息和通用消息都没有阅读
    public bool HasNew()
    {
        // Returns at the first match; an empty map gives false.
        foreach (RadioMessage m in AllRadioMsg.Values)
        {
            if (!m.Type.HasIngnore)//消息屏蔽的消息不处理
            {
                if (!m.HasRead)//未阅读的消息才处理
                {
                    return true;
                }
            }
        }

        return false;
    }

    //只有系统消息是否有新的消息
    public bool HasSystemMsgNew()
    {
        foreach (RadioMessage m in AllRadioMsg.Values)
        {
            if (!m.Type.HasIngnore)//消息屏蔽的消息不处理
            {
                if (!m.HasRead)//未阅读的消息才处理
                {
                    if (m.Type.Type == SYSTEMTYPE)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    //只有通用消息是否有新的消息
    public bool HasCommonMsgNew()
    {
        foreach (RadioMessage m in AllRadioMsg.Values)
        {
            if (!m.Type.HasIngnore)//消息屏蔽的消息不处理
            {
                if (!m.HasRead)//未阅读的消息才处理
                {
                    if (m.Type.Type != SYSTEMTYPE)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    //删除消息
    public void DeleteMessage(int id)
    {
        if (AllRadioMsg.ContainsKey(id))
        {
            // An unknown ID does nothing and sends nothing to the server.
            AllRadioMsg.Remove(id);
            NetSender.Instance.OnRadioMsgUpdate(id, (int)ServerMessage.DELETE);
        }
    }

    //屏蔽某种消息
    public void IngnoreMessge(byte type, bool yes)
    {
        // A type byte that Init did not load throws KeyNotFoundException; the server is told only
        // after the local flag has changed.
        RadioMsgTypeState[type].HasIngnore = yes;
        NetSender.Instance.OnRadioIngnore(type, yes);
    }

    //阅读消息
    public void ReadMessage(int id)
    {
        if (AllRadioMsg.ContainsKey(id))//收到过消息
        {
            // This check makes the server notification go out once per message, so repeated reads
            // change nothing.
            if (!AllRadioMsg[id].HasRead)//还未阅读
            {
                AllRadioMsg[id].HasRead = true;//标记已读

                NetSender.Instance.OnRadioMsgUpdate(id, (int)ServerMessage.REDAD);
                //告知服务器已阅读，服务器回立即赠送道具
            }
        }
    }
}

/// <summary>
/// Config-backed description of one message type; Title and Content are format strings that
/// RadioMessage fills in.
/// </summary>
public class RadioMessageType
{
    public byte Type;
    public string Title;
    public string Content;
    public bool CanIngnore;
    /// <summary>
    /// Runtime mute flag set by IngnoreMessge; HasNew and its variants skip messages whose type has
    /// it set.
    /// </summary>
    public bool HasIngnore;
    public byte SHowFrame;
}

//接受到单条消息
public class RadioMessage
{
    public int ID;
    public RadioMessageType Type;
    public long BirthTime;
    public bool HasRead;

    public string Tilte;//主要是为了自定义消息，其他消息全部使用配表的
    public string Des;//主要是为了自定义消息，其他消息全部使用配表的

    public int[] Params;//点击的类型。包含点击的地点，或者某个配表ID之类的东西

    //标题，$代表替换字符
    public string Tite
    {
        get
        {
            // Substitution uses string.Format, so the configured title needs a {0} slot. The
            // mercenary ID comes from a different Params index per type: index 2 for MERCENARY, 1
            // for the two training types, and 0 for TRAIN_STATUS and HIRAL_SHOW. An ID with no
            // config entry fills {0} with an empty string, and a Params array shorter than the
            // index throws.
            switch (Type.Type)
            {
                case (int)RADIOTYPE.MERCENARY:
                    {
                        string valueMerc = string.Empty;
                        MercenaryConfig.MercenaryObject configValue = Globals.MDataTableManager.GetConfig<MercenaryConfig>().GetConfigElementByID(Params[2]);
                        if (configValue != null)
                        {
                            valueMerc += configValue.Name;
                        }
                        return string.Format(Type.Title, valueMerc);
                    }
                case (int)RADIOTYPE.TRAIN_TEACH:
                case (int)RADIOTYPE.TRAIN_FINISHED:
                    {
                        string valueMerc = string.Empty;
                        MercenaryConfig.MercenaryObject configValue = Globals.MDataTableManager.GetConfig<MercenaryConfig>().GetConfigElementByID(Params[1]);
                        if (configValue != null)
                        {
                            valueMerc += configValue.Name;
                        }
                        return string.Format(Type.Title, valueMerc);
                    }
                case (int)RADIOTYPE.TRAIN_STATUS:
                case (int)RADIOTYPE.HIRAL_SHOW:
                    {
                        string valueMerc = string.Empty;
                        MercenaryConfig.MercenaryObject configValue = Globals.MDataTableManager.GetConfig<MercenaryConfig>().GetConfigElementByID(Params[0]);
                        if (configValue != null)
                        {
                            valueMerc += configValue.Name;
                        }
                        return string.Format(Type.Title, valueMerc);
                    }
                case (int)RADIOTYPE.CUSTOMEIZE:
                    // Custom messages skip the config title and return the Tilte field as
                    // received.
                    return Tilte;
            }

            // Every other type returns the configured title unformatted.
            return Type.Title;
        }
    }

    //body，$代表替换字符
    public string Content
    {
        get
        {
            switch (Type.Type)
            {
                case (int)RADIOTYPE.MERCENARY:
                    {
                        // Params[1] is the area ID, and Params[0] goes through
                        // HelpUtil.FormatTimeText2 to fill {1}.
                        string area = Globals.MDataTableManager.GetConfig<MapAreaConfig>().GetConfigElementByID(Params[1]).Name;
                        return string.Format(Type.Content, area, HelpUtil.FormatTimeText2(Params[0]));
                    }
                case (int)RADIOTYPE.HIRAL_SHOW:
                    {
                        // Here Params[1] is a collection ID, while Tite reads the mercenary from
                        // Params[0].
                        string value = Globals.MDataTableManager.GetConfig<CollectionConfig>().GetConfigElementByID(Params[1]).Name;
                        return string.Format(Type.Content, value);
                    }
                case (int)RADIOTYPE.CUSTOMEIZE:
                    return Des;
                case (int)RADIOTYPE.TRAIN_TEACH:
                case (int)RADIOTYPE.MAP_OCCUPY:
                case (int)RADIOTYPE.TRAIN_FINISHED:
                    {
                        // For these three types Params[0] is the area ID.
                        string area = Globals.MDataTableManager.GetConfig<MapAreaConfig>().GetConfigElementByID(Params[0]).Name;
                        return string.Format(Type.Content, area);
                    }
                case (int)RADIOTYPE.QUEST_GET:
                    // Raw integers are inserted, so Params {3, 5} give {0}=3 and {1}=5.
                    return string.Format(Type.Content, Params[0], Params[1]);
                case (int)RADIOTYPE.JIT_GET:
                    return string.Format(Type.Content, Params[0]);
                case (int)RADIOTYPE.POSPHORUS:
                    return string.Format(Type.Content, Params[0]);
            }


            // Types not listed return the configured body unformatted.
            return Type.Content;
        }
    }

    //点击消息通知之后要定位到的由于自定义信息不带跳转地址，跳转值都在后台读配置，所以自定义类型的获取到值为null
    public object Pos
    {
        get
        {
            // Callers get a boxed int for MERCENARY, MAP_OCCUPY and the two training types, a
            // Vector2 for the three map types, or null, so they must check the runtime type.
            // Example: MAP_RESOURCE with Params {12, 34} yields Vector2(12, 34).
            switch (Type.Type)
            {
                case (int)RADIOTYPE.MERCENARY:
                    return Params[1];//定位到地点
                case (int)RADIOTYPE.MAP_ZOMBIE:
                case (int)RADIOTYPE.MAP_RESOURCE:
                case (int)RADIOTYPE.MAP_SUPPLY:
                    return new Vector2(Params[0], Params[1]);//定位到屏幕
                case (int)RADIOTYPE.MAP_OCCUPY://定位到地点
                case (int)RADIOTYPE.TRAIN_FINISHED:
                case (int)RADIOTYPE.TRAIN_TEACH:
                    return Params[0];
                case (int)RADIOTYPE.TRAIN_STATUS:
                case (int)RADIOTYPE.HIRAL_SHOW:
                    return null;
            }


            // Types not listed, custom messages included, have no target.
            return null;
        }
    }
}
