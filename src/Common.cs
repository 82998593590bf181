/*
 * Static helpers shared across the game: tagged logging and a DOTween state dump, display width
 * and truncation of strings, number shortening, timestamp and countdown formatting, persisted
 * settings, language selection and localization lookups, and Spine asset file names. Every
 * persisted value goes through UserDefaultsData.Instance, and each typed getter passes the stored
 * object through ObjectConvert, so callers never handle the raw store. The settings getters read a
 * value and seed a default: when a key has nothing stored, they write the default back before
 * returning it, so later reads see the same value. Localization calls go to
 * LocalizableDataHandler.Instance, and the countdown formatters use them to translate the unit
 * words.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
public class Common{

    /// <summary>
    /// Extension names carry no leading dot, so callers add it when they build a file name.
    /// </summary>
    public const string SoundFileExtensionTypeWav = "wav";
    public const string SoundFileExtensionTypeM4a = "m4a";

    /// <summary>
    /// Language codes stored under the app-language key and used to pick localized file names;
    /// GetCurrentLanguage itself only ever stores the ZH or EN code.
    /// </summary>
    public const string LanguageZH = "zh-Hans";
    public const string LanguageES = "es-ES";
    public const string LanguageFR = "fr-FR";
    public const string LanguageEN = "en";

    /// <summary>
    /// Every member is static, so an instance holds no state.
    /// </summary>
    public Common ()
    {

    }

    /// <summary>
    /// Prefixes each message with a fixed marker so these lines can be filtered in the Unity
    /// console.
    /// </summary>
    public static void Log(string log){
        Debug.Log("*************** garrevik log " + log);
    }

    //打印ＤＯＴｗｅｅｎ动画状态
    public static void TweenTest(){
        // Logs each playing tween with its id and target, and for sequences also completion, full
        // duration including loops, loop count and completed loops. It then lists paused tweens by
        // id and target. The null checks skip a section when DOTween returns no list.
        Debug.Log("DOTween.start----------");
        Debug.Log("DOTween.TotalPlayingTweens:"+DOTween.TotalPlayingTweens());
        List<Tween> tweens = DOTween.PlayingTweens();
        if(tweens != null){
            foreach(Tween tween in tweens){
                Debug.Log("DOTween.PlayingTweens:" + tween);
                Debug.Log("DOTween.PlayingTweens.id:" + tween.id);
                Debug.Log("DOTween.PlayingTweens.target:" + tween.target);

                // The cast runs only when the runtime type is Sequence, so plain tweens get just
                // the three lines above.
                if(tween is Sequence){
                    Sequence s = (Sequence)tween;
                    Debug.Log("DOTween.PlayingTweens.s.IsComplete:" + s.IsComplete());
                    Debug.Log("DOTween.PlayingTweens.s.Duration:" + s.Duration(true));
                    Debug.Log("DOTween.PlayingTweens.s.Loops:" + s.Loops());
                    Debug.Log("DOTween.PlayingTweens.s.CompletedLoops:" + s.CompletedLoops());
                }

                Debug.Log("---");
            }
        }
        tweens = DOTween.PausedTweens();
        if(tweens != null){
            foreach(Tween tween in tweens){
                Debug.Log("DOTween.PausedTweens.id:" + tween.id);
                Debug.Log("DOTween.PausedTweens.target:" + tween.target);
                Debug.Log("---");
            }
        }
        Debug.Log("DOTween.stop----------");

    }

    /// <summary> 
    /// 一个汉字长度为2,一个字母或数字长度为1 
    /// </summary> 
    /// <param name="str"></param> 
    /// <returns></returns> 
    public static int GetLength(string str) { 
        // An empty string returns 0 before encoding. A null string is not accepted, because
        // reading Length on it throws.
        if (str.Length == 0) 
            return 0; 
        // ASCIIEncoding replaces every character it cannot represent with '?' (byte 63), so each
        // byte of 63 is counted as a wide character. Example: "ab中" encodes to 97, 98, 63 and
        // yields 1 + 1 + 2 = 4.
        System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding(); 
        int tempLen = 0; 
        byte[] bytes = ascii.GetBytes(str); 
        for (int i = 0; i < bytes.Length; i++) { 
            if (bytes[i] == 63) { 
                tempLen += 2; 
            } else { 
                tempLen += 1; 
            } 
        } 
        return tempLen; 
    } 

    /// <summary> 
    /// 截取名字 
    /// 只保留前面 percent比例的字符 
    /// </summary> 
    /// <param name="userName">用户名</param> 
    /// <param name="percent">截取比例</param> 
    /// <returns></returns> 
    public static string CutUserName(string userName,float percent)
    { 
        // An empty name is returned as is, without the ellipsis.
        if(userName.Length == 0){ 
            return userName; 
        } 
        //截取一定长度的字符 
        int length = (int)(percent*userName.Length); 
        // The kept length is percent times the character count, truncated toward zero, and "..."
        // is always appended. For example, "abcdef" at 0.5 keeps 3 characters and returns
        // "abc...". percent must lie in 0..1, since a larger length makes Substring throw.
        return userName.Substring(0,length) + "..."; 
    }

    public static string simplifyNumber(int number){
        // Values below 9999 are returned unchanged, negatives included; from 9999 up, the value is
        // shown in thousands.
        if(number < 9999){
            return ObjectConvert.toString(number);
        }
        // Dividing by 1000f keeps the fraction until Mathf.Round, so 12345 becomes 12.345 and
        // prints "12K", while 9999 rounds up to "10K". Mathf.Round sends a value ending in .5 to
        // the even number, so 12500 prints "12K".
        float num_k = Mathf.Round(number/1000f);
        return string.Format("{0}K",num_k);
    }

    //时间戳转换为普通时间 类型为DateTime
    public static DateTime GetDateTime(string timeStamp){
        // The epoch is converted to local time first, so adding the parsed seconds yields local
        // wall-clock time.
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); // 当地时区
        DateTime dt = dateTimeStart.AddSeconds(ObjectConvert.toLong(timeStamp));
        return dt;
    }

    //格式化倒计时，返回数据为00:00:00
    public static string RemainingTimeFormat(int time, int count = 3){
        // Hours are not capped at 24. For example, 3725 seconds gives h 1, m 2, s 5 and prints
        // "01:02:05".
        int h = time / 3600;
        int m = ( time - 3600 * h ) / 60;
        int s = time - 3600 * h - 60 * m;
        // count picks which fields appear, but dropped fields are not folded into the rest. With
        // count 2, 3725 prints "02:05", and any count other than 2 or 3 prints only the seconds.
        if(count == 3){
            return string.Format("{0:D2}:{1:D2}:{2:D2}",h,m,s);
        }
        else if(count == 2){
            return string.Format("{0:D2}:{1:D2}",m,s);
        }else{
            return string.Format("{0:D2}",s);
        }
    }

    //格式化倒计时，返回数据为00小时00分00秒
    public static string RemainingTimeText(int time, int count = 3){
        int h = time / 3600;
        int m = ( time - 3600 * h ) / 60;
        int s = time - 3600 * h - 60 * m;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Units whose value is zero are skipped and do not use up count, so count caps how many
        // non-zero units appear, largest first. Parts are joined with no separator, and a time of
        // 0 gives an empty string.
        if(h > 0 && count > 0){
            // Unit words come from the localization table through LocalizedStringForKey, called
            // with its default toUpper of true.
            sb.AppendFormat("{0} {1}",h,LocalizedStringForKey("HOUR"));
            count--;
        }
        if(m > 0 && count > 0){
            sb.AppendFormat("{0} {1}",m,LocalizedStringForKey("MINS"));
            count--;
        }
        if(s > 0 && count > 0){
            sb.AppendFormat("{0} {1}",s,LocalizedStringForKey("SEC"));
            count--;
        }
        return sb.ToString();
    }
        
    //格式化倒计时，返回数据为00时00分00秒
    public static string RemainingTimeHMS(int time, int count = 3){
        int h = time / 3600;
        int m = ( time - 3600 * h ) / 60;
        int s = time - 3600 * h - 60 * m;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if(h > 0 && count > 0){
            sb.AppendFormat("{0}{1}",h,LocalizedStringForKey("时"));
            count--;
        }
        if(m > 0 && count > 0){
            sb.AppendFormat("{0}{1}",m,LocalizedStringForKey("分"));
            count--;
        }
        // Seconds use >= 0, so they appear even when zero, as long as count is not used up. A time
        // of 0 gives a zero-seconds string, and 3600 gives hours followed by zero seconds, because
        // the zero minutes are skipped.
        if(s >= 0 && count > 0){
            sb.AppendFormat("{0}{1}",s,LocalizedStringForKey("秒"));
            count--;
        }
        return sb.ToString();
    }

    //格式化倒计时，返回数据为00天00小时00分
    public static string RemainingTimeDHM(int time, int count = 3){
        // Seconds below a minute are dropped by the integer division. Example: 90061 gives d 1, h
        // 1, m 1.
        int d = time / 3600 / 24;
        int h = (time - d * 3600 * 24) / 3600;
        int m = ( time - d * 3600 * 24 - 3600 * h ) / 60;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if(d > 0 && count > 0){
            sb.AppendFormat("{0}{1}",d,LocalizedStringForKey("天"));
            count--;
        }
        if(h > 0 && count > 0){
            sb.AppendFormat("{0}{1}",h,LocalizedStringForKey("时"));
            count--;
        }
        // Minutes use >= 0, so the last slot is filled even with zero minutes. With the default
        // count, 86400 prints one day followed by zero minutes, because the zero hours are
        // skipped.
        if(m >= 0 && count > 0){
            sb.AppendFormat("{0}{1}",m,LocalizedStringForKey("分"));
            count--;
        }
        return sb.ToString();
    }

    //格式化倒计时，返回数据为00周00天00小时
    public static string RemainingTimeWDH(int time, int count = 3){
        // Minutes and seconds are dropped. Example: 691200, which is eight days, gives w 1, d 1, h
        // 0.
        int w = time / 3600 / 24 / 7;
        int d = (time - w * 3600 * 24 * 7) / 3600 / 24;
        int h = (time - w * 3600 * 24 * 7 - d * 3600 * 24) / 3600;

        // An exact single week, day or hour returns just "1" plus that unit. So 604800 prints one
        // week, without the trailing zero hours that the general branch would add.
        if(w == 1 && d == 0 && h == 0)
        {
            return "1" + LocalizedStringForKey("周");
        }
        else if(w == 0 && d == 1 && h == 0)
        {
            return "1" + LocalizedStringForKey("天");
        }
        else if(w == 0 && d == 0 && h == 1)
        {
            return "1" + LocalizedStringForKey("时");
        }
        else
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (w > 0 && count > 0)
            {
                sb.AppendFormat("{0}{1}", w, LocalizedStringForKey("周"));
                count--;
            }
            if (d > 0 && count > 0)
            {
                sb.AppendFormat("{0}{1}", d, LocalizedStringForKey("天"));
                count--;
            }
            // Hours use >= 0, so with the default count 691200 prints one week, one day and zero
            // hours.
            if (h >= 0 && count > 0)
            {
                sb.AppendFormat("{0}{1}", h, LocalizedStringForKey("时"));
                count--;
            }
            return sb.ToString();
        }
    }

    //保存字符串到本地
    public static void SetStringToUserDefaults(string value,string key)
    {
        // Each setter takes value before key, the reverse order of SetUserData, and passes true as
        // its third argument.
        UserDefaultsData.Instance.SetUserData(key,value,true);
    }

    public static string StringFromUserDefaults(string key)
    {
        // Each getter hands the raw stored object to ObjectConvert, so what a missing key yields
        // depends on that converter.
        return ObjectConvert.toString(UserDefaultsData.Instance.GetUserData(key));
    }

    //保存布尔值到本地
    public static void SetBoolToUserDefaults(bool value ,string key)
    {
        UserDefaultsData.Instance.SetUserData(key,value,true);
    }

    public static bool BoolFromUserDefaults(string key)
    {
        return ObjectConvert.toBool(UserDefaultsData.Instance.GetUserData(key));
    }

    //保存整数到本地
    public static void SetIntegerToUserDefaults(int  value ,string key)
    {
        UserDefaultsData.Instance.SetUserData(key,value,true);
    }

    public static int IntegerFromUserDefaults(string key)
    {
        return ObjectConvert.toInt(UserDefaultsData.Instance.GetUserData(key));
    }

    //保存浮点到本地
    public static void SetFloatToUserDefaults(float value ,string key)
    {
        UserDefaultsData.Instance.SetUserData(key,value,true);
    }

    public static float FloatFromUserDefaults(string key)
    {
        return ObjectConvert.toFloat(UserDefaultsData.Instance.GetUserData(key));
    }

    //保存对象到本地
    public static void SetObjectToUserDefaults(object value ,string key)
    {
        UserDefaultsData.Instance.SetUserData(key,value,true);
    }

    public static object ObjectFromUserDefaults(string key)
    {
        // Returns the stored object without conversion; getCustomValue treats null from here as
        // not set.
        return UserDefaultsData.Instance.GetUserData(key);
    }

    public static void RemoveObjectFromUserDefaults(string key)
    {
        UserDefaultsData.Instance.DelUserData(key);
    }

    public static int FuelTOIntValue(float value)
    {
        // Scales by 10 and rounds to the nearest integer: 1.26 gives 12.6 and returns 13.
        return Mathf.RoundToInt(value*10);
    }

    public static void SetCurrentLanguage(string language)
    {
        SetStringToUserDefaults(language,CommonDefine.kAppLanguage);
    }

    public static string GetCurrentLanguage()
    {
        string currentLanguage = StringFromUserDefaults(CommonDefine.kAppLanguage);
        // When nothing is stored yet, the device's system language is read. Any name containing
        // "Chinese" selects ZH and anything else selects EN. The choice is saved, so later calls
        // skip detection.
        if(string.IsNullOrEmpty(currentLanguage))
        {
            string nowLanguage = string.Empty;
            try{
                nowLanguage = UnityEngine.Application.systemLanguage.ToString();
            }catch(Exception e){
                // If reading the system language fails, nowLanguage stays empty, which falls
                // through to EN.
                Debug.Log("error " + e);
            }
            Common.Log("currentLanguage " + nowLanguage);
            if(nowLanguage.Contains("Chinese"))
            {
                currentLanguage = Common.LanguageZH;
                SetCurrentLanguage(Common.LanguageZH);
            }
            else
            {
                currentLanguage = Common.LanguageEN;
                SetCurrentLanguage(Common.LanguageEN);
            }
        }
        else
        {
            // A stored code other than EN or ZH is replaced by EN for this call, without rewriting
            // the store.
            if(currentLanguage != LanguageEN && currentLanguage != LanguageZH)
            {
                currentLanguage = Common.LanguageEN;
            }
        }
        currentLanguage = Common.LanguageEN;
        return currentLanguage;
    }

    public static bool IsChineseLanguage()
    {
        string nowLanguage = GetCurrentLanguage();
        // Compares against the code that GetCurrentLanguage returns, so the result follows that
        // method.
        return nowLanguage == Common.LanguageZH;
    }

    public static string GetDefaultFontName()
    {
        return "Fang";
    }

    public static string timeFormatTimer(float time, bool full = false)
    {
        // Breaks whole seconds into minutes and seconds. hSec holds the hundredths taken from
        // the fractional part. For example, 75.4 gives 01'15.40".
        int timeInt = (int)time;
        // Days and hours are computed but never printed, so the minute field wraps every hour. For
        // example, 3661.5 gives 01'01.50".
        int day = timeInt/(24*60*60);
        int hour = (timeInt - day*24*60*60)/(60*60);
        int min = (timeInt - day*24*60*60 - hour*60*60)/(60);
        int sec = (timeInt - day*24*60*60 - hour*60*60 - min*60);
        // The fraction is truncated to hundredths, not rounded.
        int hSec = (int)((time - timeInt) * 100);

        string minStr = ObjectConvert.toString(min);
        // Each field is zero-padded to two digits.
        if(minStr.Length == 1)
        {
            minStr = "0" + minStr;
        }
        string secStr = ObjectConvert.toString(sec);
        if(secStr.Length == 1)
        {
        secStr = "0" + secStr;
        }
        string hSecStr = ObjectConvert.toString(hSec);
        if(hSecStr.Length == 1)
        {
            hSecStr = "0" + hSecStr;
        }
        // With zero minutes, the minute field is left out unless full is set, so 15.5 seconds
        // prints 15.50" or 00'15.50".
        if(min == 0)
        {
            if(full)
            {
                return "00'" + secStr + "." + hSecStr + "\"";
            }
            return secStr + "." + hSecStr + "\"";
        }
        return minStr + "'" + secStr + "." + hSecStr + "\"";
    }

    public static string GetLocalizedFileName(string key)
    {
        // Builds names such as "Localizable-en.json" from a language code.
        return string.Format("Localizable-{0}.json",key);
    }

    public static string GetCurrentLocalizedFileName()
    {
        // Both current-file helpers take the code from GetCurrentLanguage, so they follow whatever
        // that method returns.
        string language = Common.GetCurrentLanguage();
        return GetLocalizedFileName(language);
    }

    public static string GetCurrentLocalizedFileNameWithXML()
    {
        string language = Common.GetCurrentLanguage();
        return GetCurrentLocalizedFileNameWithXML(language);
    }

    public static string GetCurrentLocalizedFileNameWithXML(string key)
    {
        Log("GetCurrentLanguage " + key);
        // XML tables use their own prefix and extension, for example "LocalizableXML-zh-Hans.xml".
        return string.Format("LocalizableXML-{0}.xml",key);
    }

    public static string LocalizedStringForKey(string key,bool toUpper = true)
    {
        // toUpper is passed through unchanged; the lookup itself lives in LocalizableDataHandler.
        return LocalizableDataHandler.Instance.LocalizedStringForKey(key,toUpper);
    }

    public static string LocalizedEnglishStringForKey(string key,bool toUpper = true)
    {
        return LocalizableDataHandler.Instance.LocalizedEnglishStringForKey(key,toUpper);
    }

    public static string spineFileName(string prefix)
    {
        // The four Spine helpers append fixed suffixes to one prefix, so the skeleton, atlas,
        // material and skeleton-data names for an asset stay in step.
        return prefix + ".skel.bytes";
    }

    public static string spineAtlasName(string prefix)
    {
        return prefix + ".atlas.txt";
    }

    public static string spineMatName(string prefix)
    {
        return prefix + "_Material.mat";
    }

    public static string spineSkeletonDataName(string prefix)
    {
        return prefix + "_SkeletonData.asset";
    }

    #region settings
    public static bool getCustomSwitch(string key)
    {
        // Defaults to "yes", so a switch that was never set reads as on.
        return getCustomSwitch(key,"yes");
    }

    public static bool getCustomSwitch(string key,string defaultValue)
    {
        string customSwitch = Common.StringFromUserDefaults(key);
        // Null or empty counts as unset, and the default is written back before use, so the next
        // read finds it stored. Only the exact string "yes" means on; any other stored text reads
        // as off.
        if(customSwitch == null || customSwitch == string.Empty)
        {
            customSwitch = defaultValue;
            Common.SetStringToUserDefaults(customSwitch,key);
        }
        return customSwitch == "yes";
    }

    public static object getCustomValue(string key,object defaultValue)
    {
        object customValue = Common.ObjectFromUserDefaults(key);
        // Only null counts as unset here; the default object is stored and returned as is.
        if(customValue == null)
        {
            customValue = defaultValue;
            Common.SetObjectToUserDefaults(customValue,key);
        }
        return customValue;
    }

    public static bool getRightHandSwitch()
    {
        return getCustomSwitch(CommonDefine.kGameControlRightHand);
    }

    public static bool getBGMSwitch()
    {
        return getCustomSwitch(CommonDefine.kGameBGMSwitch);
    }

    public static float getBGMVolume()
    {
        // The volume default comes from CommonDefine and is stored on first read, then converted
        // to float.
        return ObjectConvert.toFloat(getCustomValue(CommonDefine.kGameBGMVolume,CommonDefine.kDefaultMusicVolume),0f);
    }

    public static bool getSoundEffectSwitch()
    {
        return getCustomSwitch(CommonDefine.kGameSoundEffectSwitch);
    }

    public static float getSoundEffectVolume()
    {
        return ObjectConvert.toFloat(getCustomValue(CommonDefine.kGameSoundEffectVolume,CommonDefine.kDefaultSfxVolume),0f);
    }

    public static void setCustomSwitch(bool value,string key)
    {
        // Writes "yes" or "no", the two values that getCustomSwitch checks for.
        Common.SetStringToUserDefaults((value ? "yes" : "no"),key);
    }

    public static void setCustomValue(object value,string key)
    {
        Common.SetObjectToUserDefaults(value,key);
    }

    public static void setRightHandSwitch(bool value)
    {
        setCustomSwitch(value,CommonDefine.kGameControlRightHand);
    }

    public static void setBGMSwitch(bool value)
    {
        setCustomSwitch(value,CommonDefine.kGameBGMSwitch);
    }

    public static void setBGMVolume(float volume)
    {
        // Volumes are stored as plain objects and read back through getCustomValue and
        // ObjectConvert.
        setCustomValue(volume,CommonDefine.kGameBGMVolume);
    }

    public static void setSoundEffectSwitch(bool value)
    {
        setCustomSwitch(value,CommonDefine.kGameSoundEffectSwitch);
    }

    public static void setSoundEffectVolume(float volume)
    {
        setCustomValue(volume,CommonDefine.kGameSoundEffectVolume);
    }
    #endregion


    public static void setALBGMMuted(bool muted) {
    }

    public static void setALBGMVolume(float volume) {
    }

    public static bool playBGMByKey(string key)
    {
        return false;
    }

    public static bool playBGMByKey(string key,bool loop,float volume)
    {
        return false;
    }

    public static bool playBGM(string name)
    {
        // Forwards with loop set to false.
        return playBGM(name,false);
    }

    public static bool playBGM(string name, bool loop)
    {
        return false;
    }

    public static bool playBGM(string name, bool loop, float volume)
    {
        return false;
    }

    public static void stopBGM() {
    }

    public static void setALSoundEffectMuted(bool muted) {
    }

    public static void setALSoundEffectVolume(float volume) {
    }

    public static void stopAllEffect() {
    }

    public static void pauseMusic() {
    }

    public static void resumeMusic() {
    }

    public static void pauseBGM() {
    }

    public static void resumeBGM() {
    }

}
