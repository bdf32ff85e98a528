/*
 * Sets this object's sprite from backgrounds by index; -1 picks index 1 when
 * LevelSystem.instance.onBonusVisually is true, otherwise 0.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
	public static Background instance;

	public Sprite[] backgrounds;

	void Awake()
	{
		instance = this;
	}

	public void SetBackground(int _index)
	{
		if (_index == -1)
		{
			_index = LevelSystem.instance.onBonusVisually ? 1 : 0;
		}
		GetComponent<SpriteRenderer>().sprite = backgrounds[_index];
	}
}
