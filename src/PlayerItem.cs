/*
 * Keeps the player's item bag, money and the in-hand models for items being used. The bag has
 * eight slots of ItemManager.ItemType, but only the first g_iItemSizeMaxNow slots are usable, and
 * that count starts at four. Picking up takes two calls: IsVacancy stores the ground Item, then
 * PickUp either applies an instant item at once or puts it in the first empty usable slot. Using
 * or discarding also takes two steps: UseItem or DiscardItem records the slot and its type, then
 * UseItemSuccess, DiscardItemSuccess or BeHit finishes the action, empties that slot and redraws
 * the UI. Start must run first, because it builds the slot array and the hand models.
 */
using UnityEngine;

public class PlayerItem
{
    /// <summary>
    /// Scene-wide access point; it supplies the UI controller, the ItemManager used to spawn
    /// dropped items, and the system UI text.
    /// </summary>
    private SceneManager g_SM;

    // 玩家
    private Transform g_This;
    private WizardGirlManage g_WGM;
    //player特效
    private PlayerEffectPlay g_Effect;

    // 道具欄最大值
    public const int g_iItemSizeMax = 8;
    // 拿到幾號道具使用
    private int g_iItemSizeMaxNow = 4;
    // 道具欄所有道具
    private ItemManager.ItemType[] g_HoldItem;
    // 正在使用的道具 & 選到第幾號欄位  認定
    private ItemManager.ItemType g_ItemUsing;
    /// <summary>
    /// -1 means no use or discard is pending. A value from 0 up to g_iItemSizeMaxNow-1, together
    /// with g_ItemUsing, marks the slot that a later Success call or BeHit will empty.
    /// </summary>
    private int g_iItemUsingIndex = -1;


    // 裝在身上的豬籠點
    private Transform g_ItemModeRoot;
    // 道具模型
    //回復紅 藍 血 魂 等最大值上升
    private GameObject g_HPCure, g_MPCure, g_HPMaxAdd, g_MPMaxAdd, g_SPMaxAdd, g_BagMaxAdd;

    // 掉在地上的道具
    private Item g_Item;

    // 發聲
    private PlayerSound g_Sound;
    //金錢
    private int g_iMoney = 0;

    // 建構子
    public PlayerItem() { }
    // 初始
    public void Start(SceneManager SM,Transform This, PlayerEffectPlay Effect, PlayerSound Sound)
    {
        // 場景管理
        if ((g_SM = SM) == null) Debug.Log("錯誤");
        // A null value is only logged, so a null This still makes the GetComponent call below
        // throw.
        if ((g_This = This) == null) Debug.Log("錯誤");
        if ((g_Effect = Effect) == null) Debug.Log("錯誤");
        g_WGM = g_This.GetComponent<WizardGirlManage>();
        if (g_WGM == null) Debug.Log("錯誤");
        

        // 道具欄初始
        g_HoldItem = new ItemManager.ItemType[8];
        // The array length and the clamps elsewhere use the literal 8 rather than g_iItemSizeMax,
        // so these values must stay equal. Slots at or past g_iItemSizeMaxNow exist but are never
        // read or filled by the bag loops.
        for (int i = 0; i < 8; i++) g_HoldItem[i] = ItemManager.ItemType.Null;

        // 正在使用的道具 & 選到第幾號欄位 初始
        g_ItemUsing = ItemManager.ItemType.Null;
        g_iItemUsingIndex = -1;

        // 裝在身上的豬籠
        g_ItemModeRoot = Common.FindChild(g_This, "Bip001 R Hand");

        // 道具模型
        g_HPCure = (GameObject)Object.Instantiate(Resources.Load("Item/ItemUsing_HPCure"), g_ItemModeRoot);
        // Each model is instantiated as a child of the right-hand bone, so it follows the hand
        // while it is shown.
        g_MPCure = (GameObject)Object.Instantiate(Resources.Load("Item/ItemUsing_MPCure"), g_ItemModeRoot);
        g_HPMaxAdd = (GameObject)Object.Instantiate(Resources.Load("Item/ItemUsing_HPMaxAdd"), g_ItemModeRoot);
        g_MPMaxAdd = (GameObject)Object.Instantiate(Resources.Load("Item/ItemUsing_MPMaxAdd"), g_ItemModeRoot);
        g_SPMaxAdd = (GameObject)Object.Instantiate(Resources.Load("Item/ItemUsing_SPMaxAdd"), g_ItemModeRoot);
        g_BagMaxAdd = (GameObject)Object.Instantiate(Resources.Load("Item/ItemUsing_BagMaxAdd"), g_ItemModeRoot);
        // All models start hidden; ShowHandItem turns on only the one that matches the pending
        // item.
        g_HPCure.SetActive(false); g_MPCure.SetActive(false); g_HPMaxAdd.SetActive(false);
        g_MPMaxAdd.SetActive(false); g_SPMaxAdd.SetActive(false); g_BagMaxAdd.SetActive(false);

        //金錢
        g_iMoney = 0;

        // 音效
        if ((g_Sound = Sound) == null) Debug.LogError("音效錯誤");
    }

