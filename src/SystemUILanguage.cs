/*
 * Looks up the menu, option, prompt, item and credit texts of the system UI in one language table,
 * loaded from the Resources asset LanguageData/SystemUILanguage through FileController. Every text
 * getter passes a fixed entry index, together with the current language column, to getString. It
 * returns string.Empty instead when the table failed to load or no column has been chosen. Callers
 * need InitData first and then UpdateLanguageColumn, which maps Config.iSystemLanguage to a
 * column; until that second call the column stays 0 and all texts come back empty. Calling
 * UpdateLanguageColumn again after the language setting changes switches every later lookup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain class, not a MonoBehaviour, so its owner must construct it and call its methods itself;
/// Unity does not call Start on it.
/// </summary>
public class SystemUILanguage : System.Object 
{
    /// <summary>
    /// Result of the last InitData: true only after the language table loaded, and false before the
    /// first call or after a failed load.
    /// </summary>
    bool                g_bData;
    /// <summary>
    /// Replaced by a new FileController on each InitData call, so a reload drops the previous
    /// table.
    /// </summary>
    FileController      g_LanguageData;
    /// <summary>
    /// Language column used by every getter. 0 means none chosen, and the getters then return
    /// empty, so column 0 of the table is never read here.
    /// </summary>
    int                 g_iColumn = 0;

    /// <summary>
    /// Does nothing; the data stays unloaded and the column stays 0 until InitData and
    /// UpdateLanguageColumn run.
    /// </summary>
    public SystemUILanguage ()
    {

    }
    /////////////////////////////////////////////////// Start ///////////////////////////////////////////////////
    void Start()
    {

    }
    
    /////////////////////////////////////////////////// 初始化 ///////////////////////////////////////////////////
    public bool InitData( SystemUIController System )
    {
        // A fresh reader is made before loading, so a failed reload sets g_bData to false even if
        // an earlier load succeeded.
        g_LanguageData = new FileController();
        if (!g_LanguageData.LoadResources("LanguageData/SystemUILanguage"))
        {
            Debug.LogError("語言檔案讀取失敗");
            // The assignment is also the return value, so the stored flag and what the caller gets
            // always match; the column is left as it was.
            return g_bData = false;
        }
        // Success does not pick a language; UpdateLanguageColumn still has to run before any
        // getter returns text.
        return g_bData = true;
    }

    /// <summary>
    /// Pause menu texts use entries 1 to 5. Every text getter below repeats this guard and lookup.
    /// For example, with English chosen (column 3) this returns getString(1, 3); with the column
    /// still 0 it returns string.Empty without touching the table.
    /// </summary>
    public string GetPauseTitle()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(1, g_iColumn);
        }
        return string.Empty;
    }

    public string GetPauseReGame()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(2, g_iColumn);
        }
        return string.Empty;
    }

    public string GetPauseOption()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(3, g_iColumn);
        }
        return string.Empty;
    }

    public string GetPauseMenu()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(4, g_iColumn);
        }
        return string.Empty;
    }

    /// <summary>
    /// Entry 5 ends the pause group; entry 6 is read by no getter in this class.
    /// </summary>
    public string GetPauseSkipScript()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(5, g_iColumn);
        }
        return string.Empty;
    }

    /// <summary>
    /// Entries 12 to 16 hold the shared dialog words, and entry 11 is skipped. They are not
    /// declared in index order: Return is 12, Confirm 13, Cancel 14, Default 15 and Confirm02 16.
    /// </summary>
    public string GetReturn()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(12, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Reads 14 although it is declared before GetConfirm, which reads 13; matching the labels by
    /// declaration order would swap them.
    /// </summary>
    public string GetCancel()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(14, g_iColumn);
        }
        return string.Empty;
    }
    public string GetConfirm()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(13, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 15 sits between Cancel's 14 and Confirm02's 16.
    /// </summary>
    public string GetDefault()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(15, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 16 is a second confirm text, separate from GetConfirm's entry 13, so the two can
    /// differ per language.
    /// </summary>
    public string GetConfirm02()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(16, g_iColumn);
        }
        return string.Empty;
    }
    
    /// <summary>
    /// Difficulty selection texts take entries 7 to 10: the heading at 7, then easy, normal and
    /// hard at 8, 9 and 10.
    /// </summary>
    public string GetSelectDifficulty()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(7, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Easy is entry 8, while the easy tag on a save uses entry 27, so the two may hold different
    /// wording.
    /// </summary>
    public string GetEasyDifficulty()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(8, g_iColumn);
        }
        return string.Empty;
    }
    public string GetNormalDifficulty()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(9, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 10 is the last of the difficulty group; the next entry read is 12.
    /// </summary>
    public string GetHardDifficulty()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(10, g_iColumn);
        }
        return string.Empty;
    }
    
    /// <summary>
    /// Failure texts use entries 18 and 19; entry 17 is read by no getter.
    /// </summary>
    public string GetFailed()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(18, g_iColumn);
        }
        return string.Empty;
    }
    public string GetBackSavePoint()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(19, g_iColumn);
        }
        return string.Empty;
    }
    
    /// <summary>
    /// Save slot actions take entries 21 to 23 (create, load, delete); entry 20 is skipped.
    /// </summary>
    public string GetCreateNewSave()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(21, g_iColumn);
        }
        return string.Empty;
    }
    public string GetLoadSave()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(22, g_iColumn);
        }
        return string.Empty;
    }
    public string GetDeleteSave()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(23, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// The difficulty tags shown on saves use entries 27 to 29. They are declared before the act
    /// labels, although those sit at the lower entries 24 to 26.
    /// </summary>
    public string GetSaveEasyDifficulity()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(27, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSaveNormalDifficulity()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(28, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSaveHardDifficulity()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(29, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Act labels fill entries 24 to 26, with the second act split into two save-specific texts at
    /// 25 and 26.
    /// </summary>
    public string GetAct01()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(24, g_iColumn);
        }
        return string.Empty;
    }
    public string GetAct02_Save01()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(25, g_iColumn);
        }
        return string.Empty;
    }
    public string GetAct02_Save02()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(26, g_iColumn);
        }
        return string.Empty;
    }    

    /// <summary>
    /// Magic names take entries 31 to 34 in the order Null, Ice, Fire, Lightning; entry 30 is
    /// skipped.
    /// </summary>
    public string GetNullMagic()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(31, g_iColumn);
        }
        return string.Empty;
    }    
    public string GetIceMagic()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(32, g_iColumn);
        }
        return string.Empty;
    }    
    public string GetFireMagic()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(33, g_iColumn);
        }
        return string.Empty;
    }    
    public string GetLightningMagic()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(34, g_iColumn);
        }
        return string.Empty;
    }    
    /// <summary>
    /// Each magic description sits four entries after its name, in the same order: Null 31 to 35,
    /// Ice 32 to 36, Fire 33 to 37, Lightning 34 to 38.
    /// </summary>
    public string GetNullMagicExp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(35, g_iColumn);
        }
        return string.Empty;
    }    
    public string GetIceMagicExp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(36, g_iColumn);
        }
        return string.Empty;
    }
    public string GetFireMagicExp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(37, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 38 closes the magic group; entry 39 is read by no getter.
    /// </summary>
    public string GetLightningMagicExp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(38, g_iColumn);
        }
        return string.Empty;
    }
    
    /// <summary>
    /// Window messages occupy entries 40 to 47 with no gaps, in the order they are declared here.
    /// </summary>
    public string GetWindowReturnMenu()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(40, g_iColumn);
        }
        return string.Empty;
    }
    public string GetWindowSkipScript()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(41, g_iColumn);
        }
        return string.Empty;
    }
    public string GetWindowLoadSave()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(42, g_iColumn);
        }
        return string.Empty;
    }
    public string GetWindowDeleteSave()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(43, g_iColumn);
        }
        return string.Empty;
    }
    public string GetWindowUnCreateSave()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(44, g_iColumn);
        }
        return string.Empty;
    }
    public string GetWindowUnLoadSave()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(45, g_iColumn);
        }
        return string.Empty;
    }
    public string GetWindowUnSetButton()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(46, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 47 is the last window message; entry 48 is skipped.
    /// </summary>
    public string GetWindowDemoClearSave()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(47, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Item texts start at entry 49 with the item-get heading, followed by item names from 50 to
    /// 59.
    /// </summary>
    public string GetItemGet()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(49, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// The life crystal name is entry 50; its description is ten entries on, at 60.
    /// </summary>
    public string GetItemLifeCrystal()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(50, g_iColumn);
        }
        return string.Empty;
    }
    public string GetItemMagicCrystal()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(51, g_iColumn);
        }
        return string.Empty;
    }
    public string GetItemLeftGem()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(52, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Each of the first four item names, at 50 to 53, has a description ten entries later, at 60
    /// to 63. The names at 54 to 59 have no description getter here.
    /// </summary>
    public string GetItemMagicGem()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(53, g_iColumn);
        }
        return string.Empty;
    }
    public string GetItemBag()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(54, g_iColumn);
        }
        return string.Empty;
    }
    public string GetItemTwoJump()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(55, g_iColumn);
        }
        return string.Empty;
    }
    public string GetItemAbsorptionArray()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(56, g_iColumn);
        }
        return string.Empty;
    }
    public string GetItemIce()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(57, g_iColumn);
        }
        return string.Empty;
    }
    public string GetItemFire()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(58, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 59 is the last item name; the descriptions follow straight on at 60.
    /// </summary>
    public string GetItemLightning()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(59, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Worked from the name entry: 50 + 10 = 60.
    /// </summary>
    public string GetItemLifeCrystalExp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(60, g_iColumn);
        }
        return string.Empty;
    }
    public string GetItemMagicCrystalExp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(61, g_iColumn);
        }
        return string.Empty;
    }
    public string GetItemLeftGemExp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(62, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 63 ends the item group; entry 64 is skipped.
    /// </summary>
    public string GetItemMagicGemExp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(63, g_iColumn);
        }
        return string.Empty;
    }
    
    /// <summary>
    /// Passive interaction texts use entries 65 to 67: the view tip, save game and check.
    /// </summary>
    public string GetPassiveViewTip()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(65, g_iColumn);
        }
        return string.Empty;
    }
    public string GetPassiveSaveGame()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(66, g_iColumn);
        }
        return string.Empty;
    }
    public string GetPassiveCheck()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(67, g_iColumn);
        }
        return string.Empty;
    }

    /// <summary>
    /// Entry 69 stands alone between two skipped entries, 68 and 70.
    /// </summary>
    public string GetReplaceButton()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(69, g_iColumn);
        }
        return string.Empty;
    }

    /// <summary>
    /// Prompt messages take entries 71 to 79 without gaps, starting with the saved message at 71.
    /// </summary>
    public string GetPromptSaved()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(71, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// The three missing-magic prompts keep the Ice, Fire, Lightning order of the magic getters, at
    /// 72, 73 and 74.
    /// </summary>
    public string GetPromptNoIce()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(72, g_iColumn);
        }
        return string.Empty;
    }
    public string GetPromptNoFire()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(73, g_iColumn);
        }
        return string.Empty;
    }
    public string GetPromptNoLightning()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(74, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entries 75 and 76 are the empty-slot prompts, for using and for discarding an item.
    /// </summary>
    public string GetPromptUseItemNull()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(75, g_iColumn);
        }
        return string.Empty;
    }
    public string GetPromptDiscardItemNull()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(76, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 77 is the full-inventory prompt; entries 78 and 79 then hold got and dropped.
    /// </summary>
    public string GetPromptItemFull()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(77, g_iColumn);
        }
        return string.Empty;
    }
    public string GetPromptGot()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(78, g_iColumn);
        }
        return string.Empty;
    }
    public string GetPromptDropped()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(79, g_iColumn);
        }
        return string.Empty;
    }

    // StaffList
    public string GetStaff()
    {
        // Staff credit texts take entries 81 to 87, with the heading at 81; entry 80 is skipped.
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(81, g_iColumn);
        }
        return string.Empty;
    } 
    public string GetStaff3DArt()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(82, g_iColumn);
        }
        return string.Empty;
    }
    public string GetStaffBOSSArt()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(83, g_iColumn);
        }
        return string.Empty;
    }
    public string GetStaffUIArt()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(84, g_iColumn);
        }
        return string.Empty;
    }
    public string GetStaffScenarist()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(85, g_iColumn);
        }
        return string.Empty;
    }
    public string GetStaffJapTranslation()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(86, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 87 is the last credit line; entry 88 is skipped.
    /// </summary>
    public string GetStaffEnTranslation()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(87, g_iColumn);
        }
        return string.Empty;
    }
    // OptionList
    public string GetOption()
    {
        // Option menu headings use entries 89 to 95: the option title at 89, then one heading per
        // settings page.
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(89, g_iColumn);
        }
        return string.Empty;
    } 
    public string GetOptionGame()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(90, g_iColumn);
        }
        return string.Empty;
    } 
    public string GetOptionScreen()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(91, g_iColumn);
        }
        return string.Empty;
    } 
    public string GetOptionCamera()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(92, g_iColumn);
        }
        return string.Empty;
    }  
    public string GetOptionVolume()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(93, g_iColumn);
        }
        return string.Empty;
    }   
    public string GetOptionKeyboard()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(94, g_iColumn);
        }
        return string.Empty;
    } 
    /// <summary>
    /// Entry 95 is the last heading; entry 96 is skipped before the game page labels.
    /// </summary>
    public string GetOptionController()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(95, g_iColumn);
        }
        return string.Empty;
    }
    //Game
    public string GetGameCursorSpeed()
    {
        // Game page labels use entries 97 to 102.
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(97, g_iColumn);
        }
        return string.Empty;
    }
    public string GetGameCameraShakeVal()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(98, g_iColumn);
        }
        return string.Empty;
    }
    public string GetGameAttackPause()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(99, g_iColumn);
        }
        return string.Empty;
    }
    public string GetGameControllerShake()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(100, g_iColumn);
        }
        return string.Empty;
    }
    public string GetGameCharacterModeling()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(101, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 102 ends the game page; entry 103 is skipped.
    /// </summary>
    public string GetGameControllerType()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(102, g_iColumn);
        }
        return string.Empty;
    }  
    //Screen
    public string GetScreenFullScreen()
    {
        // Screen page labels use entries 104 to 107.
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(104, g_iColumn);
        }
        return string.Empty;
    }
    public string GetScreenResolution()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(105, g_iColumn);
        }
        return string.Empty;
    }
    public string GetScreenQuality()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(106, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 107 ends the screen page; entry 108 is skipped.
    /// </summary>
    public string GetScreenDOF()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(107, g_iColumn);
        }
        return string.Empty;
    }
    //Camera
    public string GetCameraDistance()
    {
        // Camera page labels use entries 109 to 115.
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(109, g_iColumn);
        }
        return string.Empty;
    }
    public string GetCameraHReversal()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(110, g_iColumn);
        }
        return string.Empty;
    }
    public string GetCameraVReversal()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(111, g_iColumn);
        }
        return string.Empty;
    }
    public string GetCameraMouseSpeed()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(112, g_iColumn);
        }
        return string.Empty;
    }
    public string GetCameraControllerSpeed()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(113, g_iColumn);
        }
        return string.Empty;
    }
    public string GetCameraFollowSpeed()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(114, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 115 is followed directly by the first volume label at 116, with no spare entry between
    /// the two groups.
    /// </summary>
    public string GetCameraVerticalLock()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(115, g_iColumn);
        }
        return string.Empty;
    }
    //Volume
    public string GetVolmueOverall()
    {
        // Volume labels take entries 116 to 119: overall, BGM, SE and voice.
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(116, g_iColumn);
        }
        return string.Empty;
    }
    public string GetVolmueBGM()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(117, g_iColumn);
        }
        return string.Empty;
    }
    public string GetVolmueSE()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(118, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 119 ends the volume page; entry 120 is skipped before the key bindings.
    /// </summary>
    public string GetVolmueVoice()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(119, g_iColumn);
        }
        return string.Empty;
    }
    //Set
    public string GetSetFrontMove()
    {
        // Key binding labels run over entries 121 to 136, then 138 to 152, then 154 to 167; no
        // getter reads 137 or 153.
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(121, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetBackMove()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(122, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetLeftMove()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(123, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetRightMove()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(124, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetAttack()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(125, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetAim()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(126, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetShot()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(127, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetSwitchMagic()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(128, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetDash()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(129, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetResetCamera()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(130, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetJump()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(131, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetDodge()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(132, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetCharge()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(133, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetCheck()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(134, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetSueItem()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(135, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 136 ends the first binding block.
    /// </summary>
    public string GetSetDiscardItem()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(136, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 138 opens the second block after the skipped 137.
    /// </summary>
    public string GetSetWalk()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(138, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetLeftItem()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(139, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetRightItem()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(140, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// The four magic shortcuts at 141 to 144 keep the Arcane, Ice, Fire, Lightning order used by
    /// the magic names.
    /// </summary>
    public string GetSetArcaneFast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(141, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetIceFast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(142, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetFireFast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(143, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetLightningFast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(144, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Item shortcut slots map to 144 plus the slot number, from Item01 at 145 through Item08 at
    /// 152.
    /// </summary>
    public string GetSetItem01Fast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(145, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetItem02Fast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(146, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetItem03Fast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(147, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetItem04Fast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(148, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetItem05Fast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(149, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetItem06Fast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(150, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetItem07Fast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(151, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Entry 152 is 144 + 8; entry 153 is skipped.
    /// </summary>
    public string GetSetItem08Fast()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(152, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Page-turn labels use 154 and 155.
    /// </summary>
    public string GetSetPreviousPage()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(154, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetNextPage()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(155, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Direction labels come in three groups of four, each ordered up, down, left, right: camera at
    /// 156 to 159, menu at 160 to 163 and cursor at 164 to 167.
    /// </summary>
    public string GetSetCameraUp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(156, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetCameraDown()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(157, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetCameraLeft()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(158, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetCameraRight()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(159, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Menu directions are 160 plus an offset (up 0, down 1, left 2, right 3); for example, right
    /// is 163.
    /// </summary>
    public string GetSetMenuUp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(160, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetMenuDown()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(161, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetMenuLeft()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(162, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetMenuRight()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(163, g_iColumn);
        }
        return string.Empty;
    }
    /// <summary>
    /// Cursor directions start at 164, and right at 167 is the last binding label.
    /// </summary>
    public string GetSetCursorUp()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(164, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetCursorDown()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(165, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetCursorLeft()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(166, g_iColumn);
        }
        return string.Empty;
    }
    public string GetSetCursorRight()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(167, g_iColumn);
        }
        return string.Empty;
    }

    /// <summary>
    /// Entry 169, after the skipped 168, is the highest entry any getter here reads.
    /// </summary>
    public string GetBossAct02()
    {
        if (g_bData && g_iColumn > 0)
        {
            return g_LanguageData.getString(169, g_iColumn);
        }
        return string.Empty;
    }
    
    /// <summary>
    /// Reports only whether the table loaded; it can be true while the column is still 0 and every
    /// text getter returns empty.
    /// </summary>
    public bool GetIsData()
    {
        return g_bData;
    }

    /// <summary>
    /// Picks the table column from Config.iSystemLanguage, read as a UnityEngine.SystemLanguage
    /// value. It does not check g_bData, so it may run before or after InitData, but texts appear
    /// only once both have run.
    /// </summary>
    public void UpdateLanguageColumn()
    {
        switch((SystemLanguage) Config.iSystemLanguage)
        {
            // Traditional and generic Chinese share column 1.
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                g_iColumn = 1;
                break;
            case SystemLanguage.ChineseSimplified:
                g_iColumn = 2;
                break;
            // default shares English's section, so any unlisted language, or a number outside the
            // enum, gets column 3; for example, French shows the English text.
            default:
            case SystemLanguage.English:
                g_iColumn = 3;
                break;
            // Japanese gets column 4, the highest column used.
            case SystemLanguage.Japanese:
                g_iColumn = 4;
                break;
        }
    }
}
