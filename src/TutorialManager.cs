/*
 * Keeps one-time tutorial flags in PlayerPrefs and shows the matching dialogue through
 * PopUpManager. Init must run first: it copies each stored 0/1 value into the static bool fields.
 * A key that was never written reads as 0, so every flag starts false on a fresh install. Each
 * tutorial method queues its lines under a popup id and then calls its End method. The End method
 * sets the static flag and writes 1 to its key, which keeps the fields and PlayerPrefs in step.
 * CheckIncreaseBugsterTutorial instead keeps one key per card-count threshold and is meant to be
 * called repeatedly.
 */
using UnityEngine;

public class TutorialManager {

	
	/// <summary>
	/// PlayerPrefs keys for the flags below; the two INCREASE keys are prefixes that get a
	/// threshold number appended.
	/// </summary>
	private const string PP_TUTORIAL_JUMP = "tutorialJump";
	private const string PP_TUTORIAL_GATYA = "tutorialGatya";
	private const string PP_TUTORIAL_PLAYED_GATYA = "tutorialPlayedGatya";
	private const string PP_NOTIFICATION = "notification";
	private const string PP_INCREASE_BUGSTER_IN_COURSE  = "increaseBugsterInCourse";
	private const string PP_INCREASE_ROCKET_BUGSTER_IN_COURSE  = "increaseBugsterInCourse";
	private const string PP_OWNED_ALL_CARDS  = "ownedAllCards";
	private const string PP_OWNED_SHAKARIKI  = "ownedShakariki";
	private const string PP_FIRST_GET_CREDIT_COIN   = "firstGetCreditCoin";
	private const string PP_OWNED_POPPY   = "ownedPoppy";
	/// <summary>
	/// Mirrors of the stored flags, valid only after Init and set true by the End methods.
	/// </summary>
	public static bool IsJump;
	public static bool IsGatya;
	public static bool IsPlayedGatya;
	public static bool IsNotification;
	public static bool IsOwnedAllCards;
	public static bool IsOwnedShakarikiSports;
	public static bool IsFirstGetCreditCoin;
	public static bool IsOwnedPoppy;

	public static void Init(){
		IsJump = IntToBool(PlayerPrefs.GetInt(PP_TUTORIAL_JUMP,0));
		IsGatya = IntToBool(PlayerPrefs.GetInt(PP_TUTORIAL_GATYA,0));
		IsPlayedGatya = IntToBool(PlayerPrefs.GetInt(PP_TUTORIAL_PLAYED_GATYA,0));
		IsNotification= IntToBool(PlayerPrefs.GetInt(PP_NOTIFICATION,0));
		IsOwnedAllCards = IntToBool(PlayerPrefs.GetInt(PP_OWNED_ALL_CARDS,0));
		IsOwnedShakarikiSports = IntToBool(PlayerPrefs.GetInt(PP_OWNED_SHAKARIKI,0));
		IsFirstGetCreditCoin = IntToBool(PlayerPrefs.GetInt(PP_FIRST_GET_CREDIT_COIN,0));
		IsOwnedPoppy = IntToBool(PlayerPrefs.GetInt(PP_OWNED_POPPY,0));
	}

	public static void FirstJumpTutorial() {
        PopUpManager.TutorialPopUp (new string[] {
			"エグゼイド、大変！\n私たち、変なゲームに吸い込まれちゃった！",
			"「チャリ走」っていうゲームなのかな？\nクリアするにはベルトに封印されてる全てのカードが必要みたい！",
			"画面タップでジャンプ！\n空中でさらにタップすると2段ジャンプできるよ！",
			"カードを引くには" + GatyaManager.FIRST_GATYA_COST + "ポイント必要みたいね！",
			"空に浮かんでるコインを集めよう！"
        },"1st_Jump", 0);
		// Marked done right after TutorialPopUp returns, not when the player closes the popup.
		EndJump ();
    }

	public static void ToGatyaTutorial() {
        PopUpManager.TutorialPopUp (new string[] {
            "うわ！\n空が凄いことになってる！",
			"ポイントが貯まった合図なのかな！？",
			"画面下にある「カードを引く」ボタンを押してみて！",
			"どんなカードが出てくるかな〜？"
		},"2nd_ToGatya", 0);
		EndGatya ();
    }

