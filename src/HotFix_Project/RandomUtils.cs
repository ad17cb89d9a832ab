/*
 * Picks random items with Unity's Random, either uniformly from an array or list, or by weight
 * from a dictionary that maps each item to its weight.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HotFix_Project
{
    public static class RandomUtils
    {
        /// <summary>
        /// 获取数组中随机值
        /// </summary>
        public static T Choice<T>(T[] array)
        {
            // The integer Range excludes its upper bound, so the index stays within 0..Length-1;
            // the array needs at least one element.
            int index = Random.Range(0, array.Length);
            return array[index];
        }

        /// <summary>
        /// 获取数组中随机值
        /// </summary>
        public static T Choice<T>(List<T> array)
        {
            int index = Random.Range(0, array.Count);
            return array[index];
        }

        /// <summary>
        /// 获取字典型随机值
        /// </summary>
        public static T ChoiceFromDic<T>(Dictionary<T, float> dicT)
        {
            float totalWeight = 0;
            foreach (var weight in dicT.Values)
            {
                totalWeight += weight;
            }

            // Walks the running weight total until it reaches the drawn value. With {A:1, B:3} the
            // total is 4, and a draw of 2.5 passes A at 1 and returns B at 4.
            float randomValue = Random.Range(0, totalWeight);

            float currentWeightSum = 0;
            foreach (var pair in dicT)
            {
                currentWeightSum += pair.Value;
                if (currentWeightSum >= randomValue)
                {
                    return pair.Key;
                }
            }

            // 如果没有找到任何匹配项，则记录错误并返回第一个
            GameLogger.LogError("获取字典型随机值类错误");
            return dicT.First().Key;
        }
    }
}
