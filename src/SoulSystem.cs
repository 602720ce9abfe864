/*
 * Spawns collectible soul effects from pooled prefabs and advances those pools each frame. Start
 * creates one EffectPool per HP, MP, money and event prefab, plus a collision pool for each kind,
 * all under the given root, and registers each pool with the SceneManager; it must run before
 * Update or any Create call. CreateSoul breaks an amount into big, medium and small souls and
 * initialises each spawned Soul with the wizard-girl manager and its kind's collision pool.
 * CreateEventSoul spawns event souls aimed at a target. Update advances every pool unless world
 * time is stopped.
 */
using UnityEngine;


public class SoulSystem
{
	private SceneManager g_SM;

	//根目錄
	private Transform g_SoulRoot;

	//魔女指標
	private WizardGirlManage g_WGM;

	//效果池區
	//大絲線碎片
	private EffectPool g_HPSoulBig;
	private EffectPool g_HPSoulMedium;
	private EffectPool g_HPSoulSmall;
	private EffectPool g_HPCollision;

	//大螢火蟲
	private EffectPool g_MPSoulBig;
	private EffectPool g_MPSoulMedium;
	private EffectPool g_MPSoulSmall;
	private EffectPool g_MPCollision;

	//金錢
	private EffectPool g_MoneySoulBig;
	private EffectPool g_MoneySoulMedium;
	private EffectPool g_MoneySoulSmall;
	private EffectPool g_MoneyCollision;

	//道具玻璃球
	private EffectPool g_EventSoul;
	private EffectPool g_EventCollision;

	//起始
	public void Start(SceneManager SM, Transform SoulRoot, WizardGirlManage WizardGirl)
	{
		//取得SceneManager
		g_SM = SM;

		//根目錄
		g_SoulRoot = SoulRoot;
		g_WGM = WizardGirl;

		//大絲線碎片
		{
			//大絲線碎片
			g_HPSoulBig = new EffectPool();
			// Soul pools share the arguments 60f, 3f and collision pools share 2f, 3f; the count
			// is 15 for HP souls, 5 for both event pools, and 30 for every other pool.
			g_HPSoulBig.Initail("Effect/Soul/HPSoul_Big", g_SoulRoot, 15, 60f, 3f);

            //中絲線碎片
			g_HPSoulMedium = new EffectPool();
			g_HPSoulMedium.Initail("Effect/Soul/HPSoul_Medium", g_SoulRoot, 15, 60f, 3f);

            //小絲線碎片
			g_HPSoulSmall = new EffectPool();
			g_HPSoulSmall.Initail("Effect/Soul/HPSoul_Small", g_SoulRoot, 15, 60f, 3f);

            //碰撞效果
			g_HPCollision = new EffectPool();
			g_HPCollision.Initail("Effect/Soul/HPSoulCollision", g_SoulRoot, 30, 2f, 3f);
		}

		//大螢火蟲
		{
            //大螢火蟲
			g_MPSoulBig = new EffectPool();
			g_MPSoulBig.Initail("Effect/Soul/MPSoul_Big", g_SoulRoot, 30, 60f, 3f);

            //中螢火蟲
			g_MPSoulMedium = new EffectPool();
			g_MPSoulMedium.Initail("Effect/Soul/MPSoul_Medium", g_SoulRoot, 30, 60f, 3f);

            //小螢火蟲
			g_MPSoulSmall = new EffectPool();
			g_MPSoulSmall.Initail("Effect/Soul/MPSoul_Small", g_SoulRoot, 30, 60f, 3f);

			//碰撞效果
			g_MPCollision = new EffectPool();
			g_MPCollision.Initail("Effect/Soul/MPSoulCollision", g_SoulRoot, 30, 2f, 3f);
		}

		//金錢
		{
			//大金錢
			g_MoneySoulBig = new EffectPool();
			g_MoneySoulBig.Initail("Effect/Soul/MoneySoul_Big", g_SoulRoot, 30, 60f, 3f);

            //中金錢
			g_MoneySoulMedium = new EffectPool();
			g_MoneySoulMedium.Initail("Effect/Soul/MoneySoul_Medium", g_SoulRoot, 30, 60f, 3f);

            //小金錢
			g_MoneySoulSmall = new EffectPool();
			g_MoneySoulSmall.Initail("Effect/Soul/MoneySoul_Small", g_SoulRoot, 30, 60f, 3f);

			//碰撞效果
			g_MoneyCollision = new EffectPool();
			g_MoneyCollision.Initail("Effect/Soul/MoneySoulCollision", g_SoulRoot, 30, 2f, 3f);
		}

        //道具玻璃球
        {
            //道具玻璃球
			g_EventSoul = new EffectPool();
			g_EventSoul.Initail("Effect/Soul/EventSoul", g_SoulRoot, 5, 60f, 3f);

			//碰撞效果
			g_EventCollision = new EffectPool();
			g_EventCollision.Initail("Effect/Soul/EventSoulCollision", g_SoulRoot, 5, 2f, 3f);
		}

		//加入場景效果池
		g_SM.AddEffect(g_HPSoulBig);
		g_SM.AddEffect(g_HPSoulMedium);
		g_SM.AddEffect(g_HPSoulSmall);
		g_SM.AddEffect(g_HPCollision);

		//加入場景效果池
		g_SM.AddEffect(g_MPSoulBig);
		g_SM.AddEffect(g_MPSoulMedium);
		g_SM.AddEffect(g_MPSoulSmall);
		g_SM.AddEffect(g_MPCollision);

		//加入場景效果池
		g_SM.AddEffect(g_MoneySoulBig);
		g_SM.AddEffect(g_MoneySoulMedium);
		g_SM.AddEffect(g_MoneySoulSmall);
		g_SM.AddEffect(g_MoneyCollision);

		//加入場景效果池
		g_SM.AddEffect(g_EventSoul);
		g_SM.AddEffect(g_EventCollision);
	}

