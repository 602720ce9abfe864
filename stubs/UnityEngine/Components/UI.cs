// Stand-in for Unity's UI graphics (UnityEngine.UI: Graphic, Image, Text), written from the game's
// callers. Nothing is drawn: they keep their colour, sprite, fill and text for the host's screen
// print.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		private Color m_Color = Color.white;
		private Material m_Material;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}

		// A graphic with no material of its own draws with a blank default one.
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material();
				}
				return m_Material;
			}
		}
	}

	public class Image : Graphic
	{
		private Sprite m_Sprite;
		private float m_fFillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float fillAmount
		{
			get { return m_fFillAmount; }
			set { m_fFillAmount = System.Math.Clamp(value, 0f, 1f); }
		}
	}

	public class Text : Graphic
	{
		private string m_sText = "";
		private int m_iFontSize = 14;

		public string text
		{
			get { return m_sText; }
			set { m_sText = value; }
		}

		public int fontSize
		{
			get { return m_iFontSize; }
			set { m_iFontSize = value; }
		}
	}
}
