// Stand-in for the Xft weapon trail plug-in's XWeaponTrail component, written from the game's
// callers (PlayerEffectPlay.cs). Nothing is drawn: it keeps its colour and whether it is showing.
using UnityEngine;

namespace XftWeapon
{
	public class XWeaponTrail : MonoBehaviour
	{
		public Color MyColor = Color.white;

		private bool m_bActive;
		private float m_fFadeTime;

		public void Init()
		{
			m_bActive = false;
			m_fFadeTime = 0f;
		}

		public void Activate()
		{
			m_bActive = true;
			m_fFadeTime = 0f;
		}

		public void Deactivate()
		{
			m_bActive = false;
			m_fFadeTime = 0f;
		}

		// Fades the trail out over fadeTime seconds; without drawing, it is simply off.
		public void StopSmoothly(float fadeTime)
		{
			m_bActive = false;
			m_fFadeTime = fadeTime;
		}
	}
}
