// Stand-in for Unity's LayerMask (UnityEngine), written from the game's callers.
namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_iMask;

		public int value { get { return m_iMask; } set { m_iMask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_iMask; }
		public static implicit operator LayerMask(int iMask) { return new LayerMask { m_iMask = iMask }; }

		// The layers the scripts name. Floor is 8 and Character 9, as PlayerEffectPlay and Soul use the numbers;
		// an unknown name gives -1.
		public static int NameToLayer(string layerName)
		{
			switch (layerName) {
			case "Default":			return 0;
			case "Floor":			return 8;
			case "Character":		return 9;
			case "Item":			return 10;
			case "SpecialObject":	return 11;
			case "PlayerBlock":		return 12;
			case "PassiveEvent":	return 13;
			}
			return -1;
		}
	}
}
