/*
 * Fills one card tile from an id. The level is the owned count, and the cover follows the id tier.
 * Unowned cards show no level or icon and refuse clicks; owned cards open the detail popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャリザルトに表示するアイテムカードクラス
/// </summary>
public class ItemCard : MonoBehaviour
{
	private int cardId;

	//レベル
	private int lv;

	//UIテキスト
	public Text Lv;

	//UIイメージ
	public Image Icon;
	public Image Cover;

	/// <summary>
	/// カードの情報を設定する
	/// </summary>
	public void SetUp(int _cardId)
	{
		//カードのIDをセットする
		cardId = _cardId;

		//レベルを更新
		lv = ItemManager.SumOwnCard(cardId);

		//カードカバー設定
		if (cardId >= 300)
		{
			// Ids 300 and up use the super cover and 200 to 299 the rare one; below 200 the
			// prefab's own cover stays.
			Cover.sprite = Resources.Load("Prefab/ItemCard/CardSuper", typeof(Sprite)) as Sprite;
		}
		else if (cardId >= 200)
		{
			Cover.sprite = Resources.Load("Prefab/ItemCard/CardRare", typeof(Sprite)) as Sprite;
		}

		//カードのイメージを取得して代入する
		if (lv != 0)
		{
			Lv.text = "Lv."+ lv;
			Icon.sprite = ItemInformation.GetCardSprite(cardId);
		}
		//未所持ならレベルは表示しない
		else
		{
			// The icon is left as the prefab set it.
			Lv.text = "---";
		}


    }

    /// <summary>
    /// カードをクリックしたら詳細を表示する
    /// </summary>
    public void ClickCard()
    {
        // Uses the level cached by SetUp, so a card obtained later still refuses clicks until
        // SetUp runs again.
        if(lv == 0)
        {
            SoundManager.SeOut(SeDataIndex.NOT_CLICKABLE);
            return;
        }

        PopUpManager.ItemPopUp(cardId);
        SoundManager.ClickBtn();
    }

}