	public static void PlayedGatyaTutorial() {
        PopUpManager.TutorialPopUp (new string[] {
            "バグスターのカード！！",
			"このカードがあるとコースにバグスターが登場するよ！",
			"バグスターを倒すとポイントが増えるからドンドン踏んづけちゃえ！",
			"カードはエグゼイドとコースをレベルアップさせるんだね！\nたくさんポイント貯めちゃおう！",
			"あ！！\n1日1回はポイントが無くてもカードが引けるみたいだよ！",
			"毎日起動しようね！"
		},"3rd_PlayedGatya", 0);
		EndPlayedGatya ();
    }

    public static void NotificationTutorial() {
        PopUpManager.TutorialPopUp(new string[] {
            "わぁ！エグゼイド！\n見て見て！",
            "何もしてないのにどんどんポイントが増えてる！！",
            "カードが増えるとオートチャージが強化されて、ゲームしない時でもポイントが溜まるんだね！",
            "でも、今は" + PointManager.GetAvailablePointChargeTime() + "時間でチャージ量が限界になっちゃうみたい…\n通知がONなら限界になったら教えてあげるよ！"
         },"4th_Notification", 1);
        EndNotification();
    }
    public static void OwnedAllCardsTutorial() {
        PopUpManager.TutorialPopUp(new string[] {
            "やった！！\nカードが全部揃ったよ！！",
			"お疲れ様！エグゼイド！\nこれで現実世界に戻れるね！",
			"このゲーム自体はまだ遊べるみたい…\nいつか、ひょっとしたらカードが追加されたりしてね！"
		},"OwnedAllCards", 2);
		EndOwnedAllCards ();
    }

    public static void OwnedShakarikiTutorial() {
        PopUpManager.TutorialPopUp(new string[] {
            "うわ！！\nシャカリキスポーツだよ！！",
			"チャリ走って…\nひょっとして自転車の競争ってこと！？",
			"エグゼイドは知ってた？\nん…？何その顔…"
		}, "5th_OwnedShakariki", 0);
		EndOwnedShakariki ();
    }

	public static void OwnedPoppyTutorial() {
		PopUpManager.TutorialPopUp(new string[] {
			"じゃ～ん！！\nポッピーピポパポだよ！！",
			"エグゼイドのポイント集め、ばっちし手伝ってあげる！",
			"音符の付いたコイン見つけたら絶対に取ってよね！"
		}, "OwnedPoppy", 0);
		EndOwnedPoppy ();
	}

	public static void FirstGetCreditCoin() {
		PopUpManager.TutorialPopUp(new string[] {
			"あれ！？このコイン…\nゲーマーズコインだ！！",
			"コインが" + GatyaManager.CREDIT_GATYA_COST + "枚あれば\nポイントを使わなくてもカードが引けるよ！",
			"しかも、ゲーマーズコインだと良いカードが出やすいみたい！",
			"見つけたら\n絶対に取ろうね！！"
		}, "FirstGetCreditCoin", 0);
		EndFirstGetCreditCoin ();
	}