    //撿道具
    public bool PickUp()
    {
        // g_Item is set only by IsVacancy, so PickUp acts on the item last passed there. It is not
        // cleared afterwards.
        if (g_Item == null) return false;

        // The pickup sound plays before the bag check, so it also plays when PickUp ends up
        // returning false.
        g_Sound.PlayItemGet();
        // 直讀道具
        switch (g_Item.GetItemType())
        {
            //按下增加道具欄位
            case ItemManager.ItemType.BagMaxAdd:
                // 道具欄++
                g_iItemSizeMaxNow++;
                // Clamp example: from 4, ++ gives 5. From 8, ++ gives 9, which is reset to 8.
                if (g_iItemSizeMaxNow > 8) g_iItemSizeMaxNow = 8;
                g_SM.GetUIController().SetItemSize(g_iItemSizeMaxNow);
                // 道具消失
                g_SM.GetUIController().UpdateItemSprite(g_HoldItem);
                // Removes the ground item; instant items never occupy a slot.
                g_Item.PickUp();

                // 特效
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0.4f, 0.2f, 0.1f));
                // Every instant-item case plays the BagMaxAdd success effect with the same brown
                // material tint.
                g_Effect.PlayItemSuccess(ItemManager.ItemType.BagMaxAdd);
                g_Sound.PlayItemGetImportant();
                return true;
            case ItemManager.ItemType.SkyJump:
                // The assignment sets the SaveData flag and passes the result, true, to the
                // manager in one expression.
                g_WGM.SetSkyJumpEnable(SaveData.bSkyJump = true);
                g_Item.PickUp();
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0.4f, 0.2f, 0.1f));
                g_Effect.PlayItemSuccess(ItemManager.ItemType.BagMaxAdd);
                g_Sound.PlayItemGetImportant();
                return true;
            case ItemManager.ItemType.Absorb:
                g_WGM.SetAbsorbEnable(SaveData.bAbsorb = true);
                g_Item.PickUp();
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0.4f, 0.2f, 0.1f));
                g_Effect.PlayItemSuccess(ItemManager.ItemType.BagMaxAdd);
                g_Sound.PlayItemGetImportant();
                return true;
            case ItemManager.ItemType.MagicIce:
                // The magic counts are kept in SaveData with no upper cap.
                SaveData.iMagicIce++;
                g_Item.PickUp();
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0.4f, 0.2f, 0.1f));
                g_Effect.PlayItemSuccess(ItemManager.ItemType.BagMaxAdd);
                g_Sound.PlayItemGetImportant();
                return true;
            case ItemManager.ItemType.MagicFire:
                SaveData.iMagicFire++;
                g_Item.PickUp();
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0.4f, 0.2f, 0.1f));
                g_Effect.PlayItemSuccess(ItemManager.ItemType.BagMaxAdd);
                g_Sound.PlayItemGetImportant();
                return true;
            case ItemManager.ItemType.MagicLightning:
                SaveData.iMagicLightning++;
                g_Item.PickUp();
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0.4f, 0.2f, 0.1f));
                g_Effect.PlayItemSuccess(ItemManager.ItemType.BagMaxAdd);
                g_Sound.PlayItemGetImportant();
                return true;
        }
        // 無直讀道具

        // 看道具欄位有沒有空
        for (int i = 0; i < g_iItemSizeMaxNow; i++)
        {
            // 有空
            if (g_HoldItem[i] == ItemManager.ItemType.Null)
            {
                // 道具進道具欄
                g_HoldItem[i] = g_Item.GetItemType();

                // 道具消失
                g_Item.PickUp();

                // 更新
                g_SM.GetUIController().UpdateItemSprite(g_HoldItem);
                // The instruction text is refreshed only when the slot just filled is the one the
                // UI cursor is on.
                if (i == g_SM.GetUIController().GetItemSelectPos())
                    g_SM.GetUIController().UpdateInstructions(GetSelectItemType(g_SM.GetUIController().GetItemSelectPos()));

                // Only the first empty usable slot is filled. For example, with slots 0 and 2
                // empty, the item goes to slot 0.
                return true;
            }
        }
        // 道具欄滿了
        Debug.Log("PIayerItem.PickUp()道具欄滿了");

        // On a full bag, g_Item.PickUp is not called, so the item stays on the ground.
        return false;
    }

    // 看有沒有空位
    public bool IsVacancy(Item It)
    {
        // Stores the argument in g_Item as a side effect that PickUp relies on. A null argument
        // also clears g_Item, so a following PickUp returns false.
        if ((g_Item = It) == null)
        {
            Debug.LogError("ItemError");
            return false;
        }
        switch (g_Item.GetItemType())
        {
            // These instant types are applied on pickup and need no slot, so they always count as
            // fitting.
            case ItemManager.ItemType.BagMaxAdd:
                return true;
            case ItemManager.ItemType.Absorb:
                return true;
            case ItemManager.ItemType.SkyJump:
                return true;
            case ItemManager.ItemType.MagicIce:
                return true;
            case ItemManager.ItemType.MagicFire:
                return true;
            case ItemManager.ItemType.MagicLightning:
                return true;
        }
        // Only usable slots are checked. With a size of 4 and slots 0–3 full, this returns false
        // even though slots 4–7 hold Null.
        for (int i = 0; i < g_iItemSizeMaxNow; i++)
        {
            if (g_HoldItem[i] == ItemManager.ItemType.Null) return true;
        }
        return false;
    }

    // 使用道具
    public bool UseItem(int iIndex)
    {
        // Bounds are checked against the usable count, not the array length of 8.
        if (iIndex >= g_iItemSizeMaxNow || iIndex < 0) return false;
        bool flag = true;
        g_iItemUsingIndex = iIndex;
        g_ItemUsing = g_HoldItem[g_iItemUsingIndex];
        //判定道具  使用
        g_Effect.PlayItem(g_ItemUsing);
        if (g_ItemUsing == ItemManager.ItemType.Null)
        {
            g_iItemUsingIndex = -1;
            g_ItemUsing = ItemManager.ItemType.Null;
            flag = false;
        }

        // True means a use is pending. The slot keeps its item until UseItemSuccess removes it.
        return flag;
    }
    //使用道具成功
    public void UseItemSuccess()
    {
        // Returns early when no use is pending. This happens after CloseHandItem or BeHit reset
        // the index to -1, and in that case the item stays in its slot.
        if (g_iItemUsingIndex >= g_iItemSizeMaxNow || g_iItemUsingIndex < 0) return;
        switch (g_ItemUsing)
        {
            case ItemManager.ItemType.Null:
                Debug.Log("錯誤~沒道具");
                break;
            //按下紅道具使用  回復HP
            case ItemManager.ItemType.HPCure:
                // Cure items restore 50. Max-add items raise the maximum by 5, increment the
                // SaveData level and restore 100.
                g_WGM.SetHPRecovery(50f);
                g_Effect.PlayItemSuccess(ItemManager.ItemType.HPCure);
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0, 0.6f, 0.2f));
                break;
            //按下藍道具使用  回復MP
            case ItemManager.ItemType.MPCure:
                g_WGM.SetMPRecovery(50f);
                g_Effect.PlayItemSuccess(ItemManager.ItemType.MPCure);
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0, 0.1f, 0.7f));
                break;
            //按下使用道具 只會回復一次
            case ItemManager.ItemType.HPMaxAdd:
                g_WGM.SetHPMaxAdd(5);
                SaveData.iHPLevel++;
                g_WGM.SetHPRecovery(100f);
                g_Effect.PlayItemSuccess(ItemManager.ItemType.HPMaxAdd);
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0, 0.6f, 0.2f));
                break;
            case ItemManager.ItemType.MPMaxAdd:
                SaveData.iMPLevel++;
                g_WGM.SetMPMaxAdd(5);
                g_WGM.SetMPRecovery(100f);
                g_Effect.PlayItemSuccess(ItemManager.ItemType.MPMaxAdd);
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0, 0.1f, 0.7f));
                break;
            case ItemManager.ItemType.SPMaxAdd:
                SaveData.iSPLevel++;
                g_WGM.SetSPMaxAdd(5);
                g_WGM.SetSPRecovery(100f);
                g_Effect.PlayItemSuccess(ItemManager.ItemType.SPMaxAdd);
                g_WGM.GetPlayerMaterial().SetItemSuccess(new Color(0.5f, 0.3f, 0f));
                break;
            // A BagMaxAdd held in a slot has the same effect as one picked up directly, with the
            // same cap of 8.
            case ItemManager.ItemType.BagMaxAdd:
                // 道具欄++
                g_iItemSizeMaxNow++;
                if (g_iItemSizeMaxNow > 8) g_iItemSizeMaxNow = 8;
                g_SM.GetUIController().SetItemSize(g_iItemSizeMaxNow);
                break;
            // Any other type gets no effect but is still removed from the slot below.
            default:
                break;
        }

        // 道具消失
        g_HoldItem[g_iItemUsingIndex] = g_ItemUsing = ItemManager.ItemType.Null;
        g_iItemUsingIndex = -1;
        // 道具欄顯示
        g_SM.GetUIController().UpdateItemSprite(g_HoldItem);

        //音效
        g_Sound.PlayItemUseComplete();
        // Stops the looping use sound that ShowHandItem started.
        g_Sound.StopItemUseing();
    }

    // 手上道具模型出現
    public void ShowHandItem()
    {
        // Reads the type recorded by UseItem, so it must be called after UseItem succeeds.
        // CloseHandItem hides the model again.
        switch (g_ItemUsing)
        {
            case ItemManager.ItemType.Null:
                Debug.Log("錯誤~沒道具");
                break;
            case ItemManager.ItemType.HPCure:
                g_HPCure.SetActive(true);
                break;
            case ItemManager.ItemType.MPCure:
                g_MPCure.SetActive(true);
                break;
            case ItemManager.ItemType.HPMaxAdd:
                g_HPMaxAdd.SetActive(true);
                break;
            case ItemManager.ItemType.MPMaxAdd:
                g_MPMaxAdd.SetActive(true);
                break;
            case ItemManager.ItemType.SPMaxAdd:
                g_SPMaxAdd.SetActive(true);
                break;
            case ItemManager.ItemType.BagMaxAdd:
                g_BagMaxAdd.SetActive(true);
                break;
            default:
                break;
        }

        //播放使用道具音效
        g_Sound.PlayItemUseing();
    }

    // 手上的傢伙全部消失
    public void CloseHandItem()
    {
        // Hides all six models whatever is pending.
        g_HPCure.SetActive(false); g_MPCure.SetActive(false); g_HPMaxAdd.SetActive(false);
        g_MPMaxAdd.SetActive(false); g_SPMaxAdd.SetActive(false); g_BagMaxAdd.SetActive(false);

        // 道具消掉
        g_ItemUsing = ItemManager.ItemType.Null;
        // Clearing the pending state here makes a later UseItemSuccess, DiscardItemSuccess or
        // BeHit return without emptying the slot.
        g_iItemUsingIndex = -1;
    }

    // 丟道具
    public bool DiscardItem(int iIndex)
    {
        // Same slot selection as UseItem, but no effect is played.
        if (iIndex >= g_iItemSizeMaxNow || iIndex < 0) return false;
        bool flag = true;
        g_iItemUsingIndex = iIndex;
        g_ItemUsing = g_HoldItem[g_iItemUsingIndex];
        if (g_ItemUsing == ItemManager.ItemType.Null)
        {
            g_iItemUsingIndex = -1;
            g_ItemUsing = ItemManager.ItemType.Null;
            flag = false;
        }
        return flag;
    }

    public void DiscardItemSuccess()
    {

        // Does nothing unless DiscardItem recorded a slot and nothing has reset the index since.
        if (g_iItemUsingIndex >= g_iItemSizeMaxNow || g_iItemUsingIndex < 0) return;
        // Drop point: the hand position, plus a random x and z offset within ±0.4, plus 0.5 along
        // the player's facing. For example, with the hand at (0,1,0), facing +z and offsets (0.2,
        // -0.3), the point is (0.2,1,0.2).
        Vector3 pos = g_ItemModeRoot.position
            + new Vector3(Random.Range(-0.4f, 0.4f), 0, Random.Range(-0.4f, 0.4f))
            + g_This.forward * 0.5f;
        // Only these six types spawn a ground item; any other type is removed without one.
        switch (g_ItemUsing)
        {
            case ItemManager.ItemType.Null:
                break;
            case ItemManager.ItemType.HPCure:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.HPCure, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.MPCure:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.MPCure, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.HPMaxAdd:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.HPMaxAdd, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.MPMaxAdd:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.MPMaxAdd, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.SPMaxAdd:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.SPMaxAdd, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.BagMaxAdd:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.BagMaxAdd, pos, g_This.rotation);
                break;
            default:
                break;
        }
        // The slot is emptied after spawning, so the item moves from the bag to the ground rather
        // than being copied.
        g_HoldItem[g_iItemUsingIndex] = g_ItemUsing = ItemManager.ItemType.Null;
        g_iItemUsingIndex = -1;
        g_SM.GetUIController().UpdateItemSprite(g_HoldItem);
    }

    // 被攻擊時
    public bool BeHit()
    {
        // Returns false when no use is pending, leaving the bag untouched.
        if (g_iItemUsingIndex >= g_iItemSizeMaxNow || g_iItemUsingIndex < 0) return false;
        bool flag = true;
        // A hit drops the item exactly at the hand, with no random offset, unlike
        // DiscardItemSuccess.
        Vector3 pos = g_ItemModeRoot.position;
        switch (g_ItemUsing)
        {
            case ItemManager.ItemType.Null:
                flag = false;
                break;
            case ItemManager.ItemType.HPCure:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.HPCure, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.MPCure:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.MPCure, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.HPMaxAdd:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.HPMaxAdd, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.MPMaxAdd:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.MPMaxAdd, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.SPMaxAdd:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.SPMaxAdd, pos, g_This.rotation);
                break;
            case ItemManager.ItemType.BagMaxAdd:
                g_SM.GetItemManager().NewItem(ItemManager.ItemType.BagMaxAdd, pos, g_This.rotation);
                break;
            default:
                break;
        }
        // The prompt is item name followed by the dropped text, and it is shown even when the
        // pending type is Null.
        g_SM.GetUIController().SetPromptMessage(g_SM.GetItemManager().GetItemName(g_ItemUsing)
            + g_SM.GetSystemUI().GetSystemUILanguage().GetPromptDropped());

        // Stops the use effect started by UseItem, since the use is cut short.
        g_Effect.StopItemEffect();
        g_HoldItem[g_iItemUsingIndex] = g_ItemUsing = ItemManager.ItemType.Null;
        g_iItemUsingIndex = -1;
        g_SM.GetUIController().UpdateItemSprite(g_HoldItem);
        // 音效
        g_Sound.StopItemUseing();
        // True only when a non-Null item was pending and has now been dropped.
        return flag;
    }

    // 看指標所在的
    public ItemManager.ItemType GetSelectItemType(int iIndex)
    {
        // Indexes outside the usable range return Null even if the array holds something there.
        if (iIndex >= g_iItemSizeMaxNow || iIndex < 0) return ItemManager.ItemType.Null;
        return g_HoldItem[iIndex];
    }

    // 讀取道具欄
    public ItemManager.ItemType[] GetHoldItem() { return g_HoldItem; }
    /// <summary>
    /// Copies entries into the existing array instead of replacing it, unlike GetHoldItem, which
    /// returns that array itself. Start must have run first, and the source needs at least 8
    /// entries.
    /// </summary>
    public void LoadHoldItem(ItemManager.ItemType[] HoldItem)
    {
        for (int i = 0; i < 8; i++) g_HoldItem[i] = HoldItem[i];
    }
    // 正在使用的道具
    public ItemManager.ItemType GetUsingItem() { return g_ItemUsing; }
    //取得道具類
    public Item GetItemData() { return g_Item; }
    // 道具欄上限
    public int GetItemSizeMax() { return g_iItemSizeMax; }
    // 多少間
    public int GetItemSize() { return g_iItemSizeMaxNow; }
    /// <summary>
    /// Stored as given with no clamp, unlike the increments in PickUp and UseItemSuccess. Every bag
    /// loop and bounds check uses this value against the 8-entry array.
    /// </summary>
    public void LoadItemSize(int iItemSize) { g_iItemSizeMaxNow = iItemSize; }

    //金錢
    public void SetChangeMoney(int iMoney) { g_iMoney+=iMoney; }
    //取得金錢
    public int GetMoney() { return g_iMoney; }
}
