/*
 * Straight-line boss bullet shown as a sprite that also starts a smoke trail skill named after the
 * config's "animate" name, with a 0.2 delay, 0.3 fade time, 0.6 opacity and this bullet's node as
 * the scale reference.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
// 厨娘瞄准的子弹
public class ChefAimBullet : BossSlineBullet {
	

	override protected void prepareCreate () {
		base.prepareCreate ();

		_animeType = UnitAnimeType.Sprite;

	}
	override protected void createExtraParts () {
		base.createExtraParts ();

		Dictionary<string, object> smokeConfig = new Dictionary<string, object>();
		smokeConfig["spineKey"] = DictionaryConvert.stringValue((DictionaryConvert.dictionaryValue(_config, "animate")), "name");
		smokeConfig["delay"] = 0.2f;
		smokeConfig["fadeTime"] = 0.3f;
		smokeConfig["opactiy"] = 0.6f;
		smokeConfig["type"] = "sprite";
		smokeConfig["scaleNode"] = this.node;
		triggerSkillInterval ("SmokeDisplay", CommonDefine.Smoke, false, smokeConfig);
	}

}
}
