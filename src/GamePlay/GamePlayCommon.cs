/*
 * Shared gameplay helpers: a space size shaped to the view, a weighted random pick from a list of
 * dictionaries, and a namespace prefix for type names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
  public class GamePlayCommon
  {
    public GamePlayCommon()
    {

    }

    /// <summary>
    /// Keeps Space.OriginSize's width and scales the height by the view's aspect ratio. For
    /// example, width 1000 on a 1920x1080 view gives 1000*1080/1920 = 562.5.
    /// </summary>
    public static Vector2 getSpaceSize()
    {
      var size = Space.OriginSize;
      var vSize = SingletonData<Director>.Instance.viewSize;
      return new Vector2(size.x, size.x * vSize.y / vSize.x);
    }

    /// <summary>
    /// Sums each node's "weight" (a missing weight counts as 0), scales a random ratio by that
    /// total, and returns the node whose range holds the result. With weights 1 and 3 and a ratio
    /// of 0.5, the value is 2, which falls in [1, 4), so the second node is picked. An empty list,
    /// or a value that reaches the total, returns null.
    /// </summary>
    public static object getObjectByWeight(List<Dictionary<string, object>> array)
    {
      object getObject = null;
      float maxWeight = 0f;
      foreach (var node in array)
      {
        maxWeight = (maxWeight + DictionaryConvert.floatValue<string, object>(node, "weight", 0f));
      }
      float ratio = (FloatConvert.toWDRandom01(1f));
      float weight = (ratio * maxWeight);
      float weightTemp = 0f;
      float weightTemp1 = 0f;
     
      foreach (var node in array)
      {
        weightTemp1 = weightTemp1 + DictionaryConvert.floatValue<string, object>(node, "weight", 0f);
        if ((weightTemp <= weight && weight < weightTemp1))
        {
          getObject = node;
          break;
         }
        weightTemp = weightTemp1;
      }
      
      return getObject;
     }
    public static string getClassName(string name)
    {
      return "GamePlay." + name;
    }
    }
} // GamePlay
