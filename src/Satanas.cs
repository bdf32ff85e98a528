/*
 * Only nests LuciWave, a serializable record of wave settings with no methods.
 */
using UnityEngine;

public class Satanas
{
	[System.Serializable]
	public class LuciWave
	{
		public int spaces;
		public float offset;
		public int soul;
		public bool spawnFire;
		public bool spawnAllSouls;
		public bool reward;
		public Vector3 origin;
	}
}
