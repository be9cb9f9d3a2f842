/*
 * Holds the card table and the formulas that scale each card's effect with how many copies
 * ItemManager.SumOwnCard reports. GetInfo searches the table and returns an empty ItemData for
 * unknown ids. Init must run before CalExp, because CalExp adds a bonus based on
 * addExpByAutoPoint, which Init sets.
 */
using UnityEngine;

public class ItemInformation
{
	private const float COMPANION_BASE_TIME = 15f;
    public static float addExpByAutoPoint;

	public static readonly int[] INCREASE_BUGSTER = {6, 12, 20, 26, 32};
	public static readonly int[] INCREASE_ROCKET_BUGSTER = {3, 9};
	
	/// <summary>
	/// Type codes stored in ItemData.type by the table below.
	/// </summary>
	private const int COUNT = 0, TIMER = 1, NONE = 2;
	
	/// <summary>
	/// Card ids matching entries in Data.
	/// </summary>
	private const int COIN_MAG = 104, POINT = 105, POINT_BIG = 106,
				POINT_BOOSTER = 107, POINT_LVUP = 108, INVINCIBLE = 202,
				ARMER = 205, CHARGE_SPEED = 206, PLUS_POINT = 301,
				BRAVE = 302, POPPY = 303, SNIPE = 304, CHARGE_STOCK = 305,
				CYCLONE = 306;
    

	/// <summary>
	/// Each entry gives id, name, description, parameter label, type code, combo, exp and, for
	/// TIMER cards, a base effect time.
	/// </summary>
	private static ItemData[] Data = new ItemData[]
	{
		new ItemData(101, "戦闘員", "コースに戦闘員が登場！踏みつけて蹴り飛ばせ！", "撃破ポイント", COUNT, 5, 100),
		new ItemData(102, "突撃戦闘員", "コースに突撃戦闘員が登場！エグゼイドに突進してくる！", "撃破ポイント", COUNT, 10, 150),
		new ItemData(103, "跳躍戦闘員", "コースに跳躍戦闘員が登場！ピョンピョン飛び跳ねて妨害してくる！", "撃破ポイント", COUNT, 10, 200),
		new ItemData(104, "マグネットコイン", "コースにマグネットコインが出現！一時的にエグゼイドにコインが引き寄せられる！", "有効時間", TIMER, 5, 5, 12f),
		new ItemData(105, "ポイントコイン", "コース中のポイントコインがレベルアップ！取得ポイントが増加！", "取得ポイント", COUNT, 5, 10),
		new ItemData(106, "ラージポイントコイン", "コースに巨大なポイントコインが出現！どんどん取ろう！", "取得ポイント", COUNT, 10, 500),
		new ItemData(107, "ブースターコイン", "コースにブースターコインが出現！一時的に取得ポイントが大幅アップ！", "有効時間", TIMER, 5, 5, 12f),
		new ItemData(108, "レベルアップコイン", "コースにレベルアップコインが出現！一気にレベルアップできるぞ！", "取得ポイント", COUNT, 0, 20),
		new ItemData(109, "ロケット戦闘員", "コースにロケット戦闘員が登場！ロケットに乗って空を突進してくるぞ！", "撃破ポイント", COUNT, 10, 250),
		new ItemData(201, "エリート戦闘員", "コースにエリート戦闘員が登場！飛び跳ねながら襲い掛かってくる！", "撃破ポイント", COUNT, 20, 500),
		new ItemData(202, "無敵コイン", "コースに無敵コインが出現！一時的にエグゼイドが無敵になる！", "有効時間", TIMER, 10, 20, 10f),
		new ItemData(203, "ガシャコンブレイカー\nハンマーモード", "エグゼイドがガシャコンブレイカーを装備！ジャンプ時にハンマーで攻撃！", string.Empty, NONE),
		new ItemData(204, "ガシャコンブレイカー\nソードモード", "ソードモードが開放！2段ジャンプで周囲の敵を切り裂け！", string.Empty, NONE),
		new ItemData(205, "エグゼイド・アーマー", "エグゼイドを強化！敵に接触した際のダメージを軽減！", "ダメージ防御力", NONE),
		new ItemData(206, "エグゼイド・スピード", "エグゼイドを強化！コンボゲージの増加スピードがアップ！", "ゲージ増加速度", NONE),
		new ItemData(301, "エグゼイド・ポイント", "ゲーム中でエグゼイドが得られるポイントが増幅！", "取得ポイント増加", NONE),
		new ItemData(302, "仮面ライダー\nブレイブ", "コース中にブレイブコインが出現！ブレイブが強力な剣で助けてくれます！", "協力時間", TIMER, 10, 100, 15f),
		new ItemData(303, "ポッピーピポパポ", "コース中にポッピーピポパポコインが出現！ポッピーピポパポがポイントコインを召喚してくれます！", "協力時間", TIMER, 10, 100, 15f),
		new ItemData(304, "仮面ライダー\nスナイプ", "コース中にスナイプコインが出現！スナイプが強力な銃で助けてくれます！", "協力時間", TIMER, 10, 100, 15f),
		new ItemData(305, "エグゼイド・チャージ", "放置中にエグゼイドがチャージできるポイントの最大値がアップ！", "チャージ時間", NONE),
		new ItemData(306, "シャカリキ・スポーツ", "コース中にシャカリキスポーツコインが出現！超強力な自転車に乗って敵を蹴散らそう！", "有効時間", TIMER, 0, 200, 15f),
	};

