/*
 * Keeps two saved records as static state: the total points and the best combo, which addCombo
 * raises whenever the running combo passes it; Init loads both and zeroes the running combo, and
 * only Save writes them back.
 */
using UnityEngine;
using System;

public class AchivementManager {

	private const string PP_POINT_IN_GAME = "pointInGame";
	private const string PP_MOST_COMBO_IN_GAME = "mostComboInGame";

	//これまでに獲得した全ポイント
	public static ulong pointInGame;
	//最高コンボ数
	public static int mostComboInGame;
	//現在のコンボ数
	private static int currentCombo;

	public static void Init(){
		pointInGame = Convert.ToUInt64(PlayerPrefs.GetString(PP_POINT_IN_GAME, "0"));
		mostComboInGame = PlayerPrefs.GetInt(PP_MOST_COMBO_IN_GAME, 0);
		currentCombo = 0;
	}

	public static void Save(){
		// PlayerPrefs stores no ulong, so the total goes in as decimal text.
		PlayerPrefs.SetString(PP_POINT_IN_GAME, pointInGame.ToString());
		PlayerPrefs.SetInt(PP_MOST_COMBO_IN_GAME, mostComboInGame);
	}

	public static void addCombo(int value){
		currentCombo += value;
		if (currentCombo > mostComboInGame) {
			mostComboInGame = currentCombo;
		}
	}

	public static void resetCombo(){
		currentCombo = 0;
	}
}
