/*
 * Steps through a list of messages in one popup. SetMessages shows the first, and each close
 * advances to the next. After the last message the popup really closes and runs the numbered
 * follow-up chosen with SetSpecialMethod.
 */
using UnityEngine;
using UnityEngine.UI;

/*---プレハブ名とメッセージの数は一致させておく------------ 

  対応間違い防止のために、呼ぶ時はPopUpManagerの関数経由推奨

  プレハブ名：              Tutorial_ガチャ, 
  spname：                  HowToGatya,
  戻り値： void

--------------------------------------------- */

public class TutorialPopUp : DefaultPopUp
{
    //表示しているメッセージのカウンタ
    int messageCount = 0;

    //文字列配列
    string[] messages;


    //* ---スペシャルメソッドとは---
    /* プレハブの最後の表示文まで表示された後に実行するメソッドを番号で指定している。
    *  1に割り当て -> 通知許可ダイアログ表示
    *  2に割り当て -> ゲームオーバー表示
    */
    int specialMethod = 0;


    //始め
    void Start()
    {

    }

    //メッセージのセット
    public void SetMessages(string[] _messages)
    {

        //メッセージをセットし、０番目を表示する
        messages = _messages;

        // messageCount is 0 here, so the first message shows; the array must hold at least one
        // entry.
        SetMessage(messages[messageCount]);

        //SE
        SoundManager.SeOut(SeDataIndex.JUMP_POPPY);
    }

    //プレハブの最後の表示文まで表示された後のメソッドを指定
    public void SetSpecialMethod(int i)
    {
        // Must be set before the last close to take effect; 0, or any value other than 1 or 2,
        // runs no follow-up.
        specialMethod = i;
    }


    //クリックされた
    public override void ClickClose()
    {
        //カウントを進める
        ++messageCount;

        //最後まで終わったら破壊する
        if (messageCount == messages.Length)
        {
            //チュートリアル終了
            base.ClickClose();

            //通知許可ダイアログ表示
            if(specialMethod == 1)
            {
                // Reached only on the close after the last message. For example, with three
                // messages the first two closes swap the text, and the third close destroys the
                // popup and runs this branch.
                NotificationManager.RegistNotificationsForiOS();                
            }
            //ゲームオーバーを表示
            else if (specialMethod == 2)
            {
                PopUpManager.EndPopUp();
            }

        }
        else
        {
            //表示メッセージの変更
            SetMessage(messages[messageCount]);

            //SE
            SoundManager.SeOut(SeDataIndex.JUMP_POPPY);
        }
    }

}
