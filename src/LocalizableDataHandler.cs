/*
 * Loads a localized string table for the current language, an English table and a currency symbol
 * table from config files, and serves lookups by key. Key lookups go through LazyInit, which
 * records the current language and reloads the tables once. OnLoadUserData clears that flag, so
 * the next lookup reloads. ReloadFairyLocalizable is separate: it hands the current language's XML
 * strings to FairyGUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LocalizableDataHandler : DataHandler<LocalizableDataHandler, Dictionary<string, object>>
{
	private Dictionary<string, object> _localizableData;
	private Dictionary<string, object> _localizableDataEN;

	private Dictionary<string, object> _currencySymbolData;
    private string _localizable;

	private bool _lazyInit = false;

	public LocalizableDataHandler ()
	{
		_localizableData = new Dictionary<string, object> ();
		_localizableDataEN = new Dictionary<string, object> ();
		_currencySymbolData = new Dictionary<string, object> ();
	}

	protected override void OnLoadUserData ()
	{
		base.OnLoadUserData ();
		// Clearing the flag makes the next lookup read the language again and reload all three
		// tables.
		_lazyInit = false;
	}

    public void LazyInit()
    {
        if (_lazyInit)
        {
            return;
        }

        // This must run before the reload, because ReloadCurrentLocalizable compares _localizable
        // with "en".
        _localizable = Common.GetCurrentLanguage();
        DataHandler<LocalizableDataHandler, Dictionary<string, object>>.Instance.ReloadCurrentLocalizable();

        _lazyInit = true;
    }

	public string GetCurrencySymbol (string code)
	{
		// This does not call LazyInit, so it reads the empty table from the constructor until a
		// key lookup has triggered a load.
		return DictionaryConvert.stringValue<string,object>(_currencySymbolData,code);
	}

	public void ReloadFairyLocalizable ()
	{
		string filename = Common.GetCurrentLanguage();
		string szFilePath = Common.GetCurrentLocalizedFileNameWithXML(filename);
		
		string szXml = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset> (szFilePath).text;

		FairyGUI.Utils.XML xml= new FairyGUI.Utils.XML(szXml);


		FairyGUI.UIPackage.SetStringsSource(xml);
	}

	public void ReloadCurrentLocalizable ()
	{
		string szFilePath = Common.GetCurrentLocalizedFileName ();
		
		_localizableData = this.LoadConfig<Dictionary<string, object>> (szFilePath);

		// The English table is loaded only for other languages. For "en",
		// LocalizedEnglishStringForKey reads the main table instead, and _localizableDataEN keeps
		// whatever it held before.
		if (!this._localizable.Equals ("en")) 
		{
			string fileName = Common.GetLocalizedFileName ("en");
			_localizableDataEN = this.LoadConfig<Dictionary<string,object>>(fileName);
		}

		_currencySymbolData = this.LoadConfig<Dictionary<string,object>> ("CurrencySymbol.json");
	}

	public string LocalizedStringForKey (string key, bool toUpper = true)
	{
        this.LazyInit();

		// The key itself is passed as the fallback argument of the lookup.
		var value = DictionaryConvert.stringValue<string, object>(_localizableData, key, key);

		return toUpper ? value.ToUpper() : value;
	}

	public string LocalizedEnglishStringForKey (string key, bool toUpper = true)
	{
        LazyInit();

		string value = null;

		if(_localizable.Equals("en"))
		{
			value = LocalizedStringForKey(key,false);
		}
		else
		{
			value = DictionaryConvert.stringValue<string, object>(_localizableDataEN, key, key);
		}

		return toUpper ? value.ToUpper() : value;
	}
}
