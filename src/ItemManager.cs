/*
 * Holds one ItemPool for each item type. Start builds the pools from Resources prefabs under the
 * given root. Update advances them with the world delta time, and NewItem routes each spawn to the
 * pool for its type. Per-type lookups give the use time, the display name and the help text. Start
 * must run before Update or NewItem, because every pool field stays null until then.
 */
using UnityEngine;

public class ItemManager
{
    SceneManager g_SM;
    Transform g_Root;
    SystemUILanguage g_Language;
    ItemPool g_HPCure , g_MPCure , g_HPMaxAdd , g_MPMaxAdd , g_SPMaxAdd , g_BagMaxAdd , g_SkyJump , g_Absorb , g_MagicIce , g_MagicFire , g_MagicLightning;
    const int g_iItemMaxSize = 5;
    /// <summary>
    /// A lifetime of -1 fails ItemPool.Update's positive-life check. Spawned items are therefore
    /// never hidden by a timer; they stay until their slot is reused or they are picked up.
    /// </summary>
    const float g_fLife = -1.0f;

    public enum ItemType
    {
        /// <summary>
        /// The default value of the enum. None of the switches below handle it directly; it falls
        /// through to their default cases.
        /// </summary>
        Null,
        HPCure,      //生命藥水(回復HP)
        MPCure,      //魔力藥水(回復MP)
        HPMaxAdd,    //生命寶石(生命最大值)
        MPMaxAdd,    //魔力寶石(魔力最大值)
        SPMaxAdd,    //體力寶石(體力最大值 , 回復體力)
        BagMaxAdd,   //背包擴充
        SkyJump,     //二段跳
        Absorb,      //吸收陣
        MagicIce,    //冰魔法
        MagicFire,   //火魔法
        MagicLightning,  //雷魔法
    }

    public ItemManager()
    {

    }

    public void Start(SceneManager SM , Transform Root)
    {
        // A null argument is only logged, and execution continues with the null stored.
        if((g_SM = SM) == null)
        {
            Debug.Log("錯誤");
        }
        if((g_Root = Root) == null)
        {
            Debug.Log("錯誤");
        }

        // The language object is cached here, so GetItemName and GetItemHelp only work after
        // Start.
        g_Language = g_SM.GetSystemUI().GetSystemUILanguage();

        // Each stat item gets a pool of 5. A sixth spawn of the same type reuses the oldest
        // instance.
        g_HPCure = new ItemPool();
        g_HPCure.Initail(g_SM , "Item/Item_HPCure" , g_Root , ItemType.HPCure , g_iItemMaxSize , g_fLife , 5.0f);
        g_MPCure = new ItemPool();
        g_MPCure.Initail(g_SM , "Item/Item_MPCure" , g_Root , ItemType.MPCure , g_iItemMaxSize , g_fLife , 5.0f);
        g_HPMaxAdd = new ItemPool();
        g_HPMaxAdd.Initail(g_SM , "Item/Item_HPMaxAdd" , g_Root , ItemType.HPMaxAdd , g_iItemMaxSize , g_fLife , 5.0f);
        g_MPMaxAdd = new ItemPool();
        g_MPMaxAdd.Initail(g_SM , "Item/Item_MPMaxAdd" , g_Root , ItemType.MPMaxAdd , g_iItemMaxSize , g_fLife , 5.0f);
        g_SPMaxAdd = new ItemPool();
        g_SPMaxAdd.Initail(g_SM , "Item/Item_SPMaxAdd" , g_Root , ItemType.SPMaxAdd , g_iItemMaxSize , g_fLife , 5.0f);
        g_BagMaxAdd = new ItemPool();
        g_BagMaxAdd.Initail(g_SM , "Item/Item_BagMaxAdd" , g_Root , ItemType.BagMaxAdd , g_iItemMaxSize , g_fLife , 5.0f);
        g_SkyJump = new ItemPool();
        // All five skill types load the same Item/Item_Skill prefab, each in its own pool of 1. A
        // second spawn of the same skill moves the existing instance rather than adding one. The
        // type set on the pool is what tells these instances apart.
        g_SkyJump.Initail(g_SM , "Item/Item_Skill" , g_Root , ItemType.SkyJump , 1 , g_fLife , 5.0f);
        g_Absorb = new ItemPool();
        g_Absorb.Initail(g_SM , "Item/Item_Skill" , g_Root , ItemType.Absorb , 1 , g_fLife , 5.0f);
        g_MagicIce = new ItemPool();
        g_MagicIce.Initail(g_SM , "Item/Item_Skill" , g_Root , ItemType.MagicIce , 1 , g_fLife , 5.0f);
        g_MagicFire = new ItemPool();
        g_MagicFire.Initail(g_SM , "Item/Item_Skill" , g_Root , ItemType.MagicFire , 1 , g_fLife , 5.0f);
        g_MagicLightning = new ItemPool();
        g_MagicLightning.Initail(g_SM , "Item/Item_Skill" , g_Root , ItemType.MagicLightning , 1 , g_fLife , 5.0f);
    }

