/*
 * Holds the reward list parsed from a coupon server reply: the JSON constructor reads the data
 * array, and each element becomes a Reward with an index, a count and a description.
 */
using UnityEngine;
using System.Collections.Generic;
using BecomeSDK;

public class CouponServerData
{
    public Reward[] data;

    public CouponServerData(Reward[] _data)
    {
        data = _data;
    }

    public CouponServerData(JSONObject json)
    {
        // A reply with no data list leaves data null, which CouponManager's useCoupon treats as an
        // error.
        if (json["data"].list == null)
        {
            Debug.Log("CouponServerData json [data].list is null");
            data = null;
            return;
        }

        List<JSONObject> list = json["data"].list;
        data = new Reward[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            data[i] = new Reward(list[i]);
        }
    }

    public class Reward
    {
        public Reward(int _compIdx, int _compCnt, string _compDes)
        {
            compIdx = _compIdx;
            compCnt = _compCnt;
            compDesc = _compDes;
        }

        public Reward(JSONObject json)
        {
            // JSON numbers are read as floating values and truncated toward zero by the int cast,
            // so 3.9 becomes 3.
            compIdx = (int)json["compIdx"].n;
            compCnt = (int)json["compCnt"].n;
            compDesc = json["compDesc"].str;
        }

        public int compIdx { get; private set; }
        public int compCnt { get; private set; }
        public string compDesc { get; private set; }
    }
}
