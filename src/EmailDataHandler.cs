/*
 * Keeps the mailbox in two forms: MailList, the mails last received from the server, and the
 * "email" user table, which keeps one record per mailId, mainly to remember the local isNew flag.
 * CheckMailData reconciles the two after each change. It drops stored records missing from
 * MailList, copies stored isNew onto matching list entries, stores mails not seen before and sorts
 * the list. Check, claim and delete requests reply to handlers that update MailList and item data,
 * set GetMailListTime and post the notifications declared above.
 */
using System.Collections.Generic;

/// <summary>
/// 邮件通知
/// </summary>
public class EmailDataNotification
{
    public const string EmailDataReloadNotification = "EmailDataReloadNotification";
    public const string EmailDataGetMailRewardNotification = "EmailDataGetMailRewardNotification";
    public const string EmailDataDelNotification = "EmailDataDelNotification";
}

/// <summary>
/// 邮箱数据处理
/// </summary>
public class EmailDataHandler : DataHandler<EmailDataHandler, Dictionary<string, object>>
{
    /// <summary>
    /// 邮箱WebSocket模块名
    /// </summary>
    public const string WebSocketModuleMail = "mail";

    /// <summary>
    /// 获取mail的时间戳
    /// </summary>
    public int GetMailListTime;

    /// <summary>
    /// 服务器提供的mail列表
    /// </summary>
    public List<object> MailList;

    public EmailDataHandler()
    {
        _tableName = "email";

        MailList = new List<object>();
    }

    protected override void OnLoadUserData()
    {
        MailList.Clear();

        // At load, MailList is rebuilt from the stored records, so it shows the last saved mailbox
        // until the server replies.
        foreach (KeyValuePair<string, object> item in _userData)
        {
            MailList.Add(item.Value.toDictionary());
        }
    }

    /// <summary>
    /// 检测是否有新邮件
    /// </summary>
    /// <returns></returns>
    public bool CheckHadNewMail()
    {
        // Returns true at the first mail flagged isNew; an empty list gives false.
        for (int i = 0; i < MailList.Count; i++)
        {
            Dictionary<string, object> mailDic = ListConvert.dictionaryValue<object>(MailList, i);

            bool isNew = DictionaryConvert.boolValue(mailDic, "isNew", false);

            if (isNew)
            {
                return isNew;
            }
        }
        return false;
    }

    public void UpdateMailStatus(string mailId)
    {
        Dictionary<string, object> userDic = GetUserMailData(mailId);
        // An unknown id skips the store, but reconciliation and the reload notification still run.
        if (userDic != null)
        {
            userDic["isNew"] = false;
            this.SetUserData(mailId, userDic, true);
        }
        CheckMailData();
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post(EmailDataNotification.EmailDataReloadNotification);
    }

    public Dictionary<string, object> GetUserMailData(string mailId)
    {
        return DictionaryConvert.dictionaryValue(this._userData, mailId);
    }

    public void AddNewMailData(Dictionary<string, object> data)
    {
        foreach (KeyValuePair<string, object> item in data)
        {
            Dictionary<string, object> dic = item.Value.toDictionary();
            MailList.Add(dic);
        }

        this.AddMailData(data);
        this.CheckMailData();
        // The next fetch time is set 30 past the current NTP time.
        this.GetMailListTime = NTPManger.Instance.time + 30;
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post(EmailDataNotification.EmailDataReloadNotification);
    }

    private void AddMailData(Dictionary<string, object> data)
    {
        foreach (KeyValuePair<string, object> item in data)
        {
            Dictionary<string, object> dic = item.Value.toDictionary();
            string mailId = DictionaryConvert.stringValue(dic, "mailId");
            Dictionary<string, object> userDic = GetUserMailData(mailId);
            // Existing records are left as they are, so a stored isNew of false is not reset by
            // incoming data.
            if (userDic == null)
            {
                SetUserData(mailId, dic, true);
            }
        }
    }

