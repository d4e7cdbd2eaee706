// Stand-in for the game's own web server (not part of this repo): a plain stand-in. An HttpListener
// on http://127.0.0.1:PORT/ answering the client's commands (POST, form field "msg" = JSON object of
// string fields) with {"PINDEX":n,"Result":0,"CODE":0,"Data":{...}}, from state kept in memory.
// The paths are <base>/core/<Group>/<Command>; SCLogin/SCLoginServerInfo hands out <base>core/ as
// server_url. Usable in-process: Start(port), Stop(), and the public state and flags below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace StandInServer
{
    /// <summary>A command refused with an error code of SCERRORSTRING (reply Result 1).</summary>
    public class Refusal : Exception
    {
        public int nCode;
        public Refusal(int nErrorCode) : base("error code " + nErrorCode) { nCode = nErrorCode; }
    }

    public partial class GameServer
    {
        // Error codes (rows of SCERRORSTRING).
        public const int CODE_SESSION = 1001;
        public const int CODE_GOLD = 1002;
        public const int CODE_GEM = 1003;
        public const int CODE_STAMINA = 1004;
        public const int CODE_NOT_FOUND = 1005;
        public const int CODE_NICKNAME = 1006;
        public const int CODE_NOT_YET = 1007;
        public const int CODE_COUPON = 1008;
        public const int CODE_ALREADY = 1009;
        public const int CODE_LEVEL = 1010;
        public const int CODE_RECEIPT = 1011;
        public const int CODE_BAD_REQUEST = 1012;

        private class Command
        {
            public int nPIndex;
            public bool bNeedSession;
            public Func<UserState, Dictionary<string, string>, object> fnHandle;
        }

        private readonly Dictionary<string, Command> m_dicCommands = new Dictionary<string, Command>();
        private readonly Dictionary<string, UserState> m_dicSessions = new Dictionary<string, UserState>();
        private readonly object m_xLock = new object();
        private HttpListener m_xListener;
        private Thread m_xThread;
        private readonly List<HttpListenerContext> m_listUnanswered = new List<HttpListenerContext>();
        private int m_nNextUserIndex = 1000001;

        /// <summary>The spec tables the server reads (ids, prices, rewards).</summary>
        public SpecTables Specs { get; }
        /// <summary>Accounts by "login_type:user_id". Lock SyncRoot while the server runs.</summary>
        public Dictionary<string, UserState> Users { get; } = new Dictionary<string, UserState>();
        /// <summary>The last client error logs (SCCommon/SCInsertClientErrorLog), oldest first.</summary>
        public List<string> ErrorLogs { get; } = new List<string>();
        public object SyncRoot { get { return m_xLock; } }
        /// <summary>http://127.0.0.1:PORT/ once started: the client's start URL is this without the slash.</summary>
        public string BaseUrl { get; private set; }

        /// <summary>SCLoginServerInfo state: 0 patch and login, 1 notice popup, 2 fixed update popup.</summary>
        public int ServerState;
        public string NoticeTitle = "Notice";
        public string NoticeValue = "The server is under maintenance. Please try again later.";
        /// <summary>event_flag of the server info: 1 shows the coupon button and accepts coupons.</summary>
        public int EventFlag = 1;
        /// <summary>SCRenewalData says a new season started.</summary>
        public bool NewSeason;
        /// <summary>Accounts that have not claimed it get a last-season reward for this rank.</summary>
        public bool PendingReward;
        public int PendingRewardRank = 1;
        /// <summary>SCRenewalData's shop_list carries the daily offer (the lobby's event shop popup).</summary>
        public bool DailyShop;
        /// <summary>Level of new accounts (3 is the level of the review prompt).</summary>
        public int NewUserLevel = 1;
        /// <summary>Seconds added to the clock, to move ticks without waiting.</summary>
        public int TimeOffset;
        /// <summary>Unix seconds at which the current season ends.</summary>
        public int SeasonEndTick;
        /// <summary>When set, the fault commands are answered with this body instead (the client's error paths).</summary>
        public string BadReply;
        /// <summary>When set, the fault commands get no answer until the server stops.</summary>
        public bool NoReply;
        /// <summary>The command ("SCRank/SCGetRank") BadReply and NoReply apply to; null for every command but the error log.</summary>
        public string FaultCommand;
        /// <summary>The rival's score in each round of the next matches, in tenths (SCEnterGame's game_record); 0 lets the client roll it.</summary>
        public int[] RivalScores = new int[5];

        public GameServer(string strDataFolder = null)
        {
            Specs = new SpecTables(strDataFolder ?? SpecTables.FindFolder());
            SeasonEndTick = Now + 7 * 24 * 3600;
            RegisterCommands();
        }

        public int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + TimeOffset; } }

        public void Start(int nPort)
        {
            BaseUrl = string.Format("http://127.0.0.1:{0}/", nPort);
            m_xListener = new HttpListener();
            m_xListener.Prefixes.Add(BaseUrl);
            m_xListener.Start();
            m_xThread = new Thread(Listen) { IsBackground = true, Name = "GameServer" };
            m_xThread.Start();
        }

        public void Stop()
        {
            if (m_xListener == null)
                return;
            lock (m_xLock)
                foreach (HttpListenerContext xContext in m_listUnanswered)
                    xContext.Response.Abort();
            // Close alone: a Close after Stop registers the port's endpoint again and can throw.
            m_xListener.Close();
            m_xThread.Join();
            m_xListener = null;
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext xContext;
                try { xContext = m_xListener.GetContext(); }
                catch (Exception) { return; }
                try { Serve(xContext); }
                catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); }
            }
        }

        private void Serve(HttpListenerContext xContext)
        {
            string strBody;
            using (var xReader = new StreamReader(xContext.Request.InputStream, Encoding.UTF8))
                strBody = xReader.ReadToEnd();
            int nStatus;
            string strReply;
            lock (m_xLock)
            {
                if (NoReply && Faulted(xContext.Request.Url.AbsolutePath))
                {
                    m_listUnanswered.Add(xContext);
                    return;
                }
                strReply = Handle(xContext.Request.Url.AbsolutePath, ReadMessage(strBody), out nStatus);
            }
            byte[] arrBytes = Encoding.UTF8.GetBytes(strReply);
            xContext.Response.StatusCode = nStatus;
            xContext.Response.ContentType = "application/json; charset=utf-8";
            xContext.Response.ContentLength64 = arrBytes.Length;
            xContext.Response.OutputStream.Write(arrBytes, 0, arrBytes.Length);
            xContext.Response.Close();
        }

        /// <summary>The fields of the form field "msg" (a JSON object of strings); empty when absent.</summary>
        public static Dictionary<string, string> ReadMessage(string strFormBody)
        {
            foreach (string strPair in strFormBody.Split('&'))
            {
                int nEqual = strPair.IndexOf('=');
                if (nEqual < 0 || Unescape(strPair.Substring(0, nEqual)) != "msg")
                    continue;
                try
                {
                    return JsonConvert.DeserializeObject<Dictionary<string, string>>(Unescape(strPair.Substring(nEqual + 1)))
                        ?? new Dictionary<string, string>();
                }
                catch (JsonException) { break; }
            }
            return new Dictionary<string, string>();
        }

        private bool Faulted(string strPath)
        {
            return !strPath.EndsWith("/SCInsertClientErrorLog") && (FaultCommand == null || strPath.EndsWith("/" + FaultCommand));
        }

        private static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        /// <summary>
        /// Runs one command: the path's last two segments name it ("SCLogin/SCLoginToServer"). Gives
        /// the reply body and its HTTP status (404 for an unknown command).
        /// </summary>
        public string Handle(string strPath, Dictionary<string, string> dicMsg, out int nStatus)
        {
            nStatus = 200;
            string[] arrParts = strPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string strName = arrParts.Length >= 2 ? arrParts[arrParts.Length - 2] + "/" + arrParts[arrParts.Length - 1] : strPath;
            if (strName == "SCCommon/SCInsertClientErrorLog")
            {
                ErrorLogs.Add(Str(dicMsg, "user_index") + ": " + Str(dicMsg, "log_message"));
                if (ErrorLogs.Count > 50)
                    ErrorLogs.RemoveAt(0);
                return string.Empty;
            }
            if (BadReply != null && Faulted(strPath))
                return BadReply;
            Command xCommand;
            if (!m_dicCommands.TryGetValue(strName, out xCommand))
            {
                nStatus = 404;
                return "Not Found";
            }
            try
            {
                UserState xUser = null;
                if (xCommand.bNeedSession && !m_dicSessions.TryGetValue(Str(dicMsg, "session_id"), out xUser))
                    throw new Refusal(CODE_SESSION);
                object xData = xCommand.fnHandle(xUser, dicMsg) ?? new object();
                return JsonConvert.SerializeObject(new { PINDEX = xCommand.nPIndex, Result = 0, CODE = 0, Data = xData });
            }
            catch (Refusal e)
            {
                return JsonConvert.SerializeObject(new { PINDEX = xCommand.nPIndex, Result = 1, CODE = e.nCode, Data = new object() });
            }
        }

        private void Add(string strName, int nPIndex, Func<UserState, Dictionary<string, string>, object> fnHandle, bool bNeedSession = true)
        {
            m_dicCommands[strName] = new Command { nPIndex = nPIndex, bNeedSession = bNeedSession, fnHandle = fnHandle };
        }

        // ---- request fields ----

        private static string Str(Dictionary<string, string> dicMsg, string strKey)
        {
            string strValue;
            return dicMsg.TryGetValue(strKey, out strValue) && strValue != null ? strValue : string.Empty;
        }

        private static int Int(Dictionary<string, string> dicMsg, string strKey)
        {
            int nValue;
            if (!int.TryParse(Str(dicMsg, strKey), out nValue))
                throw new Refusal(CODE_BAD_REQUEST);
            return nValue;
        }

        private string TimeText()
        {
            return DateTime.UtcNow.AddSeconds(TimeOffset).ToString("yyyy-MM-dd HH:mm:ss");
        }

        private string[] SpecRow(string strTable, int nID)
        {
            string[] arrRow = Specs.Row(strTable, nID);
            if (arrRow == null)
                throw new Refusal(CODE_NOT_FOUND);
            return arrRow;
        }

        // ---- accounts ----

        private UserState CreateUser(int nLoginType, string strUserID, string strDevice)
        {
            string[] arrDefault = Specs.Rows("SCDEFAULTUSER").First();
            string[] arrLevel = Specs.Row("SCUSERLEVEL", 100100000 + NewUserLevel) ?? Specs.Rows("SCUSERLEVEL").First();
            var xUser = new UserState();
            UserData d = xUser.Data;
            d.user_index = m_nNextUserIndex++;
            d.user_id = strUserID;
            d.device = strDevice;
            d.login_type = nLoginType;
            d.user_level = SpecTables.I(arrLevel, 1);
            d.user_exp = SpecTables.I(arrLevel, 2);
            d.equip_weapon = SpecTables.I(arrDefault, 1);
            d.user_gold = SpecTables.I(arrDefault, 2);
            d.user_diamond = SpecTables.I(arrDefault, 3);
            d.equip_photo_title = SpecTables.I(arrDefault, 4);
            d.stage_stamina = StaminaMax();
            d.register_time = TimeText();
            xUser.Record.user_index = d.user_index;
            ItemData xWeapon = NewWeapon(d.user_index, d.equip_weapon);
            xWeapon.item_equip_flag = 1;
            xUser.Items.Add(xWeapon);
            xUser.Items.Add(new ItemData { user_index = d.user_index, item_master_id = d.equip_photo_title, item_master_type = Catalog.GOODS_TITLE, item_equip_flag = 1 });
            AddMessage(xUser, 0, "Range Master", d.equip_photo_title, Catalog.GOODS_GOLD, MoneyIndex(Catalog.GOODS_GOLD), 1000);
            AddMessage(xUser, 0, "Range Master", d.equip_photo_title, Catalog.GOODS_GEM, MoneyIndex(Catalog.GOODS_GEM), 10);
            int nFriend = 0;
            foreach (string[] arrNpc in Specs.Rows("SCBATTLENPC").Take(5))
            {
                nFriend++;
                xUser.Friends.Add(new GiftUser
                {
                    friend_list_index = nFriend, friend_user_index = SpecTables.I(arrNpc, 0), friend_nickname = arrNpc[1],
                    friend_portrait = TitleOfPhoto(arrNpc[4]), friend_flag = 1, user_value = 1,
                });
            }
            Users[nLoginType + ":" + strUserID] = xUser;
            return xUser;
        }

        private void AddMessage(UserState xUser, int nSenderIndex, string strSender, int nPortrait, int nGoodsType, int nGoodsIndex, int nCount)
        {
            xUser.Messages.Add(new UserMessage
            {
                message_index = xUser.NextMessageIndex++, user_index = xUser.Data.user_index, send_user_index = nSenderIndex,
                send_user_nickname = strSender, send_user_portrait = nPortrait, goods_type = nGoodsType, goods_index = nGoodsIndex,
                goods_count = nCount, delete_tick = Now + 7 * 24 * 3600, register_date = TimeText(),
            });
        }

        /// <summary>The title id whose sprite an NPC photo name uses (sc_common_title_N -> 200900000 + N).</summary>
        private static int TitleOfPhoto(string strPhoto)
        {
            int nNumber;
            return int.TryParse(strPhoto.Substring(strPhoto.LastIndexOf('_') + 1), out nNumber) ? 200900000 + nNumber : 200900001;
        }

        private ItemData NewWeapon(int nUserIndex, int nWeaponID)
        {
            string[] w = SpecRow("SCWEAPONITEM", nWeaponID);
            return new ItemData
            {
                user_index = nUserIndex, item_master_id = nWeaponID, item_master_type = Catalog.GOODS_WEAPON,
                item_durability = SpecTables.I(w, 21), item_durability_max = SpecTables.I(w, 21),
                item_aim_time = SpecTables.F(w, 9), item_stability = SpecTables.F(w, 12), item_moa = SpecTables.F(w, 15),
                item_aiming_distance = SpecTables.F(w, 18),
            };
        }

        /// <summary>goods_index of the money item of a goods type (2 gold, 3 diamond).</summary>
        private int MoneyIndex(int nGoodsType)
        {
            return SpecTables.I(Specs.Rows("SCMONEYITEM").First(r => SpecTables.I(r, 1) == nGoodsType), 0);
        }

        // ---- goods ----

        /// <summary>Takes a price (2 gold, 3 diamond; anything else is free) or refuses.</summary>
        private GoodsData Pay(UserState xUser, int nType, int nAmount)
        {
            if (nType == Catalog.GOODS_GOLD)
            {
                if (xUser.Data.user_gold < nAmount)
                    throw new Refusal(CODE_GOLD);
                xUser.Data.user_gold -= nAmount;
            }
            else if (nType == Catalog.GOODS_GEM)
            {
                if (xUser.Data.user_diamond < nAmount)
                    throw new Refusal(CODE_GEM);
                xUser.Data.user_diamond -= nAmount;
            }
            else
            {
                return null;
            }
            return new GoodsData { goods_type = nType, goods_index = MoneyIndex(nType), goods_count = nAmount };
        }

        /// <summary>
        /// Adds goods to the account: gold, diamonds, a weapon (an owned one gets its stability
        /// raised instead), a title, or a package's contents. Gives the goods as created; changed
        /// items are added to listItems.
        /// </summary>
        private List<GoodsData> Give(UserState xUser, int nType, int nIndex, int nCount, List<ItemData> listItems)
        {
            var listGoods = new List<GoodsData>();
            var xGoods = new GoodsData { goods_type = nType, goods_index = nIndex, goods_count = nCount };
            if (nType == Catalog.GOODS_GOLD)
            {
                xUser.Data.user_gold += nCount;
            }
            else if (nType == Catalog.GOODS_GEM)
            {
                xUser.Data.user_diamond += nCount;
            }
            else if (nType == Catalog.GOODS_WEAPON)
            {
                ItemData xItem = xUser.FindItem(nIndex);
                if (xItem == null)
                {
                    xItem = NewWeapon(xUser.Data.user_index, nIndex);
                    xUser.Items.Add(xItem);
                }
                else
                {
                    string[] w = SpecRow("SCWEAPONITEM", nIndex);
                    xItem.item_stability = Math.Min(SpecTables.F(w, 13), xItem.item_stability + SpecTables.F(w, 14));
                    xGoods.goods_extra_data = "item_stability";
                }
                listItems.Add(xItem);
            }
            else if (nType == Catalog.GOODS_TITLE)
            {
                ItemData xItem = xUser.FindItem(nIndex);
                if (xItem == null)
                {
                    xItem = new ItemData { user_index = xUser.Data.user_index, item_master_id = nIndex, item_master_type = Catalog.GOODS_TITLE };
                    xUser.Items.Add(xItem);
                }
                listItems.Add(xItem);
            }
            else if (nType == Catalog.GOODS_PACKAGE)
            {
                string[] p = SpecRow("SCPACKAGE", nIndex);
                for (int i = 0; i < SpecTables.I(p, 3); i++)
                    listGoods.AddRange(Give(xUser, SpecTables.I(p, 4 + i * 3), SpecTables.I(p, 5 + i * 3), SpecTables.I(p, 6 + i * 3), listItems));
                return listGoods;
            }
            listGoods.Add(xGoods);
            return listGoods;
        }

        private List<GoodsData> GiveGold(UserState xUser, int nCount)
        {
            return Give(xUser, Catalog.GOODS_GOLD, MoneyIndex(Catalog.GOODS_GOLD), nCount, new List<ItemData>());
        }

        /// <summary>T_WEB_BUY_GOODS.</summary>
        private static object Goods(UserState xUser, GoodsData xDeleted, List<GoodsData> listCreated, List<ItemData> listItems)
        {
            return new
            {
                delete_goods_data = xDeleted,
                create_goods_data_array = listCreated.ToArray(),
                refresh_server_goods_data = Refresh(xUser, listItems),
            };
        }

        /// <summary>T_WEB_RANK_REWARD (also the reply of share, bonus and ad rewards).</summary>
        private static object RecordGoods(UserState xUser, List<GoodsData> listCreated, List<ItemData> listItems)
        {
            return new
            {
                user_record_data = xUser.Record,
                create_goods_data_array = listCreated.ToArray(),
                refresh_server_goods_data = Refresh(xUser, listItems),
            };
        }

        private static ServerGoods Refresh(UserState xUser, List<ItemData> listItems)
        {
            return new ServerGoods { item_array = (listItems ?? new List<ItemData>()).ToArray(), user_array = xUser.Data };
        }

        private void AddExp(UserState xUser, int nExp)
        {
            xUser.Data.user_exp += nExp;
            foreach (string[] arrLevel in Specs.Rows("SCUSERLEVEL"))
                if (xUser.Data.user_exp >= SpecTables.I(arrLevel, 2))
                    xUser.Data.user_level = Math.Max(xUser.Data.user_level, SpecTables.I(arrLevel, 1));
        }

        // ---- stamina (SCFREECOIN 200700003: nCount = maximum, nAppearCycle = seconds per point) ----

        private int StaminaMax() { return SpecTables.I(SpecRow("SCFREECOIN", 200700003), 5); }
        private int StaminaCycle() { return SpecTables.I(SpecRow("SCFREECOIN", 200700003), 6); }

        /// <summary>Adds the points whose time has come; nGrace seconds early count as come.</summary>
        private void RefillStamina(UserState xUser, int nGrace)
        {
            UserData d = xUser.Data;
            if (d.stage_stamina >= StaminaMax() || d.stage_stamina_tick == 0)
                return;
            int nPoints = (Now + nGrace - d.stage_stamina_tick) / StaminaCycle();
            if (nPoints <= 0)
                return;
            d.stage_stamina = Math.Min(StaminaMax(), d.stage_stamina + nPoints);
            d.stage_stamina_tick = d.stage_stamina >= StaminaMax() ? 0 : d.stage_stamina_tick + nPoints * StaminaCycle();
        }
    }
}