    public void Update()
    {
        // Every pool receives the same delta, so all item timers run on world time.
        float fDeltaTime = g_SM.GetWorldDeltaTime();

        g_HPCure.Update(fDeltaTime);
        g_MPCure.Update(fDeltaTime);
        g_HPMaxAdd.Update(fDeltaTime);
        g_MPMaxAdd.Update(fDeltaTime);
        g_SPMaxAdd.Update(fDeltaTime);
        g_BagMaxAdd.Update(fDeltaTime);
        g_SkyJump.Update(fDeltaTime);
        g_Absorb.Update(fDeltaTime);
        g_MagicIce.Update(fDeltaTime);
        g_MagicFire.Update(fDeltaTime);
        g_MagicLightning.Update(fDeltaTime);
    }

    public void NewItem(ItemType Type , Vector3 position , Quaternion rotation)
    {
        // Null and any unlisted value match no case, so nothing is spawned.
        switch(Type)
        {
            case ItemType.HPCure:
                g_HPCure.NewUse(position , rotation);
                break;
            case ItemType.MPCure:
                g_MPCure.NewUse(position , rotation);
                break;
            case ItemType.HPMaxAdd:
                g_HPMaxAdd.NewUse(position , rotation);
                break;
            case ItemType.MPMaxAdd:
                g_MPMaxAdd.NewUse(position , rotation);
                break;
            case ItemType.SPMaxAdd:
                g_SPMaxAdd.NewUse(position , rotation);
                break;
            case ItemType.BagMaxAdd:
                g_BagMaxAdd.NewUse(position , rotation);
                break;
            case ItemType.SkyJump:
                g_SkyJump.NewUse(position , rotation);
                break;
            case ItemType.Absorb:
                g_Absorb.NewUse(position , rotation);
                break;
            case ItemType.MagicIce:
                g_MagicIce.NewUse(position , rotation);
                break;
            case ItemType.MagicFire:
                g_MagicFire.NewUse(position , rotation);
                break;
            case ItemType.MagicLightning:
                g_MagicLightning.NewUse(position , rotation);
                break;
        }
    }
    public float GetUseTime(ItemType Type)
    {
        // The use time comes from the prefab's Item component, read once when the pool was built.
        // The skill types fall to the default case and give 0.
        switch(Type)
        {
            case ItemType.HPCure:
                return g_HPCure.GetUseTime();
            case ItemType.MPCure:
                return g_MPCure.GetUseTime();
            case ItemType.HPMaxAdd:
                return g_HPMaxAdd.GetUseTime();
            case ItemType.MPMaxAdd:
                return g_MPMaxAdd.GetUseTime();
            case ItemType.SPMaxAdd:
                return g_SPMaxAdd.GetUseTime();
            case ItemType.BagMaxAdd:
                return g_BagMaxAdd.GetUseTime();
            default:
                return 0.0f;
        }
    }
	public string GetItemName(ItemType Type)
	{
		switch(Type)
		{
			case ItemType.HPCure:
                return g_Language.GetItemLifeCrystal();
			case ItemType.MPCure:
                return g_Language.GetItemMagicCrystal();
			case ItemType.HPMaxAdd:
                return g_Language.GetItemLeftGem();
			case ItemType.MPMaxAdd:
                return g_Language.GetItemMagicGem();
			case ItemType.SPMaxAdd:
				// Unlike every other name, this one is a fixed literal rather than a lookup in the
				// language object, so it does not change with the language.
				return "體力寶石";
			case ItemType.BagMaxAdd:
                return g_Language.GetItemBag();
			case ItemType.SkyJump:
                return g_Language.GetItemTwoJump();
			case ItemType.Absorb:
                return g_Language.GetItemAbsorptionArray();
			case ItemType.MagicIce:
                return g_Language.GetItemIce();
			case ItemType.MagicFire:
                return g_Language.GetItemFire();
			case ItemType.MagicLightning:
                return g_Language.GetItemLightning();
			default:
				return string.Empty;
		}
	}
	public string GetItemHelp(ItemType Type)
	{
		// Help text exists only for the five stat items above; every other type, Null included,
		// gets an empty string.
		switch(Type)
		{
			case ItemType.HPCure:
                return g_Language.GetItemLifeCrystalExp();
			case ItemType.MPCure:
                return g_Language.GetItemMagicCrystalExp();
			case ItemType.HPMaxAdd:
                return g_Language.GetItemLeftGemExp();
			case ItemType.MPMaxAdd:
                return g_Language.GetItemMagicGemExp();
			case ItemType.SPMaxAdd:
				return "SP回復100%、增加SP最大上限";
			default:
                return string.Empty;
		}
	}
}