    /// <summary>
    /// Shows a popup once the owned count of cards 101, 102, 103 and 201 (or of card 109 for
    /// rockets) reaches an ItemInformation threshold not yet marked. Each threshold is marked by a
    /// key made of the prefix plus the threshold, e.g. prefix + "10". If several thresholds are
    /// crossed at once, all are marked but only one popup appears, carrying the id of the last one
    /// marked in array order: with thresholds {5, 10} and a total of 12, both get marked and the id
    /// ends in 10.
    /// </summary>
    public static void CheckIncreaseBugsterTutorial() {
		int waitBugsters = ItemManager.SumOwnCard (101);
		int runBugsters = ItemManager.SumOwnCard (102);
		int jumpBugsters = ItemManager.SumOwnCard (103);
		int eliteBugsters = ItemManager.SumOwnCard (201);
		int total = waitBugsters + runBugsters + jumpBugsters + eliteBugsters;

		bool increaseBugsters = false;
		int count = 0;
		// If the key for the array's last threshold is already set, the whole scan is skipped.
		if (PlayerPrefs.GetInt (PP_INCREASE_BUGSTER_IN_COURSE + ItemInformation.INCREASE_BUGSTER[ItemInformation.INCREASE_BUGSTER.Length -1].ToString(), 0) == 0) {
			for (int i = 0; i < ItemInformation.INCREASE_BUGSTER.Length; i++) {
				if (ItemInformation.INCREASE_BUGSTER [i] <= total &&
				   PlayerPrefs.GetInt (PP_INCREASE_BUGSTER_IN_COURSE + ItemInformation.INCREASE_BUGSTER [i].ToString (), 0) == 0) {
					PlayerPrefs.SetInt (PP_INCREASE_BUGSTER_IN_COURSE + ItemInformation.INCREASE_BUGSTER [i].ToString (), BoolToInt (true));
					increaseBugsters = true;
					count = ItemInformation.INCREASE_BUGSTER [i];
				}
			}
		}

		bool increaseRocketBugsters = false;
		int rocketCount = 0;
		if (PlayerPrefs.GetInt (PP_INCREASE_ROCKET_BUGSTER_IN_COURSE + ItemInformation.INCREASE_ROCKET_BUGSTER[ItemInformation.INCREASE_ROCKET_BUGSTER.Length -1].ToString(), 0) == 0) {
			for (int i = 0; i < ItemInformation.INCREASE_ROCKET_BUGSTER.Length; i++) {
				// Same scan as above, but against INCREASE_ROCKET_BUGSTER and the count of card
				// 109, which is fetched again on every iteration.
				if (ItemInformation.INCREASE_ROCKET_BUGSTER [i] <= ItemManager.SumOwnCard (109) &&
				   PlayerPrefs.GetInt (PP_INCREASE_ROCKET_BUGSTER_IN_COURSE + ItemInformation.INCREASE_ROCKET_BUGSTER [i].ToString (), 0) == 0) {
					PlayerPrefs.SetInt (PP_INCREASE_ROCKET_BUGSTER_IN_COURSE + ItemInformation.INCREASE_ROCKET_BUGSTER [i].ToString (), BoolToInt (true));
					increaseRocketBugsters = true;
					rocketCount = ItemInformation.INCREASE_ROCKET_BUGSTER [i];
				}
			}
		}

		// Both popups can be queued in one call, the bugster one first.
		if (increaseBugsters) {
			PopUpManager.TutorialPopUp (new string[] {
				"バグスターカードが増えてきたね！\nコース中のバグスターの反応も活発になってるよ！\nどんどん踏んづけちゃえ！"
			}, "IncreaseBugsters_" + count.ToString(), 0);
		}

		if (increaseRocketBugsters) {
			PopUpManager.TutorialPopUp (new string[] {
				"ロケットバグスターカードが増えてきたね！\nコース中のバグスターの反応も活発になってるよ！\n踏んづけてコンボを狙おう！"
			}, "IncreaseRockets_" + rocketCount.ToString(), 0);
		}

    }

    public static void EndGatya() {
		IsGatya = true;
		PlayerPrefs.SetInt (PP_TUTORIAL_GATYA, 1);
	}
	public static void EndJump() {
		IsJump = true;
		PlayerPrefs.SetInt (PP_TUTORIAL_JUMP, 1);
	}
	public static void EndPlayedGatya() {
		IsPlayedGatya = true;
		PlayerPrefs.SetInt (PP_TUTORIAL_PLAYED_GATYA, 1);
	}
    public static void EndNotification() {
        IsNotification = true;
        PlayerPrefs.SetInt (PP_NOTIFICATION, 1);
    }

    public static void EndOwnedAllCards() {
        IsOwnedAllCards = true;
        PlayerPrefs.SetInt(PP_OWNED_ALL_CARDS, 1);
    }

    public static void EndOwnedShakariki() {
        IsOwnedShakarikiSports = true;
        PlayerPrefs.SetInt(PP_OWNED_SHAKARIKI, 1);
    }

	public static void EndOwnedPoppy() {
		IsOwnedPoppy = true;
		PlayerPrefs.SetInt(PP_OWNED_POPPY, 1);
	}

	public static void EndFirstGetCreditCoin() {
		IsFirstGetCreditCoin = true;
		PlayerPrefs.SetInt(PP_FIRST_GET_CREDIT_COIN, 1);
	}

    /// <summary>
    /// Any nonzero stored value counts as true.
    /// </summary>
    private static bool IntToBool(int i){
		return i == 0 ? false : true;
	}
	private static int BoolToInt(bool b){
		return b ? 1 : 0;
	}



}
