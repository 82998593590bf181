/*
 * Holds client settings: the hero's horizontal and vertical move rates and an always-show-body
 * flag, all loaded from user defaults when the handler is constructed. Each property setter writes
 * its new value back to user defaults, so the static helpers, which go through the shared
 * Instance, both change the value in memory and persist it. A stored rate of zero or below is
 * replaced by the defaults 1.3 and 1.2.
 */
using System.Collections.Generic;

using QuavoLin.NotificationCenter;

internal sealed class OtherDataHandler : DataHandler<OtherDataHandler, Dictionary<string, object>>
{

    float _xMoveRate;

    float _yMoveRate;

    bool _alwaysShowBody;

    public OtherDataHandler()
    {
        //move rate
        _xMoveRate = Common.FloatFromUserDefaults(GameParaDefine.kGameHeroMoveRateX);
        _yMoveRate = Common.FloatFromUserDefaults(GameParaDefine.kGameHeroMoveRateY);

        //hero
        _alwaysShowBody = Common.BoolFromUserDefaults("AlwaysShowBody");

        //default config
        if (_xMoveRate <= 0)
        {
            _xMoveRate = getDefaultXMoveRate();
        }
        if (_yMoveRate <= 0)
        {
            _yMoveRate = getDefaultYMoveRate();
        }
    }

    public float xMoveRate
    {
        get
        {
            return _xMoveRate;
        }
        set
        {
            _xMoveRate = value;

            Common.SetFloatToUserDefaults(_xMoveRate, GameParaDefine.kGameHeroMoveRateX);
        }
    }
    public float yMoveRate
    {
        get
        {
            return _yMoveRate;
        }
        set
        {
            _yMoveRate = value;

            Common.SetFloatToUserDefaults(_yMoveRate, GameParaDefine.kGameHeroMoveRateY);
        }
    }
    public bool alwaysShowBody
    {
        get
        {
            return _alwaysShowBody;
        }
        set
        {
            _alwaysShowBody = value;

            Common.SetBoolToUserDefaults(_alwaysShowBody, "AlwaysShowBody");
        }
    }

    /// <summary>
    /// Does the same as resetDefaultMoveRate. Both assign through the properties, so the defaults
    /// are also written to user defaults.
    /// </summary>
    void restMoveRate()
    {
        xMoveRate = getDefaultXMoveRate();

        yMoveRate = getDefaultYMoveRate();
    }

    Dictionary<string, object> getServerUrl()
    {
        return null;
    }

    int getTimeZoneLag()
    {
        return 0;
    }

    float getDifficultyFactor()
    {
        return 0;
    }

    Dictionary<string, object> getMoveRateConfig()
    {
        return null;
    }

    float getDefaultXMoveRate()
    {
        return 1.3f;
    }

    float getDefaultYMoveRate()
    {
        return 1.2f;
    }

    public void resetDefaultMoveRate()
    {
        xMoveRate = getDefaultXMoveRate();

        yMoveRate = getDefaultYMoveRate();
    }

    /// <summary>
    /// Assigns through Instance's properties, so both rates are saved to user defaults.
    /// </summary>
    public static void updateMoveRate(float x, float y)
    {
        Instance.xMoveRate = x;

        Instance.yMoveRate = y;
    }

    /// <summary>
    /// The value is saved first; the notification is posted only when requested.
    /// </summary>
    public static void updateAlwaysShowBody(bool alwaysShow, bool postNotification = false)
    {
        Instance.alwaysShowBody = alwaysShow;

        //notif
        if (postNotification)
        {
            NotificationCenter.Default.Post(GamePlayNoticeDefine.HeroCheckShowBodyStatusNotification, null);
        }
    }

    /// <summary>
    /// The right-hand switch is not held by this class; it is handed straight to Common.
    /// </summary>
    public static void updateRightHandSwtich(bool rightHandSwitch, bool postNotification = false)
    {
        Common.setRightHandSwitch(rightHandSwitch);
        if (postNotification)
        {
            NotificationCenter.Default.Post(EventNotification.OperationDirectionChangeNotification, null);
        }
    }
}
