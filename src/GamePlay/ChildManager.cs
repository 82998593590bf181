/*
 * Builds one empty child node under the battle node for each BattleChild config entry.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class ChildManager
    {
        public ChildManager(BaseNode baseNode)
        {
            string className = "BattleChild";
            List<object> configList = SingletonData<DataUtils>.Instance.getListData(className);
            for (int i = 0; i < configList.Count; ++i)
            {
                Dictionary<string, object> info = ObjectConvert.toDictionary(configList[i]);
                INode child = CCNode.node("Node");
                // Floor values start at 1: floor 1 gives Floor.FirstFloor and floor 3 gives
                // FirstFloor + 2, while children are named "1", "2" and so on by position.
                int zorder = Floor.FirstFloor + DictionaryConvert.intValue(info, "floor") - 1;
                baseNode.addChild(child, ObjectConvert.toString(i + 1), zorder, DictionaryConvert.stringValue(info, "tag"));
            }
        }
    }
}