	public static void Init()
	{
		addExpByAutoPoint = GatyaManager.CalGamePointRatio() * SingletonMonoBehaviour<PointManager>.Instance.autoPoint;
		float oneGameSecond = 10f + 20f * GatyaManager.CalGamePointRatio();
		
		// The value kept is autoPoint divided by 10 + 20 * ratio; a ratio of 0.5 and autoPoint 40
		// give 40 / 20 = 2.
		addExpByAutoPoint = (float)SingletonMonoBehaviour<PointManager>.Instance.autoPoint / oneGameSecond;
	}
	
	public static ItemData GetInfo(int id)
	{
		foreach(ItemData item in Data)
		{
			if(item.id == id)
			{
				return item;
			}
		}
		
		// An unknown id yields exp 0 and effectiveTime 0, so the formulas below return 0 or depend
		// on the owned count alone.
		return new ItemData();
	}
	
	public static ulong CalExp(int id)
	{
		ulong ownExp;
		// POINT and POINT_BIG count one level more than the cards owned. Example: POINT has exp
		// 10, so with 2 owned this gives 30; with addExpByAutoPoint 2, the total is 30 + 60 = 90.
		if(id == POINT || id == POINT_BIG)
		{
			ownExp = (ulong)(GetInfo(id).exp * (ItemManager.SumOwnCard(id)+1));		
		}
		else
		{
			ownExp = 
			(ulong)(GetInfo(id).exp * ItemManager.SumOwnCard(id));
		}
		
		return ownExp + (ulong)Mathf.Round(ownExp * addExpByAutoPoint);
	}
	
	public static int CalExpNextLv(int id)
	{
		if(id == POINT || id == POINT_BIG)
		{
			// Uses one more level than CalExp, with no auto-point bonus.
			return GetInfo(id).exp * (ItemManager.SumOwnCard(id) + 2);		
		}
		else
		{
			return GetInfo(id).exp * (ItemManager.SumOwnCard(id)+1);
		}
	}
	
	public static float CalEffectiveTime( int id)
	{
		// Adds 0.5 per card beyond the first: a magnet coin (12) with 3 owned gives 13, and with 0
		// owned gives 11.5.
		return GetInfo(id).effectiveTime + 0.5f * (ItemManager.SumOwnCard(id) - 1);
	}
	
	public static float CalEffectiveTimeNextLv( int id)
	{
		return GetInfo(id).effectiveTime + 0.5f * (ItemManager.SumOwnCard(id));
	}
	
	public static float CalCompanionTime( int id )
	{
		// Adds a tenth of 15 per card beyond the first: 3 owned gives 15 + 2 * 1.5 = 18.
		return COMPANION_BASE_TIME + (ItemManager.SumOwnCard( id ) - 1) * COMPANION_BASE_TIME / 10;
	}
	
	public static float CalCompanionTimeNextTime( int id )
	{
		return COMPANION_BASE_TIME + (ItemManager.SumOwnCard( id ) ) * COMPANION_BASE_TIME / 10;
	}
	
	public static string GetParamType2(int cardId)
	{
		if (cardId == ItemInformation.ARMER)
		{
			int damage = Mathf.RoundToInt(GetParamEffective(cardId) * 100);
			// Capped so it never shows 100 or more: 20 armour cards give 0.05 * 20 * 100 = 100,
			// shown as "+99%".
			return "+" + ((damage >= 100)?99:damage) + "%";
		}
		else if (cardId == ItemInformation.PLUS_POINT
		 || cardId == ItemInformation.CHARGE_SPEED)
		{
			int point = Mathf.RoundToInt(GetParamEffective(cardId) * 100);
			return "+" + point + "%";
		}
		else if (cardId == ItemInformation.CHARGE_STOCK)
		{
			return PointManager.GetAvailablePointChargeTime() + "時間";
		}
		return string.Empty;
	}
	
	public static float GetParamEffective(int cardId)
	{
		// Each owned card adds 0.05.
		return 0.05f * ItemManager.SumOwnCard(cardId);
	}
	
	/// <summary>
	/// Starts at 60 and takes 5 off for each of the five card kinds owned at least once, so the
	/// result ranges from 60 down to 35.
	/// </summary>
	public static float CalItemCreateTimeOnCourse()
	{
		float tmp = 60f;
		if (ItemManager.SumOwnCard(COIN_MAG) > 0)
		{
			tmp -= 5f;
		}
		
		if (ItemManager.SumOwnCard(INVINCIBLE) > 0)
		{
			tmp -= 5f;
		}
		
		if (ItemManager.SumOwnCard(POINT_BOOSTER) > 0)
		{
			tmp -= 5f;
		}
		
		if (ItemManager.SumOwnCard(POINT_LVUP) > 0)
		{
			tmp -= 5f;
		}
		
		if (ItemManager.SumOwnCard(CYCLONE) > 0)
		{
			tmp -= 5f;
		}
		
		return tmp;
	}
	
	/// <summary>
	/// Starts at 100 and takes 10 off for each companion card owned, down to 70.
	/// </summary>
	public static float CalCompanionCallTimeOnCourse()
	{
		float tmp = 100f;
		if (ItemManager.SumOwnCard(BRAVE) > 0)
		{
			tmp -= 10f;
		}
		
		if (ItemManager.SumOwnCard(POPPY) > 0)
		{
			tmp -= 10f;
		}
		
		if (ItemManager.SumOwnCard(SNIPE) > 0)
		{
			tmp -= 10f;
		}
		
		return tmp;
	}
	
	public static Sprite GetCardSprite(int cardId)
	{
		// Loads paths such as "Prefab/ItemCard/Card101"; the result is null when no such sprite
		// exists.
		return Resources.Load("Prefab/ItemCard/Card" + cardId, typeof(Sprite)) as Sprite;
	}
}
