using System;
using UnityEngine;
using Photon.Compression.NibbleBits;

namespace Photon.Compression
{
	[Serializable]
	public abstract class LiteCrusher
	{
		[SerializeField]
		protected int bits;

		/// <summary>
		/// Calculates bit capacity needed to store the maximum value given 
		/// (Compliment of Peek).
		/// </summary>
		public static int GetBitsForMaxValue(uint maxvalue)
		{
			// Returns the lowest shift that empties the value, e.g. 5 needs 3 bits and 0 needs 0.
			for (int i = 0; i < 32; i++)
				if ((maxvalue >> i) == 0)
					return i;
			return 32;
		}
	}


}
