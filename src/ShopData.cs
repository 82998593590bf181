/*
 * Reads a shop's id, name and products from a config dictionary; each ReloadConfig call replaces
 * what an earlier call loaded. Products are sorted, then copied into the list that Products
 * exposes.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A shop and its product list, kept sorted by each product's "order" value.
/// </summary>
public class ShopData{
    private Dictionary<string, object> _config;
    private ShopId _shopId;
    private string _name;
    private List<object> _products = new List<object>();

    public ShopData(){}

    public Dictionary<string, object> Config{
        get{return this._config;}
    }

    public ShopId ShopId{
        get{return this._shopId;}
    }

    public string Name{
        get{return this._name;}
    }

    public List<object> Products{
        get{return this._products;}
    }

    public void ReloadConfig(Dictionary<string, object> config){
        this._config = config;
        this._shopId = (ShopId)DictionaryConvert.intValue(this._config, "shopId", 0);
        this._name = DictionaryConvert.stringValue(this._config, "name", null);
        // A config without "products" gives null here and the sort below then throws.
        List<object> products = DictionaryConvert.listValue(this._config, "products", null);
        // This sorts the config's own list in place, so the config's "products" order changes too.
        // A product without "order" counts as 0, and List.Sort is unstable, so equal orders may
        // come out in any order.
        products.Sort(delegate(object x, object y){
            Dictionary<string, object> dict1 = x.toDictionary();
            Dictionary<string, object> dict2 = y.toDictionary();
            return DictionaryConvert.intValue(dict1, "order", 0).CompareTo(DictionaryConvert.intValue(dict2, "order", 0));
        });
        // The list is cleared and refilled rather than replaced, so a reference taken from
        // Products stays current across reloads.
        this._products.Clear();
        for(int i = 0; i < products.Count; i++){
            object product = products[i];
            this._products.Add(product);
        }
    }
}
