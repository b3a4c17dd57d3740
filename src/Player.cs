/*
 * Drives the player character. Each frame, Update reads input and calls the facing, sprint, move,
 * jump, fall, attack and fire handlers in a fixed order, while animator flags and Invoke timers
 * end sprints and invincibility. Health, bombs and gold reach the PlayerUI HUD through property
 * setters. Progress lives in a PlayerInfo that Awake loads from playerInfo.json. PlayerLoad copies
 * it into the properties and PlayerSave copies it back in memory; the Save button also calls
 * PlayerInfoSave to write it to disk. Equipment methods move items between the item list and three
 * gear slots and rescale health and knife damage.
 */
using System.Collections.Generic;
using System.IO;
using ItemSpace;
using UnityEngine;
using UnityEngine.UI;

public class Player : Animal
{
    public int goldNumber { get; set; }

    public int level { get; set; }

    public int experience { get; set; }

    public List<Item> itemList { get; set; }

    private int bomb_number;

    public int bombMaxNumber;

    /// <summary>
    /// Only the upper end is clamped: with bombMaxNumber 3, assigning 5 stores 3, and negative
    /// values pass through. The bomb display redraws on every assignment once playerUIObject
    /// exists.
    /// </summary>
    public int bombNumber
    {
        get { return bomb_number; }
        set
        {
            if (value > bombMaxNumber)
            {
                bomb_number = bombMaxNumber;
            }
            else
            {
                bomb_number = value;
            }

            if (playerUIObject != null)
                playerUIObject.ShowNowBomb();
        }
    }

    public int Heathy
    {
        get { return heathyNumber; }
        // Writes go straight to the backing field with no clamping, so callers such as Hurt and
        // UsePror clamp the value themselves. Every write redraws the health bar.
        set
        {
            heathyNumber = value;
            if (playerUIObject != null)
                playerUIObject.ShowNowHP();
        }
    }

    //血量
    public int MaxHeathy
    {
        get { return maxHeathyNumber; }
        set
        {
            // Only the stored maximum changes here; the equip methods rescale current health
            // themselves before changing this.
            maxHeathyNumber = value;
            if (playerUIObject != null)
                playerUIObject.ShowNowHP();
        }
    }

    public Animator myAnim;
    public Collider2D myBody;
    public Collider2D myFoot;
    public LayerMask ground;

    [Tooltip("武器")]
    public GameObject myKnife;

    private MyKnife myKnifeScirpt;

    [Tooltip("炸弹")]
    public GameObject myBomb;

    [Tooltip("炸弹飞行速度")]
    public float bombSpeed;

    [Tooltip("炸弹初始与x轴的夹角（上）")]
    public float bombAngle;


    
    public GameObject myFoot1;
    public GameObject myFoot2;
    public ItemsBox itemsBox;
    public PlayerUI playerUIObject;

    public float jumpSpeed;
    /// <summary>
    /// jumpFlag, fallFlag and doubleJumpFlag are cleared together only by OnCollisionStay2D when
    /// grounded. attackFlag is set by beforeAttack and cleared by the cancel methods.
    /// </summary>
    private bool jumpFlag;
    private bool fallFlag;
    private bool attackFlag;
    private bool doubleJumpFlag;
    private bool DieFlag;
    private bool sprintFlag;
    private bool fireFlag;


    [Tooltip("二段跳能力")]
    public bool canDoubleJump;

    private bool hitFlag;
    private int heathyNumber;
    private int maxHeathyNumber;

    public float sprintSpeed;
    public float sprintTime;
    public float sprintStrength;
    public float everySecondRaiseStrength;
    /// <summary>
    /// Set when a sprint ends and cleared once strength is full; while it is set, Update
    /// regenerates strength every frame.
    /// </summary>
    private bool raiseFlag;
    /// <summary>
    /// Set by sprints and by surviving a hit; while it is set, Hurt and BackOff do nothing.
    /// </summary>
    private bool invincibleFlag;
    public float invincibleTime;

    /// <summary>
    /// Length of each downward ground probe cast from the two foot points.
    /// </summary>
    public float lineLength;

    public Canvas test;
    public bool bagFlag;
    public ItemsPanel itemsPanel;
    public GameObject knapsack;

    public PlayerInfo playerInfo;

