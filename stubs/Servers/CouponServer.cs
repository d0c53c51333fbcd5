// Stand-in for the game's coupon server (https://coupon.example/couponApi/...: excuteGenerateUser, excuteChkCoupon, excuteUseCoupon,
// excuteUseCouponConf). Holds a small coupon list (code -> reward rows compIdx/compCnt/compDesc, compIdx = Datas/CouponData row);
// each coupon is usable once per user: "NUC" = valid and unused, "IC" = unknown code, "AU" = already used.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CouponServer
{
	public class Reward
	{
		public int compIdx, compCnt;
		public string compDesc;
	}

	public static readonly Dictionary<string, Reward[]> Coupons = new Dictionary<string, Reward[]>();
	// "userId/CODE" for each coupon used; true once the use is confirmed.
	public static readonly Dictionary<string, bool> Used = new Dictionary<string, bool>();
	static int userSeq;

	static CouponServer() { Reset(); }

	public static void Reset()
	{
		Coupons.Clear();
		Coupons["DAY7GOLD"] = new[] { new Reward { compIdx = 0, compCnt = 500, compDesc = "골드 500" } };
		Coupons["DAY7TICKET"] = new[] { new Reward { compIdx = 1, compCnt = 3, compDesc = "뽑기 티켓 3장" } };
		Coupons["DAY7GIFT"] = new[] { new Reward { compIdx = 0, compCnt = 300, compDesc = "골드 300" },
			new Reward { compIdx = 2, compCnt = 2, compDesc = "열쇠 2개" } };
		Coupons["FAIRYSET"] = new[] { new Reward { compIdx = 3, compCnt = 1000, compDesc = "요정 세트" } };	// CouponData row 3: the Fairy set (1000 gold if owned)
		Used.Clear();
	}

	public static WebResponse Handle(WebRequest req)
	{
		string endpoint = Servers.Endpoint(req);
		if (endpoint == "excuteGenerateUser.ctv")
		{
			if (Servers.Arg(req, "packageNm").Length == 0) return Answer("N", "패키지 이름이 없습니다.");
			return Answer("Y", "BU" + DateTime.Now.ToString("yyMMddHHmmss") + (++userSeq).ToString("D4"));
		}

		string userId = Servers.Arg(req, "userId");
		string code = Servers.Arg(req, "couponNum").Trim().ToUpperInvariant();
		string key = userId + "/" + code;
		Reward[] rewards;
		if (userId.Length == 0) return Answer("NU", "사용자 정보가 없습니다.");
		if (!Coupons.TryGetValue(code, out rewards)) return Answer("IC", "쿠폰 번호가 올바르지 않습니다.");
		switch (endpoint)
		{
			case "excuteChkCoupon.ctv":
				if (Used.ContainsKey(key)) return Answer("AU", "이미 사용한 쿠폰입니다.");
				return Servers.Json("{\"code\":\"NUC\",\"desc\":\"사용 가능한 쿠폰입니다.\",\"data\":[" + string.Join(",", Array.ConvertAll(rewards, r =>
					"{\"compIdx\":" + r.compIdx + ",\"compCnt\":" + r.compCnt + ",\"compDesc\":" + Servers.Quote(r.compDesc) + "}")) + "]}");
			case "excuteUseCoupon.ctv":
				if (Used.ContainsKey(key) || Servers.Arg(req, "certFlag") != "Y") return Answer("AU", "이미 사용한 쿠폰입니다.");
				Used[key] = false;
				return Answer("Y", "쿠폰을 사용했습니다.");
			case "excuteUseCouponConf.ctv":
				if (!Used.ContainsKey(key)) return Answer("N", "사용하지 않은 쿠폰입니다.");
				Used[key] = true;
				return Answer("Y", "확인되었습니다.");
			default:
				return Servers.NotFound();
		}
	}

	static WebResponse Answer(string code, string desc)
	{
		return Servers.Json("{\"code\":" + Servers.Quote(code) + ",\"desc\":" + Servers.Quote(desc) + "}");
	}

}