    private void CheckMailData()
    {
        // An empty MailList wipes every stored record.
        if (MailList.Count == 0)
        {
            CleanUserData();
        }
        else
        {
            List<string> removedMailIds = new List<string>();
            foreach (KeyValuePair<string, object> item in _userData)
            {
                Dictionary<string, object> userDic = item.Value.toDictionary();
                string storedMailId = DictionaryConvert.stringValue(userDic, "mailId");
                bool userIsNew = DictionaryConvert.boolValue(userDic, "isNew");
                bool localMailHas = false;
                // Matching is by mailId. The stored isNew is copied onto the server entry, so read
                // state survives a refresh.
                foreach (Dictionary<string, object> serverDic in MailList)
                {
                    string mailId = DictionaryConvert.stringValue(serverDic, "mailId");
                    if (mailId.Equals(storedMailId))
                    {
                        localMailHas = true;
                        serverDic["isNew"] = userIsNew;
                        break;
                    }
                }
                if (localMailHas == false)
                {
                    removedMailIds.Add(storedMailId);
                }
            }

            // Deletions wait for a second loop because removing from _userData while enumerating
            // it would break the enumeration.
            foreach (string mailId in removedMailIds)
            {
                DelUserData(mailId);
            }

            foreach (Dictionary<string, object> serverDic in MailList)
            {
                // Each list entry is wrapped in a one-entry dictionary for AddMailData, which
                // stores it under the entry's own mailId and ignores this outer key.
                int mailId = DictionaryConvert.intValue(serverDic, "mailId");

                Dictionary<string, object> cDic = new Dictionary<string, object>() { { ObjectConvert.toString(mailId), serverDic } };
                this.AddMailData(cDic);
            }
            SortMailList();
        }
    }

    public void DelMailList(string mailId)
    {
        for (int i = 0; i < MailList.Count; i++)
        {
            Dictionary<string, object> item = ListConvert.dictionaryValue<object>(MailList, i);

            string itemMailId = DictionaryConvert.stringValue(item, "mailId");

            if (itemMailId.Equals(mailId))
            {
                // Decrementing i makes the next pass look at the item that moved into the removed
                // slot, so adjacent matches are all removed.
                MailList.RemoveAt(i);
                i--;
            }
        }
        CheckMailData();
    }

    private void SortMailList()
    {
        // Mails with rewards or isNew rank first, and within a rank newer time comes first. When
        // both have rewards, both ranks drop to 0 and only time decides. A new mail without
        // rewards against a mail with rewards is a tie on rank, so time decides; a mail with
        // rewards beats an old mail without them.
        MailList.Sort((x, y) =>
        {
            // 奖励信息
            var xRewards = (x.toDictionary()).listValue("rewards");

            var yRewards = (y.toDictionary()).listValue("rewards");

            // 时间
            int xTime = (x.toDictionary()).intValue("time");

            int yTime = (y.toDictionary()).intValue("time");

            int xIsNew = (x.toDictionary()).boolValue("isNew") ? 1 : 0;
            if (xRewards.Count > 0)
            {
                xIsNew = 1;
            }

            int yIsNew = (y.toDictionary()).boolValue("isNew") ? 1 : 0;
            if (yRewards.Count > 0)
            {
                yIsNew = 1;
            }

            if (xRewards.Count > 0 && yRewards.Count > 0)
            {
                xIsNew = 0;
                yIsNew = 0;
            }

            if (xIsNew > yIsNew)
            {
                return -1;
            }
            if (xIsNew < yIsNew)
            {
                return 1;
            }
            if (xTime > yTime)
            {
                return -1;
            }
            if (xTime < yTime)
            {
                return 1;
            }
            return 0;
        });
    }
    public void WebCheckMailBox(bool ChrysanthemumTurn = true)
    {
        MiviZo.WebSocketRequest request = new MiviZo.WebSocketRequest(WebSocketModuleMail, "checkMailBox", WebHandlerCheckMailBox);
        // The activity indicator is shown by default and hidden when false is passed.
        request.IndicatorType = ChrysanthemumTurn ? MiviZo.ActivityIndicatorType.Always : MiviZo.ActivityIndicatorType.None;
        request.RequestStart();
    }
    private void WebHandlerCheckMailBox(MiviZo.HTTPRequest request, MiviZo.HTTPMessage response)
    {
        //服务器返回错误提示
        if (ServerErrorCode.NoError != response.ErrorCode)
        {
            return;
        }

        Dictionary<string, object> data = response.Data.toDictionary();

        // The server reply replaces the whole list before reconciling.
        MailList.Clear();

        foreach (KeyValuePair<string, object> item in data)
        {
            Dictionary<string, object> dic = item.Value.toDictionary();
            MailList.Add(dic);
        }
        CheckMailData();
        this.GetMailListTime = NTPManger.Instance.time + 30;
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post(EmailDataNotification.EmailDataReloadNotification);
    }