    public void ControlCanvas()
    {
        // bagFlag records whether the bag canvas is showing, and the cellUI hover handlers react
        // only while it is true.
        if (!bagFlag)
        {
            test.GetComponent<BaseUI>().ShowMe();
        }
        else
        {
            test.GetComponent<BaseUI>().CloseMe();
        }

        bagFlag = !bagFlag;
    }

    private void PlayerLoad()
    {
        // itemList receives the same list object as playerInfo.items, so GetItem adding to one and
        // the Use methods editing the other act on a single list.
        Heathy = playerInfo.heathy;
        MaxHeathy = playerInfo.maxHeathy;
        goldNumber = playerInfo.goldNumber;
        level = playerInfo.level;
        experience = playerInfo.experience;
        itemList = playerInfo.items;
    }

    private void PlayerSave()
    {
        // Copies values into playerInfo in memory only; nothing reaches disk until PlayerInfoSave
        // runs.
        playerInfo.heathy = Heathy;
        playerInfo.maxHeathy = MaxHeathy;
        playerInfo.goldNumber = goldNumber;
        playerInfo.level = level;
        playerInfo.experience = experience;
        playerInfo.items = itemList;
    }

    private void PlayerInfoLoad()
    {
        string path = DataMgr.PlayerPath;
        // The save folder is created if needed. When playerInfo.json is absent, a fresh PlayerInfo
        // is used, so the first run starts from its defaults.
        DataMgr.CheckAndCreateDirectory(path);
        path = path + "/playerInfo.json";
        if (!File.Exists(path))
        {
            playerInfo = new PlayerInfo();
            return;
        }

        playerInfo = DataMgr.FromJson<PlayerInfo>(path);
    }

    private void PlayerInfoSave()
    {
        string path = DataMgr.PlayerPath;
        DataMgr.CheckAndCreateDirectory(path);
        path = path + "/playerInfo.json";
        DataMgr.ToJson(playerInfo, path);
    }

    private void changeMyKnifeColor(Color[] color, Sprite[] sprite)
    {
        myKnifeScirpt.changeMyKnifeImage(color, sprite);
    }

