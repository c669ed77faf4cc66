/*
 * Loads a dialogue script at start-up and turns it into a list of task nodes. Start reads
 * DialogueTalk.json from the data folder with JsonUtility and takes the XML string held in the
 * content of the last data entry. It writes that string to TakeXml.xml under StreamingAssets and
 * loads the file back. It then walks the TakeXml root element: each child whose type attribute is
 * task becomes one TaskNode. The node's fields come from child elements that are also told apart
 * by their type attribute. Each finished node is appended to listOfTaskNodes, and taskNodeCount
 * counts it.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;
using System;
using System.Text;
using System.Xml;
using UnityEngine.UI;

public class ResolutionJson : MonoBehaviour
{

    //读取解析后的文本内容
    [Serializable]
    public class SkillScript
    {
        /// <summary>
        /// One entry in the JSON data array, filled by JsonUtility by field name. Start reads only
        /// content, which must hold the whole XML script as a string.
        /// </summary>
        public string content;
        public string extra;
        public int level;
        public string storyId;
    }

    [Serializable]
    public class ModelJson
    {
        /// <summary>
        /// Data and data are separate fields. The entries Start walks come from data, the array in
        /// the JSON, which the constructor starts as an empty list.
        /// </summary>
        public string Data;
        public List<SkillScript> data;
        public ModelJson()
        {
            data = new List<SkillScript>();
        }
    }

    #region 解析XML的控制代码

    /// <summary>
    /// One dialogue step parsed from a task element. Defaults are index 0, empty strings, nextNode
    /// -1 when no next element was read, and state starting at GalgameGlobal.TASK_STT_NOT_STARTED.
    /// </summary>
    private class TaskNode
    {
        public int index;                    //当前节点
        public string name;                 //人物名字
        public string effect;               //特效
        public string file;                 //文件
        public string text;                 //文字
        public string chrEffect;         //人物特效
        /// <summary>
        /// optionList and nextNodeList grow in the order their text and next elements appear inside
        /// option groups. An option's text and its target node therefore share a position only when
        /// the XML pairs them one to one.
        /// </summary>
        public List<string> optionList = new List<string>();//选项
        public string undefined;      //保留项
        public string talkText;      //对话文本
        public string talkEffect;      //对话特效
        public string bgm;              //背景音乐
        public string item;              //物品
        public List<int> nextNodeList = new List<int>();//下一个节点集
        public int nextNode;                //下一个节点

        public int state;                   //记录节点的状态

        public TaskNode()
        {
            index = 0;
            effect = string.Empty;
            file = string.Empty;
            text = string.Empty;
            undefined = string.Empty;
            chrEffect = string.Empty;
            name = string.Empty;
            talkText = string.Empty;
            talkEffect = string.Empty;
            bgm = string.Empty;
            item = string.Empty;
            state = GalgameGlobal.TASK_STT_NOT_STARTED;
            nextNode = -1;
        }
    }

    private List<TaskNode> listOfTaskNodes = new List<TaskNode>();//定义节点链表

    #endregion

    private string TalkXML;

    public AudioSource[] BGMs;
    private int currFadingOutBGM = -1;//-1,没开始，0,正在淡出0，1,正在淡出1
    private bool isBGMFadingOut;

    /// <summary>
    /// Counts the tasks Start adds, so it matches listOfTaskNodes.Count as long as only Start adds
    /// to the list. A second call to Start appends another copy of every task and keeps counting.
    /// </summary>
    private int taskNodeCount;
    private int currTaskNode;

    private bool isTriggerFirstTask;



    // Use this for initialization
    public void Start()
    {



        //读取Json文本文件
        FileInfo fi = new FileInfo(Application.dataPath + "/DialogueTalk.json");
        // OpenRead throws FileNotFoundException when DialogueTalk.json is missing from
        // Application.dataPath. The file's text is decoded as UTF-8.
        StreamReader reader = new StreamReader(fi.OpenRead(), Encoding.UTF8);
        string fileContext = reader.ReadToEnd();
        reader.Close();
        // JsonUtility accepts only a JSON object at the top level, and that object's data key
        // holds the entry array.
        ModelJson dataJson = JsonUtility.FromJson<ModelJson>(fileContext);


        for (int i = 0; i < dataJson.data.Count; i++)
        {

            // Each pass overwrites TalkXML, so only the content of the last entry is parsed; an
            // empty data list leaves it null, with nothing to parse.
            TalkXML = dataJson.data[i].content;
            
        }
        if (TalkXML == null)
        {
            return;
        }
        //使用XML文档还原宣传存储的字符串
        XmlDocument MissionTalk = new XmlDocument();//实例化XmlDocument类
        // With no resolver, external references such as a DTD inside the string are not fetched
        // while it loads. Malformed XML throws XmlException here and ends Start.
        MissionTalk.XmlResolver = null;
        MissionTalk.LoadXml(TalkXML);//把字符串装载到Xml文档树中

        // The string is written to StreamingAssets and read back from that file below, replacing
        // any TakeXml.xml there on each run. The later steps parse the reloaded copy.
        MissionTalk.Save(Application.streamingAssetsPath + "//TakeXml.xml");


        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(Application.streamingAssetsPath + "/TakeXml.xml");
        #region 解析XML为任务包
        // The root element must be named TakeXml; otherwise SelectSingleNode returns null and the
        // ChildNodes access throws. Both loops cast every child to XmlElement, so a comment or
        // text node among them throws InvalidCastException.
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("TakeXml").ChildNodes;
        foreach (XmlElement xe1 in nodeList)//遍历所有子节点
        {
            // Children with any other type, or with no type attribute, add nothing to the list.
            if (xe1.GetAttribute("type") == "task")
            {
                TaskNode taskNode = new TaskNode();
                foreach (XmlElement xe2 in xe1.ChildNodes)
                {
                    if (xe2.GetAttribute("type") == "index")
                    {

                        // int.Parse throws FormatException for a non-integer index. That ends
                        // Start, but the tasks parsed so far stay in the list.
                        taskNode.index = int.Parse(xe2.InnerText);
                        Debug.Log(taskNode.index);
                    }
                    else if (xe2.GetAttribute("type") == "name")
                    {
                        taskNode.name = xe2.InnerText;
                    }
                    else if (xe2.GetAttribute("type") == "character_pose")
                    {
                        // The media groups other than bgm and item write into the same effect and
                        // file fields, so when a task has several the one appearing last wins.
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xe3.InnerText;
                            }
                            else if (xe3.GetAttribute("type") == "file")
                            {
                                taskNode.file = xe3.InnerText;

                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "character_face")
                    {
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xe3.InnerText;
                            }
                            else if (xe3.GetAttribute("type") == "file")
                            {
                                taskNode.file = xe3.InnerText;
                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "character_extra")
                    {
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xe3.InnerText;
                            }
                            else if (xe3.GetAttribute("type") == "file")
                            {
                                taskNode.file = xe3.InnerText;
                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "vol")
                    {
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "file")
                            {
                                taskNode.file = xe3.InnerText;
                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "bgm")
                    {
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "file")
                            {
                                taskNode.bgm = xe3.InnerText;
                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "CG")
                    {
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xe3.InnerText;
                            }
                            else if (xe3.GetAttribute("type") == "file")
                            {
                                taskNode.file = xe3.InnerText;
                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "background")
                    {
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "file")
                            {
                                taskNode.file = xe3.InnerText;
                            }
                            else if (xe3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xe3.InnerText;
                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "item")
                    {
                        // An item group keeps its file in item, but its effect still goes to the
                        // shared effect field.
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "file")
                            {
                                taskNode.item = xe3.InnerText;
                            }
                            else if (xe3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xe3.InnerText;
                            }
                        }
                    }

                    else if (xe2.GetAttribute("type") == "talk")
                    {
                        // Talk text goes to talkText, while a talk effect shares the effect field
                        // with the media groups.
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "text")
                            {
                                taskNode.talkText = xe3.InnerText;
                            }
                            else if (xe3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xe3.InnerText;
                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "undefined")
                    {
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            if (xe3.GetAttribute("type") == "undefined")
                            {
                                taskNode.undefined = xe3.InnerText;
                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "option")
                    {
                        foreach (XmlElement xe3 in xe2.ChildNodes)
                        {
                            // An option group's undefined overwrites any value from an earlier
                            // undefined group.
                            if (xe3.GetAttribute("type") == "undefined")
                            {
                                taskNode.undefined = xe3.InnerText;
                            }
                            else if (xe3.GetAttribute("type") == "text")
                            {
                                taskNode.optionList.Add(xe3.InnerText);
                            }
                            else if (xe3.GetAttribute("type") == "next")
                            {
                                // int.Parse throws on a non-integer target here as well.
                                taskNode.nextNodeList.Add(int.Parse(xe3.InnerText));
                            }
                        }
                    }
                    else if (xe2.GetAttribute("type") == "next")
                    {
                        // A top-level next element sets the single nextNode; a task without one
                        // keeps -1.
                        taskNode.nextNode = int.Parse(xe2.InnerText);
                    }
                }
                if (listOfTaskNodes.Count <= 0)
                {
                    listOfTaskNodes = new List<TaskNode>();
                }//若链表里没有任务节点，则创建任务节点链表
                listOfTaskNodes.Add(taskNode);//把任务节点加载到链表中
                taskNodeCount++;
            }
            // Runs for every child of the root, task or not, so the flag ends true whenever the
            // root has at least one element child.
            isTriggerFirstTask = true;
        }
        #endregion


    }
}
