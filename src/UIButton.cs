/*
 * Drives one on-screen button. InitData caches its RectTransform, a hit rectangle and optional
 * Image, Pressed and Text children. Update eases the scale toward 1.25 while hovered and back to 1
 * otherwise, and fades the pressed overlay. A caller first passes the mouse position to
 * GetIsCursorOn, which stores the hover flag that Update and GetIsConfirm read. Neighbour links
 * are only stored for directional navigation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton : MonoBehaviour
{
	//カーソルが乗っているかどうか
	bool g_bCorsorOn;
	//四方向ボタン
	UIButton g_Up;
	UIButton g_Down;
	UIButton g_Left;
	UIButton g_Right;

	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// Must run before Update, SetPos or ResetScale, since g_Rt is only assigned here. A missing
	/// child leaves its field null, and the setters then skip it.
	/// </summary>
	public void InitData(SystemUIController SystemUI)
	{
		//最低限のデーター
		g_Rt = GetComponent<RectTransform>();
		// The hit rectangle is centred on the anchored position: position (100,50) with size
		// (40,20) gives x 80 to 120 and y 40 to 60.
		g_Rect = new Rect(g_Rt.anchoredPosition - (g_Rt.sizeDelta * 0.5f), g_Rt.sizeDelta);

		//画像取得
		Transform Image = transform.FindChild("Image");
		if(Image != null)
		{
			g_Image = Image.GetComponent<UnityEngine.UI.Image>();
		}
		else
		{
			g_Image = null;
		}

		//押された後画像
		Transform Pressed = transform.FindChild("Pressed");
		if(Pressed != null)
		{
			g_Pressed = Pressed.GetComponent<UnityEngine.UI.Image>();
			g_Pressed.color = new Color(1.0f,1.0f,1.0f, g_fPressedAlpha = 0.0f);
		}
		else
		{
			g_Pressed = null;
		}

		//テキスト
		Transform Text = transform.FindChild("Text");
		if(Text != null)
		{
			g_Text = Text.GetComponent<UnityEngine.UI.Text>();
		}
		else
		{
			g_Text = null;
		}

		g_fScale = 1.0f;
		g_fExternalScale = 1.0f;
		g_bCorsorOn = false;
	}

	// Update is called once per frame
	void Update()
	{
		g_fDeltaTime = Time.deltaTime;
		// Fraction of the remaining gap closed each frame: at 60 fps it is about 0.0167 × 8 ≈
		// 0.13, so roughly 13% per frame.
		float DeltaMul = g_fDeltaTime * g_fScaleSpeed;
		if(Active)
		{
			//アクティブ可能である
			if(g_bCorsorOn)
			{
				//カーソルが乗っている
				g_fScale = Mathf.Lerp(g_fScale, g_fScaleMax, DeltaMul);
			}
			else
			{
				//カーソルが乗っていない
				g_fScale = Mathf.Lerp(g_fScale, 1.0f, DeltaMul);
			}
			g_Rt.localScale = new Vector3(g_fScale * g_fExternalScale, g_fScale * g_fExternalScale, 1.0f);
			if(g_Pressed != null && g_fPressedAlpha > 0.0f)
			{
				// Easing toward a target just below zero lets the alpha actually cross zero and be
				// clamped, so the fade ends instead of only approaching zero.
				g_fPressedAlpha = Mathf.Lerp(g_fPressedAlpha, -0.001f, g_fDeltaTime * 10.0f);
				if(g_fPressedAlpha < 0.0f)
				{
					g_fPressedAlpha = 0.0f;
				}
				g_Pressed.color = new Color(1.0f, 1.0f, 1.0f, g_fPressedAlpha);
			}
		}
		else
		{
			//アクティブ不可能である
			g_fScale = Mathf.Lerp(g_fScale, 1.0f, DeltaMul);
			g_Rt.localScale = new Vector3(g_fScale  * g_fExternalScale, g_fScale * g_fExternalScale, 1.0f);
		}


	}

	/// <summary>
	/// 画像とテキストの色を変える
	/// </summary>
	/// <param name="col">モノの色</param>
	public void SetColor(Color col)
	{
		if(Active)
		{
			if(g_Image != null)
			{
				g_Image.color = col;
			}
			if(g_Text != null)
			{
				g_Text.color = col;
			}
		}
		else
		{
			if(g_Image != null)
			{
				// Multiplying a Color by a float scales alpha too, so inactive buttons are both
				// darker and more transparent.
				g_Image.color = col * 0.5f;
			}
			if(g_Text != null)
			{
				g_Text.color = col * 0.5f;
			}
		}
	}

	/// <summary>
	/// スプライトを変える
	/// </summary>
	/// <param name="Image">画像</param>
	public void SetSprite(Sprite Image)
	{
		if(g_Image != null)
		{
			g_Image.sprite = Image;
		}
	}

	public void SetText(string Text)
	{
		if(g_Text != null)
		{
			g_Text.text = Text;
		}
	}




	//カーソルがそのボタン上にあるかどうか
	public bool GetIsCursorOn(Vector2 MousePos)
	{
		// The comparisons are strict, so a point exactly on the edge counts as outside. The result
		// is also stored as the hover flag.
		if(MousePos.x > g_Rect.xMin && MousePos.x < g_Rect.xMax && MousePos.y > g_Rect.yMin && MousePos.y < g_Rect.yMax)
		{
			return g_bCorsorOn = true;
		}
		return g_bCorsorOn = false;
	}

	//カーソルが乗っている && 決定・右クリック
	public bool GetIsConfirm()
	{
		if(Active == false)
		{
			return false;
		}

		// Reads the hover flag from the latest GetIsCursorOn call. Dropping the scale to 1 lets
		// Update grow it back as a pulse while the overlay fades.
		if(g_bCorsorOn)
		{
			g_fScale = 1.0f;
			g_fPressedAlpha = 1.0f;
		}
		return g_bCorsorOn;
	}

	/// <summary>
	/// そのUIの位置を変える
	/// </summary>
	/// <param name="Pos">アンカーの位置</param>
	public void SetPos(Vector2 Pos)
	{
		g_Rt.anchoredPosition = Pos;
		g_Rect = new Rect(g_Rt.anchoredPosition - (g_Rt.sizeDelta * 0.5f), g_Rt.sizeDelta);
	}

	//位置を取得
	public Vector2 GetPos()
	{
		return g_Rt.anchoredPosition;
	}


	public void SetActive(bool bActive)
	{
		Active = bActive;
	}

	public bool GetActive()
	{
		return Active;
	}

	//スケールを取得
	public Vector3 GetScale()
	{
		return g_Rt.localScale;
	}

	//外的な原因で大きくしたり小さくしたいとき
	public void SetExternalScale (float fScale)
	{
		g_fExternalScale = fScale;
	}

	public void ResetScale()
	{
		g_fScale = 1.0f;
		g_fExternalScale = 1.0f;
		// Written directly so the reset shows at once; Update rewrites it next frame.
		g_Rt.localScale = new Vector3(g_fScale, g_fScale, 1.0f);
		g_bCorsorOn = false;
	}

	public void SetUpButton(UIButton Up)
	{
		g_Up = Up;
	}

	public UIButton GetUpButton()
	{
		return g_Up;
	}

	public void SetDownButton(UIButton Down)
	{
		g_Down = Down;
	}

	public UIButton GetDownButton()
	{
		return g_Down;
	}

	public void SetLeftButton(UIButton Left)
	{
		g_Left = Left;
	}

	public UIButton GetLeftButton()
	{
		return g_Left;
	}

	public void SetRightButton(UIButton Right)
	{
		g_Right = Right;
	}

	public UIButton GetRightButton()
	{
		return g_Right;
	}


	//必要なデーター
	RectTransform g_Rt;
	Rect g_Rect;
	Text g_Text;
	Image g_Image;
	Image g_Pressed;
	float g_fPressedAlpha;

	const float g_fScaleMax = 1.25f;
	float g_fScale;
	float g_fExternalScale;
	const float g_fScaleSpeed = 8.0f;

	float g_fDeltaTime;
	public bool Active = true;
}