    /// <summary>
    /// 检测该角色是否在地面上
    /// </summary>
    /// <returns></returns>
    bool checkIsGround()
    {
        // There are two probes, one from each foot point, and they hit only the ground layers. A
        // hit under either foot counts as grounded, so standing on a ledge edge with one foot
        // still counts.
        RaycastHit2D hit1 =
            Physics2D.Raycast(myFoot1.transform.position, Vector2.down, lineLength, ground);
        RaycastHit2D hit2 =
            Physics2D.Raycast(myFoot2.transform.position, Vector2.down, lineLength, ground);

        if (hit1 || hit2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void getGold()
    {
        // Each call adds one coin and redraws the counter.
        goldNumber += 1;
        playerUIObject.ShowNowGold(goldNumber);
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // Sustained contact while grounded resets all three jump states at once, which re-arms
        // both the normal jump and the double jump.
        if (checkIsGround())
        {
            myAnim.SetBool("Jump", false);
            jumpFlag = false;

            myAnim.SetBool("Fall", false);
            fallFlag = false;

            myAnim.SetBool("DoubleJump", false);
            doubleJumpFlag = false;
        }
    }

    private void idle()
    {
        // Stops horizontal motion but keeps vertical velocity, so falling continues.
        MyRigidbody.velocity = new Vector2(0, MyRigidbody.velocity.y);
    }

    private void Awake()
    {
        // HPBar is looked up by path when not assigned. playerUIObject must be set before
        // PlayerLoad so that the Heathy and MaxHeathy setters can redraw.
        if (HPBar == null)
        {
            HPBar = GameObject.Find("UICanvas/floor/PlayerBar");
        }

        playerUIObject = HPBar.GetComponent<PlayerUI>();
        PlayerInfoLoad();
        PlayerLoad();
    }

    new void Start()
    {
        base.Start();
        // Assigning through the property clamps to bombMaxNumber and redraws the bomb display.
        bombNumber = 5;
        // The knife script must be cached before gear is re-equipped, because the PutOn methods
        // adjust its damageValue.
        myKnifeScirpt = myKnife.GetComponent<MyKnife>();
        if (itemsBox == null)
        {
            itemsBox = GameObject.Find("ItemsBox").GetComponent<ItemsBox>();
        }

        TryGetKnapsack();
        // Saved gear is re-equipped through the same methods used at runtime for its slot icons and
        // knife damage; the saved health already holds its bonuses, so it is loaded again after.
        if (playerInfo.armor != null)
        {
            PutOnArmor(playerInfo.armor);
        }

        if (playerInfo.jewelry != null)
        {
            PutOnJewelry(playerInfo.jewelry);
        }

        if (playerInfo.weapon != null)
        {
            PutOnWeapon(playerInfo.weapon);
        }

        PlayerLoad();

        // The HUD maxima are set after equipment is restored, so the bars use the final MaxHeathy.
        playerUIObject.SetInitHeathy(MaxHeathy);
        playerUIObject.SetInitStrength(maxStrength);
        playerUIObject.ShowNowGold(goldNumber);
        playerUIObject.ShowNowHP();
        playerUIObject.ShowNowBomb();
        // Every start adds three separate copies of this item to the bag.
        Item testItem = itemsBox.GetItem(ItemsBox.ItemName.回血剂);
        GetItem(testItem, 3);
    }

    private void Update()
    {
        // Runs before the death check, like the bag and save keys, so these keep working after
        // death.
        gravityMaxSpeed();


        if (Input.GetButtonDown("OpenKnapsack"))
        {
            ControlCanvas();
        }


        if (Input.GetButtonDown("Save"))
        {
            PlayerSave();
            PlayerInfoSave();
            Debug.Log("存档成功");
        }

        if (!DieFlag)
        {
            //方向
            Dir();

            //确认是否加速
            IfSprint();

            //确认是否移动
            if (!sprintFlag)
            {
                // Normal movement is skipped during a sprint, so only StartSprint sets the
                // velocity.
                IfMove();
            }

            //如果在加速
            if (sprintFlag)
            {
                StartSprint();
            }

            //检测跳跃
            if (!jumpFlag || !doubleJumpFlag)
            {
                // Entered unless both the jump and the double jump are used; IfJump itself chooses
                // between a ground jump and an air jump.
                IfJump();
            }

            //检测下降
            if (!fallFlag)
            {
                IfFall();
            }

            //检测攻击
            if (!attackFlag)
            {
                IfAttack();
            }

            //检测射击
            if (!fireFlag)
            {
                IfFire();
            }


            if (raiseFlag)
            {
                // Regeneration repeats each frame until RaiseStrength reaches maxStrength and
                // clears the flag.
                RaiseStrength();
            }
        }
    }


    public void IfFire()
    {
        if (myAnim != null)
        {
            if (Input.GetButtonDown("Fire"))
            {
                // Only raises the animator's Fire flag; the bomb is spawned separately by Fire,
                // and CancleFire clears the flag.
                myAnim.SetBool("Fire", true);
            }
        }
    }

    public void Fire()
    {
        if (bombNumber > 0)
        {
            Debug.Log("bomb:" + bombNumber);
            // The bomb comes from the pool, which reuses an inactive bomb when one is stored.
            var bomb = 对象池._Instance.GetOut(对象池.PrefabNames.炸弹, transform.position);
            var bombRigidbody = bomb.GetComponent<Rigidbody2D>();
            // bombAngle goes to Mathf.Cos and Mathf.Sin, so it is in radians: 0.785 gives about
            // (0.707, 0.707), a 45-degree throw. The x part is multiplied by the integer value of
            // dir so the throw follows the facing, then the whole vector is scaled by bombSpeed.
            Vector2 v2 = new Vector2(Mathf.Cos(bombAngle), Mathf.Sin(bombAngle));
            bombRigidbody.velocity = new Vector2((int)dir * v2.x, v2.y) * bombSpeed;
            // The decrement goes through the setter, which redraws the bomb count.
            bombNumber--;
        }
    }

    public void CancleFire()
    {
        if (myAnim != null)
        {
            myAnim.SetBool("Fire", false);
        }
    }

    public void GetItem(Item item)
    {
        // Each pickup stores a fresh copy built from the template, so equal items in the bag stay
        // separate objects.
        Item newItem = new Item(item);
        playerInfo.items.Add(newItem);
        // The panel slot is chosen by the new item's position in the list.
        itemsPanel.SetItem(playerInfo.items.IndexOf(newItem));
    }

    public void GetItem(Item item, int number)
    {
        // Adds number copies one at a time; zero or a negative number adds none.
        for (int i = 0; i < number; i++)
        {
            GetItem(item);
        }
    }

    private void TryGetKnapsack()
    {
        if (knapsack == null)
        {
            // Found by path only when not assigned; the equip methods call this before they touch
            // the slot icons.
            knapsack = GameObject.Find("UICanvas/mid/knapsackPanel/knapsackBackGround");
        }
    }

    private void RaiseStrength()
    {
        // Regeneration is scaled by frame time: a rate of 10 per second with deltaTime 0.02 adds
        // 0.2 this frame. Any overshoot is clamped to maxStrength, which also ends regeneration.
        strength += (everySecondRaiseStrength * Time.deltaTime);
        if (strength >= maxStrength)
        {
            strength = maxStrength;
            raiseFlag = false;
        }

        playerUIObject.ShowNowSprintNumber(strength);
    }

    void IfSprint()
    {
        // Needs at least sprintStrength stamina: with 30 stored and a cost of 25, the sprint
        // starts and leaves 5. The Invincible layer and invincibleFlag block damage until
        // ResetFromSprint runs sprintTime seconds later.
        if (Input.GetButtonDown("Sprint") && strength >= sprintStrength)
        {
            invincibleFlag = true;
            gameObject.layer = LayerMask.NameToLayer("Invincible");
            sprintFlag = true;
            myAnim.SetBool("Sprint", true);
            sprintFlag = true;
            strength -= sprintStrength;
            playerUIObject.ShowNowSprintNumber(strength);
            Invoke("ResetFromSprint", sprintTime);
        }
    }

    void StartSprint()
    {
        // Vertical speed is forced to zero every frame, so the dash moves in a straight horizontal
        // line.
        MyRigidbody.velocity = new Vector2((int)dir * sprintSpeed, 0);
    }

    void ResetFromSprint()
    {
        // The whole reset, including the return to the Player layer, runs only when myAnim is
        // present.
        if (myAnim != null)
        {
            sprintFlag = false;
            invincibleFlag = false;
            gameObject.layer = LayerMask.NameToLayer("Player");
            myAnim.SetBool("Sprint", false);
            MyRigidbody.velocity = Vector2.zero;
            // Stamina starts regenerating only after a sprint ends.
            raiseFlag = true;
        }
    }

    void beforeAttack()
    {
        // attackFlag stops IfAttack from being entered again and locks facing in Dir until a
        // cancel method clears it.
        attackFlag = true;
    }


    /// <summary>
    /// 确认是否攻击
    /// </summary>
    void IfAttack()
    {
        if ((myAnim != null))
        {
            if (Input.GetButtonDown("Attack"))
            {
                myAnim.SetBool("Attack", true);
                // Raw vertical input chooses the attack direction; zero leaves both Up and Down
                // false, which gives a side attack.
                float vertical = Input.GetAxisRaw("Vertical");
                //向上攻击
                if (vertical > 0)
                {
                    myAnim.SetBool("Up", true);
                }

                if (vertical < 0)
                {
                    myAnim.SetBool("Down", true);
                }
            }
        }
    }


    void createAttackObject(int i)
    {
        // i selects which knife attack to perform; CancleAttack clears slots 0, 1 and 2.
        myKnifeScirpt.Attack(i);
    }

    //取消攻击
    void CancleAttack()
    {
        attackFlag = false;
        // Clears all three knife attacks, 0, 1 and 2, then resets the animator's attack state.
        for (int i = 0; i < 3; i++)
        {
            myKnifeScirpt.CancleAttack(i);
        }

        if (myAnim != null)
        {
            myAnim.SetBool("Attack", false);
            myAnim.SetBool("Up", false);
            myAnim.SetBool("Down", false);
        }
    }

    //取消攻击
    void CancelAttack(int i)
    {
        // Same as CancleAttack, but clears only knife attack i.
        attackFlag = false;
        myKnifeScirpt.CancleAttack(i);
        if (myAnim != null)
        {
            myAnim.SetBool("Attack", false);
            myAnim.SetBool("Up", false);
            myAnim.SetBool("Down", false);
        }
    }

    //人物下降
    void IfFall()
    {
        if (myAnim != null)
        {
            // Falling needs both no ground under the feet and downward velocity, so the rising
            // part of a jump does not count.
            if (!checkIsGround() && MyRigidbody.velocity.y < 0)
            {
                myAnim.SetBool("Fall", true);
                fallFlag = true;
            }
        }
    }


    //人物跳跃
    void IfJump()
    {
        if (myAnim != null)
        {
            if (Input.GetButtonDown("Jump"))
            {
                // On the ground, the jump sets vertical speed to jumpSpeed. In the air, the same
                // speed is applied once more if double jump is enabled and not yet used.
                if (checkIsGround())
                {
                    MyRigidbody.velocity = new Vector2(MyRigidbody.velocity.x, jumpSpeed);
                    myAnim.SetBool("Jump", true);
                    jumpFlag = true;
                }
                else
                {
                    if (canDoubleJump && !doubleJumpFlag)
                    {
                        MyRigidbody.velocity = new Vector2(MyRigidbody.velocity.x, jumpSpeed);
                        myAnim.SetBool("DoubleJump", true);
                        doubleJumpFlag = true;
                    }
                }
            }
        }
    }

    //人物朝向
    void Dir()
    {
        // Facing is locked while attacking. Turning is done by a 180-degree Y rotation, which
        // mirrors the object and its children.
        if (!attackFlag)
        {
            if (dir == direction.right)
            {
                transform.localRotation = Quaternion.Euler(0, 0, 0);
            }

            if (dir == direction.left)
            {
                transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
        }
    }


    //人物移动
    protected override void IfMove()
    {
        if (myAnim != null)
        {
            float horizontal = Input.GetAxisRaw("Horizontal");

            //移动
            if (horizontal != 0)
            {
                // Input is added to the current x speed and the result is clamped. With runSpeed
                // 5, current x 3 and input 1, the sum 8 clamps to 5. Pressing the other way from 5
                // gives 0 this frame and -5 on the next.
                MyRigidbody.velocity = MyRigidbody.velocity + new Vector2(horizontal * runSpeed, 0);
                MyRigidbody.velocity =
                    new Vector2(Mathf.Clamp(MyRigidbody.velocity.x, -runSpeed, runSpeed), MyRigidbody.velocity.y);
                myAnim.SetBool("Run", true);

                if (horizontal > 0)
                {
                    dir = direction.right;
                }
                else
                {
                    dir = direction.left;
                }
            }
            else
            {
                myAnim.SetBool("Run", false);
                // With no input, horizontal speed drops to zero at once.
                idle();
            }
        }
    }

    //人物死亡
    void Die()
    {
        // DieFlag stops all input handling in Update.
        DieFlag = true;
        if (myAnim != null)
        {
            myAnim.SetBool("Die", true);
        }
    }

    public void DieAndDestory()
    {
        // The player object goes back to the pool under the Player key, which deactivates it.
        对象池._Instance.SetIn(对象池.PrefabNames.玩家, gameObject);
    }

    public override void Hurt(int damage)
    {
        // Damage is ignored while invincible. Health is floored at 0, so 20 damage on 15 health
        // leaves 0, not -5.
        if (!invincibleFlag)
        {
            Heathy -= damage;
            if (Heathy < 0)
            {
                Heathy = 0;
            }

            if (myAnim != null)
            {
                if (Heathy <= 0)
                {
                    // On death the method returns before invincibility is granted.
                    Die();
                    return;
                }
                else
                {
                    myAnim.SetBool("Hit", true);
                }
            }

            // After a survived hit, the Invincible layer and flag last invincibleTime seconds,
            // until resetInvincible restores the Player layer.
            invincibleFlag = true;
            gameObject.layer = LayerMask.NameToLayer("Invincible");
            Invoke(nameof(resetInvincible), invincibleTime);
        }
    }

    void HurtOver()
    {
        if (myAnim != null)
        {
            myAnim.SetBool("Hit", false);
        }
    }

    public override void BackOff(float hitValue, Vector2 vec)
    {
        // Knockback is skipped while invincibleFlag is set, both during a sprint and after a hit.
        if (!invincibleFlag)
        {
            base.BackOff(hitValue, vec);
        }
    }

    public void DoubleJumptoFall()
    {
        if (myAnim != null)
        {
            myAnim.SetBool("DoubleJump", false);
        }
    }


    public void resetInvincible()
    {
        invincibleFlag = false;
        gameObject.layer = LayerMask.NameToLayer("Player");
    }

    public void resetHitFlag()
    {
        hitFlag = false;
    }

    public void TakeOff(Item item, out Item oldItem)
    {
        Debug.Log(item != null ? item.ShowMe() : "null");
        if (item != null)
        {
            // Types 1, 2 and 3 empty the weapon, armor or jewelry slot, chosen by the given item's
            // type rather than by matching the item itself. Any other type yields a null oldItem
            // but still saves and redraws.
            Item removed = null;
            if (item.Type == 1)
            {
                TakeOffWeapon(out removed);
            }

            if (item.Type == 2)
            {
                TakeOffArmor(out removed);
            }

            if (item.Type == 3)
            {
                TakeOffJewelry(out removed);
            }

            // Stat changes are copied into playerInfo straight away.
            PlayerSave();
            playerUIObject.ShowNowHP();
            oldItem = removed;
        }
        else
        {
            oldItem = null;
        }
    }

    public void UseItem(Item item)
    {
        // Types 1 to 3 equip the item and type 4 consumes it. Other types change nothing but still
        // refresh the equip view, save and redraw.
        int itemType = item.Type;
        switch (itemType)
        {
            case 1:
                UseWeapon(item);
                break;
            case 2:
                UseArmor(item);
                break;
            case 3:
                UseJewelry(item);
                break;
            case 4:
                UsePror(item);
                break;
        }

        // The knapsack's parent holds the KnapsackUI that redraws the equipment slots.
        knapsack.transform.parent.GetComponent<KnapsackUI>().ShowEquip();
        PlayerSave();
        playerUIObject.ShowNowHP();
    }

    public void UseWeapon(Item item)
    {
        Item oldItem = null;
        // The old weapon is taken off first, so its bonuses are removed before the new ones are
        // added.
        TakeOffWeapon(out oldItem);
        if (item != null)
        {
            PutOnWeapon(item);
        }

        // When the slot was empty, the used item leaves the bag and its panel slot is deleted.
        // Otherwise the old weapon takes the used item's place at the same index.
        if (oldItem == null)
        {
            // The index is read before removal so that DeleteItem targets the right slot.
            int index = itemList.IndexOf(item);
            itemsPanel.DeleteItem(index);
            itemList.Remove(item);
        }
        else
        {
            int index = itemList.IndexOf(item);
            itemList.Remove(item);

            itemList.Insert(index, oldItem);
            itemsPanel.SetItem(index);
        }
    }

    public void TakeOffWeapon(out Item item)
    {
        if (playerInfo.weapon == null)
        {
            item = null;
        }
        else
        {
            item = playerInfo.weapon;
            // Current health keeps its ratio to the maximum: 50 of 100 with a bonus of 20 becomes
            // 50/100*80 = 40 of 80. This uses the old MaxHeathy, so it must run before the maximum
            // changes, and the cast truncates.
            Heathy = (int)((double)Heathy / MaxHeathy * (MaxHeathy - item.RaiseHP));
            MaxHeathy -= item.RaiseHP;
            myKnifeScirpt.damageValue -= item.Attack;
            playerInfo.weapon = null;
        }
    }

    public void PutOnWeapon(Item item)
    {
        // Reverse of the take-off scaling: 40 of 80 with a bonus of 20 becomes 50 of 100.
        // Truncation matters here: 33 of 100 plus 20 gives 39.6, stored as 39, and removing the
        // bonus gives 32.5, stored as 32.
        Heathy = (int)((double)Heathy / MaxHeathy * (MaxHeathy + item.RaiseHP));
        MaxHeathy += item.RaiseHP;
        // The item's Attack is added to the knife's damage and subtracted again on take-off.
        myKnifeScirpt.damageValue += item.Attack;
        playerInfo.weapon = item;

        TryGetKnapsack();
        // The slot icon sits under the knapsack at weaponCell/weapon and is set from the ItemsBox
        // sprite cache.
        Image image = knapsack.transform.Find("weaponCell").gameObject.transform.Find("weapon").gameObject
            .GetComponent<Image>();
        Sprite sprite;
        itemsBox.GetItemSprite(item.Id, out sprite);
        image.sprite = sprite;
    }

    public void UseArmor(Item item)
    {
        Item oldItem = null;
        TakeOffArmor(out oldItem);
        PutOnArmor(item);

        if (oldItem == null)
        {
            int index = itemList.IndexOf(item);
            itemsPanel.DeleteItem(index);
            itemList.Remove(item);
        }
        else
        {
            int index = itemList.IndexOf(item);
            // The old armor overwrites the used item's entry at the same index, and that panel
            // slot is redrawn.
            itemList[index] = oldItem;
            itemsPanel.SetItem(index);
        }
    }

    public void TakeOffArmor(out Item item)
    {
        if (playerInfo.armor == null)
        {
            item = null;
        }
        else
        {
            item = playerInfo.armor;
            Heathy = (int)((double)Heathy / MaxHeathy * (MaxHeathy - item.RaiseHP));
            MaxHeathy -= item.RaiseHP;
            // Armor can also carry Attack, which is removed from the knife in the same way as a
            // weapon's.
            myKnifeScirpt.damageValue -= item.Attack;
            playerInfo.armor = null;
        }
    }

    public void PutOnArmor(Item item)
    {
        // Same health scaling and knife change as PutOnWeapon; the icon path is armorCell/armor.
        Heathy = (int)((double)Heathy / MaxHeathy * (MaxHeathy + item.RaiseHP));
        MaxHeathy += item.RaiseHP;
        myKnifeScirpt.damageValue += item.Attack;
        playerInfo.armor = item;

        TryGetKnapsack();
        Image image = knapsack.transform.Find("armorCell").gameObject.transform.Find("armor").gameObject
            .GetComponent<Image>();
        Sprite sprite;
        itemsBox.GetItemSprite(item.Id, out sprite);
        image.sprite = sprite;
    }

    public void UseJewelry(Item item)
    {
        Item oldItem = null;
        TakeOffJewelry(out oldItem);
        PutOnJewelry(item);

        if (oldItem == null)
        {
            int index = itemList.IndexOf(item);
            itemsPanel.DeleteItem(index);
            itemList.Remove(item);
        }
        else
        {
            int index = itemList.IndexOf(item);
            // As with armor, the old jewelry replaces the used item in place.
            itemList[index] = oldItem;
            itemsPanel.SetItem(index);
        }
    }

    public void TakeOffJewelry(out Item item)
    {
        if (playerInfo.jewelry == null)
        {
            item = null;
        }
        else
        {
            item = playerInfo.jewelry;
            // Same ratio-keeping health rescale as the other take-off methods.
            Heathy = (int)((double)Heathy / MaxHeathy * (MaxHeathy - item.RaiseHP));
            MaxHeathy -= item.RaiseHP;
            myKnifeScirpt.damageValue -= item.Attack;
            playerInfo.jewelry = null;
        }
    }

    public void PutOnJewelry(Item item)
    {
        Heathy = (int)((double)Heathy / MaxHeathy * (MaxHeathy + item.RaiseHP));
        MaxHeathy += item.RaiseHP;
        myKnifeScirpt.damageValue += item.Attack;
        playerInfo.jewelry = item;

        TryGetKnapsack();
        // The icon path is jewelryCell/jewelry under the knapsack.
        Image image = knapsack.transform.Find("jewelryCell").gameObject.transform.Find("jewelry").gameObject
            .GetComponent<Image>();
        Sprite sprite;
        itemsBox.GetItemSprite(item.Id, out sprite);
        image.sprite = sprite;
    }

    public void UsePror(Item item)
    {
        Debug.Log("当前使用的道具为" + item.ShowMe());
        // The consumable's index is found first, then the item is removed from the panel and the
        // list before healing.
        itemsPanel.DeleteItem(itemList.IndexOf(item));
        itemList.Remove(item);
        // Healing is capped at the maximum: ResumeHP 30 on 80 of 100 gives 110, which is stored as
        // 100.
        Heathy += item.ResumeHP;
        if (Heathy > MaxHeathy)
        {
            Heathy = MaxHeathy;
        }

        playerUIObject.ShowNowHP();
    }
}
