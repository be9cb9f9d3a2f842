/*
 * Keeps the player's count of each of 21 card IDs, split into three rarity tiers, draws random
 * cards and turns owned cards into an automatic point rate. Counts are stored in PlayerPrefs under
 * "ownItemSum" plus the ID. InitCardsSum copies them into a static dictionary that SumOwnCard
 * reads, and every tier sum, variety check and point formula goes through SumOwnCard. InitCardsSum
 * must run before any of these, since the dictionary starts null. AddOwnCard writes only to
 * PlayerPrefs, so a new card shows in the sums after InitCardsSum runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour {

    #region member
    //アイテムの番号
    public static int[] NormalItemsId = new int[] { 101, 102, 103, 104, 105, 106, 107, 108, 109 };
    public static int[] RareItemsId = new int[] { 201, 202, 203, 204, 205, 206 };
    public static int[] SuperRareItemsId = new int[] { 301, 302, 303, 304, 305, 306 };
    /// <summary>
    /// Points per second that one owned card of each tier adds to the base rate, before the
    /// card-count multiplier.
    /// </summary>
    private const int AUTO_POINT_NORMAL_CARD = 1;
    private const int AUTO_POINT_RARE_CARD = 10;
    private const int AUTO_POINT_SUPER_RARE_CARD = 100;
    /// <summary>
    /// Draw weights for GetRandomCardId out of a total of 118.
    /// </summary>
    private const int RATIO_NORMAL_CARD = 100;
    private const int RATIO_RARE_CARD = 15;
    private const int RATIO_SUPER_RARE_CARD = 3;
    /// <summary>
    /// Draw weights for GetRandomCardIdByGatya out of a total of 108.
    /// </summary>
    private const int RATIO_NORMAL_CREDIT = 80;
    private const int RATIO_RARE_CREDIT = 20;
    private const int RATIO_SUPER_CREDIT = 8;
    private const string PP_OWN_ITEM_SUM = "ownItemSum";
    #endregion

    #region member(static)
    static private Dictionary<string, int> sumCards;

    public static void InitCardsSum() {
        // A fresh dictionary is built on each call, so calling again reloads every count from
        // PlayerPrefs; Add would throw if one ID appeared twice across the arrays.
        sumCards = new Dictionary<string, int>();
        var key = "";
        for (int i = 0; i < NormalItemsId.Length; i++) {
            key = NormalItemsId[i].ToString();
            sumCards.Add(key, SumOwnCardFromPP(NormalItemsId[i]));
        }
        for (int i = 0; i < RareItemsId.Length; i++) {
            key = RareItemsId[i].ToString();
            sumCards.Add(key, SumOwnCardFromPP(RareItemsId[i]));
        }
        for (int i = 0; i < SuperRareItemsId.Length; i++) {
            key = SuperRareItemsId[i].ToString();
            sumCards.Add(key, SumOwnCardFromPP(SuperRareItemsId[i]));
        }
    }
    /// <summary>ゲームプレイ中にランダムカードを抽選する</summary>
    public static int GetRandomCardId() {
        // The int Range excludes its upper bound, so rand is 0..117: 0-99 gives a normal card
        // (100/118), 100-114 a rare card (15/118) and 115-117 a super rare card (3/118).
        int rand = UnityEngine.Random.Range(0, RATIO_NORMAL_CARD + RATIO_RARE_CARD + RATIO_SUPER_RARE_CARD);

        if (rand < RATIO_NORMAL_CARD) {
            return NormalItemsId[UnityEngine.Random.Range(0, NormalItemsId.Length)];
        } else if (rand < (RATIO_NORMAL_CARD + RATIO_RARE_CARD)) {
            var id = RareItemsId[UnityEngine.Random.Range(0, RareItemsId.Length)];
            // Card 204 is only handed out once 203 is owned, and a drawn 203 becomes 204 when 203
            // is already owned and 204 is not. After the first swap the second check cannot fire,
            // because 203 is still unowned.
            if (id == 204 && SumOwnCard(203) == 0) {
                id = 203;
            }
            if (id == 203 && SumOwnCard(203) >= 1 && SumOwnCard(204) == 0) {
                id = 204;
            }
            return id;
        } else {
            return SuperRareItemsId[UnityEngine.Random.Range(0, SuperRareItemsId.Length)];
        }
    }
    public static int GetRandomCardIdByGatya() {
        // Same scheme with a total of 108: 0-79 normal, 80-99 rare, 100-107 super rare, so rare
        // tiers come up more often than in GetRandomCardId.
        int rand = UnityEngine.Random.Range(0, RATIO_NORMAL_CREDIT + RATIO_RARE_CREDIT + RATIO_SUPER_CREDIT);

        if (rand < RATIO_NORMAL_CREDIT) {
            return NormalItemsId[UnityEngine.Random.Range(0, NormalItemsId.Length)];
        } else if (rand < (RATIO_NORMAL_CREDIT + RATIO_RARE_CREDIT)) {
            var id = RareItemsId[UnityEngine.Random.Range(0, RareItemsId.Length)];
            if (id == 204 && SumOwnCard(203) == 0) {
                id = 203;
            }
            if (id == 203 && SumOwnCard(203) >= 1 && SumOwnCard(204) == 0) {
                id = 204;
            }
            return id;
        } else {
            return SuperRareItemsId[UnityEngine.Random.Range(0, SuperRareItemsId.Length)];
        }
    }

    /// <summary>保有しているカードの合計を求める -> 保有している枚数</summary>
    public static int SumOwnCard(int id) {
        var key = id.ToString();
        // Unknown IDs count as zero instead of throwing.
        if (!sumCards.ContainsKey(key)) {
            return 0;
        }
        return sumCards[key];
    }
    public static int SumOwnCardFromPP(int id) {
        var key = PP_OWN_ITEM_SUM + id.ToString();
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>保有カード数＋１する</summary>
    public static void AddOwnCard(int id) {
        // Reads the stored count, increments it and writes it back; the cached dictionary keeps
        // its old value.
        var sum = SumOwnCardFromPP(id);
        PlayerPrefs.SetInt(PP_OWN_ITEM_SUM + id.ToString(), ++sum);
    }
    /// <summary>保有している通常カードの枚数</summary>
    public static int SumOwnNormalCards() {
        var sum = 0;
        for (int i = 0; i < NormalItemsId.Length; i++) {
            sum += SumOwnCard(NormalItemsId[i]);
        }
        return sum;
    }
    /// <summary>保有しているレアカードの枚数</summary>
    public static int SumOwnRareCards() {
        var sum = 0;
        for (int i = 0; i < RareItemsId.Length; i++) {
            sum += SumOwnCard(RareItemsId[i]);
        }
        return sum;
    }
    /// <summary>保有しているスーパーレアカードの枚数</summary>
    public static int SumOwnSuperRareCards() {
        var sum = 0;
        for (int i = 0; i < SuperRareItemsId.Length; i++) {
            sum += SumOwnCard(SuperRareItemsId[i]);
        }
        return sum;
    }

    /// <summary>保有しているすべてのカードの枚数</summary>
    public static int SumAllCards() {
        return SumOwnNormalCards() + SumOwnRareCards() + SumOwnSuperRareCards();
    }
    /// <summary>カードの種類数</summary>
    private static int SumVarietyCards() {
        // 9 + 6 + 6 = 21 kinds in total.
        return NormalItemsId.Length + RareItemsId.Length + SuperRareItemsId.Length;
    }
    /// <summary>保有しているカードの種類数</summary>
    private static int SumOwnVarietyCards() {
        var sum = 0;
        for (int i = 0; i < NormalItemsId.Length; i++) {
            if (SumOwnCard(NormalItemsId[i]) > 0) {
                sum++;
            }
        }
        for (int i = 0; i < RareItemsId.Length; i++) {
            if (SumOwnCard(RareItemsId[i]) > 0) {
                sum++;
            }
        }
        for (int i = 0; i < SuperRareItemsId.Length; i++) {
            if (SumOwnCard(SuperRareItemsId[i]) > 0) {
                sum++;
            }
        }
        return sum;
    }

    /// <summary>
    /// True only when every one of the 21 IDs is owned at least once, since the owned-variety count
    /// can never exceed the total.
    /// </summary>
    public static bool CheckOwnAllVarietyCards() {
        if (SumOwnVarietyCards() < SumVarietyCards()) {
            return false;
        }
        return true;
    }

    /// <summary>保有しているカードのポイントを抽出，増加する</summary>
    public static ulong CalAutoPointFromOwnCards() {
        //各アイテムの効果を算出する
        var normalPoint = SumOwnNormalCards() * AUTO_POINT_NORMAL_CARD;
        var rarePoint = SumOwnRareCards() * AUTO_POINT_RARE_CARD;
        var superPoint = SumOwnSuperRareCards() * AUTO_POINT_SUPER_RARE_CARD;
        // Example: 3 normal and 1 rare card give 3*1 + 1*10 = 13 base points.
        var point = (ulong)(normalPoint + rarePoint + superPoint);

        //補正をかける
        return (ulong)(point * CalAutoPointRatioBySumCards(SumAllCards()));
    }
    /// <summary>保有カトリに比例するポイント増分の倍率</summary>
    public static float CalAutoPointRatioBySumCards(int cardsSum) {
        // Grows by 0.2 per card: 0 cards gives 1.0, 10 cards gives 3.0.
        return 1 + (cardsSum / 5f);
    }
    /// <summary>カード取得数を基にオートポイントを求める</summary>
    public static long CalAutoPointFromPointGatyaCards(int normal, int rare, int super) {
        int cardsSum = normal + rare + super;
        // Example: normal 2, rare 1, super 0 gives 12 points; 3 cards make the ratio 1.6, so the
        // result is 19.
        long point = normal * AUTO_POINT_NORMAL_CARD + rare * AUTO_POINT_RARE_CARD + super * AUTO_POINT_SUPER_RARE_CARD;
        return (long)(point * CalAutoPointRatioBySumCards(cardsSum));
    }
    public static long ReturnAutoPointByCard(int cardId) {
        int point;
        // Only the hundreds range of the ID sets the tier; the ratio uses the current owned total,
        // not the single card.
        if (cardId >= 300) {
            point = AUTO_POINT_SUPER_RARE_CARD;
        } else if (cardId >= 200) {
            point = AUTO_POINT_RARE_CARD;
        } else {
            point = AUTO_POINT_NORMAL_CARD;
        }
        return (long)(point * CalAutoPointRatioBySumCards(SumAllCards()));
    }
    #endregion
}
