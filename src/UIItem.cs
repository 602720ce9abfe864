/*
 * Shows one item: InitData finds the Item_Type image and the TextNum text among its children, and
 * the setters write a sprite or a text to them, so InitData must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItem : MonoBehaviour
{
    UnityEngine.UI.Image g_ItemImg;
    UnityEngine.UI.Text g_TextNum;

    // Use this for initialization
    void Start()
    {
 

    }

    public void InitData()
    {
        g_ItemImg = transform.FindChild("Item_Type").GetComponent<Image>();
        g_TextNum = transform.FindChild("TextNum").GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetItemSprite(Sprite ItemSprite)
    {
        g_ItemImg.sprite=ItemSprite;
    }
    public void SetTextNumber(string TextNumber)
    {
        g_TextNum.text = TextNumber;
    }



}
