/*
 * Shows a number from 0 to 999 with three digit images, hundreds to ones, taking each digit's
 * sprite from the number sprite list. SetNumber does nothing until InitData has filled the images.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIValueNumber : MonoBehaviour
{
    /// <summary>
    /// 數字圖樣列表
    /// </summary>
    private UINumberSprite g_NumSprite;
    /// <summary>
    /// 數字Ａｍａｇｅ
    /// </summary>
    private Image[] g_Img;
    /// <summary>
    /// 數值
    /// </summary>
    private int g_iNum;

    void Start()
    {

    }

    public void InitData(SceneManager SM, UINumberSprite NumSprite)
    {
        g_NumSprite = NumSprite;
        g_Img = new Image[3];
        for (int i=0;i<3;i++)
        {
            g_Img[i] = transform.GetChild(i).GetComponent<Image>();
        }
    }

    void Update()
    {
    
    }

    public void SetNumber(int iNumber)
    {
        if (g_Img == null) { return; }

        g_iNum = iNumber;

        // Values above 999 show 999, with all three digits made visible.
        if (g_iNum > 999)
        {
            for (int i=0;i<3;i++)
            {
                g_Img[i].color = new Color(1f, 1f, 1f, 1f);
                g_Img[i].sprite = g_NumSprite.GetSpriteNumber(9);
            }
        }
        else if (g_iNum < 0)
        {
            // Negative values hide the first two digits and put 0 in all three; the third image's
            // colour is left as it was.
            g_Img[0].color = new Color(1f, 1f, 1f, 0f);
            g_Img[1].color = new Color(1f, 1f, 1f, 0f);
            for (int i = 0; i < 3; i++)
            {
                g_Img[i].sprite = g_NumSprite.GetSpriteNumber(0);
            }
        }
        else
        {
            int i = g_iNum;
            int j = i / 100;
            g_Img[0].sprite = g_NumSprite.GetSpriteNumber(j);
            // Leading zeros are hidden. 47 hides the hundreds and shows 4 and 7, and 5 also hides
            // the tens, while 105 keeps its tens 0 visible because the number is at least 100.
            if (j == 0)
            {
                g_Img[0].color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                g_Img[0].color = new Color(1f, 1f, 1f, 1f);
            }
            i -= (j * 100);
            j = i / 10;
            g_Img[1].sprite = g_NumSprite.GetSpriteNumber(j);
            if (g_iNum < 100 && j == 0)
            {
                g_Img[1].color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                g_Img[1].color = new Color(1f, 1f, 1f, 1f);
            }
            i -= (j * 10);
            g_Img[2].sprite = g_NumSprite.GetSpriteNumber(i);
        }
    }
}
