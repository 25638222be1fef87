/*
 * Holds one row of the stages table: Init converts columns 1 to 16 into fields, splitting
 * positions and goal lists on '~'. Three raw strings are parsed into dictionaries on first access
 * and cached. Dynamic entries are 'key:a,b' groups separated by '~', coin entries 'key*count'
 * groups separated by '~', and fade entries comma-separated keys with an optional '*value'. An
 * empty string or "0" yields an empty dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CSV
{
    public class CSVStages : CSVData<CSVStages>
    {
        public static readonly string fileName = "stages";

        private Dictionary<int, List<string>> m_DynamicList;
        private Dictionary<int, int> m_CoinList;
        private Dictionary<int, int> m_FuniFade;

        public string sName { get; protected set; }

        public int iLength { get; protected set; }

        public Vector3 vStartPos { get; protected set; }

        public string sCharacterList { get; protected set; }

        public string sEnemyList { get; protected set; }

        public string sDynamic { get; protected set; }

        public string sCoin { get; protected set; }

        public string sFuniFade { get; protected set; }

        public Vector3 vCameraPos { get; protected set; }

        public List<int> goalEasy { get; protected set; }

        public List<int> goalMedium { get; protected set; }

        public List<int> goalHard { get; protected set; }

        public uint iTutorialID { get; protected set; }

        public int iStageNum { get; protected set; }

        public string sTopColor { get; protected set; }

        public string sBotomColor { get; protected set; }

        /// <summary>
        /// Built on first read and cached, so it reflects sDynamic as it was at that moment.
        /// </summary>
        public Dictionary<int, List<string>> dynamicList
        {
            get
            {
                if (m_DynamicList == null)
                {
                    m_DynamicList = new Dictionary<int, List<string>>();
                    // "0" marks a stage with no dynamic entries.
                    if (!string.IsNullOrEmpty(sDynamic) && sDynamic != "0")
                    {
                        // Quotes are stripped first; e.g. "1:a,b~3:c" becomes {1: [a, b], 3: [c]}.
                        string[] infos = sDynamic.Replace("\"", string.Empty).Split('~');
                        for (int i = 0; i < infos.Length; i++)
                        {
                            var info = infos[i];
                            if (string.IsNullOrEmpty(info))
                            {
                                continue;
                            }
                            // An entry without ':' or with a non-numeric key throws here.
                            string[] sub = info.Split(':');
                            int index = int.Parse(sub[0]);
                            // A repeated key replaces the earlier list rather than adding to it.
                            m_DynamicList[index] = new List<string>();
                            string[] funis = sub[1].Split(',');
                            m_DynamicList[index].AddRange(funis);
                        }
                    }
                }
                return m_DynamicList;
            }
        }

        public Dictionary<int, int> coinList
        {
            get
            {
                if (m_CoinList == null)
                {
                    m_CoinList = new Dictionary<int, int>();
                    if (!string.IsNullOrEmpty(sCoin) && sCoin != "0")
                    {
                        string[] items = sCoin.Split('~');
                        for (int i = 0; i < items.Length; i++)
                        {
                            var item = items[i];
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            // e.g. "2*10~5*3" gives {2: 10, 5: 3}; a repeated key keeps the last
                            // count.
                            string[] sub = item.Split('*');
                            int index = int.Parse(sub[0]);
                            m_CoinList[index] = int.Parse(sub[1]);
                        }
                    }
                }
                return m_CoinList;
            }
        }

        public Dictionary<int, int> FuniFadeList
        {
            get
            {
                if (m_FuniFade == null)
                {
                    m_FuniFade = new Dictionary<int, int>();
                    if (!string.IsNullOrEmpty(sFuniFade) && sFuniFade != "0")
                    {
                        // Quotes are stripped before splitting, so a quoted column such as "1,3*2"
                        // parses the same as an unquoted one.
                        string[] values = sFuniFade.Replace("\"", string.Empty).Split(',');
                        for (int i = 0; i < values.Length; i++)
                        {
                            var value = values[i];
                            if (string.IsNullOrEmpty(value))
                            {
                                continue;
                            }
                            // e.g. "4*2,7" maps 4 to 2 and 7 to -1, the value used when no '*'
                            // part is given.
                            if (value.Contains("*"))
                            {
                                string[] item = value.Split('*');
                                int index = int.Parse(item[0]);
                                m_FuniFade[index] = int.Parse(item[1]);
                            }
                            else
                            {
                                m_FuniFade[int.Parse(value)] = -1;
                            }
                        }
                    }
                }
                return m_FuniFade;
            }
        }

        public override void Init(string[] s)
        {
            base.Init(s);

            // Fields start at column 1.
            sName           = CSVHelper.GetString(data[1]);
            iLength         = CSVHelper.GetInt32(data[2]);
            // Start and camera positions are single columns with '~' between their components.
            vStartPos       = CSVHelper.TransToVector3(data[3], '~');
            sCharacterList  = CSVHelper.GetString(data[4]);
            sEnemyList      = CSVHelper.GetString(data[5]);
            sDynamic        = CSVHelper.GetString(data[6]);
            sCoin           = CSVHelper.GetString(data[7]);
            sFuniFade       = CSVHelper.GetString(data[8]);
            vCameraPos      = CSVHelper.TransToVector3(data[9], '~');
            // Each goal list is its column split on '~' into integers.
            goalEasy        = CSVHelper.TransStrToIntList(data[10], '~');
            goalMedium      = CSVHelper.TransStrToIntList(data[11], '~');
            goalHard        = CSVHelper.TransStrToIntList(data[12], '~');
            iTutorialID     = CSVHelper.GetUInt32(data[13]);
            iStageNum       = CSVHelper.GetInt32(data[14]);
            sTopColor       = CSVHelper.GetString(data[15]);
            sBotomColor     = CSVHelper.GetString(data[16]);
        }
    }
}
