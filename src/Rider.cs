/*
 * Runs the player's auto-running rider and keeps its combo and level state. Rider.Update handles
 * combo decay, landing, double jumps and fall attacks, and FixedUpdate forces horizontal speed
 * from the level. Collisions and WeaponArea triggers feed RiderComboManager through DestroyEnemy.
 * RiderComboManager's static level and combo drive Rider.LevelUp and LevelDown, which swap between
 * the lv1 and lv2 skeletons. Item coroutines toggle shared flags such as IsInvincible,
 * isPointBoost and isShakarikiSports. SetAnimation picks the Spine animation, skin and
 * weapon-effect objects from those flags and the unlocked weapon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Rider : SingletonMonoBehaviour<Rider>
{
    public enum WEAPON
    {
        NONE,
        HAMMER,
        SWORD,
    }
    private const int JUMP_COUNT_MAX = 2;
    private const string RUN = "run";
    private const string JUMP1 = "jump1";
    private const string JUMP2 = "jump2";
    private const string BLOW = "blow";
    private const string KICK = "kick";
    private const string BIKE_RUN = "bicycle";
    private const string BIKE_JUMP1 = "bicycle_jump_01";
    private const string BIKE_JUMP2 = "bicycle_jump_02";
    private const string DEFAULT_SKIN = "default";
    private const string SWORD_SKIN = "sword";
    private const string HAMMER_SKIN = "hammer";
    private const string BICYCLE_SKIN = "bicycle";
    /// <summary>
    /// Seconds since the last passive combo decay step; reset each time Update cuts the combo.
    /// </summary>
    private float comboTimerElapsed = 0;
    public float speed = 8;
    public float jumpPower = 700;
    public int jumpCount = 0;
    private bool isJumping = false;
    public bool isShakarikiSports = false;
    private bool IsInvincible = false;
    /// <summary>
    /// Counts running invincibility sources (item, level-up, bike) so one ending does not clear
    /// IsInvincible while another is active.
    /// </summary>
    private int invincibleCount = 0;
    private string currentAnimation = RUN;
    public bool isPointBoost = false;
    public bool isCompanion = false;
    public bool isItemEffected = false;
    public WEAPON unlockWeapon = WEAPON.NONE;
    private string currentSkin;
    public GameObject hammerBlow;
    public GameObject swordBlow;
    public GameObject swordJump2;
    public GameObject kick;
    private SkeletonAnimation rider;
    public SkeletonAnimation lv1;
    public SkeletonAnimation lv2;
    public LayerMask groundLayer;
    private Rigidbody2D body;
    private Vector2 pausingBodyVector;

    public GameObject damegeCover;

    // Use this for initialization
    void Start()
    {
        body = GetComponent<Rigidbody2D>();

        // 武器アンロック開始
        if (ItemManager.SumOwnCard(204) > 0)
        {
            unlockWeapon = WEAPON.SWORD;
        }
        else if (ItemManager.SumOwnCard(203) > 0)
        {
            unlockWeapon = WEAPON.HAMMER;
        }
        else
        {
            unlockWeapon = WEAPON.NONE;
        }
        if (RiderComboManager.level == 0)
        {
            RiderComboManager.Init();
        }
        SetRiderByLevel();
    }

    private void SetRiderByLevel()
    {
        // Level 1 shows the lv1 skeleton and any level of 2 or more shows lv2; the other skeleton
        // is hidden so only one renders.
        if(RiderComboManager.level == 1)
        {
            rider = lv1;
            lv1.gameObject.SetActive(true);
            lv2.gameObject.SetActive(false);
        }
        else if (RiderComboManager.level >= 2)
        {
            rider = lv2;
            lv1.gameObject.SetActive(false);
            lv2.gameObject.SetActive(true);
        }
        // Forcing the animation makes the newly active skeleton start playing and get its skin,
        // even if the animation name has not changed.
        SetAnimation(currentAnimation, true);
        // Makes sure the newly shown skeleton is fully opaque; blinking coroutines set its alpha
        // to 0 and 1.
        rider.skeleton.A = 1f;

        SingletonMonoBehaviour<GameManager>.Instance.UpdateRiderLevel();
    }

    public void LevelUp()
    {
        SetRiderByLevel();
        SingletonMonoBehaviour<RiderFollower>.Instance.StartBeltAnimation();
        // On the bike the rider is already invincible from ShakarikiSports, so no extra timed
        // invincibility starts.
        if (!isShakarikiSports)
        {
            StartCoroutine("Invincible", 3.0f);
        }
    }
    public void LevelDown()
    {
        SetRiderByLevel();
        // true makes the damage cover flash on every blink, not only the first.
        StartCoroutine("DamegeInvincible", true);
    }

    public void ClearJumpCount()
    {
        jumpCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.IsPlaying) return;

        comboTimerElapsed += Time.deltaTime;

        // 攻撃を受けないとコンボは1ずつ減っていく
        if ((RiderComboManager.combo == 0 && comboTimerElapsed >= 5) ||
            (comboTimerElapsed >= 1 && RiderComboManager.combo != 0))
        {
            // コンボ減少
            RiderComboManager.CutCombo(1, true);
            comboTimerElapsed = 0;
        }

        // 着地判定
        bool isGround = Physics2D.Linecast(transform.position - transform.up * 1f, transform.position - transform.up * 1.001f, groundLayer);

        // 着地
        if (isGround && !isJumping)
        {
            SetAnimation(RUN, false);
            jumpCount = 0;
            if (!IsInvincible)
            {
                // 無敵中は地面に触れてもコンボは落とさない
                RiderComboManager.ClearHitCombo();
            }
        }

        // ジャンプ
        if (Input.anyKeyDown && jumpCount < JUMP_COUNT_MAX)
        {
            jumpCount++;
            if (jumpCount == 1)
            {
                SetAnimation(JUMP1, false);
                SoundManager.SeOut(SeDataIndex.JUMP1);
            }
            else if (jumpCount == 2)
            {
                SetAnimation(JUMP2, false);

                // 剣を装備中はJumpの音が変わる
                if (unlockWeapon == WEAPON.SWORD && !isShakarikiSports)
                {
                    SoundManager.SeOut(SeDataIndex.JUMP2_SWORD);
                }
                else
                {
                    SoundManager.SeOut(SeDataIndex.JUMP2);
                }
            }
            // Vertical speed is cleared first, so an air jump reaches the same height whatever the
            // current fall speed.
            body.velocity = Vector3.zero;
            body.AddForce(Vector2.up * ActionSetting.RiderJumpPower);
            isJumping = true;

            GameObject par = Instantiate(Resources.Load("Prefab/Game/JumpPar")) as GameObject;
            par.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.18f, -0.1f);
        }

        // 落ちてくる
        if (body.velocity.y < -0.1f)
        {
            isJumping = false;
            if (unlockWeapon == WEAPON.NONE && jumpCount == JUMP_COUNT_MAX)
            {
                SetAnimation(KICK, false);
            }
            else
            {
                SetAnimation(BLOW, false);
            }
        }


        // 地面より下に行かないため
        if (transform.localPosition.y < 0.6f)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0.6f, transform.localPosition.z);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!GameManager.IsPlaying) return;

        // 敵にぶつかった場合
        if (col.gameObject.tag == "Enemy")
        {
            // 強敵の場合height != 1のものがあるので
            float height = col.gameObject.GetComponent<BoxCollider2D>().bounds.size.y;

            // 上から衝突した際には敵を倒す
            bool isTop = (transform.localPosition.y - 0.6f >= col.gameObject.transform.localPosition.y + (height / 2f));
            // While invincible, side hits also destroy the enemy, but only a stomp bounces the
            // rider.
            if (isTop || IsInvincible)
            {
                DestroyEnemy(col.gameObject);
                if (isTop)
                {
                    // Resetting the count after a stomp gives back both jumps.
                    jumpCount = 0;
                    // 敵を踏みつけたらちょっとジャンプ
                    body.velocity = Vector2.zero;
                    // The bounce is a third of a normal jump, applied from zero velocity.
                    body.AddForce(Vector2.up * ActionSetting.RiderJumpPower / 3f);
                    // 自転車はジャンプしない
                    if (!isShakarikiSports)
                    {
                        SetAnimation(JUMP1);
                    }
                }
            }
            else
            {
                // 横から衝突した際には(プレイヤーが)ダメージを受ける
                StartCoroutine("DamegeInvincible", false);
                RiderComboManager.ClearHitCombo();
                col.gameObject.GetComponent<EnemyDefault>().Damage();
                SoundManager.SeOut(SeDataIndex.DAMEGE);
            }
        }
    }

    /// <summary>
    /// Shared by stomps, invincible contact and WeaponArea triggers; every kill raises the hit
    /// combo, up to MAX_HIT_COMBO.
    /// </summary>
    public void DestroyEnemy(GameObject enemy)
    {
        enemy.gameObject.GetComponent<EnemyDefault>().Destroy();
        RiderComboManager.AddHitCombo();
    }

    IEnumerator Invincible(float InvincibleTime)
    {
        GameObject flash = Instantiate(Resources.Load("Prefab/Game/RiderInvincibleFlash")) as GameObject;
        invincibleCount++;
        flash.transform.SetParent(gameObject.transform);
        flash.transform.localScale = new Vector3(2.0f, 2.0f, 0);
        flash.transform.localPosition = new Vector3(0.0f, 0.1f, 6f);
        rider.skeleton.A = 1f;
        IsInvincible = true;
        // Holds steady for InvincibleTime minus 1 s, and the blink loop adds about 1 s. For 3.0
        // that is 2 s steady plus 10 blinks of 0.1 s.
        yield return new WaitForSeconds(InvincibleTime - 1);
        // Only blinks when no other invincibility is running, so overlapping sources do not fight
        // over the alpha.
        if (invincibleCount == 1)
        {
            int count = 10;
            while (count > 0)
            {
                rider.skeleton.A = 0f;
                yield return new WaitForSeconds(0.05f);
                rider.skeleton.A = 1f;
                yield return new WaitForSeconds(0.05f);
                count--;
            }
        }
        flash.SetActive(false);
        Destroy(flash);
        invincibleCount--;
        rider.skeleton.A = 1f;
        // IsInvincible clears only when the last overlapping source ends.
        if (invincibleCount == 0)
        {
            IsInvincible = false;
        }

        // 無敵アイテム効果が切れたのでisItemEffectedをfalseに
        isItemEffected = false;
    }

    public void ShakarikiSportsByShakarikiCoin(float time)
    {
        StartCoroutine("ShakarikiSports", time);
    }
    IEnumerator ShakarikiSports(float time)
    {
        // 効果を開始
        isItemEffected = true;

        // isShakarikiSports is set before SetMaxLevelAndCombo, so the LevelUp it may trigger skips
        // its own invincibility coroutine.
        isShakarikiSports = true;
        IsInvincible = true;
        isPointBoost = true;

        // 最大レベルにレベルアップ
        RiderComboManager.SetMaxLevelAndCombo();
        // ライダーのアニメーションを変更
        SetAnimation(RUN, true);

        GameObject flash = Instantiate(Resources.Load("Prefab/Game/ShakarikiFlash")) as GameObject;
        // Counted like other invincibility so an Invincible coroutine ending meanwhile keeps
        // IsInvincible on.
        invincibleCount++;
        flash.transform.SetParent(gameObject.transform);
        flash.transform.localScale = new Vector3(0.2f, 0.2f, 0);
        flash.transform.localPosition = new Vector3(0.0f, 0.0f, 0);

        // The flash is removed 1 s early, and the 10 blinks fill the final second.
        yield return new WaitForSeconds(time - 1);
        Destroy(flash);
        int count = 10;
        while (count > 0)
        {
            rider.skeleton.A = 0f;
            yield return new WaitForSeconds(0.05f);
            rider.skeleton.A = 1f;
            yield return new WaitForSeconds(0.05f);
            count--;
        }

        // 効果終了
        isItemEffected = false;

        isShakarikiSports = false;
        invincibleCount--;
        // Recomputed from the counter so invincibility from another source that is still running
        // survives the bike ending.
        IsInvincible = invincibleCount > 0;
        isPointBoost = false;

        // ライダーのアニメーションを変更
        SetAnimation(RUN, true);
    }

    public void MagnetByMagnetCoin(float time)
    {
        StartCoroutine("Magnet", time);
    }
    IEnumerator Magnet(float magTime)
    {
        // 効果を開始
        isItemEffected = true;

        // 磁石のエフェクトを表示
        GameObject magArea = Instantiate(Resources.Load("Prefab/Game/MagnetArea")) as GameObject;
        magArea.transform.SetParent(gameObject.transform);
        magArea.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        magArea.transform.localPosition = new Vector3(0.0f, 0.0f, 2.0f);
        rider.skeleton.A = 1f;

        yield return new WaitForSeconds(magTime);
        Destroy(magArea);
        rider.skeleton.A = 1f;

        // 効果終了
        isItemEffected = false;
    }

    public void BoostByBoosterCoin(float time)
    {
        // Ignored while any point boost is active, including the one set by the bike.
        if (isPointBoost) return;
        StartCoroutine("PointBoost", time);
    }
    IEnumerator PointBoost(float boostTime)
    {
        // 効果を開始
        isItemEffected = true;

        isPointBoost = true;

        GameObject boostFlash = Instantiate(Resources.Load("Prefab/Game/BoostFlash")) as GameObject;
        boostFlash.transform.SetParent(gameObject.transform);
        boostFlash.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        boostFlash.transform.localPosition = new Vector3(0.0f, -0.16f, 0f);
        rider.skeleton.A = 1f;
        yield return new WaitForSeconds(boostTime);
        Destroy(boostFlash);
        rider.skeleton.A = 1f;
        isPointBoost = false;

        // 効果終了
        isItemEffected = false;
    }

    public void InvincibleByMutekiCoin(float time)
    {
        // 効果を開始
        isItemEffected = true;

        StartCoroutine("Invincible", time);
    }
    IEnumerator DamegeInvincible(bool isLevelDown)
    {
        // For about 0.5 s (5 blinks of 0.1 s) the rider sits on the RiderInvincible layer, then
        // goes back to Rider.
        gameObject.layer = LayerMask.NameToLayer("RiderInvincible");
        int count = 5;
        while (count > 0)
        {
            rider.skeleton.A = 0f;
            // Side damage flashes the cover once; a level drop flashes it on every blink.
            if (count == 5 || isLevelDown)
            {
                damegeCover.SetActive(true);
            }
            yield return new WaitForSeconds(0.05f);
            rider.skeleton.A = 1f;
            if (count == 5 || isLevelDown)
            {
                damegeCover.SetActive(false);
            }
            yield return new WaitForSeconds(0.05f);
            count--;
        }
        gameObject.layer = LayerMask.NameToLayer("Rider");
    }

    void FixedUpdate()
    {
        if (!GameManager.IsPlaying) return;
        // Horizontal speed is overwritten every physics step from the current level, while
        // vertical speed is left to jumps and gravity.
        body.velocity = new Vector2(ActionSetting.RideSpeedByLevel(), body.velocity.y);
    }

    public void Pause()
    {
        // Acts only after Start has fetched the body; the velocity is saved so Resume can restore
        // motion.
        if (body != null)
        {
            body = GetComponent<Rigidbody2D>();
            pausingBodyVector = body.velocity;
            body.velocity = Vector3.zero;
            body.isKinematic = true;
            // Spine timeScale 0 freezes the skeleton animation along with physics.
            rider.timeScale = 0;
        }
    }

    public void Resume()
    {
        // Restores the state Pause saved; the animation resumes at 0.8 speed, not 1.
        body.isKinematic = false;
        body.velocity = pausingBodyVector;
        rider.timeScale = 0.8f;
    }

    private void SetAnimation(string anim, bool forced = false)
    {
        // Forcing wipes both caches so the animation restarts and SetSkin reapplies the skin even
        // when the names match.
        if (forced)
        {
            // currentSkin と currentAnimation の記憶を破棄する
            currentSkin = string.Empty;
            currentAnimation = string.Empty;
        }
        if (currentAnimation != anim || forced)
        {
            bool loop = false;
            // Only running loops; jumps, blows and kicks play once.
            if (anim == RUN)
            {
                loop = true;
            }

            // On the bike only run and jump have bike versions, and any other request returns
            // without changing animation or cache.
            if (isShakarikiSports)
            {
                // 自転車
                if (anim == RUN)
                {
                    anim = BIKE_RUN;
                }
                else if (anim == JUMP1)
                {
                    anim = BIKE_JUMP1;
                }
                else if (anim == JUMP2)
                {
                    anim = BIKE_JUMP2;
                }
                else
                {
                    // 他動作はアニメーションを変えない
                    return;
                }

                SetSkin(BICYCLE_SKIN);
                // 装備を消しておく
                swordBlow.SetActive(false);
                swordJump2.SetActive(false);
                hammerBlow.SetActive(false);
                kick.SetActive(false);
            }
            else if (unlockWeapon == WEAPON.NONE)
            {
                // 武器装備できない時
                swordBlow.SetActive(false);
                swordJump2.SetActive(false);
                hammerBlow.SetActive(false);

                // ジャンプ回数2かつ落下中はキック
                if (anim == KICK)
                {
                    kick.SetActive(true);
                }
                else
                {
                    kick.SetActive(false);
                }

                SetSkin(DEFAULT_SKIN);
            }
            else if (unlockWeapon == WEAPON.HAMMER)
            {
                // ハンマー装備時
                if (anim == BLOW)
                {
                    hammerBlow.SetActive(true);
                }
                else
                {
                    hammerBlow.SetActive(false);
                }
                swordBlow.SetActive(false);
                swordJump2.SetActive(false);
                kick.SetActive(false);

                SetSkin(HAMMER_SKIN);
            }
            else if (unlockWeapon == WEAPON.SWORD)
            {
                // 剣装備時は空中2段ジャンプのときだけ両手に剣
                if (anim == JUMP2 || (anim == BLOW && currentAnimation == JUMP2))
                {
                    if (anim == BLOW)
                    {
                        swordBlow.SetActive(true);
                        swordJump2.SetActive(false);
                    }
                    else
                    {
                        swordBlow.SetActive(false);
                        swordJump2.SetActive(true);
                    }
                    hammerBlow.SetActive(false);
                    kick.SetActive(false);
                    SetSkin(SWORD_SKIN);
                }
                else
                {
                    if (anim == BLOW)
                    {
                        swordBlow.SetActive(false);
                        swordJump2.SetActive(false);
                        hammerBlow.SetActive(true);
                    }
                    else
                    {
                        swordBlow.SetActive(false);
                        swordJump2.SetActive(false);
                        hammerBlow.SetActive(false);
                    }
                    SetSkin(HAMMER_SKIN);
                }
            }
            rider.state.SetAnimation(0, anim, loop);
            // Resets bones to the setup pose so the previous animation's pose does not carry into
            // the new one.
            rider.skeleton.SetToSetupPose();
            currentAnimation = anim;
        }
    }

    private void SetSkin(string skinName)
    {
        // Skips the Spine call when the skin is unchanged; forced SetAnimation clears currentSkin
        // to bypass this.
        if (currentSkin == skinName) return;
        rider.skeleton.SetSkin(skinName);
        currentSkin = skinName;
    }
}

public class RiderComboManager
{
    /// <summary>
    /// Also bounds hitCombo as an index into the four-entry hitComboRatio table.
    /// </summary>
    public const int MAX_HIT_COMBO = 3;
    const int RIDER_LEVEL_START = 1;
    const int RIDER_LEVEL_MAX = 2;
    public static int hitCombo = 0;
    public static float combo = 0;
    /// <summary>
    /// Combo cap per level, indexed by level; index 0 is not a playable level.
    /// </summary>
    static int[] MAX_COMBO = { 0, 150, 300 };
    public static int level = RIDER_LEVEL_START;

    public static void Init()
    {
        combo = 0;
        level = RIDER_LEVEL_START;
    }

    public static ulong CalValueByComboLevel(ulong value)
    {
        // Multiplies by the item effect, the hit-combo bonus, and doubles at max level. For 100
        // with a zero item effect and hitCombo 2: 100 × 3 = 300, and 600 at level 2.
        float val = value * (1f + ItemInformation.GetParamEffective(301));
        float[] hitComboRatio = { 0f, 0.5f, 2f, 9f };

        // ヒットコンボによる加算
        val = val * (1f + hitComboRatio[hitCombo]);

        switch (level)
        {
            case RIDER_LEVEL_START:
                return (ulong)val;
            case RIDER_LEVEL_MAX:
                return (ulong)(val * 2);
            default:
                return (ulong)val;
        }
    }

    public static int CalComboRatio()
    {
        // Fill of the current level on a 0–10 scale; at level 1 with combo 75, 75/150 = 0.5 gives
        // 5.
        float ratio = combo / MAX_COMBO[level];
        return Mathf.RoundToInt(ratio * 10f);
    }

    /// <summary>
    /// 最大レベル・最大コンボにする
    /// </summary>
    public static void SetMaxLevelAndCombo()
    {
        // レベルアップイベントを呼び出す
        if (level != RIDER_LEVEL_MAX)
        {
            // Level is raised before LevelUp so SetRiderByLevel selects the lv2 skeleton.
            level = RIDER_LEVEL_MAX;
            SingletonMonoBehaviour<Rider>.Instance.LevelUp();
        }
        combo = MAX_COMBO[level];
    }

    public static void AddCombo(float value)
    {
        // The item effect scales every gain before it is recorded for achievements.
        value *= 1f + ItemInformation.GetParamEffective(206);
        AchivementManager.addCombo((int)value);
        combo += value;
        if (combo >= MAX_COMBO[level])
        {
            // コンボMAXで次のレベルに
            if (level < RIDER_LEVEL_MAX)
            {
                level++;
                // Filling level 1 jumps to level 2 with a full 300 combo, dropping any excess.
                // Level 1 at 140 plus 20 reaches 160, so it becomes level 2 with 300.
                combo = MAX_COMBO[level];
                SingletonMonoBehaviour<Rider>.Instance.LevelUp();
            }
            else
            {
                combo = MAX_COMBO[level];
            }
        }
    }
    /// <summary>
    /// isTimeReduce marks the passive decay from Rider.Update, which keeps the achievement combo
    /// streak and gets no max-level discount.
    /// </summary>
    public static void CutCombo(float value, bool isTimeReduce = false)
    {
        if (!isTimeReduce)
        {
            AchivementManager.resetCombo();
        }
        // A damage reduction item lowers the cut; if that reaches zero or below, the cut becomes a
        // flat 1.
        value *= 1f - ItemInformation.GetParamEffective(205);

        // 0にはしない
        if (value <= 0)
        {
            value = 1;
        }

        // 最大レベルの場合は減少量を2/3にする
        if (!isTimeReduce && level == RIDER_LEVEL_MAX)
        {
            // At max level a hit cut of 30 becomes 20.
            value -= value / 3;
        }
        combo -= value;
        if (combo < 0)
        {
            // Going below zero at level 1 clamps to 0; at level 2 it drops to level 1 with combo 0
            // and swaps the skeleton via LevelDown.
            if (level == RIDER_LEVEL_START)
            {
                combo = 0;
            }
            else
            {
                // 余剰分は切り捨て
                combo = 0;
                level--;
                SingletonMonoBehaviour<Rider>.Instance.LevelDown();
            }
        }
    }
    public static void AddHitCombo()
    {
        hitCombo++;
        if (hitCombo > MAX_HIT_COMBO)
        {
            hitCombo = MAX_HIT_COMBO;
        }
    }
    public static void ClearHitCombo()
    {
        hitCombo = 0;
    }
}
