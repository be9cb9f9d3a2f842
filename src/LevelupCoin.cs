/*
 * Collecting the item raises the rider to maximum level and combo, then adds experience for card
 * 108 with the combo applied.
 */
using UnityEngine;

public class LevelupCoin : MovingItemDefault {
	protected override void EffectItem() {
		// レベルを最大にしつつ、最大コンボ値も表示させる
		RiderComboManager.SetMaxLevelAndCombo ();
		// 経験値
		SingletonMonoBehaviour<PointManager>.Instance.AddPointWithCombo(ItemInformation.CalExp(108));

		SoundManager.SeOut (SeDataIndex.ENERGY_ITEM);
	}
}