	//更新
	public void Update()
	{
		//如果遊戲暫停就跳過
		if (g_SM.GetWorldDeltaTime() <= 0f)
		{
			// Returning before any pool update freezes every soul and collision effect while world
			// delta time is zero or negative.
			return;
		}

		//HP
		g_HPSoulBig.Update();
		g_HPSoulMedium.Update();
		g_HPSoulSmall.Update();
        g_HPCollision.Update();

		//MP
		g_MPSoulBig.Update();
		g_MPSoulMedium.Update();
		g_MPSoulSmall.Update();
        g_MPCollision.Update();

        //金錢
		g_MoneySoulBig.Update();
		g_MoneySoulMedium.Update();
		g_MoneySoulSmall.Update();
        g_MoneyCollision.Update();

        //道具
        g_EventSoul.Update();
        g_EventCollision.Update();
	}

	/// <summary>
	/// Event has no case in CreateSoul, so passing it there spawns nothing; event souls come only
	/// from CreateEventSoul.
	/// </summary>
	public enum SoulType
	{
		//HP
		HP,

		//MP
		MP,

		//金錢
		Money,

		//道具
		Event
	}

	//做出靈魂，數量
	public void CreateSoul(SoulType Type, Vector3 Pos, int iNum)
	{
		//如果Num是0就跳過
		if (iNum <= 0)
		{
			// Zero or negative amounts spawn nothing; positive amounts are rounded up below, so
			// the value the spawned souls represent can exceed iNum.
			return;
		}

		//目前數量
		int iNowNum = iNum;

		switch(Type)
		{
			//如果是HP
			case SoulType.HP:
			{
				//將突破堵起來
				iNowNum += (5 - iNowNum % 5) % 5;

				//多餘數量
				int iBigNum;
				int iMediumNum;
				int iSmallNum;

				//計算出大絲線，小絲線數量有多少，每個剩下的數值，算出大絲線放毒殺鐘
				iBigNum = iNowNum / 80;
				// HP rounds up to a multiple of 5, then splits into denominations of 80, 20 and 5.
				// Example: 137 rounds to 140, giving 1 big (80); the remaining 60 gives 3 medium
				// and 0 small. 7 rounds to 10 and gives 2 small.
				iNowNum -= iBigNum * 80;

				//計算中絲線放幾體
				iMediumNum = iNowNum / 20;
				iNowNum -= iMediumNum * 20;

				//計算小絲線放幾體
				iSmallNum = iNowNum / 5;

				//做出小絲線靈魂
				for (int i = 0; i < iSmallNum; i++)
				{
					//從回收的物件淡是取得
					g_HPSoulSmall.NewUse(Pos, new Quaternion());

					//取得物件，將效果池加入
					g_HPSoulSmall.GetGO().GetComponent<Soul>().InitData(g_SM, g_WGM, g_HPCollision, 2f);
				}

				//做出中絲線靈魂
				for (int i = 0; i < iMediumNum; i++)
				{
					//從回收的物件淡是取得
					g_HPSoulMedium.NewUse(Pos, new Quaternion());

					//取得物件，將效果池加入
					g_HPSoulMedium.GetGO().GetComponent<Soul>().InitData(g_SM, g_WGM, g_HPCollision, 2f);
				}

				//做出大絲線靈魂
				for (int i = 0; i < iBigNum; i++)
				{
					//從回收的物件淡是取得
					g_HPSoulBig.NewUse(Pos, new Quaternion());

					//取得物件，將效果池加入
					g_HPSoulBig.GetGO().GetComponent<Soul>().InitData(g_SM, g_WGM, g_HPCollision, 2f);
				}

				break;
			}

			//如果是MP或金錢(同樣的分法, 各用自己的效果池)
			case SoulType.MP:
			case SoulType.Money:
			{
				// MP and money differ only in which pools are picked here; the split and spawn
				// loops below are shared.
				bool bMP = Type == SoulType.MP;
				EffectPool SoulBig = bMP ? g_MPSoulBig : g_MoneySoulBig;
				EffectPool SoulMedium = bMP ? g_MPSoulMedium : g_MoneySoulMedium;
				EffectPool SoulSmall = bMP ? g_MPSoulSmall : g_MoneySoulSmall;
				EffectPool Collision = bMP ? g_MPCollision : g_MoneyCollision;
				//將突破堵起來
				iNowNum += iNowNum % 2;

				//多餘數量
				int iBigNum;
				int iMediumNum;
				int iSmallNum;

				//計算出大螢火蟲，小螢火蟲數量有多少，每個剩下的數值，算出大螢火蟲放毒殺鐘
				iBigNum = iNowNum / 32;
				// The amount is rounded up to an even number and split into denominations of 32, 8
				// and 2. Example: 45 becomes 46, giving 1 big (32), then 1 medium (8), then 3
				// small for the remaining 6.
				iNowNum -= iBigNum * 32;

				//計算中螢火蟲放幾體
				iMediumNum = iNowNum / 8;
				iNowNum -= iMediumNum * 8;

				//計算小螢火蟲放幾體
				iSmallNum = iNowNum / 2;

				//做出小螢火蟲靈魂
				for (int i = 0; i < iSmallNum; i++)
				{
					//從回收的物件淡是取得
					SoulSmall.NewUse(Pos, new Quaternion());

					//取得物件，將效果池加入
					SoulSmall.GetGO().GetComponent<Soul>().InitData(g_SM, g_WGM, Collision, 2f);
				}

				//做出中螢火蟲靈魂
				for (int i = 0; i < iMediumNum; i++)
				{
					//從回收的物件淡是取得
					SoulMedium.NewUse(Pos, new Quaternion());

					//取得物件，將效果池加入
					SoulMedium.GetGO().GetComponent<Soul>().InitData(g_SM, g_WGM, Collision, 2f);
				}

				//做出大螢火蟲靈魂
				for (int i = 0; i < iBigNum; i++)
				{
					//從回收的物件淡是取得
					SoulBig.NewUse(Pos, new Quaternion());

					//取得物件，將效果池加入
					SoulBig.GetGO().GetComponent<Soul>().InitData(g_SM, g_WGM, Collision, 2f);
				}

				break;
			}

		}
	}

    //道具靈魂
    public void CreateEventSoul(Vector3 Pos, Vector3 Target, int Num, SwitchDevice SD, Transform LeadObject = null)
    {
        //如果Num是0就跳過
        if (Num <= 0)
        {
            // Zero or negative Num spawns nothing; otherwise Num is the exact number of event
            // souls, with no rounding or denominations as in CreateSoul.
            return;
        }

        //做出道具靈魂
        for (int i = 0; i < Num; i++)
        {
            //從回收的物件淡是取得
            g_EventSoul.NewUse(Pos, new Quaternion());

            //取得物件，將效果池加入
            g_EventSoul.GetGO().GetComponent<Soul>().InitEventData(g_SM, Target, g_EventCollision, SD, LeadObject, 2f);
        }
    }
}
