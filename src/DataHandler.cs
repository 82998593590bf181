/*
 * Generic base for data handlers: one singleton per subclass T, a JSON config and a user-data row
 * of type B stored under _tableName. Subclass constructors set _configRelativeURL and _tableName
 * and then call LoadConfig. LoadUserData reads the row through DatabaseManager, seeds it from the
 * config's "initData" when nothing is stored, saves it and calls OnLoadUserData. Every
 * SetUserData, DelUserData or Import writes the whole row back.
 */
using System.Collections.Generic;
using System;
using QuavoLin.DataBase;
using UnityEngine;

public abstract class DataHandler<T, B> where B : class, new() where T : new()
{
    /// <summary>
    /// Static fields are per constructed generic type, so each T gets its own instance. T's
    /// constructor runs when that type is first initialized.
    /// </summary>
    private static T _instance = new T();

    public static T Instance
    {
        get { return DataHandler<T, B>._instance; }
    }

    //数据表配置文件相对路径
    protected string _configRelativeURL;

    //数据存储表格名称
    protected string _tableName;

    //用户数据
    protected B _userData;

    //配置文件
    protected Dictionary<string, object> _config;

    protected DataHandler()
    {
    }

    public B userData
    {
        get
        {
            return _userData;
        }
    }

    public virtual void ClearOutData()
    {
    }

    #region 配置文件方法

    //加载配置表
    protected void LoadConfig()
    {
        // _config becomes null when the path is null, the asset is missing or its text is null.
        // OnLoadConfig runs in every case.
        _config = LoadConfig<Dictionary<string, object>>(_configRelativeURL);
        OnLoadConfig();
    }

    //加载配置表
    protected A LoadConfig<A>(string configRelativeURL) where A : class
    {
        if (configRelativeURL == null)
        {
            return null;
        }

        TextAsset textAsset = FileUtils.Instance.LoadFromFile<TextAsset>(configRelativeURL);
        if (textAsset == null || textAsset.text == null)
        {
            return null;
        }

        return JsonParse.DeserializeObject<A>(textAsset.text);

    }

    //加载配置表后
    protected virtual void OnLoadConfig()
    {
    }

    public Dictionary<string, object> GetConfig()
    {
        return _config;
    }

    public string GetConfig(String key)
    {
        string str = null;
        // Returns null for a null or absent key, but _config must already be loaded, or
        // ContainsKey throws.
        if (key != null && _config.ContainsKey(key))
        {
            str = _config[key].ToString();
        }

        return str;
    }

    #endregion

    #region 数据操作方法

    //获取数据
    public void LoadUserData()
    {
        _userData = null;
        // Without a table name, _userData stays null and OnLoadUserData is not called.
        if (_tableName != null)
        {
            _userData = DatabaseManager.Instance.GetValueByDeserialize<B>(_tableName);

            //没有数据，取初始化数据
            if (_userData == null)
            {
                // When nothing usable comes back, a fresh B is built. initData entries are merged
                // in when B is a dictionary and appended when it is a List<object>; any other B
                // ignores initData. The result is saved at once, so the next load finds a stored
                // row.
                _userData = new B();

                if (_config != null && _config.ContainsKey("initData"))
                {
                    var d1 = DictionaryConvert.objectValue(_config, "initData", null);
                    if (_userData is Dictionary<string, object>)
                    {
                        var d3 = ObjectConvert.toDictionary(_userData);
                        var d2 = ObjectConvert.toDictionary(d1);
                        if (d2 != null && d2.Count > 0)
                        {
                            d3.addEntriesFromDictionary(d2);
                        }
                    }
                    else if (_userData is List<object>)
                    {
                        var d3 = ObjectConvert.toList(_userData);
                        var d2 = ObjectConvert.toList(d1);
                        if (d2 != null && d2.Count > 0)
                        {
                            d3.AddRange(d2);
                        }
                    }
                }

                //保存新数据
                SaveUserData();
            }
        }

        // 加载完成回调
        if (_userData != null)
        {
            OnLoadUserData();
        }
    }

    //加载完成回调
    protected virtual void OnLoadUserData()
    {
    }

    //获取键值
    public string GetUserDataString(string key)
    {
        var v = GetUserData(key);
        if (v == null)
        {
            return null;
        }
        return v.ToString();
    }

    //获取键值
    public object GetUserData(string key)
    {
        // Returns null both for a missing key and for user data that is not a dictionary, so
        // callers cannot tell these apart from a stored null.
        Dictionary<String, object> dic = ObjectConvert.toDictionary(_userData);

        if (dic == null)
        {
            return null;
        }

        object value;
        if (!dic.TryGetValue(key, out value))
        {
            return null;
        }
        return value;
    }

    //保存键值
    public void SetUserData(string key, object value, bool saveData = true)
    {
        Dictionary<String, object> dic = ObjectConvert.toDictionary(_userData);

        if (dic == null)
        {
            return;
        }

        if (_tableName == null)
        {
            return;
        }

        dic[key] = value;
        // Passing false lets a caller make several changes and save once with SaveUserData.
        if (saveData)
        {
            SaveUserData();
        }
    }

    //删除键值
    public void DelUserData(string key)
    {
        // The row is saved only when a key was actually removed.
        if (_userData is Dictionary<String, object>)
        {
            Dictionary<String, object> dic = ObjectConvert.toDictionary(_userData);
            if (dic != null && _tableName != null && dic.ContainsKey(key))
            {
                dic.Remove(key);

                SaveUserData();
            }
        }
    }

    //重新加载数据表
    public void ReloadUserData()
    {
        LoadUserData();
        OnReloadUserData();
    }

    //重新加载数据表后
    protected virtual void OnReloadUserData()
    {

    }

    //保存数据表
    public void SaveUserData()
    {
        // Serializes and writes the whole user data object under _tableName, replacing any earlier
        // row.
        DatabaseManager.Instance.SetValueBySerialize(_tableName, _userData);
    }

    //清空数据表
    public void CleanUserData()
    {
        if (_tableName != null)
        {
            // When initData exists, the stored row is reset but _userData is left null.
            // InitUserData therefore follows with LoadUserData to read it back.
            _userData = null;

            //初始化数据
            if (_config != null && _config.ContainsKey("initData"))
            {
                var d1 = DictionaryConvert.objectValue(_config, "initData", null);
                DatabaseManager.Instance.SetValueBySerialize(_tableName, d1);
            }
            else
            {
                _userData = new B();
                DatabaseManager.Instance.SetValueBySerialize(_tableName, _userData);
            }
        }
    }

    //初始化数据表
    public virtual void InitUserData()
    {
        CleanUserData();
        LoadUserData();
    }

    //导入数据表
    public virtual void ImportUserData(B userData)
    {
        // Saving before reloading makes OnLoadUserData run on the data as read back from the
        // database.
        _userData = userData;
        SaveUserData();
        LoadUserData();
    }

    #endregion
}