    public void WebGetMailReward(string mailId)
    {
        var request = new MiviZo.WebSocketRequest(WebSocketModuleMail, "getMailReward", WebHandlerGetMailReward);
        request.SetParams("mailId", mailId);
        request.RequestStart();
    }
    private void WebHandlerGetMailReward(MiviZo.HTTPRequest request, MiviZo.HTTPMessage response)
    {
        //服务器返回错误提示
        if (ServerErrorCode.NoError != response.ErrorCode)
        {
            return;
        }

        Dictionary<string, object> data = response.Data.toDictionary();

        // 背包的数据
        if (data != null)
        {
            Dictionary<string, object> changeObject = data.dictionaryValue("changeObject");
            DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
        }

        // The mail id comes from the request's own parameters, not from the reply.
        string mailId = DictionaryConvert.stringValue(request.Params, "mailId");
        if (mailId != null)
        {
            Dictionary<string, object> userMail = GetUserMailData(mailId);
            if (userMail != null)
            {
                // DelMailList reconciles stored records against the shortened list, so the rewards
                // are read from the record reference taken before it.
                DelMailList(mailId);

                List<object> rewards = DictionaryConvert.listValue(userMail, "rewards");

                //重置getMailDataTime
                this.GetMailListTime = 0;
                QuavoLin.NotificationCenter.NotificationCenter.Default.Post(EmailDataNotification.EmailDataReloadNotification);
                QuavoLin.NotificationCenter.NotificationCenter.Default.Post(EmailDataNotification.EmailDataGetMailRewardNotification, null, rewards);
            }
        }
    }
    public void WebDelMail(string mailId)
    {
        MiviZo.WebSocketRequest request = new MiviZo.WebSocketRequest(WebSocketModuleMail, "delMail", WebHandlerDelMail);
        request.SetParams("mailId", mailId);
        request.RequestStart();
    }
    private void WebHandlerDelMail(MiviZo.HTTPRequest request, MiviZo.HTTPMessage response)
    {
        //服务器返回错误提示
        if (ServerErrorCode.NoError != response.ErrorCode)
        {
            return;
        }

        Dictionary<string, object> data = response.Data.toDictionary();

        // 背包的数据
        if (data != null)
        {
            Dictionary<string, object> changeObject = data.dictionaryValue("changeObject");
            DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
        }

        string mailId = DictionaryConvert.stringValue(request.Params, "mailId");
        if (mailId != null)
        {
            Dictionary<string, object> userMail = GetUserMailData(mailId);
            if (userMail != null)
            {
                // Follows the same path as a reward claim but posts the delete notification with
                // no rewards.
                DelMailList(mailId);
                //重置getMailDataTime
                this.GetMailListTime = 0;
                QuavoLin.NotificationCenter.NotificationCenter.Default.Post(EmailDataNotification.EmailDataReloadNotification);
                QuavoLin.NotificationCenter.NotificationCenter.Default.Post(EmailDataNotification.EmailDataDelNotification);
            }
        }
    }
}
